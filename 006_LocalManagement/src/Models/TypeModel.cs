/*
 * Pairs a DataType value with a display name read from that value's description, through SetInfo,
 * which the constructor also uses.
 */
using PelneZa;

namespace LocalManagement.Models
{
    public class TypeModel : NotifyBase
    {
        private DataType dataType;

        public DataType DataType
        {
            // Plain setter, unlike Name: assigning DataType directly leaves Name stale, so change
            // it through SetInfo.
            get { return dataType; }
            set { dataType = value; }
        }


        private string name;

        public string Name
        {
            get { return name; }
            set { Set(ref name, value); }
        }


        public TypeModel(DataType dataType)
        {
            SetInfo(dataType);
        }

        public void SetInfo(DataType dataType)
        {
            DataType = dataType;
            Name = dataType.GetEnumDescription();
        }
    }
}
