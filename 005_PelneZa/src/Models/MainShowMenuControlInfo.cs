/*
 * Carries the settings for showing a main menu view: the menu, search text and mode, image search
 * URL, resource type, result lists and loose payloads.
 */
using PelneZa.Enums;

namespace PelneZa.Models
{
    /// <summary>
    /// Several members share a type, such as Menu, ShowType and MenuId, or ResType, ClassId and
    /// DataType, and nothing here links them, so each caller decides which one to fill.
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
        public HomeMenuType ShowType { get; set; }
        public string Keyword { get; set; }
        public DataType ClassId { get; set; }
        public string ResourceName { get; set; }
        public string SearchFromSite { get; set; }
        public ResLstDto ResLst { get; set; }
        public bool IsSpecify { get; set; }
        public bool IsSucceed { get; set; }
        /// <summary>
        /// Typed as object, so a reader must cast it to whatever the sender stored.
        /// </summary>
        public object OtherValue { get; set; }
        public DataType DataType { get; set; }
        public object Data { get; set; }
        public HomeMenuType MenuId { get; set; }
        public string ControlName { get; set; }
    }
}
