using PelneZa;
using System.Threading.Tasks;

namespace SyviLix.ViewModels.SecurityCenter
{
    /// <summary>
    /// The account security centre's checks that other security screens call.
    /// </summary>
    public class AccountSecurityCenterViewModel
    {
        /// <summary>
        /// Whether the server reports the phone as bound to the account (the token's, or the
        /// given user's when one is named).
        /// </summary>
        public static async Task<bool> CheckPhoneBound(string token, string userid, string phone, string areaCode)
        {
            var result = await LykApi.GetUserApi().Request("/api/user/phone-bound-check", ("token", token), ("userid", userid), ("areaCode", areaCode), ("number", phone));
            return result.IsOk;
        }
    }
}
