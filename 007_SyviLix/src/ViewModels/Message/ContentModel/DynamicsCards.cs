using System;
using System.Collections.Generic;
using Caliburn.Micro;
using SyviLix.Messages;
using PelneZa.Controls;

namespace SyviLix.ViewModels.Message.ContentModel
{
    /// <summary>
    /// 动态卡片
    /// </summary>
    public class DynamicsCards : PropertyChangedBase, IChildCards
    {
        /// <summary>
        /// 来着哪个用户的动态
        /// </summary>
        public FromerModel Target { get; set; }

        /// <summary>
        /// 标题
        /// </summary>
        public DynamicsTitle Title { get; set; }

        /// <summary>
        /// 卡片类型
        /// </summary>
        public CardsType Type { get; set; }

        /// <summary>
        /// 内容
        /// </summary>
        public string Content { get; set; }

        /// <summary>
        /// 相关图片
        /// </summary>
        public List<string> Images { get; set; }

        /// <summary>
        /// 控制Contnet的显示
        /// </summary>
        public bool ContentBoxDisplay { get; set; }

        /// <summary>
        /// 卡片状态
        /// </summary>
        public CardsState State { get; set; }

        /// <summary>
        /// 构造
        /// </summary>
        public DynamicsCards()
        {
        }

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="target"></param>
        /// <param name="type"></param>
        public DynamicsCards(FromerModel target,CardsType type)
        {
            Target = target;
            Type = type;
            // The title is built with no extra text, so PayFor shows only a leading space plus the
            // "View" label and Reward gets an empty action text.
            Title = new DynamicsTitle(type);
            // Only this constructor sets State; the parameterless one leaves it at the enum
            // default and Title null.
            this.State = CardsState.Enble;

        }

        /// <summary>
        /// 打开这个动态的用户
        /// </summary>
        public void TargetAction()
        {
            //通知外部打开用户
            SendMessage.Handler.HandleEvent(InvokeType.OpenUser, Target.HomePage);
        }

        /// <summary>
        /// 交互
        /// </summary>
        public void Action()
        {
            // Action only forwards to Reply, so any interaction behaviour belongs in Reply.
            Reply();
        }

        /// <summary>
        /// 回复
        /// </summary>
        public void Reply()
        {
        }

        //接收动态卡片回复信息
        public void Sender(SendContentEventArgs a)
        {
        }
    }
}
