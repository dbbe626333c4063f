/*
 * API request parameters that add one ll_id string to the base fields.
 */
namespace PelneZa.Models.Dto.Param
{
    public class LLIDParams : ApiParamBase
    {
        public string ll_id { get; set; }
    }
}
