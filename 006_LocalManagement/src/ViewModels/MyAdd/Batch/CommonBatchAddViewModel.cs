using System.Collections.Generic;
using System.IO;
using System.Linq;
using PelneZa;

namespace LocalManagement.ViewModels.MyAdd.Batch
{
    /// <summary>
    /// 普通批量添加：搜索目录下每个子文件夹为一个资源
    /// </summary>
    public class CommonBatchAddViewModel : ScreenEx
    {
        private readonly DataType _dataType;
        private string _searchDir;

        public CommonBatchAddViewModel(DataType dataType)
        {
            _dataType = dataType;
        }

        private DataType DataType => _dataType;

        /// <summary>
        /// 搜索目录
        /// </summary>
        public string SearchDir
        {
            get => _searchDir;
            set => Set(ref _searchDir, value);
        }

        /// <summary>
        /// 选择搜索目录
        /// </summary>
        public void SelectSearchDir()
        {
            var path = SearchDir;
            if (!FileUtil.SelectFolder("请选择要批量添加的文件夹", ref path))
                return;

            SearchDir = path;
        }

        /// <summary>
        /// 打开批量添加教程
        /// </summary>
        public void OpenTutorial()
        {
            GlobalCache.OpenBrowserUrl(Apis.MyAdd.UrlMyAdd.BatchAddTutorial);
        }

        /// <summary>
        /// 查询：每个子文件夹的源文件与图片组成一个资源，再选择要添加的资源
        /// </summary>
        public async void QueryData()
        {
            if (string.IsNullOrEmpty(SearchDir) || !Directory.Exists(SearchDir))
                return;

            var extensions = DataType.TypeExtensions().Select(t => "." + t.TrimStart('*', '.').ToLower()).ToList();
            var pictureExtensions = ImageUtil.PictureExtensions.Select(t => "." + t.TrimStart('*', '.').ToLower()).ToList();
            var batchModels = new List<BatchModel>();
            foreach (var dir in Directory.GetDirectories(SearchDir, "*", SearchOption.TopDirectoryOnly))
            {
                var files = Directory.GetFiles(dir, "*", SearchOption.AllDirectories);
                var paths = files.Where(t => extensions.Contains(Path.GetExtension(t).ToLower())).ToList();
                if (!paths.Any())
                    continue;

                var images = files.Where(t => pictureExtensions.Contains(Path.GetExtension(t).ToLower())).ToList();
                batchModels.Add(new BatchModel(paths, images, Path.GetFileName(dir)));
            }

            await BatchSelectViewModel.Show(DataType, batchModels);
        }
    }
}
