/*
 * Backs a dialog with three yes/no publishing choices and a label that depends on the mode. Switch
 * records each choice, and Cancel or Confirm close the dialog with a false or true result.
 */
namespace Panorama.ViewModels
{
    using Caliburn.Micro;
    using PelneZa;

    /// <summary>
    /// DisplayViewModel
    /// </summary>
    public class DisplayViewModel : Screen
    {
        /// <summary>
        /// All three flags start as null, so null means Switch has not yet been called for that
        /// option.
        /// </summary>
        private bool? publishToOfficial;
        private bool? publishToPrivate;
        private bool? displayPhone;
        private string ownerContent;

        #region "属性"
        public bool? PublishToOfficial
        {
            get
            {
                return publishToOfficial;
            }
            set => Set(ref publishToOfficial, value);
        }

        public bool? PublishToPrivate
        {
            get
            {
                return publishToPrivate;
            }
            set => Set(ref publishToPrivate, value);
        }

        public bool? DisplayPhone
        {
            get
            {
                return displayPhone;
            }
            set => Set(ref displayPhone, value);
        }

        public string OwnerContent
        {
            get => ownerContent;
            set => Set(ref ownerContent, value);
        }
        #endregion

        /// <summary>
        /// DisplayViewModel
        /// </summary>
        public DisplayViewModel()
        {
            OwnerContent = "显示到学员端";
            // Enterprise mode picks the first label and every other mode picks the second,
            // replacing the value set on the line above.
            OwnerContent = GlobalInfo.SoftwareMode == SoftwareMode.Enterprise ? "显示到员工端" : "显示到学员端";
        }

        /// <summary>
        /// Switch
        /// </summary>
        /// <param name="i"></param>
        /// <param name="b"></param>
        public void Switch(int i, int b)
        {
            // i selects the flag (0, 1 or 2), and only b == 1 means true, so Switch(2, 0) sets
            // DisplayPhone to false. Any other i is ignored.
            switch (i)
            {
                case 0: PublishToOfficial = new bool?(b == 1); break;
                case 1: PublishToPrivate = new bool?(b == 1); break;
                case 2: DisplayPhone = new bool?(b == 1); break;
            }
        }

        /// <summary>
        /// Cancel
        /// </summary>
        public void Cancel()
        {
            // Closes with a false dialog result, the opposite of Confirm.
            TryCloseAsync(new bool?(false));
        }

        /// <summary>
        /// Confirm
        /// </summary>
        public void Confirm()
        {
            TryCloseAsync(new bool?(true));
        }
    }
}
