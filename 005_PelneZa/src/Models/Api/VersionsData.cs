/*
 * Adds a list of files to the shared upgrade version fields.
 */
using System.Collections.Generic;

namespace PelneZa.Models.Api
{
    public class VersionsData : UpgradeBase
    {
        public List<UpgradeFile> file_list { get; set; }
    }
}
