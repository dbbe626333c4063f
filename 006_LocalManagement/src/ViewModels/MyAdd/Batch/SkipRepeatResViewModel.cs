/*
 * Asks through a fixed-size modal dialog whether items flagged IsSuccessAdded should be skipped,
 * then copies that answer onto every BatchModel. Show's bool result tells the caller whether to go
 * on.
 */
using Caliburn.Micro;
using PelneZa;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace LocalManagement.ViewModels.MyAdd.Batch
{
    /// <summary>
    /// 跳过重复资源界面
    /// </summary>
    public class SkipRepeatResViewModel : ScreenEx
    {
        /// <summary>
        /// 是否跳过重复资源
        /// </summary>
        public bool IsSkipRepeat
        {
            get => isSkipRepeat;
            set => Set(ref isSkipRepeat, value);
        }
        private bool isSkipRepeat;


        /// <summary>
        /// 显示视图
        /// </summary>
        public static async Task<bool> Show(List<BatchModel> data)
        {
            // When no item is flagged IsSuccessAdded there is nothing to ask about, so the dialog
            // is never shown and the caller goes on.
            if (!data.Any(t => t.IsSuccessAdded))
            {
                return true;
            }

            var vm = new SkipRepeatResViewModel();
            var dic = new Dictionary<string, object>
            {
                { "Height", 210 },
                { "Width", 350 },
                { "ResizeMode", ResizeMode.NoResize }
            };
            // ShowDialogAsync yields a nullable bool, so a false or null result falls through to
            // return false.
            if (await new WindowManager().ShowDialogAsync(vm, null, dic) == true)
            {
                // Skipping when every item is flagged would leave nothing to process, so the
                // caller is told to stop.
                if (vm.IsSkipRepeat && data.All(t => t.IsSuccessAdded))
                {
                    return false;
                }

                data.ForEachEx(t => t.IsSkipRepeat = vm.IsSkipRepeat);
                return true;
            }

            return false;
        }
    }
}
