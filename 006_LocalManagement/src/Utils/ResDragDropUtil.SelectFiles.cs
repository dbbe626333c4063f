/*
 * Builds a preview file name and tip from the data type, then opens a fixed-size, topmost
 * selection dialog over the candidate dictionary through Caliburn.Micro's window manager. Once the
 * dialog closes, it returns the view model's selected items, or null.
 */
using PelneZa;
using LocalManagement.Models;
using LocalManagement.ViewModels.MyAdd.Windows;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;

namespace LocalManagement.Utils
{
    public abstract partial class ResDragDropUtil
    {
        /// <summary>
        /// Shows a modal picker over the candidates in dic and returns the items the user
        /// chose, or null when the dialog does not return true.
        /// </summary>
        public static async Task<List<CommonModel>> ShowSelectDataTypeFilesWindow(DataType dataType, Dictionary<string, string> dic)
        {
            var name = dataType.ToString();
            // For a type such as SKIN this gives "SKINPreview.jpg" and a tip of the type name plus
            // a suffix, while DESKTOP_PET uses a bare "Preview.jpg" and an empty tip.
            var result = $"{name}Preview.jpg";
            var tip = $"{name}封面";
            var isLightCase = dataType == DataType.DESKTOP_PET;
            if (isLightCase)
            {
                result = "Preview.jpg";
                tip = "";
            }

            var settings = new Dictionary<string, object>
            {
                ["ResizeMode"] = null,
                ["Topmost"] = true,
                ["Width"] = 500,
                ["Height"] = 360
            };
            // A default Point is (0,0), so IsEmpty is true and the dialog is placed manually at
            // the screen's top-left corner.
            var point = new System.Drawing.Point();
            if (point.IsEmpty)
            {
                settings["WindowStartupLocation"] = WindowStartupLocation.Manual;
                settings["Left"] = point.X;
                settings["Top"] = point.Y;
            }
            else
            {
                settings["WindowStartupLocation"] = WindowStartupLocation.CenterScreen;
            }

            var vm = new SelectItemViewModel(dic, result, tip, isLightCase);
            vm.IsLightCase = isLightCase;
            var w = Caliburn.Micro.IoC.Get<Caliburn.Micro.IWindowManager>().ShowDialogAsync(vm, null, settings);

            // Awaiting suspends this method until the window closes. Only an explicit true returns
            // selections; false or null yields null.
            bool? selected = await w;
            if (selected == true)
            {
                return vm.GetSelectedItems();
            }
            else
            {
                return null;
            }
        }
    }
}
