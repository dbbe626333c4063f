/*
 * Handles a left-button click on an advertising image. For an "activity" link it fetches the
 * activity's details and, for a fortune wheel, opens an activity browser window. Any other link
 * opens through the browser service. Afterwards the click is reported to the API with the ad's id,
 * its position and the user.
 */
using Caliburn.Micro;
using System;
using System.Windows.Input;
using PelneZa.ViewModels;
using PelneZa.Views;
using PelneZa;
using WpfAnimatedGif;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using System.Windows;

namespace OnlineManagement
{
    public partial class OnlineResViewModel : Screen, IApp, IHandle<Result<object>>
    {
        public async void ImageMouseLeftButtonUpAction(MouseEventArgs args)
        {
            // Marked handled first, so the click is consumed even when the source is not an ad
            // image.
            args.Handled = true;
            if(args.Source is Image view&&view.DataContext is MediaAdvertising mediaAdvertising)
                {
                // A null or empty URL stops here: nothing opens and no click is reported.
                if (string.IsNullOrEmpty(mediaAdvertising.mediaUrl) && string.IsNullOrWhiteSpace(mediaAdvertising.mediaUrl))
                {
                    return;
                }
                if (mediaAdvertising.mediaUrl.StartsWith("activity"))
                {
                    // Expects the form "activity|json". The text after the first '|' is read as
                    // JSON carrying activity_id.
                    var activityInfo = JsonHelper.JsonToAnonymousType(mediaAdvertising.mediaUrl.Split('|', StringSplitOptions.None)[1], new { activity_id = -1 });
                    var webResult=await API._app_activeInfo(activityInfo.activity_id);
                    ActivityType activityType = webResult.data.activity_type;
                    // Only fortune wheel activities open a window; other types go straight on to
                    // the click report.
                    switch(activityType)
                    {
                        case ActivityType.fortunewheel:
                            {
                                bool anything = await IoC.Get<IBrowserService>().CheckBrowserExist();
                                // When the browser check returns false, nothing opens, but the
                                // click is still reported.
                                if (anything)
                                {
                                    var postData = new Dictionary<string, object>();
                                    // Both bar heights are passed 28 above the server values, so
                                    // 40 becomes 68.
                                    postData["top_bar_height"] = webResult.data.top_bar_height+ 28;
                                    postData["bottom_bar_height"] = webResult.data.bottom_bar_height+ 28;
                                    postData["show_header"] = true;
                                    postData["is_bottom_button"] = false;
                                    postData["header_title"] = "转盘";
                                    IoC.Get<IWindowManager>().ShowWindowAsync(new ActivityBrowserViewModel(webResult.data.activity_url), null, postData);
                                }
                            }
                            break;
                    }
                }
                else
                {
                    IoC.Get<IBrowserService>().OpenBrowser(mediaAdvertising.mediaUrl, false);
                }
                // Reached for every non-empty URL, whichever branch ran; a signed-out user is
                // reported as 0.
                API._app_advertClick(mediaAdvertising.id, mediaAdvertising.position, API.UserInfo == null ? 0 : API.UserInfo.user_id);
            }
        }
    }
}
