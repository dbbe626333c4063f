using Aliyun.OSS;
using PelneZa;
using PelneZa.Net;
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
        /// <summary>
        /// Fills the detail view for ResInfo. As an async void method, exceptions from the awaited
        /// calls are not returned to the caller, and the view can be partly filled if one of them
        /// fails.
        /// </summary>
        private async void LoadDetail()
        {
            if (ResInfo == null)
            {
                return;
            }

            // Without a logged-in user nothing is loaded, not even the button text.
            if (GlobalCache.UserInfo == null)
            {
                return;
            }

            // In the recycle bin the common-use button shows the deletion state instead of the
            // favourite state.
            if (GlobalCache.IsRecycleBin)
            {
                OftenUseBtnText = ResInfo.IsDeleted ? "already deleted" : "the deleted user needs to be restored";
            }
            else
            {
                OftenUseBtnText = ResInfo.IsOftenUse ? "added" : Str.Add;
            }

            var dataType = ResInfo.DataType;
            IsPanorama = ResInfo.IsPanorama;
            IsShowStyle = dataType == DataType.Style || dataType == DataType.Material;
            IsHaveSourceFile = ResInfo.HasSourceFile;
            // A picture counts as having a source file only when the resource has one; for other
            // types this flag is always false.
            IsPictureHaveSourceFile = ResInfo.IsPicture ? IsHaveSourceFile : false;

            // StarItems is cleared and rebuilt with ids 1 to 3, which are matched against the star
            // value of the pulled info.
            StarItems.Clear();
            CoreUtil.AddRange(StarItems, new[]
            {
                new CommonModel(1, "★", false, false, null, null),
                new CommonModel(2, "♥", false, false, null, null),
                new CommonModel(3, Str.Are + "♥", false, false, null, null)
            });

            GetResCloudStatus();

            var pullInfo = await ((IMyAddApi)CoreIoc.Container.Instance).PullLocalResInfoAsync(ResInfo.ResInfo.res_id);
            l3ymgHNNMU(pullInfo);

            // The pulled info can be null even when ResInfo is set, so the view stops here and
            // later steps never see a missing resource.
            if (z2BmW7ReZB() == null)
            {
                ShowSnackMsg("The resource does not exist");
                return;
            }

            ResName = z2BmW7ReZB().res_name;

            SetSelStarItem(StarItems.FirstOrDefault(w => w.Id == z2BmW7ReZB().star), false);

            // Preview images are the image list when there is a source file, then the source file
            // itself if that list is empty; otherwise only the cached cover, if it exists on disk.
            ImageItems.Clear();
            if (ResInfo.HasSourceFile)
            {
                CoreUtil.AddRange(ImageItems, ResInfo.ImageList);
                if (!ImageItems.Any() && File.Exists(ResInfo.SourceFile))
                {
                    ImageItems.Add(new LocalResImg() { Path = ResInfo.SourceFile });
                }
            }
            else if (File.Exists(ResInfo.GetCoverCachePath()))
            {
                ImageItems.Add(new LocalResImg() { Path = ResInfo.GetCoverCachePath() });
            }

            // A selection that already exists is kept; otherwise the cover is preferred, then the
            // first image.
            if (SelImageItem == null)
            {
                SetSelImageItem(ImageItems.FirstOrDefault(w => w.Path == ResInfo.GetCoverCachePath()) ?? ImageItems.FirstOrDefault(), false);
            }

            IsShowPreviousPictureBtn = false;
            // The first image is selected, so only "next" can show, and only when there are at
            // least two images.
            IsShowNextPictureBtn = ImageItems.Count() > 1;

            var tagNames = TagNode.SplitTagName(z2BmW7ReZB().tagname_list);
            if (tagNames.Any())
            {
                var tagList = await GlobalCache.GetTagListAsync(dataType, true);
                if (tagList.Any())
                {
                    // Tags are appended without clearing TagItems.
                    CoreUtil.AddRange(TagItems, tagList.Where(w => tagNames.Contains(w.tagname)));
                }
            }

            SetStars(false, z2BmW7ReZB().AttributeList);
            wAHm9FB0Tq();

            var styleId = z2BmW7ReZB().PicStyle;
            // A style id of -1 gets a placeholder style; an id that is not found leaves SelStyle
            // unchanged.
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
                if (ResInfo.IsPicture)
                {
                    xl3mqNAnAs();
                }
                else
                {
                    var rendererTypeList = GlobalCache.GetRendererTypeList(ResInfo.FileType, dataType);
                    foreach (var renderer in ResInfo.RendererList)
                    {
                        // Renderers whose identification does not match a known renderer type,
                        // compared case-insensitively, are skipped.
                        var rendererType = rendererTypeList.FirstOrDefault(w => w.Identification.EqualsIgnoreCase(renderer.Identification));
                        if (rendererType != null)
                        {
                            RendererItems.Add(new CommonModel(0,
                                rendererType.Name,
                                false, false, renderer, null));
                        }
                    }

                    SelRenderer = RendererItems.FirstOrDefault();
                }
            }

            RightMenuViewModel = new RightMenu.RightMenuViewModel(dataType, null, this);
            RightMenuViewModel.ResInfo = ResInfo;
            wBQmc8JpYQ();

            MaxVersionsModel.Clear();
            foreach (var version in Constant.MAX_VERSIONS)
            {
                MaxVersionsModel.Add(new CommonModel(version.Item1,
                    Str.FormatStr(Str.AtMost_, version.Item1), true, true, version.Item2, null));
            }

            ExecuteFileModel = new CommonModel(0, Str.OpenWith, true, true, null, null);
            OpenResPathModel = new CommonModel(0, "open resource path", true, true, null, null);
        }
    }
}
