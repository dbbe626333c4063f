/*
 * Deletes one resource described by a ThingInfo and keeps its status message up to date while
 * doing so. Online resources are deleted through the remote API first, and only then are the
 * SQLite record, the folder and a companion file removed. Local resources go through the local
 * delete API, and then, if a source file exists, the database row and possibly the folder. Each
 * failure shows an error status and returns false.
 */
using PelneZa;
using PelneZa.Models;
using LocalManagement.Models;
using LocalManagement.Utils.DataBase;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace LocalManagement.ViewModels.V2.Root.ImageListContent.List
{
    public partial class ListBaseViewModel : PelneZa.ScreenEx
    {
        private sealed partial class DeleteResourceHelper
        {
            /// <summary>
            /// Must be assigned before DeleteLocalResourceAsync runs, because the method reads it
            /// without a null check.
            /// </summary>
            public LocalManagement.Models.ThingInfo Thing;

            /// <summary>
            /// 删除按钮被点击时
            /// </summary>
            /// <returns></returns>
            internal async Task<bool> DeleteLocalResourceAsync()
            {
                bool returnV = false;
                // Shown before the first await so progress is visible during the calls; each
                // success path hides it again.
                this.Thing.ShowStatusMsg(ResourceHost.StringTable.paDV34NEFW(77028), ResourceHost.StringTable.paDV34NEFW(77040), false);
                if (this.Thing.IsOnline)
                {
                    var s = await LocalManagement.Apis.MyAdd.MyAddApi.GetMyAddApi().DeleteOnlineResAsync(this.Thing.ResApiInfo.ll_id.ToString());
                    if (s.IsOk)
                    {
                        // Local cleanup runs only after the server reports success, so a rejected
                        // delete leaves everything on disk.
                        await LykApi.GetSqlLiteDBApi().DeleteLLRes(new PelneZa.Models.DataBase.LLRes() { LLID = this.Thing.ResApiInfo.ll_id });
                        NasUtil.DeleteFolder(this.Thing.ResPath);
                        CoreUtil.DeleteFile(string.Concat(this.Thing.ResPath, ResourceHost.StringTable.paDV34NEFW(27006)), false, true);
                        this.Thing.HideStatusMsg();
                        returnV = true;
                    }
                    else
                    {
                        // The error status stays visible, with the server's message or an empty
                        // string when msg is null.
                        this.Thing.ShowStatusMsg(ResourceHost.StringTable.paDV34NEFW(61204), s.msg ?? "", false);
                        returnV = false;
                    }
                }
                else
                {
                    var s = await LocalManagement.Apis.MyAdd.MyAddApi.GetMyAddApi().DeleteLocalResAsync(this.Thing.ResApiInfo.ll_id.ToString());
                    if (!s.IsOk)
                    {
                        this.Thing.ShowStatusMsg(ResourceHost.StringTable.paDV34NEFW(61204), s.msg ?? "", false);
                        // Returns before any database or disk change.
                        return false;
                    }

                    if (this.Thing.IsHaveSourceFile)
                    {
                        var result = await new LocalManagement.Utils.DataBase.MyAddDbUtil(this.Thing.IsRelated).Db.DeleteLocalRes(this.Thing.ResDetailInfo);
                        // A failed row delete aborts before the folder is touched.
                        if (!result)
                        {
                            this.Thing.ShowStatusMsg(ResourceHost.StringTable.paDV34NEFW(61204), ResourceHost.StringTable.paDV34NEFW(77066), false);
                            return false;
                        }

                        // Related resources keep their folder; only the database row is removed.
                        if (!this.Thing.IsRelated)
                        {
                            NasUtil.DeleteFolder(this.Thing.ResPath);
                        }
                    }

                    this.Thing.HideStatusMsg();
                    returnV = true;
                }
                return returnV;
            }
        }

        private sealed partial class ResourceSizeQuery
        {
            public LocalManagement.Models.ThingInfo Thing;
            public List<LocalManagement.Models.RendererPath> RendererPaths;
        }
    }
}
