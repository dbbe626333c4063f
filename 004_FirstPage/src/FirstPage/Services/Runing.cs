namespace PelneZa
{
    /// <summary>
    /// Names of the running client's resource folders: the folder on each drive and the company share.
    /// </summary>
    public class Runing
    {
        public static Runing Instance { get; } = new Runing();

        public string ResourceFolder { get; set; } = @":\LYKResource";

        public string ShareName { get; set; } = "LYKResource";
    }
}
