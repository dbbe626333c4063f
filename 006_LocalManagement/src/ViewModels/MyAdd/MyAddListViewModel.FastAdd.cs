/*
 * Quick-adds a list of dropped paths to the current data type. After a permission check, it builds
 * two lists: pList from the whole input, and seList from single paths. Empty input ends the call,
 * and login is checked next. Both lists then go to a batch picture add, or to an add window,
 * reusing an open one first. Exceptions are logged, since an async void method has no caller to
 * await it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PelneZa;
using PelneZa.Enums;
using LocalManagement.Core;
using LocalManagement.Models;
using LocalManagement.Utils;

namespace LocalManagement.ViewModels.MyAdd;

public partial class MyAddListViewModel : ScreenEx
{
    #region 名片

    /// <summary>
    /// 列表添加数据 快捷
    /// </summary>
    /// <param name="data"></param>
    public async void FastAddData(List<string> data)
    {
        try
        {
            if (!PermissionUtil.IsCanOperate(DataType, OperateType.Add, true))
            {
                return;
            }

            var pList = new List<string>(ModuleLoader2.WhEkt0agJ(data, false, ModuleLoader2.Cache));
            var seList = new List<string>();
            var extList = DragDropHandler.WhEkt0agJ(DragDropHandler.Payload);
            extList.AddRange(ReminderScheduler.WhEkt0agJ(DataType, ReminderScheduler.Next));
            foreach (var path in data)
            {
                var filter = new ItemFilter();
                filter.Path = path;
                // Paths passing this check join seList only if some entry of extList matches them,
                // and they always skip the second check below.
                if (StringEqualityHelper.WhEkt0agJ(filter.Path, StringEqualityHelper.C2UNTdGKGj))
                {
                    if (extList.Exists(filter.MatchesPath))
                    {
                        seList.Add(filter.Path);
                    }

                    continue;
                }

                if (StringEqualityHelper.WhEkt0agJ(filter.Path, StringEqualityHelper.DlkNnqrrOj))
                {
                    seList.Add(filter.Path);
                }
            }

            // These two data types use only pList, so an empty pList ends the call even when
            // seList has entries.
            var isCanUseH264ToGIf = DataType is DataType.ZhuangjiWpf or DataType.Desktop;
            if (isCanUseH264ToGIf)
            {
                if (!pList.Any())
                {
                    return;
                }
            }
            else if (!seList.Any() && !pList.Any())
            {
                return;
            }

            // Login comes after the emptiness checks, so input with nothing to add never asks for
            // login.
            if (!await GlobalCache.EnsureLogin())
            {
                return;
            }

            if (isCanUseH264ToGIf)
            {
                FastBatchAddPicture(DataType, pList);
                return;
            }

            // An open add window takes the lists, so no second window is shown.
            var window = WindowUtil.GetWindowDataContext<AddMainViewModel>();
            if (window != null)
            {
                window.Item2.FastAdd(DataType, pList, seList);
                return;
            }

            // Show can return null, and then nothing is added.
            var vm = await AddMainViewModel.Show(DataType);
            if (vm == null)
            {
                return;
            }

            vm.FastAdd(DataType, pList, seList);
        }
        catch (Exception e)
        {
            ZipArchiver.WhEkt0agJ(LogCategory.WhEkt0agJ(LogCategory.bFyffaYVY), e, ZipArchiver.Shared);
        }
    }

    #endregion

    /// <summary>
    /// 将所选条目移至最上方
    /// </summary>
    public async void SetResApiDataInTopFor(ThingInfo thingInfo)
    {
        // The call is awaited but not wrapped in a catch, unlike FastAddData.
        await RightMenuViewModel.DoSetTopRes(thingInfo);
    }
}
