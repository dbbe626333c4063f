/*
 * Wraps one search keyword string under key_name.
 */
namespace PelneZa.Models
{
    public class SearchKeyInfoDto
    {
        public string key_name { get; set; }
    }
}
