/*
 * One selectable row of the material library list, holding a name, a count and a checked flag,
 * each of which raises change notifications. New rows start checked, so Export3DLViewModel exports
 * every library with a folder until the user unticks some.
 */
using Caliburn.Micro;

namespace PelneZa.Options.ViewModels
{
    public class MaterialData : PropertyChangedBase
    {
        private bool isChecked;
        private string name;
        private int count;

        public MaterialData(string name, int count)
        {
            this.Name = name;
            this.Count = count;
            this.Checked = true;
        }

        public bool Checked
        {
            get { return this.isChecked; }
            set
            {
                this.isChecked = value;
                base.NotifyOfPropertyChange("Checked");
            }
        }

        public string Name
        {
            get { return this.name; }
            set
            {
                this.name = value;
                base.NotifyOfPropertyChange("Name");
            }
        }

        public int Count
        {
            get { return this.count; }
            set
            {
                this.count = value;
                base.NotifyOfPropertyChange("Count");
            }
        }
    }
}
