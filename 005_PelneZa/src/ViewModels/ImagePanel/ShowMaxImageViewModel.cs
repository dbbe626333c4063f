/*
 * Fetches the picture list for one item by id, keeps a current picture, and lets the view step
 * left and right or pick a picture directly. Each assignment to CurrentImage notifies the view and
 * then starts a background step. That step labels a runtime record and downloads the picture's
 * full-size file into a cache folder named after the id. InitData must be called after
 * construction to fill the list. The id must parse as an integer for the caching step to run.
 */
using Caliburn.Micro;
using PelneZa.ViewModels.Detail;
using RalriLia.Shared.Render;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace PelneZa.ViewModels.ImagePanel
{   
    /// <summary>
    /// Holds the pictures fetched for one item and which one is shown; until InitData fills
    /// ImageLst (or when its request fails) the list is empty and the step commands do nothing.
    /// </summary>
    public class ShowMaxImageViewModel : NotifyBase
    {
        private string id;

        /// <summary>
        /// llid is kept as a string: it is appended to the request address and parsed as an integer
        /// only when a picture is recorded.
        /// </summary>
        public ShowMaxImageViewModel(string llid)
        { 
             this.id = llid;
        }

        private RelayCommand _LeftCmd;

        /// <summary>
        /// Leaves the list and the current picture unchanged unless the call succeeds.
        /// </summary>
        public async void InitData()
        {
            var res=await GlobalInfo.Web.PostAsync<WebResult<ResMaxImageDetail>>(ResUrl.DetailUrl + id, null, true);
            if(res?.IsOk == true)
            {
                // The collection is replaced rather than refilled, so the view rebinds through the
                // ImageLst notification. CurrentImage becomes the first entry, or null for an
                // empty list.
                ImageLst = new ObservableCollection<ResMaxImageInfo>(res.Data.imgs);
                CurrentImage = res.Data.imgs.FirstOrDefault();
            }
        }


        public RelayCommand LeftCmd
        {
            get
            {
                if(this._LeftCmd==null)
                {
                    this._LeftCmd = new RelayCommand(ke => { 

                        // IndexOf gives -1 for a null or unlisted current picture, which fails the
                        // > 0 test. Index 0 has no left neighbour, so in both cases nothing moves.
                        if(this.ImageLst.IndexOf(this.CurrentImage)>0)
                        {
                            this.CurrentImage = this.ImageLst[this.ImageLst.IndexOf(this.CurrentImage)-1];
                        }

                    }); 
                }
                return this._LeftCmd;
            }
        }


        private RelayCommand _RightCmd;

        public RelayCommand RightCmd
        {
            get
            {
                if(this._RightCmd==null)
                {
                    this._RightCmd = new RelayCommand(ll => {
                        // With three pictures, index 2 equals Count()-1 and stops the step. A null
                        // current picture gives -1, which passes the test, so the step lands on
                        // index 0. On an empty list -1 equals Count()-1, so nothing happens.
                        if(this.ImageLst.IndexOf(this.CurrentImage)!=this.ImageLst.Count()-1)
                        {
                            this.CurrentImage = this.ImageLst[this.ImageLst.IndexOf(this.CurrentImage) + 1];

                        }



                    });
                }

                return _RightCmd;
            }
        }



        private ResMaxImageInfo _CurrentImage;


        public ResMaxImageInfo CurrentImage
        {
            get
            {
                return _CurrentImage;  
            }

            set
            { 
                _CurrentImage = value;
                this.NotifyPropertyChanged(nameof(this.CurrentImage));
                // RecordShownImage is async void, so the setter does not wait for any download.
                RecordShownImage(value);

            }
        }

        /// <summary>
        /// 记录显示的图片：资源 id 为 ComicName、图片文件名为 PageName，原图存到 MImage 的缓存目录（窗口的保存从这里复制）
        /// </summary>
        private async void RecordShownImage(ResMaxImageInfo image)
        {
            // Skips entries with no full-size address, non-integer ids and non-absolute addresses.
            // For example, id "42" with an address ending /p/007.png gives llid 42 and page "007".
            if (string.IsNullOrEmpty(image?.fullimg) || !int.TryParse(id, out var llid) || !Uri.TryCreate(image.fullimg, UriKind.Absolute, out var url))
                return;
            var page = System.IO.Path.GetFileNameWithoutExtension(url.AbsolutePath);
            var data = MImageViewer.ImageList.Controls.MImageBox.IM.GetInstance().FindRuntimeData(llid);
            // The record is labelled before the cache check, so it is updated even when the page
            // is already cached.
            data.ComicName = id;
            data.PageName = page;
            // When GetTempPath returns a path, the page counts as cached and no download starts.
            if (MImageViewer.ImageList.Controls.MImageBox.MImage.GetTempPath(id, page) != null)
                return;
            var dir = System.IO.Path.Combine(MImageViewer.ImageList.Controls.MImageBox.MImage.TempDirectory, id);
            System.IO.Directory.CreateDirectory(dir);
            var ext = System.IO.Path.GetExtension(url.AbsolutePath);
            // Downloaded under another name first, so a half-written file is never found as the page.
            var part = System.IO.Path.Combine(dir, "~" + page);
            try
            {
                if (await WebDownloadUtil.DownloadImageAsync(image.fullimg, part))
                {
                    // A path with no extension is stored as .jpg, so page "007" becomes 007.jpg.
                    var target = System.IO.Path.Combine(dir, page + (string.IsNullOrEmpty(ext) ? ".jpg" : ext));
                    // If the target already exists, the new download stays under its ~ name.
                    if (!System.IO.File.Exists(target))
                        System.IO.File.Move(part, target);
                }
            }
            catch (Exception ex)
            {
                // Download and move failures are logged and dropped, with no retry.
                GlobalInfo.Log.Error(ex);
            }
        }

        /// <summary>
        /// Starts empty rather than null, so the step commands can call IndexOf before InitData
        /// completes.
        /// </summary>
        private ObservableCollection<ResMaxImageInfo> _ImageLst = new ObservableCollection<ResMaxImageInfo>();

        public ObservableCollection<ResMaxImageInfo> ImageLst
        {
            get
            {
                return this._ImageLst;
            }
            set
            {
                this._ImageLst = value;
                this.NotifyPropertyChanged(nameof(this.ImageLst));

            }
        }

        private Visibility _VisImageLst = Visibility.Visible;

        public Visibility VisImageLst
        {
            get { return _VisImageLst; }
            set { this._VisImageLst = value;
                this.NotifyPropertyChanged(nameof(this.VisImageLst));

            }
        }

        /// <summary>
        /// Alternates between Visible and Hidden. Hidden, unlike Collapsed, keeps the strip's
        /// layout space.
        /// </summary>
        private void ToggleImageLst(object parameter)
        {
            if(this.VisImageLst==Visibility.Visible)
            {
                this.VisImageLst = Visibility.Hidden;
            }
            else
            {
                this.VisImageLst = Visibility.Visible;
            }
        }

        /// <summary>
        /// A parameter that is not a ResMaxImageInfo sets CurrentImage to null, which the recording
        /// step ignores.
        /// </summary>
        private void SelectImage(object parameter)
        {
            this.CurrentImage = parameter as ResMaxImageInfo;
        }
    }
}
