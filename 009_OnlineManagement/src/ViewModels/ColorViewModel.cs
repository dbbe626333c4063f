using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using Caliburn.Micro;
using PelneZa;

namespace OnlineManagement.ViewModels
{
    public class ColorViewModel : Screen
    {
        private bool _isOpen;
        private ObservableCollection<ColorInfo> _colorLst;
        /// <summary>
        /// Starts empty rather than null so bindings get a string.
        /// </summary>
        private string _colorTxtInfo = "";


        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
        }

        /// <summary>
        /// Builds the list once. The palette's ids are in 006 (the inspiration colour filter's
        /// LoadData), but their names and colours sit behind the hidden string table, so only the
        /// "全部" (all colours, id 0) entry that the colour filter treats as no filter is listed.
        /// </summary>
        public void InitData()
        {
            if (ColorLst != null)
                return;
            ColorLst = new ObservableCollection<ColorInfo> { new ColorInfo { Id = 0, Name = "全部", IsSelected = true } };
        }

        /// <summary>
        /// Opens first, then initialises data, so the popup can appear before the list is filled.
        /// </summary>
        public void ShowPopup()
        {
            IsOpen = true;
            InitData();
        }

        public bool IsOpen
        {
            get => _isOpen;
            set => Set(ref _isOpen, value);
        }

        /// <summary>
        /// Stays null until something assigns it, because no field initialiser sets it.
        /// </summary>
        public ObservableCollection<ColorInfo> ColorLst
        {
            get => _colorLst;
            set => Set(ref _colorLst, value);
        }

        public string ColorTxtInfo
        {
            get => _colorTxtInfo;
            set => Set(ref _colorTxtInfo, value);
        }
    }

    /// <summary>
    /// Only IsSelected raises change notification; other setters assign the field directly, so
    /// bound views miss their updates.
    /// </summary>
    public class ColorInfo : NotifyBase
    {
        private int _id;
        private string _colorMsg;
        private string _name;
        private bool _isSelected;
        private bool _isDarkColor;

        /// <summary>
        ///     ID
        /// </summary>
        public int Id
        {
            get => _id;
            set => _id = value;
        }

        /// <summary>
        ///     ColorMsg
        /// </summary>
        public string ColorMsg
        {
            get => _colorMsg;
            set => _colorMsg = value;
        }

        /// <summary>
        ///     Name
        /// </summary>
        public string Name
        {
            get => _name;
            set => _name = value;
        }

        /// <summary>
        ///     IsSelected
        /// </summary>
        public bool IsSelected
        {
            get => _isSelected;
            // Set raises notification only when the value changes.
            set => Set(ref _isSelected, value);
        }

        /// <summary>
        ///     IsDarkColor
        /// </summary>
        public bool IsDarkColor
        {
            get => _isDarkColor;
            set => _isDarkColor = value;
        }
    }
}
