using System.Collections.Generic;
using System.Linq;

namespace MImageWaterfallView.Tools
{
    /// <summary>
    ///     缓冲队列系统(次缓冲队列,可替换处理历史,栈的顺序是按照队列顺序来的)
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class MBufferList<T>
    {
        /// <summary>
        /// Items are written into the current list; a pop drains that list and turns writing to the other.
        /// </summary>
        private List<T> _firstList;

        /// <summary>
        ///     用于保存的替代list（第二缓存队列）
        /// </summary>
        private List<T> _secondList;

        /// <summary>
        ///     当前写入的队列标识
        /// </summary>
        private int _top;

        /// <summary>
        ///     是否准备好了，暂时没有用
        /// </summary>
        public bool isLoad;

        public MBufferList()
        {
            _firstList = new List<T>();
            _secondList = new List<T>();
            // _top only alternates between -1 and 1. -1 means writes go to _firstList.
            _top = -1;
        }

        /// <summary>
        ///     添加项目
        /// </summary>
        /// <param name="item"></param>
        public void AddBuffer(T item)
        {
            (_top == -1 ? _firstList : _secondList).Add(item);
        }

        /// <summary>
        ///     取出指定的项目,但是不要循环取出其他历史项目,不然会找出最尾
        /// </summary>
        /// <returns></returns>
        public T PopupallAtLast()
        {
            //使用这种形式来在两个缓冲队列切换，是为了避免for循环过程中有冲突导致的错误
            var list = _top == -1 ? _firstList : _secondList;
            _top = -_top;
            // Only the last item survives and the rest are discarded. An empty list gives
            // default(T).
            var last = list.LastOrDefault();
            list.Clear();
            return last;
        }

        /// <summary>
        ///     取出所有的项目
        /// </summary>
        /// <returns></returns>
        public List<T> PopupallList()
        {
            //使用这种形式来在两个缓冲队列切换，是为了避免for循环过程中有冲突导致的错误
            var list = _top == -1 ? _firstList : _secondList;
            _top = -_top;
            // The copy is taken before Clear, so the returned list stays filled.
            var result = new List<T>(list);
            list.Clear();
            return result;
        }
    }
}
