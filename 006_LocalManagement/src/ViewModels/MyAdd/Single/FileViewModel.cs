/*
 * Keeps three RendererInfo entries for one data type, each pairing a renderer chosen from the
 * cached renderer list with a set of file paths. The constructor builds the entries and pushes the
 * plugin config's compress and decompress flags into each of them. LoadData then moves any pending
 * fast paths into the first entry and empties that shared list. When built from a
 * SingleAddViewModel, the view model reads the last image and fills an empty resource name through
 * that model's TextViewModel; without one, those calls return null or do nothing.
 */
using Caliburn.Micro;
using PelneZa;
using LocalManagement.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
namespace LocalManagement.ViewModels.MyAdd.Single
{
    public class FileViewModel : ScreenEx
    {
        /// <summary>
        /// 数据类型
        /// </summary>
        private readonly DataType dataType;

        /// <summary>
        /// 数据类型
        /// </summary>
        public DataType DataType { get { return this.dataType; } }

        /// <summary>
        /// Plain field with no change notification, unlike Items.
        /// </summary>
        private bool isModify;
        public bool IsModify
        {
            get { return isModify; }
            set
            {
                isModify = value;
            }
        }

        /// <summary>
        /// Stays null when the DataType-only constructor is used, which is why the methods below
        /// check it.
        /// </summary>
        private readonly SingleAddViewModel _singleAddViewModel;

        private SingleAddViewModel SingleAddViewModel { get { return this._singleAddViewModel; } }

        private BindableCollection<RendererInfo> items;
        public BindableCollection<RendererInfo> Items
        {
            get { return items; }
            set
            {
                this.Set(ref items, value);
            }
        }

        /// <summary>
        /// 构造单个添加页的文件视图模型
        /// </summary>
        public FileViewModel(SingleAddViewModel singleAddViewModel) : this(singleAddViewModel.DataType)
        {
            this._singleAddViewModel = singleAddViewModel;
        }

        /// <summary>
        /// 构造文件视图模型
        /// </summary>
        /// <param name="dataType">数据类型</param>
        public FileViewModel(DataType dataType)
        {
            this.dataType = dataType;
            Items = new BindableCollection<RendererInfo>();

            List<RendererTypeInfo> rendererTypes = GlobalCache.GetRendererTypeList(DataType, true);
            // The first renderer of the whole list is the fallback whenever no suitable system
            // renderer exists; it is null if the list is empty.
            RendererTypeInfo localRenderer = rendererTypes.FirstOrDefault();

            List<RendererTypeInfo> systemRendererTypes = rendererTypes.Where(t => t.IsSystemRenderer).ToList();
            RendererTypeInfo systemRendererType = systemRendererTypes.FirstOrDefault();

            // Example: with system renderers A, B, C the entries get A, B, C. With only A they get
            // A, the fallback, then A. With none, all three get the fallback. The second entry
            // skips any renderer sharing the first one's Id.
            Items.Add(new RendererInfo(DataType, rendererTypes, systemRendererType ?? localRenderer, this));
            Items.Add(new RendererInfo(DataType, rendererTypes, systemRendererTypes.FirstOrDefault(t => t.Id != systemRendererType?.Id) ?? localRenderer, this));
            Items.Add(new RendererInfo(DataType, rendererTypes, systemRendererTypes.LastOrDefault() ?? localRenderer, this));

            // Every entry starts with the same flags from the plugin config.
            Tuple<bool, bool> data = GetThirdPartyCompressSettings();
            foreach (RendererInfo item in this.items)
            {
                item.SetIsCompress(data.Item1, false);
                item.SetIsDecompress(data.Item2, false);
            }
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        public override void LoadData()
        {
            if (!GlobalCache.FastPathList.Any())
            {
                return;
            }

            // ToArray takes a copy before Clear, so the paths passed on survive the clear. This
            // relies on the entries the constructor adds.
            Items.First().AddPaths(GlobalCache.FastPathList.ToArray());
            GlobalCache.FastPathList.Clear();
        }

        public string GetLastImage()
        {
            // The pattern match acts as a null check.
            if (SingleAddViewModel is SingleAddViewModel singleAddViewModel)
            {
                ImageInfo imageInfo = singleAddViewModel.TextViewModel.ImageItems.LastOrDefault();
                return imageInfo == null ? null : imageInfo.ImageUrl;
            }
            return null;
        }

        public List<string> GetFileThumbnails()
        {
            List<string> allPath = new List<string>();
            Items.ForEachEx(t => allPath.AddRange(t.Paths.Select(y => y.Path)));

            List<string> thumbnails = new List<string>();
            // Paths without a thumbnail are dropped, and so are thumbnails under the application's
            // own image directory.
            foreach (string filePath in allPath.Select(ImageUtil.GetMaxSuFileThumbnail).Where(t => !string.IsNullOrEmpty(t)))
            {
                if (filePath.StartsWith(GlobalCache.LocalManagementImageDir, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                thumbnails.Add(filePath);
            }

            // A placeholder image keeps the result from ever being empty.
            if (!thumbnails.Any())
            {
                thumbnails.Add(Path.Combine(GlobalCache.LocalManagementImageDir, "暂无预览图.png"));
            }

            return thumbnails;
        }

        public void SetResName(string name)
        {
            if (SingleAddViewModel is null)
            {
                return;
            }

            // A name already entered is never overwritten.
            if (!string.IsNullOrEmpty(SingleAddViewModel.TextViewModel.ResName))
            {
                return;
            }

            SingleAddViewModel.TextViewModel.ResName = name;
        }

        /// <summary>
        /// 清空数据
        /// </summary>
        public void ClearData()
        {
            this.items.ForEachEx(t => t.ClearPath());
        }

        /// <summary>
        /// 读取第三方压缩与解压设置
        /// </summary>
        /// <returns>是否压缩, 是否解压</returns>
        private Tuple<bool, bool> GetThirdPartyCompressSettings()
        {
            // When a setting element is missing, compression defaults to off and decompression to
            // on. Convert.ToBoolean throws on text other than true or false.
            bool value = false;
            bool value2 = true;

            XmlConfigUtil configRoot = GlobalCache.LocalPluginConfig;
            System.Xml.Linq.XElement element = configRoot.Element("是否启用第三方压缩");
            if (element != null)
            {
                value = Convert.ToBoolean(element.Value);
            }

            System.Xml.Linq.XElement element2 = configRoot.Element("是否启用第三方解压");
            if (element2 != null)
            {
                value2 = Convert.ToBoolean(element2.Value);
            }

            return Tuple.Create(value, value2);
        }

    }
}
