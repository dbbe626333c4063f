/*
 * Fills the detail view for the current resource. It stops early when there is no resource or no
 * logged-in user, then sets button text and flags from the local resource info. It then awaits a
 * pull of the resource's server record and fills the name, star level, images, tags, style,
 * renderers, context menu and max-version choices from that record. Every step after the pull
 * reads the record through GetPullResApiInfo, so when the pull returns null only a snack message
 * is shown. Because the method is async void, callers cannot await it.
 */
using Aliyun.OSS;
using PelneZa;
using LocalManagement.Apis.MyAdd;
using LocalManagement.Interfaces;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.Views.V2.Root.Detail;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

namespace LocalManagement.ViewModels.V2.Root.Detail
{
    /// <summary>
    /// 详情视图
    /// </summary>
    public partial class DetailViewModel : ScreenEx
    {
        private async void LoadDetail()
        {
            if (ResInfo == null)
            {
                return;
            }

            if (GlobalCache.UserInfo == null)
            {
                return;
            }

            // A deleted resource shows the deletion state on the common-use button instead of the
            // favourite state.
            if (ResInfo.ResApiInfo?.is_delete == 1)
            {
                OftenUseBtnText = ResInfo.ResApiInfo?.is_delete == 1 ? "already deleted" : "the deleted user needs to be restored";
            }
            else
            {
                OftenUseBtnText = ResInfo.IsOftenUse ? "added" : Str.Add;
            }

            var dataType = ResInfo.DataType;
            IsPanorama = ResInfo.IsPanorama;
            IsShowStyle = dataType == DataType.Style || dataType == DataType.Material;
            IsHaveSourceFile = ResInfo.IsHaveSourceFile;
            // Only picture resources carry the source-file flag into this property; every other
            // type gets false whatever IsHaveSourceFile holds.
            IsPictureHaveSourceFile = ResInfo.IsPictureRes() ? IsHaveSourceFile : false;

            // The star choices are rebuilt on each load with ids 1 to 3, which are later matched
            // against star_level; a star_level outside 1 to 3 gives null, so no star item is
            // selected.
            StarItems.Clear();
            CoreUtil.AddRange(StarItems, new[]
            {
                new CommonModel(1, "★", false, false, null, null),
                new CommonModel(2, "♥", false, false, null, null),
                new CommonModel(3, Str.Are + "♥", false, false, null, null)
            });

            GetResCloudStatus();

            var pullInfo = await MyAddApi.GetMyAddApi().PullLocalResInfoAsync(ResInfo.ResApiInfo.res_id);
            // The pulled record is stored first, and each later step reads it back through
            // GetPullResApiInfo.
            SetPullResApiInfo(pullInfo);

            if (GetPullResApiInfo() == null)
            {
                ShowSnackMsg("The resource does not exist");
                return;
            }

            ResName = GetPullResApiInfo().res_name;

            SetSelStarItem(StarItems.FirstOrDefault(w => w.Id == GetPullResApiInfo().star_level), false);

            ImageItems.Clear();
            // With a source file, images come from ImageList, falling back to the resource file
            // itself when that list is empty and the file exists; otherwise only an existing cover
            // cache file is shown, so ImageItems can end up empty.
            if (ResInfo.IsHaveSourceFile)
            {
                CoreUtil.AddRange(ImageItems, ResInfo.ImageList);
                if (!ImageItems.Any() && File.Exists(ResInfo.ResPath))
                {
                    ImageItems.Add(new LocalResImg() { ImageRelativePath = ResInfo.ResPath });
                }
            }
            else if (File.Exists(ResInfo.GetCoverCachePath()))
            {
                ImageItems.Add(new LocalResImg() { ImageRelativePath = ResInfo.GetCoverCachePath() });
            }

            // An image already selected is kept; otherwise the cover image is preferred, then the
            // first image, and the selection is null when there are no images.
            if (SelImageItem == null)
            {
                SetSelImageItem(ImageItems.FirstOrDefault(w => w.ImageRelativePath == ResInfo.GetCoverCachePath()) ?? ImageItems.FirstOrDefault(), false);
            }

            // The selection starts at the first image, so only the next button can show, and only
            // with two or more images: three images show next and hide previous.
            IsShowPreviousPictureBtn = false;
            IsShowNextPictureBtn = ImageItems.Count() > 1;

            var tagNames = TagNode.SplitTagName(GetPullResApiInfo().tagname_list);
            if (tagNames.Any())
            {
                // The cached tag list is fetched only when the record names tags, and only tags
                // whose Name is among those names are added.
                var tagList = await GlobalCache.GetTagListAsync(dataType, true);
                if (tagList.Any())
                {
                    CoreUtil.AddRange(TagItems, tagList.Where(w => tagNames.Contains(w.Name)));
                }
            }

            SetStars(false, GetPullResApiInfo().star_level);
            RebuildClassifyTree();

            var styleId = GetPullResApiInfo().style_id;
            // A style_id of -1 gets a placeholder model with id -1 instead of a lookup; for other
            // ids, SelStyle stays unchanged when the lookup finds nothing.
            if (styleId == -1)
            {
                SelStyle = new CommonModel(-1, "temp_style", false, false, null, null);
            }
            else
            {
                var style = await GlobalCache.GetStyleAsync(dataType, styleId);
                if (style != null)
                {
                    SelStyle = style;
                }
            }

            RendererItems.Clear();
            if (IsHaveSourceFile)
            {
                if (ResInfo.IsPictureRes())
                {
                    LoadFileItems();
                }
                else
                {
                    // Renderer entries are matched to types by comparing the type Id as text with
                    // RendererId, so Id 2 matches RendererId "2".
                    var rendererTypeList = GlobalCache.GetRendererTypeList(dataType, true);
                    foreach (var renderer in ResInfo.RendererList)
                    {
                        // Renderers whose type id does not match a known renderer type are
                        // skipped.
                        var rendererType = rendererTypeList.FirstOrDefault(w => w.Id.ToString() == renderer.RendererId);
                        if (rendererType != null)
                        {
                            RendererItems.Add(new CommonModel(0,
                                rendererType.Key,
                                false, false, renderer, null));
                        }
                    }

                    // The first matched renderer is selected, or null when none matched.
                    SelRenderer = RendererItems.FirstOrDefault();
                }
            }

            RightMenuViewModel = new RightMenu.RightMenuViewModel(dataType, null, this);
            // No view hosts the menu, so its menu models are created here.
            RightMenuViewModel.LoadData();
            RightMenuViewModel.ResInfo = ResInfo;
            BuildResInfoSummary();

            MaxVersionsModel.Clear();
            // Each default max entry becomes an option whose id is MaxVersion converted to int and
            // whose payload is MaxPath; for example, MaxVersion 2020 gives id 2020 and a label
            // formatted from Str.AtMost_ with 2020.
            foreach (var version in GlobalData.DefaultMaxInfo.Select(t => Tuple.Create(Convert.ToInt32(t.MaxVersion), t.MaxPath)))
            {
                MaxVersionsModel.Add(new CommonModel(version.Item1,
                    Str.FormatStr(Str.AtMost_, version.Item1), true, true, version.Item2, null));
            }

            ExecuteFileModel = new CommonModel(0, Str.OpenWith, true, true, null, null);
            OpenResPathModel = new CommonModel(0, "open resource path", true, true, null, null);
        }
    }
}
