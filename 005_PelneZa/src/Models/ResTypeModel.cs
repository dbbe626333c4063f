/*
 * Pairs a data type with a behavior id, both given to the constructor.
 */
using PelneZa.Enums;

namespace PelneZa.Models
{
    public class ResTypeModel
    {
        public ResTypeModel(DataType dataType, string behaviorId)
        {
            this.DataType = dataType;
            this.BehaviorId = behaviorId;
        }

        public DataType DataType { get; set; }
        /// <summary>
        /// The constructor does not set Name, so it starts null.
        /// </summary>
        public string Name { get; set; }

        public string BehaviorId { get; set; }
    }


}
