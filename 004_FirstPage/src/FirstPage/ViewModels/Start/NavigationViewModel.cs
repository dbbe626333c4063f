/*
 * Drives a side navigation panel that starts collapsed and flips its collapsed state each time the
 * toggle-navigation event is published. A named navigation request runs only after a login check
 * passes. It is routed by a 32-bit hash of its text, computed by the private helper, and mostly
 * becomes a page-type command sent to the host's message service.
 */
using System;
using System.Windows;
using Caliburn.Micro;
using PelneZa;
using PelneZa.Enums;
using PelneZa.Models;
using PelneZa.ViewModels.Max;

namespace FirstPage.ViewModels.Start
{
    public class NavigationViewModel : Screen
    {
        bool _collapsed;
        public bool Collapsed
        {
            get { return _collapsed; }
            set
            {
                // Caliburn's Set raises the change notification only when the value differs, so a
                // bound view redraws on real toggles.
                Set(ref _collapsed, value);
                
            }
        }

        public NavigationViewModel()
        {
            Collapsed = true;
            // Each published event inverts the current state, so the first one after construction
            // expands the panel.
            EventCenter.Instance.Subscribe(this, EventKeys.ToggleNavigation, (obj) => Collapsed = !Collapsed);
        }

        public async void Navigation(string value)
        {
            // A failed login check ends the request with no navigation.
            if (await CtxOptModel.Instance.CheckLogin())
            {
                // Each case value must equal ComputeStringHash of its label, so renaming a label
                // means recomputing its constant; unmatched text is ignored.
                switch (ComputeStringHash(value))
                {
                    case 597333304:
                        //测试
                        IoC.Get<IMgService>().Invoke("SetLocalPageType", AppType.Test);
                        break;
                    case 981393197://开发推广
                        DeveloperPromotionViewModel.Show();
                        break;
                    case 722505906://发现
                        IoC.Get<IMgService>().Invoke("SetLocalPageType", AppType.Find);
                        break;
                    case 1495557505://收徒
                        // This case alone also compares the text, so a different string with the
                        // same hash opens nothing.
                        if (value == "收徒")
                        {
                            Application.Current.Dispatcher.Invoke(new Action(ScriptToolDeployViewModel.Show));
                        }
                        break;
                    case 2589193991://创作中心
                        IoC.Get<IMgService>().Invoke("SetLocalPageType", AppType.CreateCenter, new SearchResInfo(PelneZa.DataType.作品));
                        break;
                    case 798173013:
                        await ResourceHelper.ShowUploadAsync(PelneZa.DataType.作品, LocalPageType.Upload, null, null);
                        break;
                    case 2732882546:
                        IoC.Get<IMgService>().Invoke("SetLocalPageType", AppType.Promote, 0);
                        break;
                }
            }
        }

        /// <summary>
        /// The home page hands itself on as this part's parent.
        /// </summary>
        public void Handle(MainViewModel main)
        {
            Parent = main;
        }

        public async void CustomerService()
        {
            // The customer-service address the host sets at the start.
            IoC.Get<IBrowserService>().OpenWhitSystemBrowser(PelneZa.Implements.Api.WebUrl.qqCustomer, true);
        }

        private static uint ComputeStringHash(string s)
        {
            // FNV-1a offset basis; null or empty input returns it unchanged.
            uint hash = 2166136261u;
            if (s != null)
            {
                for (int i = 0; i < s.Length; i++)
                {
                    // Each UTF-16 character is XORed in, then multiplied by the FNV prime,
                    // wrapping modulo 2^32 in unchecked uint arithmetic.
                    hash = (s[i] ^ hash) * 16777619u;
                }
            }
            return hash;
        }
    }
}
