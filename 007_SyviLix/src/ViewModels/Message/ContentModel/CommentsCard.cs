/*
 * Turns a comment notification card into a title that names the sender, a popup that shows the
 * comment, and a reply that can be sent back. ViewAction branches on the card's Type. It loads the
 * record for the card's Id through OperationHelper, works out a sender name and avatar, and hands
 * both to a popup view model. Send reads the reply text and ids from the event, plus
 * pipe-separated fields from ExtraContent, and posts JSON to the matching web API. A null response
 * or an exception is turned into a Code -1 result, so every failure reaches the same message-box
 * check.
 */
using SyviLix.Controllers;
using SyviLix.Models;
using SyviLix.ViewModels.Message.PopupModel;
using SyviLix.Views.Message;
using SyviLix.Views.Message.Popup;
using PelneZa;
using PelneZa.Controls;
using PelneZa.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace SyviLix.ViewModels.Message.ContentModel
{
    /// <summary>
    /// Card for article, activity and feedback comments; its behaviour depends on Type, Id, Fromer
    /// and ExtraContent from ConciseBase.
    /// </summary>
    public class CommentsCard : ConciseBase
    {
        public bool ReplyDisplay { get; set; } = false;
        public bool EmojiDisplay { get; set; } = false;
        public bool ImageDisplay { get; set; } = false;
        public List<string> Images { get; set; } = new List<string>();

        /// <summary>
        /// Passes every argument to ConciseBase unchanged; the body adds nothing.
        /// </summary>
        public CommentsCard(DateTime time, int id, bool readed, bool process, CardType type, FromerModel fromer, string content, string extra = "") 
            : base(time, id, readed, process, type, fromer, content, extra)
        {
             
        }
        public override void CombinedTitle()
        {
            // The title is built from Fromer.Name, so Fromer must be non-null when this runs or it
            // throws a NullReferenceException.
            Title = new TextBlock { Text = "评论 " + Fromer.Name + " 的消息" };
        }
        /// <summary>
        /// Only the three comment types open a popup; any other Type falls through the switch and
        /// nothing is shown. Each branch reads its record by Id synchronously before showing the
        /// popup.
        /// </summary>
        public override void ViewAction()
        {
            switch (Type)
            {
                case CardType.FeedBackComment:
                    {
                        var reply = OperationHelper.ReadFeedbackReply(Id);
                        var dataitem = new FeedBackCarrier(Id, reply, DateTime.Now);
                        // An admin reply is shown under a fixed administrator name, with an icon
                        // path combined onto ApiAddress.Main; any other reply is attributed to the
                        // signed-in user's nickname and head image from UserBasic.
                        var item = new FromerModel
                        {
                            IsAdmin = reply.FeedbackUserType == PelneZa.Enums.FeedbackUserType.IsAdmin,
                            Name = reply.FeedbackUserType == PelneZa.Enums.FeedbackUserType.IsAdmin ? "管理员" : UserBasic.Instance.UserNikeName,
                            Avatar = reply.FeedbackUserType == PelneZa.Enums.FeedbackUserType.IsAdmin ? Url.Combine(ApiAddress.Main, "Assets/icons/kf.jpg") : UserBasic.Instance.UserHeadImgUrl
                        };

                        var vm = new SuggestFeedBackViewModel();
                        // The popup receives the date as text from Displaytype and the reply body,
                        // and the uploaded image links are copied into a list.
                        vm.SetData(item.Avatar, item.Name, Displaytype(reply.LogDate), reply.Content);
                        vm.PicturesLink = reply.UserUploadImages.ToList();
                        ViewManager.TryShowWindowOfPopUp<SuggestFeedBackView>(vm);
                        break;
                    }
                case CardType.ActivityComment:
                    {
                        var reply = OperationHelper.ReadActivityReply(Id);
                        var dataitem = new ActivityReplyCarrier(Id, reply, DateTime.Now);
                        // Activity replies keep the card's own Fromer name and avatar, and IsAdmin
                        // is fixed to false.
                        var item = new FromerModel
                        {
                            IsAdmin = false,
                            Name = Fromer.Name,
                            Avatar = Fromer.Avatar
                        };
                        var vm = new ActivityReplyViewModel();
                        // Unlike the feedback branch, this passes the whole carrier to the popup
                        // rather than the content text.
                        vm.SetData(item.Avatar, item.Name, Displaytype(reply.DateTime), dataitem);
                        ViewManager.TryShowWindowOfPopUp<ActivityReplyView>(vm);
                        break;
                    }
                case CardType.ArticleComment:
                    {
                        var reply = OperationHelper.ReadArticleReply(Id);
                        var dataitem = new ArticleReplyCarrier(Id, reply, DateTime.Now);
                        // Article replies take the sender's name and head image from the reply
                        // record, and IsAdmin is set when CommentUserType is Administrator.
                        var item = new FromerModel()
                        {
                            IsAdmin = reply.CommentUserType == PelneZa.Enums.CommentUserType.Administrator ? true : false,
                            Name = reply.UserName,
                            Avatar = reply.HeadImg
                        };
                        var vm = new ArticleReplyViewModel();
                        vm.SetData(item.Avatar, item.Name, Displaytype(reply.LogDate), dataitem);
                        ViewManager.TryShowWindowOfPopUp<ArticleReplyView>(vm);
                        break;
                    }
            }
        }
        public void PicturesClick(PicturesClickEventArgs args)
        {
            Dialog.CM.Window(args.Image);
        }
        /// <summary>
        /// Runs only when the clicked button's Tag is SuggestReplySend.SendClick. A null Tag maps
        /// to None and returns at once. Because this is async void, exceptions thrown outside the
        /// try blocks, such as those from parsing ExtraContent, are not caught in this method.
        /// </summary>
        public async void Send(SendContentEventArgs e)
        {
            // A non-null Tag is unboxed directly, so a Tag that is neither a boxed
            // SuggestReplySend nor its underlying integer type throws InvalidCastException.
            var argsenum = e.ClickButton.Tag == null ? SyviLix.Enums.SuggestReplySend.None : (SyviLix.Enums.SuggestReplySend)e.ClickButton.Tag;

            switch (argsenum)
            {
                case SyviLix.Enums.SuggestReplySend.None:
                default:
                    return;
                case SyviLix.Enums.SuggestReplySend.SendClick:
                    {
                        // Only article and feedback comments can be replied to; for any other Type
                        // the inner switch does nothing.
                        switch (Type)
                        {
                            case CardType.ArticleComment:
                                {
                                    // Both branches post to the MaxScriptTool base URI from
                                    // ApiConfig with the same option shape and differ only in
                                    // endpoint and payload.
                                    var opts = new WebApiOpts(WebApiUrl.MaxScriptTool_ArticleReply1, "post", Guid.Empty, true);

                                    var web = new WebBase
                                    {
                                        ApiUrl = PelneZa.Assist.ApiConfig.Instance.MaxScriptToolBaseUri
                                    };

                                    // ExtraContent is split on '|': field 0 is the communion value
                                    // and field 1 the comment type, while the comment id comes
                                    // from e.IDs[0]. For example, ExtraContent "12|3" with IDs[0]
                                    // of 7 gives id 7, communion 12 and type 3. Fewer than two
                                    // fields or non-numeric text throws before any request is
                                    // made.
                                    var argument = ExtraContent.Split('|');
                                    int auaiCommentId = Convert.ToInt32(e.IDs[0]);
                                    int auaiCommentCommunion = Convert.ToInt32(argument[0]);
                                    int auaiCommentType = Convert.ToInt32(argument[1]);

                                    var content = new ArticleActivityContent
                                    {
                                        AuaiCommentContent = e.TextContent,
                                        AuaiCommentId = auaiCommentId,
                                        AuaiCommentCommunion = auaiCommentCommunion,
                                        AuaiCommentType = auaiCommentType
                                    };

                                    var jsonstr = PelneZa.JsonHelper.JsonSerializer(content);
                                    WebResult web_result;
                                    try
                                    {
                                        // A null response and any exception both become Code -1
                                        // results; an exception keeps its own message, so the
                                        // check below always sees one shape.
                                        var result = await web.SendAsync(opts, jsonstr);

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
                                    // A failed reply shows its message, as the feedback form does.
                                    if (web_result.Code != 0)
                                    {
                                        // Nothing is shown on success; concatenating with "" still
                                        // passes a string when Message is null.
                                        ViewManager.ShowMessageBox(web_result.Message + "");
                                    }
                                    break;
                                }
                            case CardType.FeedBackComment:
                                {
                                    var opts = new WebApiOpts(WebApiUrl.MaxScriptTool_FeedbackComment, "post", Guid.Empty, true);

                                    var web = new WebBase
                                    {
                                        ApiUrl = PelneZa.Assist.ApiConfig.Instance.MaxScriptToolBaseUri
                                    };

                                    // Here field 0 is the feedback id and field 2 the commenter's
                                    // user type, so ExtraContent needs at least three fields. For
                                    // example, "12|5|1" gives FeedbackId 12 and CommentsUserType
                                    // 1.
                                    var argument = ExtraContent.Split('|');
                                    int guid = Convert.ToInt32(argument[0]);
                                    // The recipient is always the signed-in user's id from
                                    // UserBasic, not a value taken from the card.
                                    int to_user_id = SyviLix.Controllers.UserBasic.Instance.UserID;
                                    int commit_user_type = Convert.ToInt32(argument[2]);

                                    // Casting an int to an enum does not check its range, so any
                                    // number in field 2 is accepted as CommentsUserType.
                                    var content = new FeedBackActivityContent
                                    {
                                        FeedbackId = guid,
                                        Content = e.TextContent,
                                        ToUser = to_user_id,
                                        CommentsUserType = (PelneZa.Enums.CommentUserType)commit_user_type,
                                    };

                                    var jsonstr = PelneZa.JsonHelper.JsonSerializer(content);
                                    WebResult web_result;
                                    try
                                    {
                                        var result = await web.SendAsync(opts, jsonstr);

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
                                    if (web_result.Code != 0)
                                    {
                                        ViewManager.ShowMessageBox(web_result.Message + "");
                                    }
                                    break;
                                }
                        }
                        break;
                    }
            }
        }
    }
}
