using System;

namespace SyviLix.ViewModels.Message.PopupModel
{
    /// <summary>
    /// 弹窗所用的数据：卡片 ID、读到的数据和读取时间
    /// </summary>
    public class Carrier<T>
    {
        public Carrier(int id, T data, DateTime time)
        {
            Id = id;
            Data = data;
            Time = time;
        }

        public int Id { get; }

        public T Data { get; }

        public DateTime Time { get; }
    }
}
