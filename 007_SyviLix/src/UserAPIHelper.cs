using PelneZa;
using PelneZa.Models.User;
using System.Threading.Tasks;

namespace SyviLix
{
    /// <summary>
    /// The account API the security-centre screens call, on PelneZa's user API (ApiAddress.User).
    /// </summary>
    public static class UserAPIHelper
    {
        /// <summary>
        /// Verification codes, password reset and email binding.
        /// </summary>
        public static class Auth
        {
            /// <summary>
            /// Behaviour code of a code sent to bind an email. The server's codes are not in the
            /// tree: value chosen.
            /// </summary>
            public const int EmailBindingBehavior = 4;

            /// <summary>
            /// How the last phone code was sent; a reset must name the same channel.
            /// </summary>
            static VerifyType phoneVerifyType = VerifyType.短信;

            /// <summary>
            /// Sends a code to the phone, by voice call when Method is "voice", else by text.
            /// Type is the behaviour the code is for.
            /// </summary>
            public static Task<WebResult> GetCaptcha(GetCaptchaArgs args)
            {
                var api = LykApi.GetUserApi();
                if (args.Method == "voice")
                {
                    phoneVerifyType = VerifyType.语音;
                    return api.VoiceVerificationCode(GlobalInfo.UserToken, args.AreaCode, args.PhoneNumber, args.Type);
                }
                phoneVerifyType = VerifyType.短信;
                return api.SMSVerificationCode(GlobalInfo.UserToken, args.AreaCode, args.PhoneNumber, args.Type);
            }

            /// <summary>
            /// Resets the password of the account bound to the phone with the code it was sent.
            /// </summary>
            public static Task<WebResult> SetNewPassword(string phoneNumber, string verificationCode, string password, string areaCode)
            {
                return LykApi.GetUserApi().FindPasswordByPhone((int)phoneVerifyType, areaCode, phoneNumber, password, verificationCode);
            }

            /// <summary>
            /// Sends a code to the email to be bound.
            /// </summary>
            public static Task<WebResult> SendEmailVerificationCode(string email, string token)
            {
                return LykApi.GetUserApi().EmailVerificationCode(token, email, EmailBindingBehavior);
            }

            /// <summary>
            /// Binds the email to the signed-in account with the code it was sent.
            /// </summary>
            public static Task<WebResult> EmailBinding(string email, string verificationCode, string token)
            {
                return LykApi.GetUserApi().Request("/api/user/email-bound", ("token", token), ("email", email), ("verify", verificationCode));
            }
        }
    }
}
