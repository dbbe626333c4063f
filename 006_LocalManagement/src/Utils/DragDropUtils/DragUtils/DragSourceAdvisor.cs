/*
 * Holds the settings of one drag source as dependency properties, so they can be set or bound in
 * XAML: the element that starts the drag, its data, the allowed effects and an optional feedback
 * element. Deriving from Freezable lets instances be declared as resources and copied. Each value
 * change of DragSource goes through the static property callback to the virtual
 * OnDragSourceChanged, which raises DragSourceChanged. FinishDrag ignores the drag result.
 */
using System;
using System.Windows;

namespace LocalManagement.Utils.DragDropUtils.DragUtils
{
	/// <summary>
	/// 拖放操作的源代码建议者
	/// </summary>
    public class DragSourceAdvisor : Freezable, IDragSourceAdvisor
    {
        /// <summary>
        /// 识别 <see cref="DragSource"/> dependency属性
        /// </summary>
        public static readonly DependencyProperty DragSourceProperty = DependencyProperty.Register(
            nameof(DragSource), typeof(FrameworkElement), typeof(DragSourceAdvisor), new PropertyMetadata(default(FrameworkElement), OnDragSourceChanged));
        /// <summary>
        /// 识别 <see cref="DragData"/> dependency属性
        /// </summary>
        public static readonly DependencyProperty DragDataProperty = DependencyProperty.Register(
            nameof(DragData), typeof(DataObject), typeof(DragSourceAdvisor), new PropertyMetadata(default(DataObject)));
        /// <summary>
        /// 识别 <see cref="SupportedEffects"/> dependency属性
        /// </summary>
        public static readonly DependencyProperty SupportedEffectsProperty = DependencyProperty.Register(
            nameof(SupportedEffects), typeof(DragDropEffects), typeof(DragSourceAdvisor), new PropertyMetadata(default(DragDropEffects)));
        /// <summary>
        /// 识别 <see cref="IsDragFeedbackSupported"/> dependency属性
        /// </summary>
        public static readonly DependencyProperty IsDragFeedbackSupportedProperty = DependencyProperty.Register(
            nameof(IsDragFeedbackSupported), typeof(bool), typeof(DragSourceAdvisor), new PropertyMetadata(default(bool)));
        /// <summary>
        /// 标识 <see cref="DragFeedback"/> dependency属性
        /// </summary>
        public static readonly DependencyProperty DragFeedbackProperty = DependencyProperty.Register(
            nameof(DragFeedback), typeof(FrameworkElement), typeof(DragSourceAdvisor), new PropertyMetadata(default(FrameworkElement)));
        /// <summary>
        /// 事件，在<see cref="DragSource"/>属性时发生
        /// </summary>
        public event EventHandler DragSourceChanged;

        /// <summary>
        /// WPF property callbacks are static, so the changed object is cast back to reach its own
        /// virtual method. The cast yields null for any other type and nothing is raised. The
        /// callback runs on every value change, including a change to null.
        /// </summary>
        private static void OnDragSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as DragSourceAdvisor )?.OnDragSourceChanged();
        }

        /// <summary>
        /// 取得或设定启动拖放操所使用的UIElement
        /// </summary>
        public FrameworkElement DragSource
        {
            // Returns null until a source is set, because the registered default is
            // default(FrameworkElement).
            get => (FrameworkElement) GetValue(DragSourceProperty);
            set => SetValue(DragSourceProperty, value);
        }
        /// <summary>
        /// 取得或设定拖放操所使用的资料
        /// </summary>
        public DataObject DragData
        {
            // Null until set, like DragSource.
            get => (DataObject) GetValue(DragDataProperty);
            set => SetValue(DragDataProperty, value);
        }
        /// <summary>
        /// 获取或设置放置资的允许效果
        /// </summary>
        public DragDropEffects SupportedEffects
        {
            // The registered default is default(DragDropEffects), which is None, so no effect is
            // allowed unless a value is set.
            get => (DragDropEffects) GetValue(SupportedEffectsProperty);
            set => SetValue(SupportedEffectsProperty, value);
        }
        /// <summary>
        /// 取得或设定价在拖放过程中是否要显示指示
        /// </summary>
        public bool IsDragFeedbackSupported
        {
            // False by default.
            get => (bool) GetValue(IsDragFeedbackSupportedProperty);
            set => SetValue(IsDragFeedbackSupportedProperty, value);
        }

        /// <summary>
        /// 取得或设定拖放操作时用来指示的UIElement
        /// </summary>
        public FrameworkElement DragFeedback
        {
            // Null until set.
            get => (FrameworkElement) GetValue(DragFeedbackProperty);
            set => SetValue(DragFeedbackProperty, value);
        }
        /// <summary>
        /// 完成拖放操作
        /// </summary>
        /// <param name="resultEffects">拖放操作的结果</param>
        public void FinishDrag( System.Windows.DragDropEffects resultEffects )
        {
			// do nothing
        }
        /// <summary>
        /// 创建这个DragSourceAdvisor类的新实例，作为<see cref="Freezable"/>对象派生类
        /// </summary>
        /// <returns>创建的实例</returns>
        protected override Freezable CreateInstanceCore( )
        {
            // Freezable's cloning and freezing call this to get an empty instance of the right
            // type, then fill in its property values.
            return new DragSourceAdvisor();
        }
        /// <summary>
        ///（受保护）在<see cref="DragSource"/>属性发生引发<see cref="DragSourceChanged"/>event
        ///此方法由<see cref="DragSourceProperty"/>dependency属性的PropertyChangedCallback回呼方法调用
        /// </summary>
        protected virtual void OnDragSourceChanged( )
        {
            // Copying the delegate to a local first means a handler removed between the null check
            // and the call cannot cause a null reference.
            var h = DragSourceChanged;
            h?.Invoke(this, EventArgs.Empty);
        }

    }
}
