/*
 * Describes one rendered output file by task id, image type, camera name, name, size and path, all
 * held as strings. Only IsSelected writes through the Set helper inherited from NotifyBase. The
 * other setters assign their fields directly and bypass it.
 */
using PelneZa;

namespace CloudRenderWindows.Model
{
    public class RenderFileInfo : NotifyBase
    {
        private string _TaskID;
        public string TaskID
        {
            get { return _TaskID; }
            set
            {
                _TaskID = value;
            }
        }

        private string _ImgType;
        public string ImgType
        {
            get { return _ImgType; }
            set
            {
                _ImgType = value;
            }
        }

        private string _CamName;
        public string CamName
        {
            get { return _CamName; }
            set
            {
                _CamName = value;
            }
        }

        private string _Name;
        public string Name
        {
            get { return _Name; }
            set
            {
                _Name = value;
            }
        }

        /// <summary>
        /// Size is held as text rather than a number, so any formatting or parsing is left to the
        /// code that fills it.
        /// </summary>
        private string _FileSize;
        public string FileSize
        {
            get { return _FileSize; }
            set
            {
                _FileSize = value;
            }
        }

       private string _FilePath;
        public string FilePath
        {
        get { return _FilePath; }
            set
            {
                _FilePath = value;
            }
        }

        private bool _IsSelected;
        public bool IsSelected
        {
            get { return _IsSelected; }
            set
            {
                // Set takes the field by reference so that the base class does the write. Changes
                // to the other properties never pass through this path.
                Set(ref _IsSelected, value);
            }
        }

        public RenderFileInfo()
        {
        }
    }
}
