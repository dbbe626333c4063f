/*
 * Backs a comment or collection card built on DynamicsCardsBase. OnData fills the sender, text,
 * ids, image list and a type-dependent title from a JSON response, and the click handlers then act
 * on that state. View and PicturesClick both read Fromer, so they depend on it having been set
 * first. PicturesClick takes the first stored media path and binds it to the shared LiveHelper as
 * an image or a video. It then packs the sender and the current user into a SentLive and asks the
 * panel manager to show it.
 */
using Caliburn.Micro;
using SyviLix.Enums;
using SyviLix.Helper;
using SyviLix.Helper.Api;
using SyviLix.Messages;
using PelneZa.Controls;
using PelneZa.Message.Live;
using PelneZa.Models.Api.Assets;
using PelneZa.Models.Api.Card;
using PelneZa.Models.Chat.Forwards.Card;
using PelneZa.Models.Login;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SyviLix.ViewModels.Message.ContentModel
{
    public class CommentCards : DynamicsCardsBase
    {
        /// <summary>
        /// 是否显示写评论框框
        /// </summary>
        public bool EditBoxDisplay { get; set; } = true;

        /// <summary>
        /// 来自哪位用户
        /// </summary>
        public FromerModel Fromer { get; set; }

        /// <summary>
        /// 图片
        /// </summary>
        public List<string> Images { get; set; }

        /// <summary>
        /// 资料ID
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// AliasId(后续用独立的替换掉Id)
        /// </summary>
        public string AliasId { get; set; }

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="type"></param>
        /// <param name="extra"></param>
        public CommentCards(CardsType type,string extra="")
        {
            Type = type;
        }

        /// <summary>
        /// 响应请求
        /// </summary>
        /// <param name="a"></param>
        private void OnData(string a)
        {
            // The response must carry an entity object, and a user object for Comments cards. The
            // entity itself becomes the card's Fromer, so later handlers read sender fields
            // straight from it.
            var data = JsonConvert.DeserializeObject<ReModel>(a);
            Fromer = data.entity;

            // The entity's images field is itself JSON text holding a string array, so it is
            // parsed a second time. When it is null or empty, Images keeps its previous value,
            // which may be null.
            if (!string.IsNullOrEmpty(data.entity.images))
            {
                Images = JsonConvert.DeserializeObject<List<string>>(data.entity.images);//图片
            }

            Content = data.entity.content;
            Id = data.entity.id;
            AliasId = data.entity.aliasid;

            // Only Comments and Collection cards get a title here. For any other Type, and for a
            // Collection classify value outside the five listed, Title is left as it was.
            switch (Type)
            {
                case CardsType.Comments:
                    Title = new DynamicsTitle(CardsType.Comments, $"回复{data.user.name}的帖子");
                    break;
                case CardsType.Collection:

                    switch (data.entity.classify)
                    {
                        case "img":
                            Title = new DynamicsTitle(CardsType.Collection, "照片");
                            break;
                        case "video":
                            Title = new DynamicsTitle(CardsType.Collection, "视频");
                            break;
                        case "audio":
                            Title = new DynamicsTitle(CardsType.Collection, "语音");
                            break;
                        case "post":
                            Title = new DynamicsTitle(CardsType.Collection, "文章");
                            break;
                        case "posts":
                            Title = new DynamicsTitle(CardsType.Collection, "合集");
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }

        }

        /// <summary>
        /// 查看原帖子
        /// </summary>
        public void HonePage()
        {
        }

        /// <summary>
        /// 查看
        /// </summary>
        public void View()
        {
            // Only forwarded cards open anything, using the article id from Fromer.forward_id;
            // other types ignore the click.
            if(Type== CardsType.Forward)
            {
                //打开
                SendMessage.Handler.HandleEvent(InvokeType.OpenArticle, new ArticleEventArgs() { ArticleId = Fromer.forward_id });
            }
        }

        /// <summary>
        /// 回复
        /// </summary>
        public void Reply()
        {
            //打开回复
            (App.HandyControl.View as MainView)?.OpenReply(this);
        }

        /// <summary>
        /// 图片媒体控件点击
        /// </summary>
        /// <param name="args"></param>
        public void PicturesClick(PicturesClickEventArgs args)
        {
            LiveHelper helper = LiveHelper.Default();
            var base64 = "";
            var url = "";
            var fileExt = "";
            LiveMessageEunm liveMessageEunm = LiveMessageEunm.Alke;

            // With no media there is nothing to show, so the handler exits before it touches
            // Fromer.
            if (Images is null || Images.Count == 0)
                return;

            var file = Images.First();

            // An empty first entry skips this block. url and base64 then stay empty and the type
            // stays Alke, so neither type-specific block below runs and the panel opens with empty
            // media.
            if (!string.IsNullOrEmpty(file))
            {
                fileExt = Path.GetExtension(file);
                // Anything the extension check does not report as a picture, including an unknown
                // or missing extension, is treated as video.
                if (WebImage.FlagType(fileExt) == "picture")
                {
                    url = App.Rq.ResolveResourceAddress(file);
                    liveMessageEunm = LiveMessageEunm.Img;
                    helper.BindImg(new string[1] { url });
                }
                else
                {
                    url = App.Rq.ResolveResourceAddress(file);
                    liveMessageEunm = LiveMessageEunm.Video;
                    helper.BindVideo(new string[1] { url });
                }
                base64 = WebImage.LoadImageToBase64(url);
            }

            // from_user_id is nullable and read with .Value, so a Fromer without it makes this
            // throw InvalidOperationException. The receiving side is always the logged-in user.
            SentLive sentLive = new SentLive()
            {
                fromUserName = Fromer.nickname,
                fromUserId = Fromer.from_user_id.Value,
                fromAvatar = App.Rq.ResolveResourceAddress(Fromer.avatar),
                fromAvatarUrl = App.Rq.ResolveResourceAddress(Fromer.avatar),
                toUserId = App.LoginedUser.userId,
                toUserName = App.User.Name,
                toAvatar = App.Rq.ResolveResourceAddress(App.User.UserIcon),
                toAvatarUrl = App.Rq.ResolveResourceAddress(App.User.UserIcon),
                imgBase64 = base64,
                imgUrl = App.Rq.ResolveResourceAddress(url),
                send = true
            };

            if (liveMessageEunm == LiveMessageEunm.Img)
            {
                // For images, imgUrl is overwritten with the url that was resolved once, replacing
                // the value set in the initializer.
                sentLive.imgUrl = url;
                sentLive.imgBase64 = base64;
                sentLive.nums = 1;
                sentLive.fileName = Path.GetFileName(file);
            }

            if (liveMessageEunm == LiveMessageEunm.Video)
            {
                sentLive.videoUrl = url;
                sentLive.videoBase64 = base64;

                // The thumbnail is built from the stored entry rather than the resolved url. Any
                // failure while reading the frame or encoding it leaves videoBinary empty instead
                // of stopping the panel from opening.
                try
                {
                    var d = LiveHelper.GetMp4Bitmap(file);
                    var m = BitmapHelper.BitmapToBase64(d);

                    sentLive.videoBinary = m;
                }
                catch
                {
                    sentLive.videoBinary = "";
                }
            }

            //播放动态图片
            SendMessage.PanelManager.SwitchPanel(new Panels()
            {
                type = OutPanelsType.Video,
                Viewobj = sentLive,
                App = App.Rq
            });
        }
    }
}
