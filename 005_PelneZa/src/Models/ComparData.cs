/*
 * Holds one comparison item whose persisted fields are written by XmlSerializer as XML attributes;
 * the two XmlIgnore members are display state only.
 */
using System.Xml.Serialization;

namespace PelneZa.Models
{
    public class ComparData : NotifyBase
    {
        public ComparData()
        {

        }

        /// <summary>
        /// 缓存ID
        /// </summary>
        [XmlAttribute]
        public int LLID { get; set; }

        [XmlAttribute]
        public string ImageUrl { get; set; }

        [XmlAttribute]
        public string IdAlias { get; set; }

        [XmlAttribute]
        public DataType DataType { get; set; }

        [XmlAttribute]
        public string DetailUrlAlias { get; set; }


        /// <summary>
        /// Not saved, so the checked state starts as false after each load; changes go through the
        /// inherited Set helper.
        /// </summary>
        [XmlIgnore]
        public bool IsChecked { get => _isChecked; set => Set(ref _isChecked, value); }
        private bool _isChecked;


        [XmlIgnore]
        public string ShowImageUrl { get; set; }

    }
}
