/*
 * Screen model for adding one resource of a fixed DataType. On the first view load it keeps the
 * view, builds a TextViewModel, and builds a FileViewModel for every type except Texture and Mesh.
 * It also reads the auto-open flag from the plugin config. AddCopy and AddRelate both run
 * StartAddRes, then AddRes, then SaveAsync, and differ only in the isRelated flag. The static
 * helpers turn renderer entries into numbered RendererPath records and copy each source path into
 * its own folder.
 */
using LocalManagement.Utils.DataBase;
using Caliburn.Micro;
using PelneZa;
using PelneZa.ViewModels;
using LocalManagement.Enums;
using LocalManagement.Models;
using LocalManagement.Utils;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Xml.Linq;

namespace LocalManagement.ViewModels.MyAdd.Single
{
    public partial class SingleAddViewModel : ScreenEx
    {
        #region 基础

        /// <summary>
        /// Stored on the first load only; CloseWindow uses it to find and close the hosting Window.
        /// </summary>
        private object view;

        private readonly DataType dataType;
        private bool isBusy;
        private TextViewModel textViewModel;
        private FileViewModel fileViewModel;
        private bool autoOpenLocalResAddWin;
        private bool showAutoOpen;

        public SingleAddViewModel(DataType dataType)
        {
            this.dataType = dataType;
            DisplayName = InterTools.GetString("LocalManagementNewTemplate");
        }

        private object View
        {
            get => view;
            set => view = value;
        }

        public DataType DataType => dataType;
        private bool IsBusy
        {
            get => isBusy;
            set => isBusy = value;
        }
        public TextViewModel TextViewModel
        {
            get => textViewModel;
            set => Set(ref textViewModel, value);
        }

        public FileViewModel FileViewModel
        {
            get => fileViewModel;
            set => Set(ref fileViewModel, value);
        }
        public bool IsAutoOpenLocalResAddWin
        {
            get => autoOpenLocalResAddWin;
            // A value set through the property is written to the plugin config before the field
            // and notification are updated.
            set => SetAndGetIsAutoOpenLocalResAddWin(value, true);
        }
        /// <summary>
        /// 是否显示自动打开复选框
        /// </summary>
        public bool IsShowAutoOpen
        {
            get => showAutoOpen;
            set => Set(ref showAutoOpen, value);
        }


        #endregion 基础

        #region 页面事件处理

        /// <summary>
        /// 初始化内容控件在视图展示时调用.
        /// </summary>
        /// <param name="isFirstLoadView">是否第一次加载.</param>
        /// <param name="view">视图.</param>
        protected override void OnViewLoadedEx(bool isFirstLoadView, object view)
        {
            base.OnViewLoadedEx(isFirstLoadView, view);

            // Later loads return here, so the sub-models built below are kept rather than
            // replaced.
            if (!isFirstLoadView)
            {
                return;
            }

            View = view;

            //是否显示自动打开复选框
            IsShowAutoOpen = DataType == DataType.LSL;

            TextViewModel = new TextViewModel(DataType);

            // For Texture and Mesh, FileViewModel is left null, so any reader of it must allow for
            // null.
            if (DataType != DataType.Texture && DataType != DataType.Mesh)
            {
                FileViewModel = new FileViewModel(this);
            }

            // With isSaveValue false, the value argument is ignored and the stored setting is
            // loaded instead.
            SetAndGetIsAutoOpenLocalResAddWin(false, false);
        }

        /// <summary>
        /// 自动打开的赋值与保存
        /// </summary>
        /// <param name="value"></param>
        /// <param name="isSaveValue"></param>
        public void SetAndGetIsAutoOpenLocalResAddWin(bool value, bool isSaveValue)
        {
            // The initial true is replaced on both branches below.
            var isTrue = true;
            if (isSaveValue)
            {
                isTrue = value;
                // An XElement built from a bool holds "true" or "false", which bool.TryParse in
                // GetIsAutoOpenLocalResAddWin reads back.
                GlobalCache.LocalPluginConfig.SetElement(new XElement(nameof(IsAutoOpenLocalResAddWin), isTrue));
            }
            else
            {
                isTrue = GetIsAutoOpenLocalResAddWin();
            }
            Set(ref autoOpenLocalResAddWin, isTrue);
        }
        /// <summary>
        /// 获取是否自动打开窗口的值
        /// </summary>
        /// <returns></returns>
        public static bool GetIsAutoOpenLocalResAddWin()
        {
            // Defaults to true. A missing element gives true, "false" gives false, and unparsable
            // text such as "yes" also gives true.
            bool isTrue = true;
            var element = GlobalCache.LocalPluginConfig.GetElement(nameof(IsAutoOpenLocalResAddWin));
            if (element != null)
            {
                var isTrueStr = element.Value;
                // On failure TryParse writes false into isTrue, which is why the else branch sets
                // it back to true.
                if (bool.TryParse(isTrueStr, out isTrue))
                {
                    //返回结果
                }
                else
                {
                    isTrue = true;
                }
            }

            return isTrue;
        }

        #endregion 页面事件处理

        #region 响应事件

        /// <summary>
        /// 添加副本
        /// </summary>
        public void AddCopy()
        {
            StartAddRes(false);
        }

        /// <summary>
        /// 添加关联
        /// </summary>
        public void AddRelate()
        {
            StartAddRes(true);
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        public void CloseWindow()
        {
            // Nothing happens unless View is a UserControl; win may also be null, which the ?.
            // handles.
            if (View is System.Windows.Controls.UserControl view)
            {
                var win = view.GetVisualParent<Window>();
                win?.Close();
            }
        }

        /// <summary>
        /// 启动添加资源
        /// </summary>
        /// <param name="isRelated">是否关联</param>
        public async void StartAddRes(bool isRelated)
        {
            // Callers cannot await this method; IsBusy is true only while AddRes is running.
            IsBusy = true;
            await AddRes(isRelated);
            IsBusy = false;
        }

        /// <summary>
        /// 添加资源
        /// </summary>
        /// <param name="isRelated"></param>
        public async Task AddRes(bool isRelated)
        {
            await SaveAsync(isRelated);
        }

        /// <summary>
        /// 获取渲染器文件路径
        /// </summary>
        public static Dictionary<RendererInfo, RendererPath> GetRendererDic(List<RendererInfo> items, bool isRelated)
        {
            // A null list yields an empty dictionary, and no copy is made.
            var dic = new Dictionary<RendererInfo, RendererPath>();
            if (items == null)
            {
                return dic;
            }
            for (int i = 0; i < items.Count; i++)
            {
                var item = items[i];
                var count = item.Paths.Count;
                // Entries without paths are skipped, but Number still comes from the list index.
                // Items with 2, 0 and 3 paths get Numbers 1 and 3.
                if (count <= 0)
                {
                    continue;
                }
                // RendererId is null when no renderer is selected. MaxVersions joins each path's
                // MaxVersion in order, so versions a and b become "a,b".
                var renderer = new RendererPath
                {
                    Number = i + 1, //序号
                    RendererId = item.SelRenderer?.Id.ToString(), //选择的工作渲染器
                    IsMultiPath = count > 1, //是多路径吗
                    StructType = StructType.Empty, //结构类型
                    MaxVersions = string.Join(",", item.Paths.Select(n => n.MaxVersion))
                };
                // Keyed by the RendererInfo instance, so the same instance appearing twice keeps
                // only its later record.
                dic[item] = renderer;
            }
            // A related add stores the source paths and copies nothing. Otherwise
            // the files are copied, and Paths is not assigned in this method.
            if (isRelated)
            {
                foreach (var item in dic)
                {
                    var rendererInfo = item.Key;
                    var rendererPath = item.Value;
                    // One entry per source path, in the source order.
                    rendererPath.Paths = rendererInfo.Paths.Select(n => n.Path).ToList();
                }
            }
            else
            {
                // The copy receives the whole dictionary; the arguments after it are fixed here
                // and do not depend on isRelated.
                CopyFiles(dic, false, null, null, DataType.LSL, default, null);
            }
            return dic;
        }

        /// <summary>
        /// 一个渲染器的所有文件路径复制到同一个目录中end
        /// </summary>
        /// <param name="renderer">渲染器</param>
        /// <param name="rendererDir">渲染器文件存储磁盘路径</param>
        /// <param name="textureDir">目标存储目录路径</param>
        /// <param name="typeExt">带点的扩展名</param>
        /// <param name="copyMapsType"></param>
        public static List<string> OnePathCopyToOneFolder(RendererInfo renderer, string rendererDir,
            string typeExt,
            CopyMapsType copyMapsType,
            string textureDir
            )
        {
            // Holds one destination folder per source path, in the same order as renderer.Paths.
            List<string> list = new List<string>();

            foreach (var item in renderer.Paths)
            {
                var chmPath = item.Path; //资源源文件路径
                // The folder is named after the source name without extension, so "scene.max" goes
                // to rendererDir/scene. Two sources with the same base name share one folder, and
                // File.Copy then throws on the existing file.
                var savePath = Path.GetFullPath(Path.Combine(rendererDir, Path.GetFileNameWithoutExtension(chmPath))); //新复制的路径
                // Has no effect if the folder already exists.
                Directory.CreateDirectory(savePath);

                // A path that is neither a file nor a directory still gets an empty folder, which
                // is processed and returned.
                if (File.Exists(chmPath))
                {
                    File.Copy(chmPath, Path.Combine(savePath, Path.GetFileName(chmPath)));
                }
                else if (Directory.Exists(chmPath))
                {
                    chmPath.CopyDirectory(savePath, null, null);
                }
                // Runs once per source path, after its contents are copied, on that path's folder
                // only.
                savePath.ModifyTxtForType(typeExt, copyMapsType, textureDir);
                list.Add(savePath);
            }
            return list;
        }

        #endregion 响应事件
    }
}
