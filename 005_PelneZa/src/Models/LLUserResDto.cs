/*
 * Pairs an ll_id with a user_id as a two-integer record.
 */
namespace PelneZa.Models
{
    public class LLUserResDto
    {
        public int ll_id { get; set; }
        public int user_id { get; set; }
    }
}
