namespace FirstPage.Model
{
    /// <summary>
    /// A follow of an author by the user: the fan code it was bound with.
    /// </summary>
    public class FollowInfo
    {
        public string FansSerial { get; set; }
    }

    /// <summary>
    /// Kind of a follow as the website records it.
    /// </summary>
    public enum FollowType
    {
        unknow
    }

    /// <summary>
    /// The website's answer code ("1" is success).
    /// </summary>
    public class error_codes
    {
        public string error_code { get; set; }
    }
}
