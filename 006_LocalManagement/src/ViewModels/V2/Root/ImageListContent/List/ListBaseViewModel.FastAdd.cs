/*
 * Routes dropped or pasted paths into image adding for the current DataType, after a permission
 * check and a login check. Story and Del batch-add the filtered files directly; other types pass
 * both lists to an add window, reusing an open one or showing a new one.
 */
using PelneZa;
using PelneZa.Enums;
using LocalManagement.Utils;
using LocalManagement.ViewModels.MyAdd;
using System;
using System.Collections.Generic;
using System.Linq;
using Utils;

namespace LocalManagement.ViewModels.V2.Root.ImageListContent.List
{
    public partial class ListBaseViewModel : ScreenEx
    {
        #region 快速添加图片
        public async void FastAdd(List<string> data)
        {
            // As an async void method it gives callers no task to await, so this catch is where
            // failures from the awaited calls end up, logged.
            try
            {
                if (PermissionUtil.IsCanOperate(DataType, OperateType.Add, true))
                {
                    List<string> fileList = new List<string>(FileUtil.Filter(data, false));

                    List<string> extList = new List<string>();

                    List<string> picture = GeneratePath.Picture();
                    picture.AddRange(UtilHelper.GetExistsData(DataType));

                    foreach (string item in data)
                    {
                        if (FileUtil.IsFile(item))
                        {
                            // A file joins extList only if its full path exactly equals an entry
                            // in picture, while any directory is always added.
                            if (picture.Exists(x => x == item))
                            {
                                extList.Add(item);
                            }
                        }
                        else if (FileUtil.IsDirectory(item))
                        {
                            extList.Add(item);
                        }
                    }

                    bool isExecute = DataType == DataType.Story || DataType == DataType.Del;

                    // For Story and Del only fileList counts, so a drop of only directories does
                    // nothing; other types go on if either list has an entry.
                    bool hasData = isExecute ? fileList.Any() : (extList.Any() || fileList.Any());
                    if (!hasData)
                    {
                        return;
                    }

                    if (await GlobalCache.EnsureLogin()) {

                        if (isExecute)
                        {
                            FastBatchAddPicture(DataType, fileList);
                            return;
                        }

                        var addModel = WindowUtil.GetWindowDataContext<AddMainViewModel>();

                        // With no open add window, a new one is shown, and the paths are passed
                        // only if it returns a view model.
                        if (addModel == null)
                        {
                            var vm = await AddMainViewModel.Show(DataType);

                            if (vm != null) {
                                vm.FastAdd(DataType, fileList, extList);
                            }
                        }
                        else
                        {
                            addModel.Item2.FastAdd(DataType, fileList, extList);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(Logger.Message(), ex);
            }
        }
        #endregion
    }
}
