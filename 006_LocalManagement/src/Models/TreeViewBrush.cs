/*
 * Holds ten WPF Brush values in plain field-backed properties and does no drawing itself. The
 * class has no change notification. A binding therefore reads each brush when it is evaluated and
 * does not see a later reassignment unless the whole object is replaced or the binding is
 * refreshed.
 */
using System.Windows.Media;

namespace LocalManagement.Models
{
    public class TreeViewBrush
    {
        /// <summary>
        /// Every brush starts as null, and nothing here supplies a default, so a consumer must
        /// assign each brush it uses first.
        /// </summary>
        private Brush lineBrush;

        public Brush LineBrush
        {
            get { return lineBrush; }
            set { lineBrush = value; }
        }


        private Brush pathBrush;

        public Brush PathBrush
        {
            get { return pathBrush; }
            set { pathBrush = value; }
        }

        private Brush fontBrush;

        public Brush FontBrush
        {
            get { return fontBrush; }
            set { fontBrush = value; }
        }

        private Brush fontMouseOverBrush;

        public Brush FontMouseOverBrush
        {
            get { return fontMouseOverBrush; }
            set { fontMouseOverBrush = value; }
        }



        private Brush numberBrush;

        public Brush NumberBrush
        {
            get { return numberBrush; }
            set { numberBrush = value; }
        }


        private Brush mouseOverBrush;

        public Brush MouseOverBrush
        {
            get { return mouseOverBrush; }
            set { mouseOverBrush = value; }
        }


        /// <summary>
        /// Stored by reference, so several properties can share one Brush instance.
        /// </summary>
        private Brush funcBtnBrush;

        public Brush FuncBtnBrush
        {
            get { return funcBtnBrush; }
            set { funcBtnBrush = value; }
        }




        private Brush funcBtnFontBrush;

        public Brush FuncBtnFontBrush
        {
            get { return funcBtnFontBrush; }
            set { funcBtnFontBrush = value; }
        }


        private Brush funcBtnMouseOverBrush;

        public Brush FuncBtnMouseOverBrush
        {
            get { return funcBtnMouseOverBrush; }
            set { funcBtnMouseOverBrush = value; }
        }


        private Brush funcBtnFontMouseOverBrush;

        public Brush FuncBtnFontMouseOverBrush
        {
            get { return funcBtnFontMouseOverBrush; }
            set { funcBtnFontMouseOverBrush = value; }
        }
    }
}
