/*
 * Gives each drag-and-drop behavior a shared attach and clean-up lifecycle. Attaching subscribes
 * to the element's Unloaded event, resets the clean-up flag, runs validation and then Initialize.
 * Either detaching or unloading runs clean-up, which unsubscribes and calls Uninitialize.
 */
using System.Windows;

using Microsoft.Xaml.Behaviors;

namespace LocalManagement.Utils.DragDropUtils.BehaviorUtils
{
	/// <summary>
	/// 视线<see cref="Behavior{T}"/>的可拖放、可放置的各种<see cref="Behavior{T}"/>基底类
	/// </summary>
	public abstract class BehaviorBase<T> : Behavior<T> where T : FrameworkElement
	{
		/// <summary>
		/// Makes sure Uninitialize runs at most once per attach, even when both Unloaded and
		/// OnDetaching fire.
		/// </summary>
		private bool _isCleanedUp;
		/// <summary> 构造<see cref="BehaviorBase{T}"/></summary>
		protected BehaviorBase()
		{
		}
		/// <inheritdoc />
		protected override void OnAttached( )
		{
            base.OnAttached();
            this.AssociatedObject.Unloaded += AssociatedObject_Unloaded;
			// Reset on every attach so that a behavior cleaned up earlier can be attached again
			// and run Uninitialize again later.
			_isCleanedUp = false;
			// Validation runs before Initialize, so a subclass that throws here stops
			// initialization from starting.
			ValidateRequiredProperties();
			this.Initialize();
		}
		/// <inheritdoc />
		protected override void OnDetaching()
		{
			this.CleanUp();
			base.OnDetaching();
		}
		/// <summary>
		/// 验证必须的属性之一是否发生null值
		/// </summary>
		protected virtual void ValidateRequiredProperties( )
		{
		}
		/// <summary>
		/// 初始化
		/// </summary>
		protected virtual void Initialize( )
		{
		}
		/// <summary>
		/// 解除初始化
		/// </summary>
		protected virtual void Uninitialize( )
		{
		}

		private void AssociatedObject_Unloaded( object sender, System.EventArgs e )
		{
			this.CleanUp();
		}

		private void CleanUp( )
		{
			if( _isCleanedUp) { return; }

			this._isCleanedUp = true;

			// A behavior that is already detached may have no associated object, so the
			// unsubscribe is skipped.
			if( this.AssociatedObject != null)
			{
				this.AssociatedObject.Unloaded -= AssociatedObject_Unloaded;
			}

			this.Uninitialize();
		}


	}
}
