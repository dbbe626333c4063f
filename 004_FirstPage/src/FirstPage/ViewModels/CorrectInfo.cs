/*
 * Holds an ID, a name and a check flag for one item; only the flag is written through the
 * inherited Set helper, while ID and Name assign their backing fields directly.
 */
using PelneZa;

namespace FirstPage.ViewModels {
    public class CorrectInfo : NotifyBase {
        private bool _IsCheck;
        private int _ID;
        private string _Name;

        /// <summary>
        /// IsCheck is not set here, so it starts false.
        /// </summary>
        public CorrectInfo(int id, string name) {
            ID = id;
            Name = name;
        }
        public bool IsCheck {
            get => _IsCheck;
            set => Set(ref _IsCheck, value);
        }
        public int ID {
            get => _ID;
            set {
                _ID = value;
            }
        }
        public string Name {
            get => _Name;
            set {
                _Name = value;
            }
        }
    }
}
