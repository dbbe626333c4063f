using System.Collections.Generic;
using System.Linq;
using PelneZa;

namespace LocalManagement.ViewModels.MyAdd.Batch;

/// <summary>
///     批量添加模型
/// </summary>
public class BatchModel : NotifyBase
{
    private bool _isSelected;
    /// <summary>
    /// New entries start out shown.
    /// </summary>
    private bool _isShow = true;
    private string _name;
    private string _cover;
    private List<string> _paths;
    private List<string> _images;
    private List<string> _classifyList;
    private bool _isSkipRepeat;
    private bool _isSuccessAdded;
    private string _successAddedMsg;
    private System.Action _successAction;
    private bool _isShowMessage;
    private string _messageTitle;
    private string _messageContent;

    public BatchModel(List<string> paths, List<string> images, string name = "")
    {
        Paths = paths;
        Images = images;
        // A null or empty name falls back to the folder name of the first path. With no paths,
        // the name is empty. A null paths list throws here.
        Name = string.IsNullOrEmpty(name) ? System.IO.Path.GetFileName((paths.FirstOrDefault() ?? "").TrimEnd('\\', '/')) : name;
        // The cover is null when there are no images. A null images list throws.
        Cover = images.FirstOrDefault();
    }

    /// <summary>
    ///     是否选中
    /// </summary>
    public bool IsSelected
    {
        get => _isSelected;
        set => Set(ref _isSelected, value);
    }

    /// <summary>
    ///     是否显示
    /// </summary>
    public bool IsShow
    {
        get => _isShow;
        set => Set(ref _isShow, value);
    }

    /// <summary>
    ///     名称
    /// </summary>
    public string Name { get => _name; set => _name = value; }

    /// <summary>
    ///     封面
    /// </summary>
    public string Cover { get => _cover; set => _cover = value; }

    /// <summary>
    ///     保存的路径
    /// </summary>
    public List<string> Paths
    {
        get => _paths;
        set => _paths = value;
    }

    public List<string> Images { get => _images; set => _images = value; }

    /// <summary>
    ///     分类
    /// </summary>
    public List<string> ClassifyList
    {
        get => _classifyList;
        set => _classifyList = value;
    }

    /// <summary>
    ///     是否跳过已存在的文件
    /// </summary>
    public bool IsSkipRepeat
    {
        get => _isSkipRepeat;
        set => _isSkipRepeat = value;
    }

    /// <summary>
    ///     是否添加成功
    /// </summary>
    public bool IsSuccessAdded
    {
        get => _isSuccessAdded;
        set => Set(ref _isSuccessAdded, value);
    }

    /// <summary>
    ///     添加成功的提示文本
    /// </summary>
    public string SuccessAddedMsg
    {
        get => _successAddedMsg;
        set => Set(ref _successAddedMsg, value);
    }

    /// <summary>
    ///     成功之后的一个退出提示层
    /// </summary>
    public System.Action SuccessAction
    {
        get => _successAction;
        set => _successAction = value;
    }

    /// <summary>
    ///     是否显示消息
    /// </summary>
    public bool IsShowMessage
    {
        get => _isShowMessage;
        set => Set(ref _isShowMessage, value);
    }

    /// <summary>
    ///     消息标题
    /// </summary>
    public string MessageTitle { get => _messageTitle; set => Set(ref _messageTitle, value); }

    /// <summary>
    ///     消息内容
    /// </summary>
    public string MessageContent { get => _messageContent; set => Set(ref _messageContent, value); }

    /// <summary>
    ///     显示状态消息
    /// </summary>
    /// <param name="title"></param>
    /// <param name="content"></param>
    /// <param name="isSuccess"></param>
    public void ShowStatusMsg(string title, string content = null, bool isSuccess = false)
    {
        if (isSuccess)
            HideStatusMsg();
        else
            IsShowMessage = true;
        // These run after HideStatusMsg, so on success the message stays hidden but still holds
        // the passed title and content.
        MessageTitle = title;
        MessageContent = content;
    }

    /// <summary>
    ///     隐藏状态消息
    /// </summary>
    public void HideStatusMsg()
    {
        // Title and content are cleared as well as hidden.
        IsShowMessage = false;
        MessageTitle = null;
        MessageContent = null;
    }
}
