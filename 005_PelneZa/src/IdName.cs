namespace PelneZa
{
    /// <summary>
    /// ID 与名称
    /// </summary>
    public class IdName
    {
        public int Id { get; set; }

        public string Name { get; set; }
    }
}
