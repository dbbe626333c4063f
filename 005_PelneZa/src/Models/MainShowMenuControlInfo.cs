using PelneZa.Enums;

namespace PelneZa.Models
{
    /// <summary>
    /// ImageSearch with ImageUrl and IsSearch with StrSearch select how the home menu view is
    /// filled.
    /// </summary>
    public class MainShowMenuControlInfo
    {
        public HomeMenuType Menu { get; set; }
        public string StrSearch { get; set; }
        public DataType ResType { get; set; }
        public bool IsSearch { get; set; }
        public bool ImageSearch { get; set; }
        public string ImageUrl { get; set; }
        public ResLstDto Ress { get; set; }
    }
}
