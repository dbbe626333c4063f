/*
 * Wraps one render task record as a row model: it holds the Render1Info, lays out its preview
 * thumbnails and exposes commands that act on that one task. On construction, and only for some
 * status values, InitRowInfo picks the frame_type 5 images as TaskNodes. SetImageSize then fits a
 * preview box into 254 by 200 and cuts it into a square grid, and InitImage fetches each node's
 * bitmap on background jobs. RefImage is the later refresh path: it either refetches the node
 * images or loads one whole-task image through a file cache. The commands post to the render
 * service, change TaskInfo.Status locally on success, and edit shared lists such as the RenderData
 * queues and the Render1ViewModel.Instance task list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using CloudRenderWindows.Transfer;
using CloudRenderWindows.Views;
using RalriLia.Shared;
using PelneZa;
using PelneZa.Business;
using PelneZa.Business.Render;
using PelneZa.Implements.Api;
using PelneZa.Models.DataBase;
using Utils;

namespace CloudRenderWindows.ViewModels
{
    public class Render1Row : NotifyBase
    {
        /// <summary>
        /// Every member except FeeClick dereferences this without a null check, so the row needs a
        /// non-null task from construction on.
        /// </summary>
        private Render1Info taskInfo;
        public Render1Info TaskInfo
        {
            get { return taskInfo; }
            set
            {
                Set(ref taskInfo, value);
            }
        }

        /// <summary>
        /// Width of the fitted preview box, written only by SetImageSize; PanelHeight below is its
        /// pair.
        /// </summary>
        private double panelWidth;
        public double PanelWidth
        {
            get { return panelWidth; }
            set
            {
                panelWidth = value;
            }
        }

        private double panelHeight;
        public double PanelHeight
        {
            get { return panelHeight; }
            set
            {
                panelHeight = value;
            }
        }

        /// <summary>
        /// Size of one grid cell, also written only by SetImageSize: the box size divided by the
        /// grid side and floored.
        /// </summary>
        private double imgWidth;
        public double ImgWidth
        {
            get { return imgWidth; }
            set
            {
                imgWidth = value;
            }
        }

        private double imgHeight;
        public double ImgHeight
        {
            get { return imgHeight; }
            set
            {
                imgHeight = value;
            }
        }


        /// <summary>
        /// Calls InitRowInfo at once, so a null task throws here when its Status is read.
        /// </summary>
        public Render1Row(Render1Info task)
        {
            TaskInfo = task;
            InitRowInfo();
        }


        /// <summary>
        /// Builds the preview only for status 120, 130, 126 or 125, and only when imgs has entries;
        /// otherwise TaskNodes keeps whatever the task already held. The order matters:
        /// SetImageSize reads the TaskNodes count and writes each node's ImgRect, and InitImage
        /// starts downloads for those same nodes.
        /// </summary>
        public void InitRowInfo()
        {
            if (TaskInfo.Status == 120 || TaskInfo.Status == 130 || TaskInfo.Status == 126 || TaskInfo.Status == 125)
            {
                if (TaskInfo.imgs == null) return;
                if (TaskInfo.imgs.Count == 0) return;

                // Keeps only images whose frame_type is 5, sorted by index, so that index order
                // matches the grid order used in SetImageSize.
                TaskInfo.TaskNodes = new ObservableCollection<ChildTaskInfo>(TaskInfo.imgs.Where(o => o.frame_type == 5).OrderBy(o => o.index));
                SetImageSize();
                InitImage();
                SetTimeOutTip();
            }
        }

        /// <summary>
        /// Fits the task's width and height into a 254 by 200 box while keeping the aspect ratio.
        /// It then splits that box into a k by k grid and stores each node's cell in ImgRect as
        /// "left,top,width,height". Worked case: 1920 by 1080 gives xScale 0.132292 and yScale
        /// 0.185185, so width is the limit, x = 254 and y = 1080 * 0.132292 = 142.87536.
        /// </summary>
        public void SetImageSize()
        {
            double x = 0;
            double y = 0;
            int k = 0;
            double z = 254;
            double h = 200;
            // Both scales are rounded to six places, which is why y in the example is 142.87536
            // rather than exactly 142.875.
            double xScale = Math.Round(z / TaskInfo.width, 6);
            double yScale = Math.Round(h / TaskInfo.height, 6);
            // The smaller scale wins. If height needs more shrinking, height is pinned to 200 and
            // width follows; otherwise width is pinned to 254.
            if (xScale >= yScale)
            {
                x = TaskInfo.width * yScale;
                y = h;
            }
            else
            {
                x = z;
                y = TaskInfo.height * xScale;
            }
            PanelHeight = y;
            PanelWidth = x;

            // Zero or one node uses the whole box with k = 1, so a single node at index 0 gets the
            // rect 0,0,x,y.
            switch (TaskInfo.TaskNodes.Count)
            {
                case 0:
                case 1:
                    ImgWidth = x;
                    ImgHeight = y;
                    k = 1;
                    break;
                case 4:
                    // Subtracting x % k before dividing floors the cell size to a whole number for
                    // positive x. With 4 nodes, 254 gives 127, and 142.87536 gives (142.87536 -
                    // 0.87536) / 2 = 71.
                    ImgWidth = (x - x % 2) / 2;
                    ImgHeight = (y - y % 2) / 2;
                    k = 2;
                    break;
                case 9:
                    ImgWidth = (x - x % 3) / 3;
                    ImgHeight = (y - y % 3) / 3;
                    k = 3;
                    break;
                case 16:
                    ImgWidth = (x - x % 4) / 4;
                    ImgHeight = (y - y % 4) / 4;
                    k = 4;
                    break;
                case 25:
                    ImgWidth = (x - x % 5) / 5;
                    ImgHeight = (y - y % 5) / 5;
                    k = 5;
                    break;
                case 36:
                    ImgWidth = (x - x % 6) / 6;
                    ImgHeight = (y - y % 6) / 6;
                    k = 6;
                    break;
                default:
                    // Any other count gets the smallest square grid that holds every node.
                    k = (int)Math.Ceiling(Math.Sqrt(TaskInfo.TaskNodes.Count));
                    // With 5 nodes k is 3, so 254 becomes (254 - 2) / 3 = 84, and the unused cells
                    // of the grid stay empty.
                    ImgWidth = (x - x % k) / k;
                    ImgHeight = (y - y % k) / k;
                    break;
            }

            foreach (ChildTaskInfo item in TaskInfo.TaskNodes)
            {
                // The column is index % k and the row is index / k, each multiplied by the cell
                // size. With k = 2 and an integer index of 3, the cell is 127,71,127,71.
                item.ImgRect = string.Format("{0},{1},{2},{3}", item.index % k * this.ImgWidth, item.index / k * this.ImgHeight, this.ImgWidth, this.ImgHeight);
            }
        }

        /// <summary>
        /// Starts one background job per node on GlobalInfo._taskEx and returns without waiting, so
        /// bitmaps appear later and in any order. Each job appends a random time query value so
        /// repeated requests use differing URLs. It sets TaskChildImgUrlBitmap only on HTTP 200;
        /// any other status leaves the node's current bitmap in place.
        /// </summary>
        public void InitImage()
        {
            using (IEnumerator<ChildTaskInfo> myEnumerator = TaskInfo.TaskNodes.GetEnumerator())
            {
                while (myEnumerator.MoveNext())
                {
                    // Declared inside the loop, so each lambda captures its own node rather than
                    // the last one.
                    ChildTaskInfo item = myEnumerator.Current;
                    GlobalInfo._taskEx.Run(() =>
                    {
                        Utils.HttpItem objItem = new Utils.HttpItem();
                        objItem.URL = string.Format("{0}?time={1}", item.url, new Random().Next(1, 100000));
                        objItem.Timeout = 3000;
                        objItem.ResultType = Utils.ResultType.Byte;
                        objItem.Allowautoredirect = true;
                        Utils.HttpResult result = new Utils.HttpHelper().GetHtml(objItem);
                        if (result.StatusCode == System.Net.HttpStatusCode.OK)
                        {

                            item.TaskChildImgUrlBitmap = Helper.ByteArrayToImage(result.ResultByte);

                        }

                        return;
                    });
                }
            }
        }

        /// <summary>
        /// Refresh path with two branches chosen by status. For 120 it clears the time-out tip,
        /// builds TaskNodes if absent, copies each node's url from the imgs entry with the same Id,
        /// and refetches every bitmap the same way InitImage does. For 135, 137, 61, 62 and 64 it
        /// loads the single whole-task image instead; any other status does nothing.
        /// </summary>
        public void RefImage()
        {
            if (this.TaskInfo.Status == 120)
            {
                SetTimeOutTip();
                if (TaskInfo.imgs == null) return;
                if (this.TaskInfo.TaskNodes == null)
                {
                    // Same filter as InitRowInfo. SetImageSize runs right after, so the new nodes
                    // get ImgRect values before their bitmaps are requested.
                    TaskInfo.TaskNodes = new ObservableCollection<ChildTaskInfo>(TaskInfo.imgs.Where(o => o.frame_type == 5).OrderBy(o => o.index));
                    SetImageSize();
                }

                foreach (ChildTaskInfo item in TaskInfo.TaskNodes)
                {
                    // If no imgs entry has this node's Id, the node's url becomes null.
                    item.url = TaskInfo.imgs.FirstOrDefault(o => o.Id == item.Id)?.url;
                    GlobalInfo._taskEx.Run(() =>
                    {
                        Utils.HttpItem objItem = new Utils.HttpItem();
                        objItem.URL = string.Format("{0}?time={1}", item.url, new Random().Next(1, 100000));
                        objItem.Timeout = 3000;
                        objItem.ResultType = Utils.ResultType.Byte;
                        objItem.Allowautoredirect = true;
                        Utils.HttpResult result = new Utils.HttpHelper().GetHtml(objItem);
                        if (result.StatusCode == System.Net.HttpStatusCode.OK)
                        {
                            item.TaskChildImgUrlBitmap = Helper.ByteArrayToImage(result.ResultByte);
                        }
                    });
                }
            }
            else if (this.TaskInfo.Status == 135 || this.TaskInfo.Status == 137 || this.TaskInfo.Status == 61 || this.TaskInfo.Status == 62 || this.TaskInfo.Status == 64)
            {
                // Runs on the background executor, so RefImage returns before the image is
                // downloaded or loaded.
                GlobalInfo._taskEx.Run(RefreshTaskImageAsync);
            }
        }

        /// <summary>
        /// Loads the whole-task image through a local cache. The file path comes from
        /// Helper.GetImageCachePath with a .jpg extension, and a download happens only when no file
        /// exists at that path; the bitmap is then read from the file. A file already present is
        /// reused on every later refresh. Any exception is rethrown unchanged.
        /// </summary>
        private async Task RefreshTaskImageAsync()
        {
            try
            {
                string path = Helper.GetImageCachePath(TaskInfo.TaskImgUrl, ".jpg");
                if (!File.Exists(path))
                {
                    Helper.DownloadFile(TaskInfo.TaskImgUrl, path);
                }
                TaskInfo.TaskImgUrlBitmap = Helper.GetImageFromFile(path);
            }
            catch (Exception)
            {
                throw;
            }
        }


        /// <summary>
        /// Row selection flag, changed through Set like the other notifying properties.
        /// </summary>
        private bool _IsSelected;
        public bool IsSelected
        {
            get { return _IsSelected; }
            set
            {
                Set(ref _IsSelected, value);
            }
        }


        /// <summary>
        /// Only clears StrTimeOverTip to an empty string; InitRowInfo and RefImage call it on each
        /// build and refresh.
        /// </summary>
        public void SetTimeOutTip()
        {
            StrTimeOverTip = "";
        }

        private string strTimeOverTip;
        public string StrTimeOverTip
        {
            get { return strTimeOverTip; }
            set
            {
                Set(ref strTimeOverTip, value);
            }
        }

        private bool blnTimeOverTipColor;
        public bool BlnTimeOverTipColor
        {
            get { return blnTimeOverTipColor; }
            set
            {
                Set(ref blnTimeOverTipColor, value);
            }
        }

        /// <summary>
        /// Nothing in this class writes UploadProgress, DownloadProgress, Speed or DownloadSpeed.
        /// The four Str fee strings below are filled by FeeClick.
        /// </summary>
        private double uploadProgress;
        public double UploadProgress
        {
            get { return uploadProgress; }
            set
            {
                Set(ref uploadProgress, value);
            }
        }

        private double downloadProgress;
        public double DownloadProgress
        {
            get { return downloadProgress; }
            set
            {
                Set(ref downloadProgress, value);
            }
        }

        private string speed;
        public string Speed
        {
            get { return speed; }
            set
            {
                Set(ref speed, value);
            }
        }

        private string downloadSpeed;
        public string DownloadSpeed
        {
            get { return downloadSpeed; }
            set
            {
                Set(ref downloadSpeed, value);
            }
        }

        private string strCost;
        public string StrCost
        {
            get { return strCost; }
            set
            {
                Set(ref strCost, value);
            }
        }

        private string strSettlement;
        public string StrSettlement
        {
            get { return strSettlement; }
            set
            {
                Set(ref strSettlement, value);
            }
        }

        private string strPriceInfo;
        public string StrPriceInfo
        {
            get { return strPriceInfo; }
            set
            {
                Set(ref strPriceInfo, value);
            }
        }

        private string strChargeTitle;
        public string StrChargeTitle
        {
            get { return strChargeTitle; }
            set
            {
                Set(ref strChargeTitle, value);
            }
        }

        /// <summary>
        /// Execution time in hours, truncated to three decimals by FeeClick.
        /// </summary>
        private decimal exeHour;
        public decimal ExeHour
        {
            get { return exeHour; }
            set
            {
                Set(ref exeHour, value);
            }
        }

        /// <summary>
        /// Shows or hides the fee panel. FeeClick sets it true after filling the strings and false
        /// on the next click.
        /// </summary>
        private bool visFeeInfo;
        public bool VisFeeInfo
        {
            get { return visFeeInfo; }
            set
            {
                Set(ref visFeeInfo, value);
            }
        }


        /// <summary>
        /// Toggles a fee breakdown. A click while the panel is shown only hides it. Otherwise it
        /// acts only for status 135, 61, 62, 64, 127, 126, 137, 65 or 125, filling StrCost,
        /// StrSettlement, StrPriceInfo and StrChargeTitle before showing them.
        /// </summary>
        private RelayCommand feeClick;
        public RelayCommand FeeClick
        {
            get
            {
                return feeClick ?? (feeClick = new RelayCommand(b =>
                {
                    if (TaskInfo == null)
                    {
                        return;
                    }
                    if (VisFeeInfo)
                    {
                        VisFeeInfo = false;
                        return;
                    }
                    if (!(TaskInfo.Status == 135 || TaskInfo.Status == 61 || TaskInfo.Status == 62 || TaskInfo.Status == 64 || TaskInfo.Status == 127 || TaskInfo.Status == 126 || TaskInfo.Status == 137 || TaskInfo.Status == 65 || TaskInfo.Status == 125))
                    {
                        return;
                    }

                    // Converts seconds to hours, rounds to four places, then truncates (not
                    // rounds) to three. For example, exetime 10000 gives 2.777777…, then 2.7778,
                    // then (int)2777.8 = 2777, so 2.777. The value reaches decimal through its
                    // string form.
                    double f1 = (int)(Math.Round(TaskInfo.exetime * 1d / 60d / 60d, 4) * 1000d) * 1d / 1000d;
                    string i2 = f1.ToString();
                    ExeHour = Convert.ToDecimal(i2);

                    // Flat rate applies when the run is 3 hours or less or there is no second
                    // price. For example, thread_price 0.5, thread_total 8 and 2.777 hours give
                    // 11.108, and with isActivity 11.108 * 0.7 = 7.7756.
                    if (ExeHour <= 3m || TaskInfo.spacing_unit_price == 0m)
                    {
                        decimal Ac = Decimal.Round(TaskInfo.thread_price * TaskInfo.thread_total * ExeHour, 4);
                        if (TaskInfo.isActivity)
                        {
                            decimal myNumber = Decimal.Round(Ac * 7m / 10m, 4);
                            StrCost = string.Format("活动费用：{0}*{1}*{2}={3}*0.7={4}", TaskInfo.thread_price, TaskInfo.thread_total, ExeHour, Ac, myNumber);
                        }
                        else
                        {
                            StrCost = string.Format("扣费计算：{0}/{1}*{2}*{3}", TaskInfo.thread_price, TaskInfo.thread_total, ExeHour, Ac);
                        }
                    }
                    else
                    {
                        // Longer runs with a second price are split: the first 3 hours at
                        // thread_price and the rest at spacing_unit_price. With prices 0.5 and
                        // 0.3, 8 threads and 5 hours, this is 0.5*8*3 = 12 plus 0.3*8*2 = 4.8,
                        // giving 16.8. Each part is rounded to four places before adding.
                        decimal Ac = Decimal.Round(TaskInfo.thread_price * TaskInfo.thread_total * 3m, 4) + Decimal.Round(TaskInfo.spacing_unit_price * TaskInfo.thread_total * (ExeHour - 3m), 4);
                        StrCost = string.Format("扣费计算：{0}*{1}*3+{2}*{3}*{4}={5}", TaskInfo.thread_price, TaskInfo.thread_total, TaskInfo.spacing_unit_price, TaskInfo.thread_total, ExeHour - 3m, Ac);
                    }

                    // The settled amount comes from fee_value, not from the Ac computed above.
                    // Coupon and arrears notes are appended only when is_newest is 1.
                    StrSettlement = TaskInfo.fee_value.ToString() + "元";
                    if (TaskInfo.is_newest == 1)
                    {
                        if (TaskInfo.is_use_render_coupon)
                        {
                            StrSettlement = StrSettlement + "，使用渲染券";
                        }
                        if (TaskInfo.fee_arrears > 0)
                        {
                            StrSettlement = StrSettlement + string.Format("，扣费补偿：{0}", TaskInfo.fee_arrears);
                        }
                    }

                    // A zero spacing_unit_price means a single price, so only thread_price is
                    // listed.
                    if (TaskInfo.spacing_unit_price == 0m)
                    {
                        StrPriceInfo = string.Format("单价构成：{0}/核时", TaskInfo.thread_price);
                    }
                    else
                    {
                        StrPriceInfo = string.Format("单价构成：{0}/核时+{1}/核时", TaskInfo.thread_price, TaskInfo.spacing_unit_price);
                    }

                    // The title is chosen by checking is_newest 0 first, then userType with
                    // isActivity, then userType alone, and otherwise uses the last label.
                    if (TaskInfo.is_newest == 0)
                    {
                        StrChargeTitle = "扣费金额：";
                    }
                    else if (TaskInfo.userType && TaskInfo.isActivity)
                    {
                        StrChargeTitle = "执行费用：";
                    }
                    else if (TaskInfo.userType)
                    {
                        StrChargeTitle = "结算费用：";
                    }
                    else
                    {
                        StrChargeTitle = "渲染费用：";
                    }
                    VisFeeInfo = true;
                }));
            }
        }

        private RelayCommand detailPageCommand;
        /// <summary>
        /// 点击, 打开明细界面
        /// </summary>
        public RelayCommand DetailPageCommand
        {
            get
            {
                // Does nothing for status 60, 105 or 115. Other statuses open a
                // Render1DetailViewModel for this TaskID, with display options keyed by
                // RenderDetailViewModel constants and RenderingProject as the previous page.
                return detailPageCommand ??
                    (detailPageCommand = new RelayCommand(b =>
                    {
                        if (TaskInfo.Status == 60)
                        {
                            return;
                        }
                        if (TaskInfo.Status == 105)
                        {
                            return;
                        }
                        if (TaskInfo.Status == 115)
                        {
                            return;
                        }
                        Dictionary<string, object> dict = new Dictionary<string, object>();
                        dict.Add(RenderDetailViewModel.BLNSHOWCANCELBT, 1400);
                        dict.Add(RenderDetailViewModel.BLNSHOWPROBT, 800);
                        dict.Add(RenderDetailViewModel.BLNTAB, "1");
                        dict.Add(RenderDetailViewModel.INPUT_PREV, PageId.Instance.Pages.RenderingProject);
                        dict.Add(RenderDetailViewModel.BLNSHOWOKBT, true);
                        GlobalInfo.WindowManager.ShowWindowAsync(new Render1DetailViewModel(TaskInfo.TaskID), null, dict);
                    }));
            }
        }


        private RelayCommand deleteCommand;
        /// <summary>
        /// 点击弹出删除提醒
        /// </summary>
        public RelayCommand DeleteCommand
        {
            get
            {
                // After confirmation, posts the delete. A null reply ends silently and a failed
                // reply shows the server msg. On success the TaskID is added to
                // RenderData.DeleteUpload1Lst and this row leaves the shared list. If this is the
                // task RayRender is currently uploading, every process named client_ray_view is
                // killed.
                return deleteCommand ??
                    (deleteCommand = new RelayCommand(async b =>
                     {
                         if (await GlobalInfo.MsgConfirm("请确认是否删除当前渲染任务？", "提示"))
                         {
                             var d = await GlobalInfo.Web.PostAsync<WebResult>(RenderUrl.DeleteTaskUrl, new { user_id = GlobalInfo.UserInfo.UserId, taskid = TaskInfo.TaskID }, false);
                             if (d == null)
                             {
                                 return;
                             }
                             if (d.IsOk)
                             {
                                 RenderData.DeleteUpload1Lst.Add(TaskInfo.TaskID);
                                 // TaskInfo is still read after this removal, so the row object
                                 // stays usable once it is out of the shared list.
                                 Render1ViewModel.Instance.TaskInfos.Remove(this);
                                 if (RayRender.CurrentUploadTaskId == TaskInfo.TaskID)
                                 {
                                     var process = System.Diagnostics.Process.GetProcessesByName("client_ray_view");
                                     for (int i = 0; i < process.Length; i++)
                                     {
                                         process[i].Kill();
                                     }
                                 }
                             }
                             else
                             {
                                 GlobalInfo.Tip.ShowCenterTip(d.msg);
                             }
                         }
                     }));
            }
        }

        private RelayCommand delete2Command;
        /// <summary>
        /// 删除任务
        /// </summary>
        public RelayCommand Delete2Command
        {
            get
            {
                // Runs only for the task owner, with user ids compared as strings, or for a user
                // holding the DeleteTask company permission. Unlike DeleteCommand, it does not
                // record the id in DeleteUpload1Lst or stop client_ray_view, and a failed or null
                // reply shows nothing.
                return delete2Command ??
                    (delete2Command = new RelayCommand(async b =>
                {
                    if (GlobalInfo.UserInfo.UserId != TaskInfo.user_id.ToString() && !GlobalInfo.IsHaveCompanyPermission(Permissions.DeleteTask, false, true))
                    {
                        return;
                    }

                    if (await GlobalInfo.MsgConfirm("请确认是否删除当前渲染任务？", "提示"))
                    {
                        var d = await GlobalInfo.Web.PostAsync<WebResult>(RenderUrl.DeleteTaskUrl, new { user_id = GlobalInfo.UserInfo.UserId, taskid = TaskInfo.TaskID }, false);
                        if (d != null && d.IsOk)
                        {
                            Render1ViewModel.Instance.TaskInfos.Remove(this);
                            GlobalInfo.Tip.ShowCenterTip("删除成功");
                        }
                    }
                }));
            }
        }

        private RelayCommand appointSubmitCommand;
        /// <summary>
        /// 预约传输，点击执行
        /// </summary>
        public RelayCommand AppointSubmitCommand
        {
            get
            {
                // Posts StartTaskUrl after confirmation and on success sets Status to 115 locally;
                // DetailPageCommand and DownloadCommand then ignore clicks for this row.
                return appointSubmitCommand ??
                   (appointSubmitCommand = new RelayCommand(async b =>
                   {
                       if (await GlobalInfo.MsgConfirm("请确认是否预约传输？", "提示"))
                       {
                           var d = await GlobalInfo.Web.PostAsync<WebResult>(RenderUrl.StartTaskUrl, new { user_id = GlobalInfo.UserInfo.UserId, taskid = TaskInfo.TaskID }, false);
                           if (d != null && d.IsOk)
                           {
                               TaskInfo.Status = 115;
                               GlobalInfo.Tip.ShowCenterTip("预约成功");
                           }
                       }
                   }));
            }
        }

        private RelayCommand uploadCommand;
        /// <summary>
        /// 立即传输，点击执行
        /// </summary>
        public RelayCommand UploadCommand
        {
            get
            {
                return uploadCommand ??
                    (uploadCommand = new RelayCommand(b =>
                    {
                        // The Any check keeps at most one UploadRenderInfo per TaskID in
                        // UploadRender1Lst, but Render1Enqueue is called on every click.
                        if (!RenderData.UploadRender1Lst.Any(o => o.TaskId == TaskInfo.TaskID))
                        {
                            RenderData.UploadRender1Lst.Add(new UploadRenderInfo(TaskInfo.TaskID));
                        }
                        RenderData.Render1Enqueue(TaskInfo.TaskID);
                        // The status is set to 60 right after the task is queued.
                        TaskInfo.Status = 60;
                    }));
            }
        }

        private RelayCommand customerCommand;
        /// <summary>
        /// 联系客服
        /// </summary>
        public RelayCommand CustomerCommand
        {
            get
            {
                return customerCommand ??
                    (customerCommand = new RelayCommand(
                    obj =>
                    {
                        // Opens the WebUrl.qqCustomer target through the shell, which picks the
                        // handler.
                        Process.Start(new ProcessStartInfo(WebUrl.qqCustomer) { UseShellExecute = true });
                    }));
            }
        }

        private RelayCommand abandonCommand;
        /// <summary>
        /// 点击 放弃传输
        /// </summary>
        public RelayCommand AbandonCommand
        {
            get
            {
                return abandonCommand ??
                     (abandonCommand = new RelayCommand(async b =>
                     {
                         // Posts StopTaskUrl after confirmation. On success Status becomes 125,
                         // one of the values InitRowInfo and FeeClick handle. A null reply ends
                         // silently and a failure shows the server msg.
                         if (await GlobalInfo.MsgConfirm("请确认是否放弃传输？", "提示"))
                         {
                             var d = await GlobalInfo.Web.PostAsync<WebResult>(RenderUrl.StopTaskUrl, new { user_id = GlobalInfo.UserInfo.UserId, taskid = TaskInfo.TaskID }, false);
                             if (d == null)
                             {
                                 return;
                             }
                             if (d.IsOk)
                             {
                                 TaskInfo.Status = 125;
                                 GlobalInfo.Tip.ShowCenterTip("已放弃传输");
                             }
                             else
                             {
                                 GlobalInfo.Tip.ShowCenterTip(d.msg);
                             }
                         }
                     }));
            }
        }

        private RelayCommand renderPayCommand;
        /// <summary>
        /// 计时计费，点击弹出计时计费窗口
        /// </summary>
        public RelayCommand RenderPayCommand
        {
            get
            {
                return renderPayCommand ??
                    (renderPayCommand = new RelayCommand(async b => { MessageBox.Show("拿啊啊阿"); }));
            }
        }

        private RelayCommand lookCommand;
        /// <summary>
        /// 点击查看 打开下载目录
        /// </summary>
        public RelayCommand LookCommand
        {
            get
            {
                return lookCommand ??
                    (lookCommand = new RelayCommand(b =>
                    {
                        // The save path comes from the RenderSettingInfo.Renders entry for this
                        // TaskID. With no entry the click does nothing, and a missing directory
                        // only shows a tip with the path.
                        var task = RenderSettingInfo.Renders.FirstOrDefault(o => o.TaskId == TaskInfo.TaskID);
                        if (task == null)
                        {
                            return;
                        }

                        if (Directory.Exists(task.TaskSavePath))
                        {
                            Process.Start(new ProcessStartInfo(task.TaskSavePath) { UseShellExecute = true });
                            return;
                        }
                        GlobalInfo.Tip.ShowCenterTip("目录不存在：" + task.TaskSavePath);
                    }));
            }
        }

        private RelayCommand downloadCommand;
        /// <summary>
        /// 点击下载
        /// </summary>
        public RelayCommand DownloadCommand
        {
            get
            {
                return downloadCommand ??
                    (downloadCommand = new RelayCommand(b =>
                    {
                        // Status 105 opens the detail window, passing the view model stored under
                        // INIT_KEY as the window's model. Status 115 is ignored, and 58 queues a
                        // RenderDownloadInfo with RayRender; every other status does nothing.
                        if (TaskInfo.Status == 105)
                        {
                            Dictionary<string, object> dict = new Dictionary<string, object>();
                            dict.Add(RenderDetailViewModel.INIT_KEY, new Render1DetailViewModel(TaskInfo.TaskID));
                            dict.Add(RenderDetailViewModel.INPUT_PREV, PageId.Instance.Pages.RenderingProject);
                            dict.Add(RenderDetailViewModel.BLNSHOWOKBT, true);
                            dict.Add(RenderDetailViewModel.BLNSHOWPROBT, 800);
                            dict.Add(RenderDetailViewModel.BLNSHOWCANCELBT, 1400);
                            GlobalInfo.WindowManager.ShowWindowAsync(dict[RenderDetailViewModel.INIT_KEY], null, dict);
                            return;
                        }

                        if (TaskInfo.Status == 115)
                        {
                            return;
                        }

                        if (TaskInfo.Status == 58)
                        {
                            RayRender.AddDownload(new RenderDownloadInfo { TaskId = TaskInfo.TaskID, SceneName = TaskInfo.SceneName });
                        }
                    }));
            }

        }

        private RelayCommand copyTaskIdCmd;
        /// <summary>
        /// 复制任务Id。
        /// </summary>
        public RelayCommand CopyTaskIdCmd
        {
            get
            {
                return copyTaskIdCmd ?? (copyTaskIdCmd = new RelayCommand(b =>
                {
                    // Clipboard.SetText can throw when another process holds the clipboard. The
                    // exception is swallowed, and in that case the success tip is not shown.
                    try
                    {
                        long tmp = TaskInfo.TaskID;
                        Clipboard.SetText(tmp.ToString());
                        GlobalInfo.Tip.ShowCenterTip("复制成功");
                    }
                    catch (Exception)
                    {

                    }

                }));
            }
        }
    }
}
