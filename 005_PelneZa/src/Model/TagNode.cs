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
        /// Fixed at construction; every update sent from this node carries this data type.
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
        /// Runs as async void, so an exception thrown by the update call or by reading its result
        /// is not observed by any caller.
        /// </summary>
        async void OnEndRename(string newName)
        {
            // Description is sent empty and SortId as zero, so a rename through this call also
            // sends those two values for the tag.
            var webNode = await Global.WebServer.KuWebHelper.UpdatedTagInfoAsync(new TagInfo()
            {
                TagId = this.Id,
                TagName = newName,
                Description = "",
                SortId = 0,
                DataType = this.DataType
            });
            // Id and Name change only when the server reports success and returns at least one
            // tag; on failure or an empty list the node keeps its old values.
            if (webNode.Success)
            {
                var newNode = (webNode.Result.TagInfos.Count > 0 ? webNode.Result.TagInfos[0] : null);
                if (newNode != null)
                {
                    // Id is also taken from the response, so the node follows whatever tag id the
                    // server reports for the rename.
                    Id = newNode.TagId;
                    Name = newNode.TagName;
                }
            }
        }

        public TagNode(DataType dataType)
        {
            _dataType = dataType;
        }

        public TagNode(DataType dataType, int id, string name)
        {
            _dataType = dataType;
            _id = id;
            _name = name;
        }
    }
}
