/*
 * Keeps a short list of recent search words for a filter screen, one word per line as UTF-8 text
 * in a file chosen by the filter's data type. LoadHistoryWords reads that file on a worker thread
 * and refills Items, and ClickWord pushes a chosen word back into the owning FilterViewModel and
 * starts its search. SaveSearchWord and DeleteWord rewrite the file in background tasks and return
 * before the write finishes, so a load started right after them may still read the old contents.
 * Saving a word does not add it to Items; only a later load shows it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using PelneZa;
using LocalManagement.Models;

namespace LocalManagement.ViewModels.MyAdd.Filter
{
    /// <summary>
    ///     搜索历史视图模型
    /// </summary>
    public class SearchHistoryViewModel : ScreenEx
    {
        private readonly FilterViewModel mFilterViewModel;

        /// <summary>
        ///     筛选视图模型
        /// </summary>
        private FilterViewModel FilterViewModel => mFilterViewModel;

        /// <summary>
        ///     搜索历史记录存储文件
        /// </summary>
        private readonly string mHistoryWordsFile;

        private ObservableCollection<CommonModel> mItems;

        /// <summary>
        ///     历史记录
        /// </summary>
        public ObservableCollection<CommonModel> Items
        {
            get => mItems;
            set => Set(ref mItems, value);
        }


        public SearchHistoryViewModel(FilterViewModel filterViewModel)
        {
            mFilterViewModel = filterViewModel;
            Items = new ObservableCollection<CommonModel>();
            // The data type is part of the file name, so each filter data type keeps its own
            // history file inside HistoryFolder.
            mHistoryWordsFile = Path.Combine(HistoryFolder, $"SearchHistory{filterViewModel.DataType}.xml");
        }

        /// <summary>
        ///     搜索历史记录存储目录
        /// </summary>
        private string HistoryFolder => Path.Combine(GlobalInfo.DataPath, "Datas");

        /// <summary>
        ///     搜索历史记录存储文件
        /// </summary>
        private string HistoryWordsFile => mHistoryWordsFile;

        /// <summary>
        ///     加载除历史记录
        /// </summary>
        /// <returns></returns>
        public async Task LoadHistoryWords()
        {
            // Items is cleared before the await, so the list is empty while the file is read and
            // is then refilled in file order.
            Items.Clear();
            // GetHistoryWords catches its own exceptions, so this await gets an empty or partial
            // list rather than throwing.
            var list = await Task.Run(GetHistoryWords);
            Items.AddRange(list);
        }

        /// <summary>
        ///     点击历史记录
        /// </summary>
        /// <param name="word"></param>
        public void ClickWord(CommonModel word)
        {
            // The keyword is set first so that StartSearchKeyword runs with the clicked word.
            FilterViewModel.SearchKeyword = word.Name;
            FilterViewModel.StartSearchKeyword();
        }

        /// <summary>
        ///     保存历史搜索记录
        /// </summary>
        public void SaveSearchWord(string word)
        {
            if (string.IsNullOrEmpty(word))
            {
                return;
            }

            Task.Run(new Action(() =>
            {
                CoreUtil.SafeRun(() =>
                {
                    Directory.CreateDirectory(HistoryFolder);
                    // The new word is added before the stored lines, so an equal stored line is
                    // rejected by Add and the word is never kept twice.
                    var hashSet = new HashSet<string> {word};
                    if (File.Exists(HistoryWordsFile))
                    {
                        var stringList = File.ReadAllLines(HistoryWordsFile, Encoding.UTF8);
                        foreach (var item in stringList)
                        {
                            if (string.IsNullOrEmpty(item))
                            {
                                continue;
                            }

                            hashSet.Add(item);
                            // This caps the file at six words: with the new word plus eight
                            // distinct stored lines, only the first five stored lines are kept and
                            // the last three are dropped.
                            if (hashSet.Count == 6)
                            {
                                break;
                            }
                        }
                    }

                    // The whole file is replaced, which also removes any empty lines skipped
                    // above.
                    File.WriteAllLines(HistoryWordsFile, hashSet, Encoding.UTF8);
                });
            }));
        }

        /// <summary>
        ///     删除历史记录
        /// </summary>
        /// <param name="model"></param>
        public void DeleteWord(CommonModel model)
        {
            // The name is read before the model leaves Items, and Items changes at once whether or
            // not the file update later succeeds.
            var name = model.Name;
            Items.Remove(model);
            if (string.IsNullOrEmpty(name))
            {
                return;
            }

            Task.Run(new Action(() =>
            {
                CoreUtil.SafeRun(() =>
                {
                    if (!File.Exists(HistoryWordsFile))
                    {
                        return;
                    }

                    var temp = new HashSet<string>();
                    var stringList = File.ReadAllLines(HistoryWordsFile, Encoding.UTF8);
                    foreach (var item in stringList)
                    {
                        if (item == name)
                        {
                            continue;
                        }

                        // Collecting into a HashSet also merges any repeated lines left in the
                        // file.
                        temp.Add(item);
                    }

                    // When the last word is removed the file is deleted rather than left empty, so
                    // IsHaveHistoryWord then returns false.
                    if (!temp.Any())
                    {
                        CoreUtil.DeleteFile(HistoryWordsFile, false, false);
                        return;
                    }

                    File.WriteAllLines(HistoryWordsFile, temp, Encoding.UTF8);
                });
            }));
        }

        /// <summary>
        /// 是否历史搜索记录
        /// </summary>
        /// <returns></returns>
        public bool IsHaveHistoryWord()
        {
            // Only checks that the file exists, not whether it still holds any non-empty line.
            return File.Exists(HistoryWordsFile);
        }

        /// <summary>
        ///     获取历史搜索记录
        /// </summary>
        private List<CommonModel> GetHistoryWords()
        {
            var list = new List<CommonModel>();
            try
            {
                if (!File.Exists(HistoryWordsFile))
                {
                    return list;
                }

                var words = File.ReadAllLines(HistoryWordsFile, Encoding.UTF8);
                foreach (var s in words)
                {
                    if (string.IsNullOrEmpty(s))
                    {
                        continue;
                    }

                    list.Add(new CommonModel(0, s, false, false, null, null));
                }

                return list;
            }
            catch (Exception e)
            {
                // On a read error the failure is logged and whatever words were already parsed are
                // returned.
                GlobalInfo.Log.Error(ResourceUtil.GetString("StrLoadLocalRecordFail"), e);
                return list;
            }
        }
    }
}
