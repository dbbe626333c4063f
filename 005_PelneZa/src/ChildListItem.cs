/*
 * Tree node for a resource classification, linked down through ChildList and up through Parent.
 * GetClassify searches whole trees depth-first for the deepest node with a given ClassId.
 */
using System;
using System.Collections.Generic;

namespace PelneZa
{
    public class ChildListItem : NotifyBase
    {
        public static ChildListItem GetClassify(List<ChildListItem> classifyList, int resClassifyId)
        {
            // Collects every matching node. The search stops descending at a match but keeps
            // searching other branches, so repeats of the id across the trees all land here.
            Stack<ChildListItem> stack = new Stack<ChildListItem>();
            // Declared null first so that the anonymous method can call itself through this
            // variable.
            Action<ChildListItem> action = null;
            action = delegate (ChildListItem t) {
                if (t.ClassId == resClassifyId)
                {
                    stack.Push(t);
                    return;
                }
                if (t.ChildList != null && t.ChildList.Count > 0)
                {
                    foreach (ChildListItem childListItem in t.ChildList)
                    {
                        action(childListItem);
                    }
                }
            };
            foreach (ChildListItem childListItem in classifyList)
            {
                action(childListItem);
            }
            ChildListItem result = null;
            int num = 0;
            while (stack.Count > 0)
            {
                ChildListItem childListItem2 = stack.Pop();
                // The test is strict and num starts at 0, so a match at level 0 or below is never
                // returned. With matches at levels 1 and 2, the level-2 node is returned; with no
                // match, the result is null.
                if (childListItem2.class_level > num)
                {
                    num = childListItem2.class_level;
                    result = childListItem2;
                }
            }
            return result;
        }

        public bool IsSelected { get; set; }

        public int class_pid { get; set; }

        public int class_level { get; set; }

        public int ClassId { get; set; }

        public string Name { get; set; }

        public int TypeId { get; set; }

        public int res_num { get; set; }

        public List<ChildListItem> ChildList { get; set; }

        public ChildListItem Parent { get; set; }

        public ChildListItem()
        {
        }
    }
}
