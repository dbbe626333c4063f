/*
 * Public fields carrying a logged-in user's identity, token, avatar, signature and VIP flags.
 */
namespace PelneZa
{
    public class LoginInfo
    {
        public string user_name;

        public string nick_name;

        public int user_id;

        public string user_token;

        public string user_img;

        public int vip_status;

        public int is_vip;

        public string user_signature;
    }
}
