/*
 * Backs the form for submitting new feedback: text with a length counter, attached images and a
 * phone number. Text changes update ContentCount and ContentError, and adding or removing an image
 * keeps ImageCount and AddButtonDisplay in step with Images. Commit validates the text, uploads
 * each image to OSS under a per-user key, joins the resulting URLs with '|', encrypts the text and
 * phone, and posts them as JSON. The server's message is shown whatever the outcome, and on result
 * code 0 the history window is brought up.
 */
using Aliyun.OSS;
using Aliyun.OSS.Util;
using SyviLix.Assist;
using SyviLix.Controllers;
using SyviLix.Models;
using SyviLix.Views;
using SyviLix.Views.Message;
using PelneZa;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SyviLix.ViewModels.Message
{
    public class NewSuggestViewModel : Caliburn.Micro.Screen
    {
        /// <summary>
        /// Starts true; Commit sets it false while uploading, true during the request and false
        /// once a response returns.
        /// </summary>
        public bool Indeterminate { get; set; } = true;
        public string Content { get; set; }
        public int ContentCount { get; set; } = 0;
        public int ImageCount { get; set; } = 0;
        public ObservableCollection<string> Images { get; set; } = new ObservableCollection<string>();
        public string Phone { get; set; }
        public bool ContentError { get; set; } = false;
        public bool AddButtonDisplay { get; set; } = false;
        public NewSuggestViewModel()
        {

        }
        /// <summary>
        /// The count comes from the TextBox text, but the error flag comes from the bound Content.
        /// When Content is null the flag keeps its previous value; nine characters set ContentError
        /// and ten clear it.
        /// </summary>
        public void ContentChanged(TextBox e)
        {
            ContentCount = e.Text.Length;

            if (Content != null)
            {
                if (Content.Length < 10)
                {
                    ContentError = true;
                }
                else
                {
                    ContentError = false;
                }
            }
        }
        /// <summary>
        /// Input is blocked only once the count already exceeds 300, so at a count of 300 one more
        /// character is still accepted. The count relies on ContentChanged running on every change.
        /// </summary>
        public void ContentTextInput(TextCompositionEventArgs e)
        {
            if (ContentCount > 300)
            {
                e.Handled = true;
            }
        }
        public void SelectedImage()
        {
            var openFile = new System.Windows.Forms.OpenFileDialog
            {
                Filter = "图片文件|*.png|图片文件|*.jpg;*.jpeg|图片文件|*.bmp",
                Title = "请选择图片"
            };

            // A path already in Images, compared exactly, is not added again. The add button is
            // hidden once the count passes 8, so adding a ninth image hides it.
            if (openFile.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                if (Images.Contains(openFile.FileName) == false)
                {
                    Images.Add(openFile.FileName);
                    ImageCount = Images.Count;

                    if (ImageCount > 8)
                    {
                        AddButtonDisplay = false;
                    }
                    else
                    {
                        AddButtonDisplay = true;
                    }
                }
            }
        }
        public void RemoveImage(string o)
        {
            // Matching ignores case, and only the first matching path is removed before the loop
            // stops; the button flag is then recomputed the same way as when adding.
            for (int i = 0; i < Images.Count; i++)
            {
                var imgstr = Images[i];

                if (imgstr.Equals(o, StringComparison.OrdinalIgnoreCase))
                {
                    Images.RemoveAt(i);
                    ImageCount = Images.Count;

                    if (ImageCount > 8)
                    {
                        AddButtonDisplay = false;
                    }
                    else
                    {
                        AddButtonDisplay = true;
                    }

                    break;
                }
            }
        }
        /// <summary>
        /// A null Content counts as length 0, and either the stored error flag or a length under 10
        /// blocks the commit and shows the minimum-length message.
        /// </summary>
        private bool ContentCanCommit()
        {
            int length = 0;

            if (Content != null)
            {
                length = Content.Length;
            }
            if (ContentError || length < 10)
            {
                ViewManager.ShowMessageBox("问题和意见描述不得少于10个字");
                return false;
            }
            return true;
        }
        public async void Commit()
        {
            // Runs before the upload loop, so text that fails the check returns without uploading
            // any image.
            if (ContentCanCommit() == false)
            {
                return;
            }

            int index = 0;
            Indeterminate = false;

            var imagelist = new List<string>();

            foreach (var item in Images)
            {
                var oss = new OSSHelper();
                var ext = System.IO.Path.GetExtension(item);

                var aliossbucket = "example-bucket";
                // The object key is location/message/ followed by the user id, the file's MD5 and
                // a 14-digit yyyyMMddHHmmss timestamp joined with underscores, then the original
                // extension. For user 42 and a .png file it starts location/message/42_ and ends
                // with the timestamp and .png.
                var location = "location/message/" + UserBasic.Instance.UserID + "_" + EncryptHelp.GetMD5HashFromFile(item) + "_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ext;
                var locationbaseuri = "http://example-bucket.oss.example/";
                var aliossendpoint = "http://oss-cn-beijing.aliyuncs.com";
                var aliosskeyid = "<ACCESS_KEY_ID>";
                var aliossseckey = "<ACCESS_KEY_SECRET>";
                oss.SetEndpoint(aliossendpoint, aliosskeyid, aliossseckey);
                
                // Images with no client or whose upload fails are skipped, so they are left out of
                // imagelist and the request.
                if (oss.client == null)
                {
                    continue;
                }


                try
                {
                    oss.client.PutObject(aliossbucket, location, item, null);
                }
                catch (Exception)
                {
                    continue;
                }

                index++;
                imagelist.Add(locationbaseuri + location);
            }

            // Content cannot be null here because the first ContentCanCommit rejects null, and the
            // count and error are recomputed before the second check.
            ContentCount = Content.Length;
            if (Content != null)
            {
                if (Content.Length < 10)
                {
                    ContentError = true;
                }
                else
                {
                    ContentError = false;
                }
            }
            else
            {
                ContentError = true;
            }

            if (ContentCanCommit() == false)
            {
                return;
            }

            await Task.Delay(TimeSpan.FromSeconds(1.5));

            var opts = new WebApiOpts(WebApiUrl.MaxScriptTool_Feedback, "post", Guid.Empty, true);

            var web = new WebBase
            {
                ApiUrl = PelneZa.Assist.ApiConfig.Instance.MaxScriptToolBaseUri
            };

            // The text and phone are encrypted with DataSecretHelper using WebParam; the image
            // URLs are sent unencrypted in AliossAccId.
            var secobj = PelneZa.Assist.DataSecretHelper.Encrypt(Content, PelneZa.Assist.DataSecretHelper.WebParam);
            var extobj = PelneZa.Assist.DataSecretHelper.Encrypt(Phone, PelneZa.Assist.DataSecretHelper.WebParam);

            string aliossaccid = "";
            string aliosssecid = "";
            string aliosssecstr = "";

            // Each URL gets a trailing '|' and the final one is then cut off, so URLs a and b
            // become a|b; with no uploads nothing is appended and the trim is skipped.
            foreach (var item in imagelist)
            {
                aliossaccid += item + "|";
            }
            if (aliossaccid.Length > 0)
            {
                aliossaccid = aliossaccid.Substring(0, aliossaccid.Length - 1);
            }

            var jsonref = new
            {
                MsgContent = secobj,
                Extra = extobj,
                ClientType = PelneZa.Enums.ClientType.WindowsLYK4,
                AliossAccId = aliossaccid,
                AliossSecId = aliosssecid,
                AliossSecStr = aliosssecstr
            };

            var jsonstr = PelneZa.JsonHelper.JsonSerializer(jsonref);

            WebResult web_result;
            // A null response and any exception both become Code -1 results, and an exception
            // keeps its own message.
            try
            {
                Indeterminate = true;
                var result = await web.SendAsync(opts, jsonstr);
                Indeterminate = false;
                if (result == null)
                {
                    web_result = new WebResult
                    {
                        Code = -1,
                        Message = "失败",
                        ResultObject = null
                    };
                }
                else
                {
                    web_result = result;
                }
            }
            catch (Exception ex)
            {
                web_result = new WebResult
                {
                    Code = -1,
                    Message = ex.Message,
                    ResultObject = null
                };
            }

            // Unlike the comment reply, the message is shown on success and on failure alike.
            ViewManager.ShowMessageBox(web_result.Message + "");

            if (web_result.Code == 0)
            {
                // After a two-second pause it calls ViewManager.EnsureWindowOfOnly for
                // History2ReglorView, asks the history view model to set up its first page, and
                // sets NoMessageNotice.
                await Task.Delay(TimeSpan.FromSeconds(2));
                ViewManager.EnsureWindowOfOnly<History2ReglorView>();
                History2ReglorViewModel.Instance.EnsureHistoryPageWhenFirstTime();
                History2ReglorViewModel.Instance.NoMessageNotice = "11111";
            }
        }
    }
}
