/*
 * Data holder describing a message sender, with a display name, an avatar, a numeric id, a home
 * page and an admin flag, each kept in a plain settable property without change notification.
 */
namespace SyviLix.ViewModels.Message.ContentModel
{
    public class FromerModel
    {
        private string _name;

        public string Name {
            get => _name;
            set => _name = value;
        }

        private string _avatar;

        public string Avatar {
            get => _avatar;
            set => _avatar = value;
        }

        private int _id;
        public int Id {
            get => _id;
            set => _id = value;
        }

        private string _homepage;
        public string HomePage
        {
            get => _homepage;
            set => _homepage = value;
        }

        /// <summary>
        /// 是否管理员
        /// </summary>
        public bool IsAdmin { get; set; }

    }
}
