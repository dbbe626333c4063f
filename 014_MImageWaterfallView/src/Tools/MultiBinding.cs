/*
 * Subclass of the WPF MultiBinding whose constructors fill its Bindings collection with two or
 * three given bindings.
 */
using System.Windows;
using System.Windows.Data;

namespace MImageWaterfallView.Tools
{
    /// <summary>
    /// Creates MultiBinding with the specified bindings.
    /// </summary>
    public class MultiBinding : System.Windows.Data.MultiBinding
    {
        public MultiBinding(BindingBase b1, BindingBase b2)
        {
            // Bindings are added in argument order, which sets the index each value has in the
            // converter's values array.
            this.Bindings.Add(b1);
            this.Bindings.Add(b2);
        }

        public MultiBinding(BindingBase b1, BindingBase b2, BindingBase b3)
        {
            this.Bindings.Add(b1);
            this.Bindings.Add(b2);
            this.Bindings.Add(b3);
        }
    }
}
