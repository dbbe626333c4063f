/*
 * Two data holders: one maps integer keys to version strings, the other is a checkable row whose
 * IsCheck setter goes through the NotifyBase Set helper.
 */
using System.Collections.Generic;
using PelneZa;

namespace FirstPage.Model
{
    public class ResDebugInfo {
        //调试界面，资源包的GPU图形渲染调试信息
        public Dictionary<int, string> version { get; set; }
        public Dictionary<int, string> renderer_version { get; set; }
    }

    public class ResDebugRender: NotifyBase {
        #region Fileds
        int id;
        int name;
        bool ischeck;
        #endregion
        #region Properties
        public int ID {
            get { return id; }
            // ID and Name assign their fields directly, without calling Set.
            set {
                id = value; 
            }
        }

        public int Name {
            get { return name; }
            set {
                name = value; 
            }
        }

        public bool IsCheck {
            get { return ischeck; }
            set {
                // Set receives the field by ref, so the base class itself stores the new value.
                Set(ref ischeck, value); 
            }
        }
        #endregion
    }
}
