/*
 * Represents one tag with an id, a name, a fixed data type and three display flags. Each node's
 * rename callback starts out pointing at its own server call, and delete handling is left for
 * outside code to set. A rename sends the node's id and the new name to the server, together with
 * the user token. The local name changes only after the server reports success. Clone makes a copy
 * with the same values and its own rename callback.
 */
namespace PelneZa.Model
{
    public class TagNode: NotifyBase
    {
        private int _id;

        public int Id
        {
            get => _id;
            set => _id = value;
        }

        /// <summary>
        /// Readonly, so it is set once by the constructor and kept for the node's lifetime.
        /// </summary>
        private readonly DataType _dataType;

        public DataType DataType => _dataType;

        private System.Action<string> _endRename;

        public System.Action<string> EndRename
        {
            get => _endRename;
            set => _endRename = value;
        }

        private System.Action<TagNode> _deleteNodeAction;

        public System.Action<TagNode> DeleteNodeAction
        {
            get => _deleteNodeAction;
            set => _deleteNodeAction = value;
        }

        private string _name;

        public string Name
        {
            get => _name;
            set => _name = value;
        }
        private bool _isShow = true;

        public bool IsShow
        {
            get => _isShow;
            set => _isShow = value;
        }

        private bool _isSelected = false;
        public bool IsSelected
        {
            get=> _isSelected;
            set => _isSelected=value;
        }
        private bool _isRename = false;

        public bool IsRename
        {
            get => _isRename;
            set=> _isRename=value;
        }
        /// <summary>
        /// Async void, so callers cannot await it or see when the server reply arrives; Name may
        /// still hold the old value right after the call.
        /// </summary>
        async void OnEndRename(string newName)
        {
            var webNode = await LykApi.GetDownloadApi().EditTagName(new
            {
                user_token = LykApi.GetUserToken(),
                tag_id = this.Id,
                tag_name = newName
            });
            // Name changes only when the server reports success; on failure the node keeps its
            // old name.
            if (webNode != null && webNode.IsOk)
            {
                Name = newName;
            }
        }

        public TagNode(DataType dataType)
        {
            _dataType = dataType;
            // Every new node renames itself through the server unless EndRename is replaced later.
            _endRename = OnEndRename;
        }

        public TagNode(DataType dataType, int id, string name) : this(dataType)
        {
            _id = id;
            _name = name;
        }

        public TagNode Clone()
        {
            // The copy's EndRename is bound to the copy itself, not to this node, and its
            // DeleteNodeAction is left null.
            return new TagNode(_dataType, _id, _name) { IsShow = IsShow, IsSelected = IsSelected, IsRename = IsRename };
        }
    }
}
