namespace PelneZa.Utils
{
    /// <summary>
    /// 一个键值对
    /// </summary>
    public class KeyValueModel<TKey, TValue>
    {
        public TKey Key { get; set; }

        public TValue Value { get; set; }
    }
}
