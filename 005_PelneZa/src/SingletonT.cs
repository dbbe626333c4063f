namespace PelneZa
{
    /// <summary>
    /// 泛型单例基类，实例由 <see cref="Singleton.Get{T}"/> 创建并缓存
    /// </summary>
    public abstract class Singleton<T> : Singleton where T : class, ISingleton
    {
        /// <summary>
        /// 单例实例
        /// </summary>
        public static T Instance => Get<T>();
    }
}
