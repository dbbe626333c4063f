/*
 * Models a comment, or a reply nested under one, as read from JSON and bound to a view. Only the
 * counters, flags and collections raise change notifications. ReplyComment posts a reply through
 * FirstPageGlobalInfo.ReplyComment. When that call returns a nonzero id, a local copy of the reply
 * is inserted at the front of its top-level comment's child list, so it appears without reloading.
 */
namespace FirstPage.Model
{
	using System;
	using System.Collections.ObjectModel;
	using System.Linq;
	using System.Threading.Tasks;
	using Caliburn.Micro;
	using FirstPage.ViewModels;
	using PelneZa;
	using PelneZa.Controls;
	using Newtonsoft.Json;
	public class CommentInfo : NotifyBase
	{

		private DetailCommentViewModel mVM;
		private int mMy_id;
		private int mid;
		private int mlike_count;
		private string mcontent;
		private long madd_time;
		private bool mis_liked;
		private CommentUser muser;
		private CommentUser mreply_to_user;
		private int mreply_count;
		private bool mIsShowAllReply;
		private ObservableCollection<string> mimgs;
		private bool mIsShowReply;
		private ObservableCollection<CommentInfo> mchild_comments;
		public int pageIndex;

		/// <summary>
		/// ReplyComment reads VM.Comments, so VM must be set before a reply is sent.
		/// </summary>
		[JsonIgnore]
		public DetailCommentViewModel VM { get { return mVM; } set { mVM = value; } }

		[JsonIgnore]
		public int llid { get { return mMy_id; } set { mMy_id = value; } }

		public async void ReplyComment(SendContentEventArgs a)
		{
			Task<int> task = FirstPageGlobalInfo.ReplyComment(a, id.ToString(), llid);
			await task;
			// A result of 0 skips the insert. Any other value becomes the new reply's id.
			int ret = -1;
			if (task.IsCompleted)
				ret = task.Result;

			if (ret != 0)
			{
				CommentInfo cx = new CommentInfo { llid = llid, id = ret, content = a.TextContent, user = new CommentUser { user_id = GlobalInfo.SigninData.user_id, user_img = GlobalInfo.SigninData.user_img, user_name = GlobalInfo.SigninData.user_name }, reply_to_user = user, VM = VM, imgs = new ObservableCollection<string>(a.Images) };

				// First looks for this comment among the top-level comments. If it is a reply, it
				// scans each top-level comment's children one level deep and inserts into that
				// parent, so replies stay flat. For example, replying to reply 7 under comment 3
				// adds to comment 3's children and raises its reply_count.
				CommentInfo c = VM.Comments.FirstOrDefault(x => x.id == this.id);
				if (c != null)
				{
					c.child_comments.Insert(0, cx);
					c.reply_count++;
					// Closes the reply input on the comment that was answered.
					IsShowReply = false;
				}
				else
				{
					CoreUtil.ForEachEx(VM.Comments, o =>
					{
						if (o.child_comments.Any(x => x.id == this.id))
						{
							o.child_comments.Insert(0, cx);
							o.reply_count++;
							IsShowReply = false;
						}
					});
				}
			}
		}

		public int id { get { return mid; } set { mid = value; } }

		/// <summary>
		/// Only the properties that go through Set refresh the view. The id, content, times and
		/// users are plain fields.
		/// </summary>
		public int like_count { get { return mlike_count; } set { Set(ref mlike_count, value, nameof(like_count)); } }

		public string content { get { return mcontent; } set { mcontent = value; } }

		public long add_time { get { return madd_time; } set { madd_time = value; } }

		public bool is_liked { get { return mis_liked; } set { Set(ref mis_liked, value, nameof(is_liked)); } }

		public CommentUser user { get { return muser; } set { muser = value; } }

		public CommentUser reply_to_user { get { return mreply_to_user; } set { mreply_to_user = value; } }

		public int reply_count { get { return mreply_count; } set { Set(ref mreply_count, value, nameof(reply_count)); } }

		public bool IsShowAllReply { get { return mIsShowAllReply; } set { Set(ref mIsShowAllReply, value, nameof(IsShowAllReply)); } }

		public ObservableCollection<string> imgs { get { return mimgs; } set { Set(ref mimgs, value); } }

		[JsonIgnore]
		public bool IsShowReply { get { return mIsShowReply; } set { Set(ref mIsShowReply, value, nameof(IsShowReply)); } }

		public ObservableCollection<CommentInfo> child_comments { get { return mchild_comments; } set { Set(ref mchild_comments, value); } }

		/// <summary>
		/// Both collections start empty, so the locally built reply copy can take inserts at once.
		/// </summary>
		public CommentInfo()
		{
			mimgs = new ObservableCollection<string>();
			mchild_comments = new ObservableCollection<CommentInfo>();
		}
	}
}
