using PelneZa;
using LocalManagement.Enums;
using LocalManagement.Models;
using LocalManagement.Utils;
using LocalManagement.Views.V2.Root.RightMenu;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace LocalManagement.ViewModels.V2.Root.RightMenu
{
    /// <summary>
    /// 右键菜单
    /// </summary>
    public partial class RightMenuViewModel : ScreenEx
    {
        #region 多层次菜单：根据注册信息获取以图查图菜单内容

        /// <summary>
        /// 以图查图方法并发控制
        /// </summary>
        /// <param name="info"></param>
        public async void OpenMaxWithModel(CommonModel info)
        {
            var maxNo = -1;
            const string title = "以图查图";
            // The lock name joins Assembly and the title, so every click on this menu shares one
            // name.
            var name = $"{Assembly}_{title}";
            await this.LockAsync(
                //case
                () =>
                {
                    var renderers = ResInfo.RendererList.Where(d => d.StructType == StructType.Folder).ToList();
                    var folderCount = renderers.Count;
                    if (folderCount > 0)
                    {
                        // Six folder-type renderers give 2, and any other non-zero count gives 4.
                        // With no folders, a material-extension file in the top level of ResPath
                        // gives 1, otherwise 6.
                        maxNo = folderCount == 6 ? 2 : 4;
                    }
                    else
                    {
                        var exists = Directory.EnumerateFiles(ResInfo.ResPath).Select(Path.GetExtension).Where(ext => FileExtHelper.MaterialExtList.Contains(ext)).Any();
                        if (exists)
                        {
                            maxNo = 1;
                        }
                        else
                        {
                            maxNo = 6;
                        }
                    }

                    return true;
                },
                //else
                () =>
                {
                    // maxNo is written by the first delegate and read here, so it is still -1 if
                    // that delegate never assigned it.
                    OpenMax(info, maxNo, title);

                    return true;
                },
                //name
                name
            );
        }

        #endregion

        #region 构建右键菜单子项点击事件

        /// <summary>
        /// xml注册的菜单，
        ///     1、以图查图调用AE开缓存
        ///     2、单一菜单项操作类型
        /// </summary>
        /// <param name="title">菜单项标题</param>
        /// <param name="renderer">菜单项对应的路径对象</param>
        /// <param name="newValue">构建类型</param>
        /// <returns></returns>
        private async Task UpdateRendererStructAsync(string title, RendererPath renderer, StructType newValue)
        {
            // 单一菜单项，并发控制类名称
            var name = $"{Assembly}_{title}";
            await this.LockAsync(
                //case
                () =>
                {
                    return IsCanOperateAsync(ResInfo.ResId, ResInfo.ResPath, ResInfo.ParentResId, ResInfo.ParentResPath, renderer.RealPath, renderer.Id);
                },
                //else
                () =>
                {
                    LightOutput("菜单信息： title(" + title + "): RendererID(" + renderer.Id + "): RealPath(" + renderer.RealPath + "): StructType(" + renderer.StructType.ToDescription() + ")", ResInfo);

                    // UfileAccept assets decompress or restore in place; every other data type
                    // opens the output window instead.
                    if (DataType == DataType.UfileAccept)
                    {
                        if (renderer.StructType == StructType.CompressPackage) // 压缩包
                        {
                            LightOutput("点击 解压 菜单项", ResInfo);

                            DecompressItemEvent(title, renderer.RealPath, newValue);
                        }
                        else
                        {
                            LightOutput("点击 解压到原有位置 菜单项", ResInfo);

                            var src = ResInfo.ResPath;
                            var target = "";
                            if (renderer.StructType == StructType.Folder)
                            {
                                // The target cuts RealPath at the last folder-structure marker and
                                // appends ".t".
                                target = $"{renderer.RealPath.Substring(0, renderer.RealPath.LastIndexOf(GetStructType(StructType.Folder)))}.t";
                            }
                            else
                            {
                                target = renderer.RealPath;
                            }

                            // An existing target stops the operation with a notice and returns
                            // false before any backup is made.
                            if (File.Exists(target))
                            {
                                LightOutput($"输出已存在 结构 {target}", ResInfo);

                                Utils.Common.InfoWindow($"提示信息", $@"
【{target}】
该素材路径内已存在.t部件!
如覆盖它，请删除后再试.
", "覆盖选项<F>");

                                return false;
                            }


                            LightOutput($"解压到原有位置时参数  renderer.StructType（{renderer.StructType}）این النوع" +
                    $" src（{src}）and " +
                    $"target（{target})", ResInfo);

                            var parameters = new BackupFileParameterModel()
                            {
                                SourcePath = src
                            };

                            LightOutput($"解压到原有位置时参数2 {parameters.ToJson()}", ResInfo);

                            // 复制压缩包
                            FileManagementAttribute.Backup(parameters, (obj) =>
                            {
                                // The backed-up copy at NewPath is passed to the batch run and
                                // then deleted, and the batch output becomes the callback result.
                                var output = ExecutionUtil.FileExecuteBat(target, obj.NewPath);
                                FileSystemUtil.DeleteFile(obj.NewPath);

                                return output;
                            });
                        }
                    }
                    else
                    {
                        LightOutput($"输出菜单项操作", ResInfo);

                        RightMenuGui.Start(title,
                            renderer.RealPath,
                            newValue,
                            ResInfo.ResId,
                            ResInfo.ResPath,
                            false,
                            (msg) =>
                            {
                                // An empty or whitespace id means nothing was chosen, so no batch
                                // output is queued.
                                if (!string.IsNullOrWhiteSpace(msg))
                                {
                                    LightOutput($"点击导出按钮更新 输出结构 {msg}", ResInfo);

                                    var param = new batchOutputCollectBgModel()
                                    {
                                        resId = ResInfo.ResId,
                                        resPath = ResInfo.ResPath,
                                        rendererTypeId = msg
                                    };

                                    param.cacheFilesParam = new FilesParam();
                                    // The cache list holds a single file for this asset and the
                                    // chosen renderer type id.
                                    param.cacheFilesParam.Files.Add(CacheFileObject.GetFile(param.resId, param.rendererTypeId, param.resPath));

                                    LightOutput($"点击导出按钮更新 输出结构  {param.ToJson()}", ResInfo);

                                    AeAttribute.BatchOutputTask(param);
                                }
                            });
                    }

                    return true;
                },
                //name
                name
            );
        }

        #endregion
    }
}
