namespace PelneZa
{
    /// <summary>
    /// 下载的来源
    /// </summary>
    public enum DownSourceEnum
    {
        None,
        DownSourceDefault,
        PC,
        Online,
        比较图片
    }

    /// <summary>
    /// 下载的方式
    /// </summary>
    public enum DownWayEnum
    {
        DownWay1 = 1,
        DirectPath,
        Detail,
        批量,
        单个
    }

    /// <summary>
    /// 下载的渠道（入口）
    /// </summary>
    public enum DownChannelEnum
    {
        DownChannelOnlinePage = 1,
        Detail,
        Yunku,
        ScaleRender,
        LiuYunKu,
        Bendi,
        图片批量下载
    }
}
