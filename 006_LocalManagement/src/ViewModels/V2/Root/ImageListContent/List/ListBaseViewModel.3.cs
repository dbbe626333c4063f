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
            /// 删除按钮被点击时
            /// </summary>
            /// <returns></returns>
            internal async Task<bool> DeleteLocalResourceAsync()
            {
                bool returnV = false;
                // This message is hidden only on success; every failure path replaces it with an
                // error.
                this.Thing.ShowStatusMsg(ResourceHost.StringTable.paDV34NEFW(77028), ResourceHost.StringTable.paDV34NEFW(77040), false);
                if (this.Thing.IsOnline)
                {
                    // The local record and files are cleared only after the service reports
                    // success, so a failed call leaves everything on disk and in the database.
                    var s = await LocalManagement.Apis.MyAdd.MyAddApi.GetMyAddApi().DeleteOnlineResAsync(this.Thing.ResApiInfo.ll_id.ToString());
                    if (s.IsOk)
                    {
                        PelneZa.SqlliteDB db = RCcdZ5Tq3OT1TRQ4T8t.EaNHcWW6x(RCcdZ5Tq3OT1TRQ4T8t.deETmM5VDC);
                        await NlYL14TDyfesmOctfaN.EaNHcWW6x(db, new PelneZa.Models.DataBase.LLRes() { ID = this.Thing.ResApiInfo.ll_id }, NlYL14TDyfesmOctfaN.GJhTyuKns1);
                        FileOpenService.EaNHcWW6x(this.Thing.ResPath, true, true, FileOpenService.alxqAlTNPs);
                        FileOpenService.EaNHcWW6x(string.Concat(this.Thing.ResPath, ResourceHost.StringTable.paDV34NEFW(27006)), false, true, FileOpenService.dV8qq96Kmi);
                        this.Thing.HideStatusMsg();
                        returnV = true;
                    }
                    else
                    {
                        // A null message from the service is shown as empty text.
                        this.Thing.ShowStatusMsg(ResourceHost.StringTable.paDV34NEFW(61204), s.msg ?? "", false);
                        returnV = false;
                    }
                }
                else
                {
                    var s = await LocalManagement.Apis.MyAdd.MyAddApi.GetMyAddApi().DeleteLocalResAsync(this.Thing.ResApiInfo.ll_id.ToString());
                    // On failure this returns at once and the error message stays shown; nothing
                    // local is touched.
                    if (!s.IsOk)
                    {
                        this.Thing.ShowStatusMsg(ResourceHost.StringTable.paDV34NEFW(61204), s.msg ?? "", false);
                        return false;
                    }

                    // Without a source file there is no record or file to remove, so only the
                    // service call runs.
                    if (this.Thing.IsHaveSourceFile)
                    {
                        // The helper is built with IsRelated, so the record is removed through the
                        // store chosen by that flag.
                        var result = await new LocalManagement.Utils.DataBase.MyAddDbUtil(this.Thing.IsRelated).Db.DeleteLocalRes(this.Thing.ResDetailInfo);
                        if (!result)
                        {
                            this.Thing.ShowStatusMsg(ResourceHost.StringTable.paDV34NEFW(61204), ResourceHost.StringTable.paDV34NEFW(77066), false);
                            return false;
                        }

                        // Files of a related item are kept on disk; only the database record is
                        // removed for it.
                        if (!this.Thing.IsRelated)
                        {
                            FileOpenService.EaNHcWW6x(this.Thing.ResPath, true, true, FileOpenService.alxqAlTNPs);
                        }
                    }

                    this.Thing.HideStatusMsg();
                    returnV = true;
                }
                return returnV;
            }
        }

        private sealed class FileUploadHelper
        {
            public ListBaseViewModel viewModel;
            public Dictionary<string, List<string>> fileParams;

            internal Task<PelneZa.WebResult<PelneZa.Models.ResLstDto>> UploadFiles()
            {
                // DataType is sent as its integer value next to the files.
                return WebUtil.Api.HttpUploadFile<PelneZa.Models.ResLstDto>(LocalManagement.Urls.res.UploadTempFile, fileParams, new { DataType = (int)viewModel.DataType });
            }
        }

        private sealed class PictureNameFilter
        {
            public string expectedValue;

            internal bool IsMatch(string s)
            {
                string name = PathHelper.EaNHcWW6x(expectedValue, PathHelper.f4Mf1USvB);
                // When no name is found, null is passed on to the matcher.
                string compared = name == null ? null : ExceptionFormatter.EaNHcWW6x(name, ExceptionFormatter.U6tASrvuCa);
                return SingletonHolder40.EaNHcWW6x(s, compared, SingletonHolder40.Slot1);
            }
        }

        private sealed partial class ResourceSizeQuery
        {
            public LocalManagement.Models.ThingInfo Thing;
            public List<LocalManagement.Models.RendererPath> RendererPaths;
        }
    }
}
