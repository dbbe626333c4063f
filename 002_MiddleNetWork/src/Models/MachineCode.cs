/*
 * Plain data holder pairing a unique code string with an MD5 code string.
 */
namespace MiddleNetWork.Models
{
    public class MachineCode
    {
        public string Unique_code { get; set; }
        public string Md5_code { get; set; }
    }
}
