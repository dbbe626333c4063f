/*
 * Bindable view model holding an image's display width and height as doubles. Each setter stores a
 * changed value and then announces it by property name through NofityPropertyChanged, so bindings
 * refresh. Setting an unchanged value does nothing.
 */
using System.ComponentModel;

namespace MImageWaterfallView.Models
{
    public class MImageViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// 数据绑定属性通知事件
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private double _showImageWidth;

        private double _showImageheight;

        /// <summary>
        /// 图像显示宽度
        /// </summary>
        public double ShowImageWidth
        {
            get { return this._showImageWidth; }
            set
            {
                // This is an exact double comparison, so assigning an equal size raises no event.
                if (this._showImageWidth != value)
                {
                    this._showImageWidth = value;
                    this.NofityPropertyChanged("ShowImageWidth");
                }
            }
        }

        /// <summary>
        /// 图像显示高度
        /// </summary>
        public double ShowImageHeight
        {
            get { return this._showImageheight; }
            set
            {
                if (this._showImageheight != value)
                {
                    this._showImageheight = value;
                    // The name passed must match the property name exactly, or bindings will not
                    // refresh.
                    this.NofityPropertyChanged("ShowImageHeight");
                }
            }
        }

        /// <summary>
        /// 属性通知
        /// </summary>
        /// <param name="propertyName">属性名称</param>
        private void NofityPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means a subscriber removed on another thread
            // between the null check and the call cannot leave it null.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
