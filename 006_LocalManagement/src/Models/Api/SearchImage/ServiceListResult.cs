/*
 * Holds an integer result and a list of SearchPicInfo entries, exposed as datas.
 */
using System.Collections.Generic;

namespace LocalManagement.Models.Api.SearchImage
{
    public class ServiceListResult
    {
        private int _result = 0;
        /// <summary>
        /// Defaults to an empty list rather than null.
        /// </summary>
        private List<SearchPicInfo> _data = new List<SearchPicInfo>();

        public int result { get => _result; set { _result = value; } }
        public List<SearchPicInfo> datas { get => _data; set { _data = value; } }
    }
}
