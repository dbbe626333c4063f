/*
 * Keeps a per-data-type search history as a UTF-8 text file with one word per line, in a
 * SearchHistory folder under the application base directory. LoadHistoryWords reads that file on a
 * worker thread and fills Items for display. SaveSearchWord and DeleteWord rewrite the file in
 * background tasks that are not awaited, so a load started right after them may still read the old
 * contents. Clicking a word only forwards it to the action given to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using PelneZa;
using LocalManagement.Models;

namespace LocalManagement.ViewModels.V2.Root.ImageListContent.Filter
{
    /// <summary>
    /// 搜索历史的ViewModel
    /// </summary>
    public class SearchHistoryViewModel : ScreenEx
    {
        /// <summary>
        /// 点击词条的事件
        /// </summary>
        private readonly Action<CommonModel> _clickAction;

        /// <summary>
        /// 搜索历史文件的路径
        /// </summary>
        private readonly string _cacheKey;

        public SearchHistoryViewModel(DataType dataType, Action<CommonModel> clickAction)
        {
            _clickAction = clickAction;
            Items = new ObservableCollection<CommonModel>();
            // The file path is fixed here from the data type, so each data type gets its own
            // history file and later calls never switch files.
            _cacheKey = HistoryDirectory + (GlobalCache.GetCacheKey(dataType, "-HistorySearch", true) + ".txt");
        }

        /// <summary>
        /// 点击的事件
        /// </summary>
        public Action<CommonModel> ClickAction
        {
            get { return _clickAction; }
        }

        /// <summary>
        /// 搜索历史所在的目录
        /// </summary>
        private string HistoryDirectory
        {
            get { return AppContext.BaseDirectory + "SearchHistory\\"; }
        }

        /// <summary>
        /// 搜索历史文件
        /// </summary>
        private string HistoryFile
        {
            get { return _cacheKey; }
        }

        /// <summary>
        /// 词条集合
        /// </summary>
        private ObservableCollection<CommonModel> _items;
        public ObservableCollection<CommonModel> Items
        {
            get { return _items; }
            set { Set(ref _items, value); }
        }


        /// <summary>
        /// 读取搜索历史
        /// </summary>
        public async Task LoadHistoryWords()
        {
            //读取历史记录
            Items.Clear();
            // Items is cleared before the read starts and filled only after the worker thread
            // returns, so the list shows empty while the file is read.
            var list = await Task.Run(LoadHistory);
            CoreUtil.AddRange(Items, list);
        }

        /// <summary>
        /// 点击词条
        /// </summary>
        /// <param name="word"></param>
        public void ClickWord(CommonModel word)
        {
            ClickAction?.Invoke(word);
        }

        /// <summary>
        /// 保存一个输入词条
        /// </summary>
        /// <param name="word"></param>
        public void SaveSearchWord(string word)
        {
            if (string.IsNullOrWhiteSpace(word)) return;

            Task.Run(() =>
            {
                Directory.CreateDirectory(HistoryDirectory);
                // The new word goes into the set first so it is always kept, and any existing line
                // equal to it is dropped as a duplicate.
                var words = new HashSet<string> { word };
                if (File.Exists(HistoryFile))
                {
                    foreach (var cWord in File.ReadAllLines(HistoryFile, Encoding.UTF8))
                    {
                        if (string.IsNullOrWhiteSpace(cWord))
                            continue;
                        words.Add(cWord);
                        // Caps the history at six distinct words, which is the new word plus up to
                        // five older ones. For example, with eight stored lines, reading stops
                        // once the set holds six entries and the last lines are discarded.
                        if (words.Count == 6)
                            break;
                    }
                }
                // The task is not awaited, so SaveSearchWord returns before the file is written.
                File.WriteAllLines(HistoryFile, words, Encoding.UTF8);
            });
        }

        /// <summary>
        /// 删除指定的词条
        /// </summary>
        /// <param name="model"></param>
        public void DeleteWord(CommonModel model)
        {
            var word = model.Name;
            // The entry leaves the visible list at once, even when its name is blank and the file
            // is left unchanged.
            Items.Remove(model);
            if (string.IsNullOrWhiteSpace(word)) return;

            Task.Run(() =>
            {
                if (!File.Exists(HistoryFile)) return;

                var words = new HashSet<string>();
                foreach (var cWord in File.ReadAllLines(HistoryFile, Encoding.UTF8))
                {
                    // Matching is exact and case-sensitive, and collecting the rest into a set
                    // also collapses any repeated lines.
                    if (cWord == word)
                        continue;
                    words.Add(cWord);
                }

                if (!words.Any())
                {
                    // The file is deleted rather than left empty, so IsHaveHistoryWord then
                    // returns false.
                    File.Delete(HistoryFile);
                    return;
                }

                File.WriteAllLines(HistoryFile, words, Encoding.UTF8);
            });
        }

        /// <summary>
        /// 是否存在历史输入
        /// </summary>
        /// <returns></returns>
        public bool IsHaveHistoryWord()
        {
            return File.Exists(HistoryFile);
        }


        /// <summary>
        /// 加载历史记录
        /// </summary>
        private List<CommonModel> LoadHistory()
        {
            var list = new List<CommonModel>();
            try
            {
                if (!File.Exists(HistoryFile))
                    return list;

                foreach (var s in File.ReadAllLines(HistoryFile, Encoding.UTF8))
                {
                    if (!string.IsNullOrWhiteSpace(s))
                        list.Add(new CommonModel(0, s, false, false, null, null));
                }

                return list;
            }
            catch (Exception ex)
            {
                // If the file cannot be read, the error is logged and whatever was collected so
                // far is returned instead of throwing into LoadHistoryWords.
                LogUtil.Logger.Error(ex);
                return list;
            }
        }
    }
}
