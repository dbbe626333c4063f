/*
 * Backs a sharing panel for one PanoramaData item. The constructor copies the item's view link,
 * burn link, burn time and password state into bindable properties, and works out the Noble flag
 * from the software mode and user info. User actions copy links or the password to the clipboard,
 * generate a six-digit password, switch encryption through the API, and send the burn time to the
 * server before copying the burn link or uncovering its QR code. Encryption changes are written
 * back to the model only when the server reports status 1.
 */
using Caliburn.Micro;
using PelneZa;
using PelneZa.Enums;
using Panorama.API;
using Panorama.Models;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Windows;

namespace Panorama.ViewModels
{


    public class SharedViewModel : Screen
    {
        /// <summary>
        /// Supplies the Id used in every API call, and receives the new Encrypt and EncryptPassword
        /// values after a successful password change.
        /// </summary>
        private PanoramaData _model;

        private bool _noble;
        public bool Noble
        {
            get { return _noble; }
            set { Set(ref _noble, value); }
        }

        private bool _burnEncrypt;
        public bool Encrypt
        {
            get { return _burnEncrypt; }
            set { Set(ref _burnEncrypt, value); }
        }

        private string _link;
        public string Links
        {
            get { return _link; }
            set { Set(ref _link, value); }
        }

        private string _password;
        public string Password
        {
            get { return _password; }
            set { Set(ref _password, value); }
        }

        /// <summary>
        /// Equals Encrypt after construction and after each successful switch, so CopyPassword
        /// works only while a saved password exists.
        /// </summary>
        private bool _passwordReadonly;
        public bool PasswordReadonly
        {
            get { return _passwordReadonly; }
            set { Set(ref _passwordReadonly, value); }
        }

        private string _qrCodeUrl;
        public string QRCode
        {
            get { return _qrCodeUrl; }
            set { Set(ref _qrCodeUrl, value); }
        }

        private string _burnLink;
        public string BurnLinks
        {
            get { return _burnLink; }
            set { Set(ref _burnLink, value); }
        }

        private string _burnQRCode;
        public string BurnQRCode
        {
            get { return _burnQRCode; }
            set { Set(ref _burnQRCode, value); }
        }

        private int _burnTime;
        public int BurningTime
        {
            get { return _burnTime; }
            set { Set(ref _burnTime, value); }
        }

        /// <summary>
        /// Starts true and is cleared only when RefreshBurnQRCode gets status 1 back from the
        /// server.
        /// </summary>
        private bool _qrCover;
        public bool QRCover
        {
            get { return _qrCover; }
            set { Set(ref _qrCover, value); }
        }

        public SharedViewModel(PanoramaData model)
        {
            Links = string.Empty;
            Password = string.Empty;
            QRCode = model.ViewUrl;
            BurnLinks = string.Empty;
            BurnQRCode = model.BurnShareUrl;
            QRCover = true;
            BurnLinks = model.BurnShareUrl;
            Encrypt = model.Encrypt;
            Password = model.EncryptPassword;
            DisplayName = "Default";
            _model = model;
            Links = model.ViewUrl;
            BurningTime = model.BurnTime;
            // In personal mode upgrade status needs the user's Noble flag plus type 2 or 3; in other
            // modes it depends only on the system hash being type 4.
            Noble = GlobalInfo.SoftwareMode == SoftwareMode.Personal ? SysUserInfo.Noble && (NobleHelper.GetNobleType(SysUserInfo.Noble) == 2 || NobleHelper.GetNobleType(SysUserInfo.Noble) == 3) : NobleHelper.GetNobleType(SysUserInfo.SystemHash) == 4;
            // Locks the password box when the item is already encrypted, so the password can be
            // edited only before encryption is switched on.
            PasswordReadonly = Encrypt;
        }

        public void RendomCode()
        {
            Password = GetRandomCode(6);
        }

        /// <summary>
        /// Appends one digit per pass, each picked by a random index into the ten-character set.
        /// With bits = 6 it returns six digits, which meets the 6 to 18 length rule checked in
        /// OnEncrypted.
        /// </summary>
        private string GetRandomCode(int bits)
        {
            string randomCode = string.Empty;
            string all = "1234567890";
            for (int i = 0; i < bits; i++)
            {
                randomCode += all.Substring(CryptoRandom.GetInt32(0, all.Length), 1);
            }

            return randomCode;
        }

        public void Copy()
        {
            Clipboard.SetText(Links);
            GlobalInfo.Tip.ShowCenterTip("复制成功！");
        }

        public void CopyPassword()
        {
            // Returns without any tip unless the password is locked, that is, unless it has been
            // saved with encryption on.
            if (!PasswordReadonly)
            {
                return;
            }
            if (string.IsNullOrEmpty(Password) || string.IsNullOrWhiteSpace(Password))
            {
                GlobalInfo.Tip.ShowCenterTip("密码不能为空");
                return;
            }
            Clipboard.SetText(Password);
            GlobalInfo.Tip.ShowCenterTip("复制成功！");

        }

        private RelayCommand _cmdEncrypted;

        public RelayCommand EncryptedCommand
        {
            get
            {
                return _cmdEncrypted ?? (_cmdEncrypted = new RelayCommand(OnEncrypted, null));
            }
        }

        private async void OnEncrypted(object param)
        {
            // Validation runs only when switching encryption on. Turning it off sends the current
            // password unchecked.
            if (!Encrypt)
            {
                if (string.IsNullOrWhiteSpace(Password) || string.IsNullOrEmpty(Password))
                {
                    GlobalInfo.Tip.ShowCenterTip("密码不能为空");
                    return;
                }
                // For example, "12345" is rejected and "123456" passes.
                if (Password.Length < 6 || Password.Length > 18)
                {
                    GlobalInfo.Tip.ShowCenterTip("密码不符合规则");
                    return;
                }
            }

            // The flag is flipped before the request, so the API receives the target state rather
            // than the current one.
            Encrypt = !Encrypt;

            var result = await Implements.GetAPI().SetPassword(new List<int>() { _model.Id }, Encrypt, Password);
            if (result == null)
            {
                GlobalInfo.Tip.ShowCenterTip("密码设置或修改失败");
                return;
            }
            if (result.status == 1)
            {
                // Switching encryption off clears the password in both the view and the model.
                // Switching it on keeps the entered password and locks the box.
                Password = Encrypt ? Password : string.Empty;
                _model.Encrypt = Encrypt;
                _model.EncryptPassword = Encrypt ? Password : string.Empty;
                PasswordReadonly = Encrypt;
            }

        }

        public async void BurnCopy()
        {
            // The result of SetBurnTime is not checked. The burn link is copied after the awaited
            // call whatever the server returns.
            await Implements.GetAPI().SetBurnTime(_model.Id, BurningTime);
            Clipboard.SetText(BurnLinks);
            GlobalInfo.Tip.ShowCenterTip("复制成功！");
        }

        public async void RefreshBurnQRCode()
        {
            var result = await Implements.GetAPI().SetBurnTime(_model.Id, BurningTime);
            // On a null result or any other status, the cover stays in place.
            if (result != null && result.status == 1)
            {
                QRCover = false;
            }
        }

        public void PurchasePermission()
        {
            // The page is always Noble. The recharge type becomes Member unless the user is a
            // business interim user.
            var (t, p) = (RechargeTypeEnum.Noble, RechargePageEnum.Noble);
            if (!SysUserInfo.IsBusinessInterim)
            {
                t = RechargeTypeEnum.Member;
            }
            GlobalInfo.Service.Invoke(MessKeys.DisplayProductRechargeListView, new Tuple<RechargeTypeEnum, RechargePageEnum>(t, p));
        }
    }
}
