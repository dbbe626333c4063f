namespace PelneZa
{
    /// <summary>
    /// 网络共享文件夹的连接（Windows 网络连接）
    /// </summary>
    public class WNetUtil
    {
    }
}
