namespace SyviLix.Implements
{
    /// <summary>
    /// Sign-in result codes (WebResult.Code). NORMAL is the API's success status (1); the other
    /// values are this program's own numbering, as the server's are not known here.
    /// </summary>
    public static class StatusCode
    {
        public const int NORMAL = 1;
        public const int EXIST = 2;
        public const int EXPIRED = 3;
        public const int INVALID = 4;
        public const int NO_EXIST = 5;
        public const int BAN = 6;
        public const int HIGH_RISK_OF_SECRETS_EMAIL = 7;
    }
}
