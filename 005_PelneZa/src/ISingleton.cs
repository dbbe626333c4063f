namespace PelneZa
{
    /// <summary>
    /// 单例标记接口：<see cref="Singleton.Get{T}"/> 只创建实现它的类型
    /// </summary>
    public interface ISingleton
    {
    }
}
