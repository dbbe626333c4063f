namespace FirstPage.Model
{
    public partial class CommonModel
    {
        public CommonModel()
        {
        }

        /// <summary>
        /// A choice with its id, shown text, state and value (e.g. a 3ds Max version: year, "year", version number).
        /// </summary>
        public CommonModel(int id, string name, bool isEnabled, bool isSelected, object data)
        {
            Id = id;
            Name = name;
            IsEnabled = isEnabled;
            IsSelected = isSelected;
            Data = data;
        }

        /// <summary>
        /// Columns of a file-list row: kind, name, size, time, path key, is-folder, the file's details.
        /// </summary>
        public object Data1 { get; set; }
        public object Data2 { get; set; }
        public object Data3 { get; set; }
        public object Data4 { get; set; }
        public object Data5 { get; set; }
        public object Data6 { get; set; }
        public object Data7 { get; set; }
    }
}
