/*
 * Holds an upload-permission reply as six plain properties: an int flag, four int sizes and a text
 * description. Nothing here validates them or derives one from another, and each getter and setter
 * only touches its own backing field.
 */
namespace LocalManagement.Models.Api
{
    public class CanUploadResApiInfo
    {
        private int isVip;

        public int is_vip
        {
            get { return isVip; }
            set { isVip = value; }
        }


        /// <summary>
        /// All size values are int, so each is capped at 2,147,483,647 in whatever unit the sender
        /// uses, and a larger value cannot be stored.
        /// </summary>
        private int vipSpaceSize;

        public int vip_space_size
        {
            get { return vipSpaceSize; }
            set { vipSpaceSize = value; }
        }


        private int userTotalSpaceSize;

        public int user_total_space_size
        {
            get { return userTotalSpaceSize; }
            set { userTotalSpaceSize = value; }
        }


        private int userSurplusSpaceSize;

        public int user_surplus_space_size
        {
            get { return userSurplusSpaceSize; }
            set { userSurplusSpaceSize = value; }
        }


        private int needNewSpaceSize;

        public int need_new_space_size
        {
            get { return needNewSpaceSize; }
            set { needNewSpaceSize = value; }
        }


        private string describeText;

        /// <summary>
        /// Exposed as describe, while the backing field is named describeText.
        /// </summary>
        public string describe
        {
            get { return describeText; }
            set { describeText = value; }
        }

    }
}
