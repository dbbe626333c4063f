/*
 * Reloads the detail screen for the local resource in ResInfo. It pulls the server record by its
 * ll_id into ResApiInfo and rebuilds the version list, images, tags, stars, remark, classify tree,
 * style, renderers and right-click menu from ResApiInfo and ResInfo. Awaits fall between these
 * steps, so the bound properties change in stages rather than all at once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LocalManagement.Apis.MyAdd;
using LocalManagement.Interfaces;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using PelneZa;

namespace LocalManagement.ViewModels.MyAdd
{
    /// <summary>
    /// 详情视图模型
    /// </summary>
    public partial class DetailViewModel : ScreenEx
    {
        public async void RefreshData()
        {
            // Nothing changes when there is no resource or no logged-in user.
            if (ResInfo == null)
                return;

            if (GlobalCache.UserInfo == null)
                return;

            ResApiInfo = await MyAddApi.GetMyAddApi().PullLocalResInfoAsync(ResInfo.ResApiInfo.ll_id);
            // ResApiInfo is assigned before this check, so a failed pull leaves it null while the
            // rest of the screen keeps its earlier values.
            if (ResApiInfo == null)
            {
                this.ShowMessage(ResourceStrings.ResourceLookup.GetResource(42820));
                return;
            }

            MaxVersionsModel.Clear();
            // Each default Max entry becomes a version item whose id is its MaxVersion parsed as
            // an integer, for example "2020" becomes 2020. That number is formatted into the
            // label, and MaxPath is carried along with it.
            foreach (var version in GlobalData.DefaultMaxInfo.Select(t => Tuple.Create(Convert.ToInt32(t.MaxVersion), t.MaxPath)))
            {
                MaxVersionsModel.Add(new CommonModel(version.Item1, string.Format(ResourceStrings.ResourceLookup.GetResource(21826), version.Item1), true, true, version.Item2, null));
            }

            ExecuteFileModel = new CommonModel(0, ResourceStrings.ResourceLookup.GetResource(42862), true, true, null, null);
            OpenResPathModel = new CommonModel(0, "打开资源文件路径", true, true, null, null);

            var dataType = (DataType)ResApiInfo.res_type;
            // The style selector is shown only for models and materials.
            IsShowStyle = dataType == DataType.Model || dataType == DataType.Material;
            ResName = ResApiInfo.res_name;

            ImageItems.Clear();
            // With a source file, the resource's own image list is used and the cached cover is
            // the fallback. Without one, only the cover is shown, and only if it exists on disk.
            if (ResInfo.IsHaveSourceFile)
            {
                CoreUtil.AddRange(ImageItems, ResInfo.ImageList);
                if (!ImageItems.Any() && File.Exists(ResInfo.GetCoverCachePath()))
                {
                    ImageItems.Add(new LocalResImg { ImageRelativePath = ResInfo.GetCoverCachePath() });
                }
            }
            else if (File.Exists(ResInfo.GetCoverCachePath()))
            {
                ImageItems.Add(new LocalResImg { ImageRelativePath = ResInfo.GetCoverCachePath() });
            }

            // An existing selection is kept. Otherwise the image flagged IsCover == 1 is chosen,
            // then the first image, or null if there are none.
            if (SelImageItem == null)
            {
                SelImageItem = ImageItems.FirstOrDefault(x => x.IsCover == 1) ?? ImageItems.FirstOrDefault();
            }

            IsShowPreviousPictureBtn = false;
            // Browsing starts at the first image, so "next" appears only when there are at least
            // two images.
            IsShowNextPictureBtn = ImageItems.Count > 1;

            // Cleared first, as the images and renderers are, so a refresh (after an edit) shows the
            // record's tags once.
            TagItems.Clear();
            var tagNames = TagNode.SplitTagName(ResApiInfo.tagname_list);
            // The tag cache is queried only when the record names tags. Only tags whose names
            // match exactly are kept.
            if (tagNames.Any())
            {
                var tags = await GlobalCache.GetTagListAsync(dataType, true);
                if (tags.Any())
                {
                    CoreUtil.AddRange(TagItems, tags.Where(t => tagNames.Contains(t.Name)));
                }
            }

            SetStars(false, ResApiInfo.star_level);
            ResRemark = ResApiInfo.remark;
            LoadClassifyTree();

            int styleId = ResApiInfo.style_id;
            // A style_id of -1 selects a placeholder with id -1. A known id whose style isn't
            // found leaves SelStyle as it was.
            if (styleId != -1)
            {
                var style = await GlobalCache.GetStyleAsync(dataType, styleId);
                if (style != null)
                {
                    SelStyle = style;
                }
            }
            else
            {
                SelStyle = new CommonModel(-1, ResourceStrings.ResourceLookup.GetResource(25318), false, false, null, null);
            }

            RendererItems.Clear();
            IsHaveSourceFile = ResInfo.IsHaveSourceFile;
            IsPictureHaveSourceFile = ResInfo.IsPictureRes() && IsHaveSourceFile;
            if (IsHaveSourceFile)
            {
                // Picture resources with a source file go through Init() instead of building a
                // renderer list.
                if (ResInfo.IsPictureRes())
                {
                    Init();
                }
                else
                {
                    var rendererTypes = GlobalCache.GetRendererTypeList(dataType, true);
                    foreach (var renderer in ResInfo.RendererList)
                    {
                        // Ids are matched as strings, and renderers with no matching type are
                        // dropped. SelRenderer becomes the first kept renderer, or null.
                        var rendererType = rendererTypes.FirstOrDefault(t => t.Id.ToString() == renderer.RendererId);
                        if (rendererType != null)
                        {
                            RendererItems.Add(new CommonModel(0, rendererType.Key, false, false, renderer, null));
                        }
                    }
                    SelRenderer = RendererItems.FirstOrDefault();
                }
            }

            IsPanorama = ResInfo.IsPanorama;
            RightMenuViewModel = new RightMenuViewModel(dataType, null, this);
            // Its items are made here, before DetailView shows the menu's view, so a right-click finds them.
            RightMenuViewModel.LoadData();
            // ResInfo is set only after LoadData has built the items.
            RightMenuViewModel.ResInfo = ResInfo;
        }
    }
}
