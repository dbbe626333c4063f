using System.Threading.Tasks;

namespace MImageWaterfallView
{
    public partial class MImageSmoothView
    {
        private sealed partial class BufferedAction<T>
        {
            /// <summary>
            /// Waits <see cref="time"/> ms while values pile up, then runs the action with the last
            /// one on the owner's dispatcher.
            /// </summary>
            private async void ProcessBufferAsync()
            {
                mBufferList.isLoad = true;
                await Task.Delay(time);
                var buffered = new BufferedValue<T>();
                buffered.parent = this;
                buffered.once = mBufferList.PopupallAtLast();
                owner.Dispatcher.Invoke(buffered.InvokeBuffered);
                mBufferList.isLoad = false;
            }
        }
    }
}
