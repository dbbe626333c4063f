/*
 * Backs the download tip popup with a two-way bound checkbox and a confirm command that saves the
 * inverse of the checkbox to the shared config, then closes the screen.
 */
using PelneZa;
using System;

namespace FirstPage.ViewModels
{
    /// <summary>
    ///  下载提示的弹出框. 里面的数据.
    /// </summary>
	public class DownloadTipViewModel : Caliburn.Micro.Screen
    {
        /// <summary>
        /// 构造函数
        /// </summary>
		public DownloadTipViewModel()
        {
            //默认为false.
            IsCheck = false;
        }

        private RelayCommand _sureCmd;
        /// <summary>
        /// 下面的确认. 按钮事件
        /// </summary>
        public RelayCommand SureCmd
        {
            get
            {
                // The command is built on first read and reused on later reads.
                if (_sureCmd == null)
                    _sureCmd = new RelayCommand(async (a) =>
                    {
                        // Ticking the box turns the tip off: a checked box stores false.
                        CommonStaticProperty.Instance.Config.IsShowDownloadTip = !IsCheck;

                        // Closing with true hands a positive dialog result back to the caller.
                        await TryCloseAsync(true);
                    });

                return _sureCmd;
            }
        }


        //是否勾选的   双向绑定. 数据.
        bool _isCheck;
        /// <summary>
        /// 是否勾选.   双向绑定
        /// </summary>
        public bool IsCheck
        {
            get => _isCheck;
            set
            {
                // Set stores the value and notifies the view when it changes.
                Set(ref _isCheck, value);
            }
        }

    }
}
