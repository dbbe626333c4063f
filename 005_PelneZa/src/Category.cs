/*
 * Holds a resource category's data. CategoryID and CategoyName are aliases that read and write
 * ClassId and Name. The nested Item type forms a tree of nodes, and InitList fills it in so that
 * no level has a null List.
 */
using System.Collections.Generic;

namespace PelneZa
{
    public class Category
    {
        public Category()
        {
        }

        /// <summary>
        /// Sets only ClassId and Name; ChildList and List stay null until they are assigned.
        /// </summary>
        public Category(int classId, string name)
        {
            ClassId = classId;
            Name = name;
        }

        /// <summary>
        /// 分类ID（同 <see cref="ClassId"/>）
        /// </summary>
        public int CategoryID { get => ClassId; set => ClassId = value; }

        /// <summary>
        /// 分类名（同 <see cref="Name"/>）
        /// </summary>
        public string CategoyName { get => Name; set => Name = value; }

        /// <summary>
        /// Backing value for CategoryID, so assigning either one changes both.
        /// </summary>
        public int ClassId { get; set; }

        public string Name { get; set; }

        public int res_num { get; set; }

        public List<ChildListItem> ChildList { get; set; }

        /// <summary>
        /// 资源总数
        /// </summary>
        public long Count { get; set; }

        /// <summary>
        /// 资源总数（接口的 res_total）
        /// </summary>
        public int ResTotal { get; set; }

        /// <summary>
        /// 分类的种类
        /// </summary>
        public int CategoryType { get; set; }

        /// <summary>
        /// 下级分类
        /// </summary>
        public List<Item> List { get; set; }

        /// <summary>
        /// 分类节点
        /// </summary>
        public class Item
        {
            public int Id { get; set; }

            public string Name { get; set; }

            public long Count { get; set; }

            public List<Item> List { get; set; }

            /// <summary>
            /// 补齐各级的下级列表（没有时为空列表）
            /// </summary>
            public void InitList()
            {
                // Creating the list first lets the loop below run. Each child repeats this step,
                // so after one call on the root every node in the tree has a non-null, possibly
                // empty List.
                if (List == null)
                    List = new List<Item>();
                foreach (var item in List)
                    item.InitList();
            }
        }
    }
}
