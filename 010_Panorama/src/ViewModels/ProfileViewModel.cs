/*
 * Loads, edits and saves the profile of one panorama project inside a Caliburn.Micro screen. When
 * the view loads, LoadProfile fetches the category list and then the project's details, fills the
 * bound properties from them, and then fetches the QR code and logo history lists. The user can
 * replace either image with a file from disk, which IsImage validates first, or with an entry
 * picked in a history dialog. Confirm needs a category, sends the edited fields to the API, and on
 * success copies the name and category back into the PanoramaData given to the constructor before
 * closing. Indeterminate marks the busy state while loading and while saving.
 */
using Caliburn.Micro;
using PelneZa;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Panorama.API;
using Panorama.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using Point = System.Windows.Point;

namespace Panorama.ViewModels
{
    public class ProfileViewModel : Screen
    {
        /// <summary>
        /// Starts true so the view shows as busy until the project details arrive; Confirm raises
        /// it again while saving.
        /// </summary>
        private bool _indeterminate=true;
        public bool Indeterminate
        {
            get => _indeterminate;
            set
            {
                Set(ref _indeterminate, value);
            }
        }
        /// <summary>
        /// The project being edited. Its Id keys both the load and the save calls, and Confirm
        /// writes the saved name and category back into this object.
        /// </summary>
        private PanoramaData _panoramaData;
        private string _name = string.Empty;

        public string Name
        {
            get => _name;
            set
            {
                Set(ref _name, value);
            }
        }

        private ObservableCollection<PanoramaType> _panoramaTypeCollections = new ObservableCollection<PanoramaType>();

        public ObservableCollection<PanoramaType> PanoramaTypeCollections
        {
            get => _panoramaTypeCollections;
            set
            {
                Set(ref _panoramaTypeCollections, value);
            }
        }

        /// <summary>
        /// Replaced as a whole by SelectHistoryImage. Each history dialog gets its own copy of this
        /// list.
        /// </summary>
        private List<HistoryImg> _qrcodeCollections = new List<HistoryImg>();

        private List<HistoryImg> _logoCollections = new List<HistoryImg>();

        /// <summary>
        /// Set only when the user picks a file or a history entry, so it stays null for an
        /// unchanged image. QRCodeImage, by contrast, also holds the loaded URL for display.
        /// Confirm sends this field, not QRCodeImage.
        /// </summary>
        private HistoryImg _selectedQRCodeImage;

        private HistoryImg _selectedLogoImage;


        private PanoramaType _typeSelected;

        public PanoramaType TypeSelected
        {
            get => _typeSelected;
            set
            {
                Set(ref _typeSelected, value);
            }
        }
        private string _description = string.Empty;

        public string Description
        {
            get => _description;
            set
            {
                Set(ref _description, value);
            }
        }

        private string _authorName = string.Empty;

        public string AuthorName
        {
            get => _authorName;
            set
            {
                Set(ref _authorName, value);
            }
        }

        private string _contactNumber = string.Empty;

        public string ContactNumber
        {
            get => _contactNumber;
            set
            {
                Set(ref _contactNumber, value);
            }
        }

        private string _wechatNumber = string.Empty;

        public string WechatNumber
        {
            get => _wechatNumber;
            set
            {
                Set(ref _wechatNumber, value);
            }
        }

        private HistoryImg _qrcodeImage;

        public HistoryImg QRCodeImage
        {
            get => _qrcodeImage;
            set
            {
                Set(ref _qrcodeImage, value);
            }
        }


        private HistoryImg _logoImage;

        public HistoryImg LogoImage
        {
            get => _logoImage;
            set
            {
                Set(ref _logoImage, value);
            }
        }


        public ProfileViewModel(PanoramaData model)
        {
            this._panoramaData = model;
            GlobalInfo.Service.Register(PelneZa.Service.NewAsync("System_RefreshNoticeView", async obj =>
            {

            }));
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            LoadProfile();
        }

        private async void LoadProfile()
        {
            // Categories are fetched before the details so the vr_class_id match below has a list
            // to search. If this call fails, the list stays empty and no category gets selected.
            var rest = await Implements.GetAPI().PanoramaClass();
            if (rest != null && rest.status == 1)
            {
                this.PanoramaTypeCollections.AddRange(rest.data);
            }
            var result = await Implements.GetAPI().GetPanoramaInfomation(_panoramaData.Id);
            // Cleared whether or not the details arrived. A status other than 1 leaves the fields
            // empty and the screen open, with no message.
            this.Indeterminate = false;
            if (result == null)
            {
                MessageBox.Show("无法加载当前资料", "Panorama", MessageBoxButton.OK, MessageBoxImage.Error);
                this.TryCloseAsync();
            }
            else if (result.status == 1)
            {
                // The anonymous object only gives the expected shape and property types for the
                // JSON in data.
                var data = JsonConvert.DeserializeAnonymousType(result.data.ToString(), new 
                { 
                    vr_name="",vr_id=0,vr_class_id=0, vr_explain="",
                author_name="",tel="",wechat="",logo="",qrcode="" });
                this.Name = data.vr_name;
                // The project's vr_class_id is matched against the category list loaded above; when
                // none matches, no category is selected and Confirm asks for one.
                this.TypeSelected = PanoramaTypeCollections.FirstOrDefault(f => f.Id == data.vr_class_id);
                this.Description = data.vr_explain;
                this.AuthorName = data.author_name;
                this.ContactNumber = data.tel;
                this.WechatNumber = data.wechat;
                // The loaded URLs are wrapped for display only. They are not copied into the
                // _selected fields, so saving without touching an image sends null for it.
                this.QRCodeImage = new HistoryImg() { url = data.qrcode, id = 0 };
                this.LogoImage = new HistoryImg() { url = data.logo, id = 0 };
                // History lists are fetched only after the profile loads. Until this completes,
                // _qrcodeCollections and _logoCollections stay empty.
                SelectHistoryImage();
            }
        }

        /// <summary>
        /// Uses a WinForms file dialog limited to jpg and png. The chosen path goes into two
        /// separate HistoryImg objects: one for display and one for upload.
        /// </summary>
        public void SelectedQRCodeImage()
        {
            var dialog = new System.Windows.Forms.OpenFileDialog();
            dialog.Title = "请选择您的二维码图片";
            dialog.Filter = "jpg文件|*.jpg|png文件|*.png";
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                var path = dialog.FileName;
                if (IsImage(path))
                {
                    this.QRCodeImage = new HistoryImg() { url = path, id = 0 };
                    this._selectedQRCodeImage = new HistoryImg() { url = path, id = 0 };
                }
            }
        }

        /// <summary>
        /// Opens a 480x300 non-resizable modal over a copy of the QR code history. If the history
        /// has not loaded yet, the copy is empty. Only a true dialog result adopts model.Selected,
        /// as both the shown image and the image to save.
        /// </summary>
        public async void QRCodeHistoryView()
        {
            var dic = new Dictionary<string, object>();
            dic.Add("Height", 300);
            dic.Add("Width", 480);
            dic.Add("ResizeMode", ResizeMode.NoResize);
            QRCodeHistoryViewModel model = new QRCodeHistoryViewModel();
            model.QRCodeCollections = new ObservableCollection<HistoryImg>(_qrcodeCollections);
            var rest = await GlobalInfo.WindowManager.ShowDialogAsync(model, null, dic);
            if (rest == true)
            {
                this.QRCodeImage = model.Selected;
                this._selectedQRCodeImage = model.Selected;
            }
            model = null;
        }


        /// <summary>
        /// Same flow as SelectedQRCodeImage, but for the logo image and its pending-upload field.
        /// </summary>
        public void SelectedlogoImage()
        {
            var dialog = new System.Windows.Forms.OpenFileDialog();
            dialog.Title = "请选择您的图标";
            dialog.Filter = "jpg文件|*.jpg|png文件|*.png";
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                var path = dialog.FileName;
                if (IsImage(path))
                {
                    this.LogoImage = new HistoryImg() { url = path, id = 0 };
                    this._selectedLogoImage = new HistoryImg() { url = path, id = 0 };
                }
            }
        }

        /// <summary>
        /// Logo counterpart of QRCodeHistoryView, using the logo history list.
        /// </summary>
        public async void LogoHistoryView()
        {
            var dic = new Dictionary<string, object>();
            dic.Add("Height", 300);
            dic.Add("Width", 480);
            dic.Add("ResizeMode", ResizeMode.NoResize);
            LogoHistoryViewModel model = new LogoHistoryViewModel();
            model.LogoCollections = new ObservableCollection<HistoryImg>(_logoCollections);
            var rest = await GlobalInfo.WindowManager.ShowDialogAsync(model, null, dic);
            if (rest == true)
            {
                this.LogoImage = model.Selected;
                this._selectedLogoImage = model.Selected;
            }
            model = null;
        }

        /// <summary>
        /// One API call returns both history lists. If it fails, the lists keep their previous
        /// contents, which are empty at first.
        /// </summary>
        private async void SelectHistoryImage()
        {
            var rest =await Implements.GetAPI().GetLogoAndQrcodeHistory();
            if (rest != null && rest.status == 1)
            {
                var data = JsonConvert.DeserializeAnonymousType(rest.data.ToString(), new 
                { 
                qrcode=new List<HistoryImg>(),
                logo=new List<HistoryImg>()});
                this._qrcodeCollections = data.qrcode;
                this._logoCollections = data.logo;
            }
        }

        /// <summary>
        /// Decodes the file with System.Drawing and runs both checks on their own, so a file can
        /// trigger both error messages. For example, a 200x100 image of 50 KB shows only the
        /// dimension message and returns false.
        /// </summary>
        private bool IsImage(string path)
        {
            using (FileStream file = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                var image = System.Drawing.Bitmap.FromStream(file);
                if (image.Width > 150 || image.Height > 150)
                {
                    MessageBox.Show("图片宽度不能大于150，高度不能大于150", "Panorama", MessageBoxButton.OK, MessageBoxImage.Error);
                }
                // Despite its name, mb is in kilobytes. A file of 1,047,552 bytes gives 1023.0 and
                // passes. A file of 1,048,576 bytes gives 1024.0 and is rejected, and so is an
                // empty file.
                var mb = new FileInfo(path).Length / (1024.0);
                if (mb == 0 || mb > 1023)
                {
                    MessageBox.Show("文件大小必须大于0，小于1m", "Panorama", MessageBoxButton.OK, MessageBoxImage.Error);
                }
                if ((image.Width <= 150 && image.Height <= 150) && (mb > 0 && mb <= 1023))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Closes without saving, so _panoramaData is left unchanged.
        /// </summary>
        public void Cancel()
        {
            this.TryCloseAsync();
        }

        public async void Confirm()
        {
            // The category is the only field checked here. Name and the other text fields may be
            // empty when sent.
            if (this.TypeSelected == null)
            {
                GlobalInfo.Tip.ShowCenterTip("请选择类型。");
                return;
            }
            this.Indeterminate = true;
            // The image arguments are the _selected fields, which are null unless the user picked
            // a new image in this session.
            var rest = await Implements.GetAPI().SavePanoramaInfomation(_panoramaData.Id, this._panoramaData.Id
                ,this.Name, this.TypeSelected.Id,this.Description,this.AuthorName,this.ContactNumber,this.WechatNumber,
                this._selectedQRCodeImage, this._selectedLogoImage);
            this.Indeterminate = false;
            // A null response and a non-1 status both keep the screen open, so the user can retry.
            // Only status 1 updates _panoramaData and closes.
            if (rest == null)
            {
                GlobalInfo.Tip.ShowCenterTip("保存失败");
            }
            else if (rest.status == 1)
            {
                // Copying name and category back happens only after the server reports success, so
                // the shared object never holds unsaved edits.
                this._panoramaData.Name = this.Name;
                this._panoramaData.Type = this.TypeSelected.Id;
                this._panoramaData.TypeName = this.TypeSelected.Name;
                GlobalInfo.Tip.ShowCenterTip(rest.msg);
                this.TryCloseAsync();
            }
            else
            {
                GlobalInfo.Tip.ShowCenterTip(rest.msg);
            }
        }
    }
}
