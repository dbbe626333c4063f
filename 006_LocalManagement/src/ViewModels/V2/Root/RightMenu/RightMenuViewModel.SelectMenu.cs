/*
 * Handles the right menu's select action and holds async helpers for resource operations.
 * SelectMenu hides the menu, then refreshes menu items only if create permission is granted and
 * the area is not shielded. AsyncOperations saves one resource to the database, or deletes a list
 * of resources through the API, the database and the file system.
 */
using System;
using System.Threading.Tasks;
using PelneZa;
using PelneZa.Enums;
using LocalManagement.Apis.MyAdd;
using LocalManagement.Interfaces;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.ServiceAdders;
using LocalManagement.Utils;
using LocalManagement.Utils.DataBase;
using LocalManagement.Utils.EventUtil;
using LocalManagement.ViewModels.MyAdd.Single;
using LocalManagement.ViewModels.Root.LeftMenu.MyAddMenu;
using LocalManagement.ViewModels.V2.Root.MyAdd;

namespace LocalManagement.ViewModels.V2.Root.RightMenu
{
    public partial class RightMenuViewModel : ScreenEx
    {
        private async void SelectMenu()
        {
            //隐藏菜单
            HideMenu(true);

            //从本机添加
            if (PermissionUtil.IsCanOperate(DataType, OperateType.Create, true))
            {
                //屏蔽无法使用的地区
                if (Tools.IsAreaShield("ResAdd", "ResAdd.AddFromLocal"))
                {
                    // A shielded area ends the action here, so the menu stays hidden and items are
                    // not refreshed.
                    return;
                }


                // RefreshMenuItems runs on a thread-pool thread, and the method resumes after it
                // finishes.
                await Task.Run(RefreshMenuItems);
            }
        }

        private sealed partial class AsyncOperations
        {
            //添加单条资源
            internal async Task<string> AddResApi()
            {
                var result =
                    await SingleAddViewModel.SaveToDb(Database, Path, Resource, Images, true, false);

                // Only the first value of the tuple returned by SaveToDb goes back to the caller.
                return result.Item1;
            }

            //删除目标列表
            internal async Task DeleteNode()
            {
                // One database helper is reused for every item in the loop.
                var db = new MyAddDbUtil(false);
                foreach (var item in Things)
                {
                    var sourceApi = MyAddApi.GetMyAddApi();
                    //从api删除
                    var httpResult = await sourceApi.DeleteLocalResAsync(item.ResApiInfo.ll_id.ToString());
                    // The database removal and file rename happen only after the API delete
                    // succeeds and the item has a source file; other items are skipped.
                    if (httpResult.IsOk && item.IsHaveSourceFile)
                    {
                        //从数据库删除
                        if (await db.Db.DeleteLocalRes(item.ResDetailInfo))
                            TelritroFileUtil.SwitchLocalResFileName(item.ResPath, true, true);
                    }
                }
            }
        }
    }
}
