using PelneZa;

namespace OnlineManagement
{
    /// <summary>
    /// One resource type offered in the type list: its DataType and the name shown.
    /// </summary>
    public class TypeModel : NotifyBase
    {
        private string name;

        public TypeModel(DataType dataType, string name)
        {
            DataType = dataType;
            Name = name;
        }

        public DataType DataType { get; set; }

        public string Name
        {
            get { return name; }
            set { Set(ref name, value); }
        }
    }
}
