/*
 * Holds the data for one feedback entry in a message view: author, text, image paths and its
 * replies. FeedbackModel derives from PropertyChangedBase, and each of its setters raises a change
 * notification so bound controls update. ReplayModel is a plain holder without notifications, so
 * changes to a reply's fields after binding are not pushed to the view. Replies sit in an
 * observable collection, so adding or removing one updates the view without replacing Replays.
 */
using System.Collections.Generic;
using Caliburn.Micro;

namespace SyviLix.ViewModels.Message.ContentModel
{
    public class FeedbackModel : Caliburn.Micro.PropertyChangedBase
    {
        private FromerModel owner;

        public FromerModel Owner
        {
            get { return owner; }
            set
            {
                owner = value;
                NotifyOfPropertyChange(() => Owner);
            }
        }

        private string content;

        public string Content
        {
            get { return content; }
            set
            {
                content = value;
                NotifyOfPropertyChange(() => Content);
            }
        }

        /// <summary>
        /// Images is a plain List, so adding items to it raises no notification; only assigning a
        /// new list updates bindings.
        /// </summary>
        private List<string> images;

        public List<string> Images
        {
            get { return images; }
            set
            {
                images = value;
                NotifyOfPropertyChange(() => Images);
            }
        }

        private IObservableCollection<ReplayModel> replays;

        public IObservableCollection<ReplayModel> Replays
        {
            get { return replays; }
            set
            {
                replays = value;
                NotifyOfPropertyChange(() => Replays);
            }
        }

        /// <summary>
        /// Tips, ThumbsUp and ThumbsDown all start as true until a setter changes them.
        /// </summary>
        private bool tips = true;

        public bool Tips
        {
            get { return tips; }
            set
            {
                tips = value;
                NotifyOfPropertyChange(() => Tips);
            }
        }

        private bool thumbsUp = true;

        public bool ThumbsUp
        {
            get { return thumbsUp; }
            set
            {
                thumbsUp = value;
                NotifyOfPropertyChange(() => ThumbsUp);
            }
        }

        private bool thumbsDown = true;

        public bool ThumbsDown
        {
            get { return thumbsDown; }
            set
            {
                thumbsDown = value;
                NotifyOfPropertyChange(() => ThumbsDown);
            }
        }

        public void FeedbackKnowntice()
        {
        }

    }


    /// <summary>
    /// Replies keep their own Owner and Target, each a FromerModel, separate from the feedback's
    /// Owner.
    /// </summary>
    public class ReplayModel
    {
        private FromerModel owner;

        public FromerModel Owner
        {
            get { return owner; }
            set { owner = value; }
        }

        private FromerModel target;

        public FromerModel Target
        {
            get { return target; }
            set { target = value; }
        }

        private string content;

        public string Content
        {
            get { return content; }
            set { content = value; }
        }

        private List<string> images;

        public List<string> Images
        {
            get { return images; }
            set { images = value; }
        }

    }
}
