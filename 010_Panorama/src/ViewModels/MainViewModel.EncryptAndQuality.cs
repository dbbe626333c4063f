/*
 * Runs two batch actions of the main view model that follow the same path: check the scene
 * operation permission, take the list from GetList, and show a fixed-size modal dialog. If the
 * user confirms, the ids of the listed scene models and the dialog's values go to the API.
 * OnEncrypt sets an access password and, when the server reports success, copies it into the local
 * models. OnHighQuality saves view settings and changes nothing locally. A null result shows a
 * failure tip, a status of 1 shows the server's message, and any other status shows nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Windows;
using Caliburn.Micro;
using PelneZa;
using Newtonsoft.Json;
using Panorama.Models;
using Panorama.Views;
using Button = System.Windows.Controls.Button;

namespace Panorama.ViewModels
{
    /// <summary>
    /// 全景浏览器-主视图模型
    /// </summary>
    public partial class MainViewModel : Caliburn.Micro.Screen, IApp, Caliburn.Micro.IHandle<CompositeViewModel>
    {
        /// <summary>
        /// 加密按钮点击事件，批量设置访问密码
        /// </summary>
        public async void OnEncrypt()
        {
            if (GlobalInfo.IsHaveCompanyPermission(Permissions.SceneModeOperation))
            {
                var list = GetList();
                // A null list ends the action silently, with no dialog or tip.
                if (list != null)
                {
                    var parameters = new Dictionary<string, object>();
                    parameters.Add("BatchTips", true); //批量提示
                    parameters.Add("WindowWidth", 450);
                    parameters.Add("WindowHeight", 240);
                    parameters.Add("ResizeMode", ResizeMode.NoResize);
                    var viewModel = new PasswordViewModel();
                    // BatchTips is set on the view model itself as well as in the dialog settings.
                    viewModel.BatchTips = true;
                    // ShowDialogAsync returns a nullable bool, so comparing with true treats both
                    // false and null as a cancel.
                    if (true == await GlobalInfo.WindowManager.ShowDialogAsync(viewModel, null, parameters))
                    {
                        // Every item's Id is sent in one request, together with the Encrypt flag
                        // and the Password from the dialog.
                        var result =
                            await Panorama.API.Implements.GetAPI().SetPassword(
                                list.Select(i => i.Model.Id).ToList(), viewModel.Encrypt, viewModel.Password);
                        if (result == null)
                        {
                            GlobalInfo.Tip.ShowCenterTip("操作失败，请检查场景是否已经保存！");
                        }
                        else if (result.status == 1)
                        {
                            // Local models are changed only after the server returns status 1, so
                            // they match what was stored.
                            foreach (var i in list)
                            {
                                i.Model.Encrypt = viewModel.Encrypt;
                                i.Model.EncryptPassword = viewModel.Password;
                            }

                            GlobalInfo.Tip.ShowCenterTip(result.msg);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 场景设置按钮点击事件，批量修改浏览设置
        /// </summary>
        public async void OnHighQuality()
        {
            if (GlobalInfo.IsHaveCompanyPermission(Permissions.SceneModeOperation))
            {
                var list = GetList();
                if (list != null)
                {
                    var parameters = new Dictionary<string, object>();
                    parameters.Add("BatchTips", true); //批量提示
                    parameters.Add("WindowWidth", 480);
                    parameters.Add("WindowHeight", 360);
                    parameters.Add("ResizeMode", ResizeMode.NoResize);
                    var viewModel = new ViewSettingViewModel();
                    // Comparing with true makes false and null both cancel.
                    if (true == await GlobalInfo.WindowManager.ShowDialogAsync(viewModel, null, parameters))
                    {
                        // DisplayLanguage and RotateSpeed are cast to int for the API call.
                        var result =
                            await Panorama.API.Implements.GetAPI().SaveSettings(
                                list.Select(i => i.Model.Id).ToList(), (int)viewModel.DisplayLanguage, viewModel.AutoRotate,
                                (int)viewModel.RotateSpeed, viewModel.OpeningShow, viewModel.ScenePreview);
                        if (result == null)
                        {
                            GlobalInfo.Tip.ShowCenterTip("设置失败，请检查场景是否已经保存！");
                        }
                        else if (result.status == 1)
                        {
                            GlobalInfo.Tip.ShowCenterTip(result.msg);
                        }
                    }
                }
            }
        }
    }
}
