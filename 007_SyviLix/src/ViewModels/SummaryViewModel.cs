/*
 * A Caliburn.Micro screen that holds a user's account summary as bindable values: profile, VIP and
 * noble flags, coin balances, coupons and social counters, each starting at a fixed default.
 * RefreshAsset fetches asset data through the user API and copies the diamond balances and follow
 * counters into these properties. Each of those two sections is applied only when its own status
 * is 200. The other actions toggle popup flags or open message and coupon windows through the
 * shared GlobalInfo.WindowManager.
 */
using System;
using Caliburn.Micro;
using PelneZa;
using PelneZa.Models;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Windows;
using System.Windows.Input;

namespace SyviLix.ViewModels
{
    public partial class SummaryViewModel : Screen
    {
        /// <summary>
        /// Starts true, unlike the other flags here, which all start false.
        /// </summary>
        public bool SummaryToggle { get; set; } = true;
        public bool Personal { get; set; } = false;
        public string Name { get; set; }
        public int Id { get; set; }
        public string UserAvatar { get; set; }
        public bool SuperVip { get; set; } = false;
        public bool Noble { get; set; } = false;
        public bool RenderNoble { get; set; } = false;
        public bool StudyNoble { get; set; } = false;
        public bool PanoramaNoble { get; set; } = false;
        public bool EnterpriseVip { get; set; } = false;
        public int EnterpriseVipLevel { get; set; } = 0;
        public string VipExpire { get; set; }
        public int VipRemainder { get; set; }
        public bool CoinsPopup { get; set; } = false;
        public bool EnterpriseCoinsPopup { get; set; } = false;
        public int SlipCoins { get; set; } = 0;
        public int GiftCoins { get; set; } = 0;
        public int DownloadCoins { get; set; } = 0;
        public int RenderCoins { get; set; } = 0;
        public int WithdrawalsCoins { get; set; } = 0;
        public int Coupons { get; set; } = 0;
        public int Likes { get; set; } = 0;
        public int Fans { get; set; } = 0;
        public int Comments { get; set; } = 0;
        public int Follows { get; set; } = 0;
        public int BrowserView { get; set; } = 0;
        public bool Attestation { get; set; } = false;
        public int NASConnectState { get; set; } = 0;

        public SummaryViewModel() : base() { }

        public void Signout() { }

        public void ChangedMode() { }

        public void RefreshAccount() { }

        public async void RefreshAsset()
        {
            // Awaiting keeps the caller free while the request runs; the property writes below
            // happen once the reply arrives.
            var result = await LykApi.GetUserApi().GetAssetData();
            // An unreadable reply or a failed success flag leaves every balance at its previous
            // value.
            if (result != null)
            {
                if (result.Succeeded)
                {
                    // 优惠券总览
                    dynamic couponsData = JObject.Parse(((JObject)result.Data)["coupons"].ToString());
                    // 钻石总览
                    dynamic diamondData = JObject.Parse(((JObject)result.Data)["diamond"].ToString());
                    // The diamond and follow sections are checked separately, so a non-200 diamond
                    // status still lets the follow counters update, and the reverse.
                    if ((int)diamondData.status == 200)
                    {
                        // All five balances change together. For example, a section with status
                        // 200 and cash 15 sets WithdrawalsCoins to 15, while a status of 500
                        // leaves every balance as it was.
                        SlipCoins = (int)diamondData.data.everOballCoins;
                        GiftCoins = (int)diamondData.data.giftGoballCoins;
                        DownloadCoins = (int)diamondData.data.downloadGoballCoins;
                        RenderCoins = (int)diamondData.data.renderGoballCoins;
                        WithdrawalsCoins = (int)diamondData.data.cash;
                    }
                    // 关注、点赞等
                    dynamic followList = JObject.Parse(((JObject)result.Data)["follow"].ToString());
                    if((int) followList.status == 200)
                    {
                        // These values are assigned from dynamic without an explicit cast, so the
                        // conversion to int happens at run time rather than through the (int)
                        // casts used for the diamond fields.
                        Fans = followList.data.fansCount;
                        Follows = followList.data.attentionCount;
                        BrowserView = followList.data.browse;
                    }
                }
            }
        }

        public void CopyId()
        {

        }

        public void ViewCoinsCombination() { }

        public void ViewCoinsRule(RoutedEventArgs args) { }

        public void Recharge(int page) { }

        public void PurchasePermission(int page, MouseEventArgs args)
        {
            // PurchasePermissionPopup runs before the flag flips, so it runs on both the opening
            // and the closing click.
            PurchasePermissionPopup();
            // Each call inverts the flag: the first click opens the coin popup and the next closes
            // it.
            CoinsPopup = !CoinsPopup;
        }

        public void Earnings()
        {
            
        }

        public void CouponsView() => GlobalInfo.WindowManager.ShowWindowAsync(new Message.CouponsViewModel());

        public void EnterpriseEarnings()
        {
            
        }

        public void UploadPage()
        {
            
        }

        public void UserWorkPage()
        {
            
        }

        public void UserHomePage()
        {
            
        }

        public void WorkHomePage()
        {
            
        }

        public void WorkIndex()
        {
            
        }

        public void WorkBackstage()
        {
            
        }

        public void ContactService()
        {
            
        }

        public void Message()
        {
            // All four child view models are attached before the window is shown, so its sections
            // exist as soon as it opens.
            GlobalInfo.WindowManager.ShowWindowAsync(new Message.MessageViewModel
            {
                Synopsis = new Message.SynopsisViewModel(),
                SuggestFeedback = new Message.SuggestFeedbackViewModel(),
                MyDynamics = new Message.MyDynamicsViewModel(),
                Coupons = new Message.CouponsViewModel()
            });
        }

        public void Connection()
        {
            
        }

    }
}
