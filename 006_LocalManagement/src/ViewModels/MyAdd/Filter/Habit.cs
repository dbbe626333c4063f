using Caliburn.Micro;

namespace LocalManagement.ViewModels.MyAdd.Filter
{
    /// <summary>
    /// 关于习惯的筛选器
    /// </summary>
    public enum Habit
    {
        /// <summary>
        /// 是否显示日期
        /// </summary>
        IsShowDate = 1,
        /// <summary>
        /// 是否显示最大版本
        /// </summary>
        IsShowMaxVersion,
        /// <summary>
        /// 是否显示大小
        /// </summary>
        IsShowSize,
        /// <summary>
        /// 是否显示星级
        /// </summary>
        IsShowStar,
        /// <summary>
        /// 是否显示置顶
        /// </summary>
        IsShowSetTop,
        /// <summary>
        /// 是否显示在线资源Id
        /// </summary>
        IsShowOnlineResJalvoDorId,
        /// <summary>
        /// 是否显示功能按钮
        /// </summary>
        IsShowOnlineResFunBtn,
        /// <summary>
        /// 是否显示自适应图片
        /// </summary>
        IsShowAdaptivePicture,
        /// <summary>
        /// 是否显示大小等高宽图片
        /// </summary>
        IsEqualHeightAndWidth,
        /// <summary>
        /// 打开自适应图片
        /// </summary>
        AdaptivePictureOn,
        /// <summary>
        /// 关闭自适应图片
        /// </summary>
        AdaptivePictureOff,
    }
}
