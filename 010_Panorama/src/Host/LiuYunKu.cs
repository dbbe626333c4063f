namespace Panorama.ViewModels
{
    /// <summary>
    /// Stand-in for the account and billing front the copy dialog asks: no membership is sold
    /// here, so every membership type reads "0" (unpaid) and a recharge request goes to the
    /// client's "Recharge" service; texts are shown as the code gives them.
    /// </summary>
    internal static class LiuYunKu
    {
        public static Account UserInfo { get; } = new Account();

        public static Account EnterpriseInfo { get; } = new Account();

        public static LanguageTable Language { get; } = new LanguageTable();

        public static void ExternalProcessing(ExecuteType type, string title, object parameter)
        {
            if (type == ExecuteType.Recharge)
                PelneZa.GlobalInfo.Service.Invoke("Recharge", parameter);
        }

        internal class Account
        {
            public MembershipInfo Membership { get; } = new MembershipInfo();
        }

        internal class MembershipInfo
        {
            public string MemberShipType => "0";
        }

        internal class LanguageTable
        {
            public string this[string text] => text;
        }
    }

    internal enum ExecuteType
    {
        Recharge
    }
}
