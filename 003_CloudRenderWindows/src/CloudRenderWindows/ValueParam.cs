namespace CloudRenderWindows
{
    /// <summary>
    /// 只带一个值的请求参数
    /// </summary>
    public class ValueParam<T>
    {
        public ValueParam(T value)
        {
            this.value = value;
        }

        public T value { get; }
    }
}
