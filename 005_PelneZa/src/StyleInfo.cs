/*
 * Holds one style's id and name, named like the keys of the JSON sample below.
 */
namespace PelneZa
{
    //{"style_id":201,"style_name":"\u6a58\u8336\u5173\u82b1"}
    public class StyleInfo
    {
        //style_id
        //style_name
        public StyleInfo()
        {
        }
        public int style_id { get; set; } = 0;

        public string style_name { get; set; } = null;
    }
}
