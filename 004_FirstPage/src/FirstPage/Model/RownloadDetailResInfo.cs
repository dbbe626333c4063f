using PelneZa;
using System.Collections.Generic;

namespace FirstPage.Model
{
    /// <summary>
    /// The download record of a resource the user already holds (ResUrl.detailResInfo).
    /// </summary>
    public class RownloadDetailResInfo
    {
        public string res_name_alias { get; set; }
        public int star_level { get; set; }
        public string tagname_list { get; set; }
        public string remark { get; set; }
        public string class_name { get; set; }
        public string res_style { get; set; }
        public DataType res_type { get; set; }
        public int renderer_version { get; set; }
        public List<string> res_detail { get; set; }
    }
}
