/*
 * Groups the light style options into three lists, by atmosphere, space and type, and each entry
 * carries its own check flag.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace PelneZa.Models
{
    public class LightInfoResult
    {
        public List<LightStyleResult> atmosphere_list { get; set; }
        public List<LightStyleResult> space_list { get; set; }
        public List<LightStyleResult> type_list { get; set; }
    }
}
