/*
 * Collects a password in a dialog screen and reports through Encrypt whether a valid one was
 * confirmed. A password can be typed in or generated, then checked by OpenPassword, which either
 * shows an error for three seconds or sets Encrypt and closes the screen. ClosePassword closes it
 * without a password.
 */
using Caliburn.Micro;
using Panorama.Models;
using System;
using System.Threading.Tasks;
using System.Windows;

namespace Panorama.ViewModels
{
    /// <summary>
    /// 输入密码
    /// </summary>
    public class PasswordViewModel:Screen
    {
        /// <summary>
        /// True only after a password passes validation in OpenPassword; ClosePassword resets it to
        /// false.
        /// </summary>
        private bool encrypt;
        private string password;
        private string error;
        private bool batchTips;

        public bool Encrypt
        {
            get => encrypt;
            set => Set(ref encrypt, value);
        }

        public string Password
        {
            get => password;
            set => Set(ref password, value);
        }

        public string Error
        {
            get { return error; }
            set { Set(ref error, value); }
        }

        public bool BatchTips
        {
            get { return batchTips; }
            set { Set(ref batchTips, value); }
        }


        public PasswordViewModel()
        {
            this.Password = string.Empty;
            this.Error = string.Empty;
        }

        /// <summary>
        /// 生成随机密码
        /// </summary>
        public void RendomCode()
        {
            // Six characters matches the minimum length that OpenPassword accepts.
            this.Password = RandomStr(6);
        }

        /// <summary>
        /// 第一个参数是生成字符串的长度
        /// </summary>
        /// <param name="len"></param>
        /// <returns></returns>
        private string RandomStr(int len)
        {

            string getstr = String.Empty;
            //使用 RandomNumberGenerator 类生成密码学安全的随机数值
            string str = "";
            int ionA = 0;

            {
                int intA = 0;

                getstr = String.Empty;

                str = "agesdfhje23fg4h364tc4593nc57n7t35hf7854ff5548geg84etfhhh4n735f6";
                for (intA = 0; intA < len; intA++)
                {
                    // The drawn index selects one character from the pool, so each loop pass adds
                    // exactly one character.
                    ionA = CryptoRandom.GetInt32(0, str.Length - 1);

                    getstr = getstr + str.Substring(ionA, 1);
                }

            }
            return getstr;
        }



        /// <summary>
        /// 打开文件
        /// </summary>
        public async void OpenPassword()
        {
            // IsNullOrWhiteSpace already rejects null and empty text, so this rejects blank input.
            if (string.IsNullOrWhiteSpace(this.Password) || string.IsNullOrEmpty(this.Password))
            {
                this.Error = CommonStrings.DetailsPage011;
                // The message stays visible for three seconds and is then cleared; the method
                // returns here without closing.
                await Task.Delay(3000);
                this.Error = string.Empty;
                return;
            }

            // Accepts lengths 6 through 18 inclusive: for example, 5 characters is rejected and 18
            // is accepted.
            if (this.Password.Length < 6 || this.Password.Length > 18)
            {
                this.Error = CommonStrings.PasswordValidate;
                await Task.Delay(3000);
                this.Error = string.Empty;
                return;
            }

            this.Encrypt = true;

            // Closes the dialog with a true result; Encrypt is set first so callers read true.
            this.TryCloseAsync(true);
        }

        /// <summary>
        /// 跳过密码操作
        /// </summary>
        public void ClosePassword()
        {
            this.Encrypt = false;
            this.TryCloseAsync(true);
        }
    }
}
