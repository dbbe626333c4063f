using Caliburn.Micro;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace PelneZa.Options.ViewModels
{
    /// <summary>
    /// Lists material libraries with their counts. Every item starts checked.
    /// </summary>
    public class Export3DLViewModel : Screen
    {
        private ObservableCollection<MaterialData> materialCollections;
        private string exportPath;
        private int exportCount;
        private int exportTotal;

        public Export3DLViewModel()
        {
            this.materialCollections = new ObservableCollection<MaterialData>();
            Material3DData data = new Material3DData();
            // Each MaterialCount entry becomes one row, in the dictionary's enumeration order.
            foreach (KeyValuePair<string, int> pair in data.MaterialCount)
            {
                this.MaterialCollections.Add(new MaterialData(pair.Key, pair.Value));
            }
        }

        public ObservableCollection<MaterialData> MaterialCollections
        {
            get { return this.materialCollections; }
            set
            {
                this.materialCollections = value;
                base.NotifyOfPropertyChange("MaterialCollections");
            }
        }

        public string ExportPath
        {
            get { return this.exportPath; }
            set
            {
                this.exportPath = value;
                base.NotifyOfPropertyChange("ExportPath");
            }
        }

        public int ExportCount
        {
            get { return this.exportCount; }
            set
            {
                this.exportCount = value;
                base.NotifyOfPropertyChange("ExportCount");
            }
        }

        public int ExportTotal
        {
            get { return this.exportTotal; }
            set
            {
                this.exportTotal = value;
                base.NotifyOfPropertyChange("ExportTotal");
            }
        }
    }
}
