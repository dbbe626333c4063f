namespace SoldaLix.Models
{
    /// <summary>
    /// One entry of a combo box (filter style, gamma); the client's style list comes back as JSON of these.
    /// </summary>
    public class ComBoxItemInfo
    {
        public ComBoxItemInfo()
        {
        }

        public ComBoxItemInfo(int id, string name, string value)
        {
            Id = id;
            Name = name;
            Value = value;
        }

        public int Id { get; set; }

        public string Name { get; set; }

        public string Value { get; set; }
    }
}
