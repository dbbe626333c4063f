/*
 * Holds the confirm dialog's message, its button captions and whether the cancel button shows, and
 * raises a change notification on each set. Cancel and Confirm store the user's choice in
 * isConfirm before calling Passive.
 */
namespace PelneZa
{
	public class ConfirmViewModel: ScreenEx
	{
		private string content;
		private bool displayCancel=true;
		private string cancelContent;
		private string confirmContent;
		public string Content { get => content; set { content = value; OnPropertyChanged(); } }
		public bool DisplayCancel { get => displayCancel; set { displayCancel = value; OnPropertyChanged(); } }
		public string CancelContent { get => cancelContent; set { cancelContent = value; OnPropertyChanged(); } }
		public string ConfirmContent { get => confirmContent; set { confirmContent = value; OnPropertyChanged(); } }
		/// <summary>
		/// Both button captions start from the localized resources, so a caller only sets them when
		/// it wants different wording.
		/// </summary>
		public ConfirmViewModel()
		{
			CancelContent = Languages.Resource.Cancel;
			ConfirmContent = Languages.Resource.Confirm;
		 
		}
		public void Cancel()
		{
			this.isConfirm = false;
			this.Passive();
		}
		public void Confirm()
		{
			this.isConfirm = true;
			this.Passive();
		}
	}
}
