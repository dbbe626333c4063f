/*
 * Holds the search-related state of the online resource view model: light-style filters, text
 * search, image search and routing of incoming messages. Setting a style string turns the chosen
 * style names into ids from the service's light info query, stores them on ImagePanelVm.Condition,
 * logs the choice and runs CheckCmd. Text search queues LoadDataAsync on a shared task queue and
 * copies the text into the condition's ModelName. Commands are built on first read and reused
 * after that. HandleAsync sends ModelInfo messages to ClassVm according to their TargetId.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Imaging;
using Caliburn.Micro;
using PelneZa;
using PelneZa.ViewModels;
using PelneZa.Models;
using OnlineManagement.ViewModels;
using System.Threading;

namespace OnlineManagement
{
    public partial class OnlineResViewModel : Screen, IApp,IHandle<Result<object>>
    {
        public string DefaultLightStyleInfo
        {
            get => defaultLightStyleValue;
            set { Set(ref defaultLightStyleValue, value); }
        }

        public List<string> ListhStyle2Lst
        {
            get => listStyle2Value;
            set
            {
                Set(ref listStyle2Value, value);

            }

        }

        public string StrLight2StyleInfo
        {
            get => strLight2StyleValue;
            set
            {
                Set(ref strLight2StyleValue, value);
                // A non-empty value is read as semicolon-separated style names, and an empty value
                // clears the id list. For example, "A;B" matches every LightStyle2Lst entry whose
                // Style is "A" or "B", and their ids are joined as "3;7". StringSplitOptions.None
                // keeps empty pieces, so "A;;B" also matches a style whose name is the empty
                // string.
                if (StrLight2StyleInfo != "")
                {
                    var info = new
                    {
                        arr = StrLight2StyleInfo.Split(';', StringSplitOptions.None)
                    };
                    // GetAwaiter().GetResult() blocks until the query completes, so the setter
                    // does not return before the service answers. Any exception from the query is
                    // raised here.
                    var lightInfoResult = serProxy.LightInfoInquriyAsync().GetAwaiter();
                    var ids = lightInfoResult.GetResult().LightStyle2Lst.Where(pre => info.arr.Contains(pre.Style)).Select(ele => ele.Id).ToArray();
                    var idstr = string.Join(";", ids);
                    ImagePanelVm.Condition.StrModelIdLst = idstr;
                }
                else
                {

                    ImagePanelVm.Condition.StrModelIdLst = "";
                }
                // This runs on both branches. It logs the condition's ThumModelStrLst, not the ids
                // just computed, with each semicolon replaced by the separator token. The upload
                // task is not awaited.
                serProxy.UploadOperationBehaviorAsync("LIGHT2_STYLE_LOG_PREFIX" + ImagePanelVm.Condition.ThumModelStrLst.Replace(";", "LOG_SEPARATOR"));
                // After the condition changes, the command re-runs UpdateImageVisibility.
                CheckCmd?.Execute(null);
            }




        }

        public string DefaultLight2StyleInfo
        {
            get => defaultLight2StyleValue;
            set
            {
                Set(ref defaultLight2StyleValue, value);

            }
        }

        public List<string> ListhStyle3Lst
        {
            get => listStyle3Value;
            set
            {
                Set(ref listStyle3Value, value);

            }

        }

        public string StrLight3StyleInfo
        {
            get => strLight3StyleValue;
            set
            {
                Set(ref strLight3StyleValue, value);
                // This mirrors StrLight2StyleInfo but reads LightStyle3Lst and writes
                // StrModel3IdLst. An empty value clears that list in the same way.
                if (StrLight3StyleInfo != "")
                {
                    var info = new
                    {
                        arr = StrLight3StyleInfo.Split(';', StringSplitOptions.None)
                    };
                    var lightInfoResult = serProxy.LightInfoInquriyAsync().GetAwaiter();
                    var ids = lightInfoResult.GetResult().LightStyle3Lst.Where(pre => info.arr.Contains(pre.Style)).Select(ele => ele.Id).ToArray();
                    var idstr = string.Join(";", ids);
                    ImagePanelVm.Condition.StrModel3IdLst = idstr;
                }
                else
                {
                    ImagePanelVm.Condition.StrModel3IdLst = "";
                }
                // Logs ThumModel3StrLst with the third-style prefix, without waiting for the
                // upload.
                serProxy.UploadOperationBehaviorAsync("LIGHT3_STYLE_LOG_PREFIX" + ImagePanelVm.Condition.ThumModel3StrLst.Replace(";", "LOG_SEPARATOR"));
                CheckCmd?.Execute(null);
            }
        }

        public string DefaultLight3StyleInfo
        {
            get => defaultLight3StyleValue;
            set
            {
                Set(ref defaultLight3StyleValue, value);

            }
        }

        public Visibility VisLightStyle
        {
            get => lightStyleVisibility;
            set
            {
                // The guard skips Set when the value has not changed, so no change notification is
                // raised for a repeated value.
                if (value != lightStyleVisibility)
                    Set(ref lightStyleVisibility, value);
            }
        }

        public string StrSearch
        {
            get => strSearchValue;
            set
            {
                Set(ref strSearchValue, value);
                // Every assignment queues LoadDataAsync under the key "StrSearch", including
                // assignments that repeat the current text.
                TaskQueue.DefaultTaskQueue.Enqueue("StrSearch", LoadDataAsync);
                // The null checks let the setter run before ImagePanelVm or its Condition exists.
                // In that case only the load is queued. Otherwise ModelName is set after the
                // enqueue call returns.
                if (ImagePanelVm != null && ImagePanelVm.Condition != null)
                {
                    ImagePanelVm.Condition.ModelName = StrSearch;
                }
            }
        }

        public ObservableCollection<string> SearchInfoLst
        {
            get => searchInfoValue;
            set { Set(ref searchInfoValue, value); }
        }

        public string CurrentSearchInfo
        {
            get => currentSearchInfoValue;
            set
            {
                if (value != currentSearchInfoValue)
                    Set(ref currentSearchInfoValue, value);
            }
        }

        public RelayCommand SelectChangedCommand
        {
            get
            {
                // The command is created on the first read and the same instance is returned after
                // that. The other commands in this class follow the same pattern.
                return selectChangedCommand
                    ?? (selectChangedCommand = new RelayCommand(ResetSearchState));
            }
        }

        public bool IsOpen
        {
            get => isOpen;
            set
            {
                if (value != isOpen)
                    Set(ref isOpen, value);
            }
        }

        public RelayCommand SearchCmd
        {
            get
            {
                return searchCmdValue
                    ?? (searchCmdValue = new RelayCommand(PreloadResourcesAsync));
            }
        }

        public async Task HandleAsync( Result<object> message,CancellationToken cancellationToken)
        {
            // Messages that are not a Result<ModelInfo> give null here and are ignored.
            var ret = message as Result<ModelInfo>;

            if (ret != null)
            {
                var retResult = ret.Target;
                _log.Trace($"LiuYunKu.Message Target Name:{retResult.Name}");
                // TargetId chooses the ClassVm action. An id that matches none of the four
                // branches does nothing.
                if (retResult.TargetId.Equals("ModelResViewClick"))
                {
                    // ConfigureAwait(true) resumes on the captured context, so whatever follows
                    // stays on the calling thread's context.
                    await ClassVm.OpenModelResView(ret.Target).ConfigureAwait(true);
                }
                else if (retResult.TargetId.Equals("ModelResPreViewClick"))
                {
                    await ClassVm.OpenModelResPreView(ret.Target).ConfigureAwait(true);
                }
                else if (retResult.TargetId.Equals("ModifyModelClick"))
                {
                    await ClassVm.OpenModifyDialog(ret.Target);
                }
                else if (retResult.TargetId.Equals("TagChanged"))
                {
                    // A tag change re-runs the supplementary search with the current search
                    // strings as an array.
                    await ClassVm.SupplyInfoSearch(GetSearchString().ToArray());
                }


            }
        }

        #region 案例检索相关

        public string SearchPicturePath
        {
            get => searchPicturePath;
            set
            {
                Set(ref searchPicturePath, value);
                // The path is passed to Uri without a UriKind, so it must be absolute or the
                // constructor throws UriFormatException. Each new path replaces the displayed
                // bitmap.
                SearchPictureBitmap = new BitmapImage(new Uri(SearchPicturePath));

            }
        }

        public BitmapImage SearchPictureBitmap
        {
            get => searchBitmapImage;
            set
            {
                if (value != searchBitmapImage)
                    Set(ref searchBitmapImage, value);
            }
        }

        public RelayCommand ImageSearchCmd
        {
            get
            {
                // ImageSearchCmd runs SendDataTypeMessage, while ImageSearchCmd2 runs
                // SendSearchImageMessage.
                return imageSearchCmdValue
                    ?? (imageSearchCmdValue = new RelayCommand(SendDataTypeMessage));
            }
        }

        public RelayCommand ImageSearchCmd2
        {
            get
            {
                return imageSearchCmd2Value
                    ?? (imageSearchCmd2Value = new RelayCommand(SendSearchImageMessage));
            }
        }

        public RelayCommand CheckCmd
        {
            get
            {
                // Style setters call this command after updating the filter condition.
                return checkCmdValue
                    ?? (checkCmdValue = new RelayCommand(UpdateImageVisibility));
            }
        }

        public RelayCommand TestCmd
        {
            get
            {
                return testCmdValue
                    ?? (testCmdValue = new RelayCommand(ResetSelectRender));
            }
        }

        public Visibility VisImageSearch
        {
            get => imageSearchVisibility;
            set
            {
                if (value != imageSearchVisibility)
                    Set(ref imageSearchVisibility, value);
            }
        }

        public Visibility VisImageInfo
        {
            get => infoVisibility;
            set
            {
                if (value != infoVisibility)
                    Set(ref infoVisibility, value);
            }
        }
        #endregion

        /// <summary>
        /// 记录查看案例上传的行为
        /// </summary>
        /// <param name="id"></param>
        public void UploadBehavior(string id)
        {
            // The id is sent as the behavior text. The returned task is not awaited, so failures
            // are not seen here.
            serProxy.UploadOperationBehaviorAsync(id);
        }

        /// <summary>
        /// 记录拖动页面滑块的行为
        /// </summary>
        public void SliderBehavior()
        {
            // Logs a fixed message without awaiting the upload.
            serProxy.UploadOperationBehaviorAsync("拖动了页面的滑块");
        }
        #region 工厂模式

        /// <summary>
        /// Typed as object, so any view model instance can be assigned for the view to display.
        /// </summary>
        public object FilterVM
        {
            get => filterVmValue;
            set
            {
                if (value != filterVmValue)
                    Set(ref filterVmValue, value);
            }
        }
        public object ClassVM
        {
            get => classVmValue;
            set { Set(ref classVmValue, value); }
        }

        /// <summary>
        /// Unlike the other properties, this one raises no change notification, so bindings are not
        /// told when it is reassigned.
        /// </summary>
        public ModelClassViewModel McVm { get => modelClassVm; set => modelClassVm = value; }
        #endregion
    }
}
