using System.Collections.Generic;

namespace PelneZa
{
    /// <summary>
    /// Top-level category. Children are ChildListItem nodes, which carry the level and parent data
    /// that this type lacks.
    /// </summary>
    public class Category
    {
        public Category()
        {
        }

        public int ClassId { get; set; }

        public string Name { get; set; }

        public int res_num { get; set; }

        public List<ChildListItem> ChildList { get; set; }
    }
}
