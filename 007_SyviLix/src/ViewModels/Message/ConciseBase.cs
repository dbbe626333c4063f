/*
 * Abstract base for message cards. It stores time, id, state, type, sender, title and text behind
 * plain properties that raise no change events, and Touch is what tells bound views to re-read
 * them all. Both constructors end by calling the abstract CombinedTitle, which each derived card
 * implements.
 */
using Caliburn.Micro;
using SyviLix.ViewModels.Message.ContentModel;
using System;
using System.Windows.Controls;

namespace SyviLix.ViewModels.Message
{
    public abstract class ConciseBase:PropertyChangedBase, ICard
    {
        private DateTime _time;

        private int _id;

        private CardState _state;

        private CardType _type;

        private FromerModel _fromer;

        private TextBlock _title;

        private string _content;

        private string _extraContent;

        public abstract void CombinedTitle();

        public abstract void ViewAction();

        public DateTime Time { get => _time; set => _time = value; }
        public int Id { get => _id; set => _id = value; }
        public CardState State { get => _state; set => _state = value; }
        public CardType Type { get => _type; set => _type = value; }
        public FromerModel Fromer { get => _fromer; set => _fromer = value; }
        public TextBlock Title { get => _title; set => _title = value; }
        public string Content { get => _content; set => _content = value; }
        public string ExtraContent { get => _extraContent;set => _extraContent = value; }
        public string ActionButtonContent { get => _actionButtonContent; set => _actionButtonContent = value; }

        /// <summary>
        /// 相当于刷新
        /// </summary>
        public void Touch()
        {
            // A null property name signals that every property changed, so one call refreshes all
            // bindings after any setters were used.
            NotifyOfPropertyChange(null);
        }

        /// <summary>
        /// Default label for the action button; derived cards can replace it through
        /// ActionButtonContent.
        /// </summary>
        string _actionButtonContent = "查看详情";

        protected ConciseBase()
        {
            CombinedTitle();
        }

        /// <summary>
        /// 是否已读
        /// </summary>
        public bool Readed { get; set; }

        /// <summary>
        /// 处理与否
        /// </summary>
        public bool Process { get; set; }

        /// <summary>
        /// State and Title are not assigned here and keep their defaults unless CombinedTitle or a
        /// caller sets them.
        /// </summary>
        protected ConciseBase(DateTime time, int id, bool readed, bool process, CardType type, FromerModel fromer, string content, string extra)
        {
            _time = time;
            _id = id;
            Readed = readed;
            Process = process;
            _type = type;
            _fromer = fromer;
            _content = content;
            _extraContent = extra;
            // The fields are set first, so CombinedTitle can read the type and sender.
            CombinedTitle();
        }

        /// <summary>
        /// 显示用的时间文本
        /// </summary>
        protected string Displaytype(DateTime time) => time.ToString("yyyy-MM-dd HH:mm");
    }
}
