/*
 * Tracks the cleanup progress of one named cache folder for a bindable view. It holds counts and
 * byte sizes for the total, released and remaining files, along with a check flag, a status and
 * the file list. Every setter stores the value and then raises a change notification through
 * Caliburn.Micro's PropertyChangedBase, so bound controls refresh. No property is derived from
 * another, so whoever scans or deletes files must set the total, released and remainder values
 * together.
 */
using System.Collections.Generic;
using Caliburn.Micro;
using System.IO;
using System.Runtime.CompilerServices;

namespace PelneZa.Models.Setting
{
    public class CacheFilesInfo : PropertyChangedBase
    {
        private bool checked1;
        public bool Checked
        {
            get
            {
                return checked1;
            }
            set
            {
                checked1 = value;
                NotifyOfPropertyChange();
            }
        }

        private long totalSize;
        public long TotalSize
        {
            get { return totalSize; }
            set
            {
                totalSize = value;
                NotifyOfPropertyChange();
            }
        }

        private long releasedSize;
        public long ReleasedSize
        {
            get { return releasedSize; }
            set
            {
                releasedSize = value;
                this.NotifyOfPropertyChange();
            }
        }

        private int totalNumber;
        public int TotalNumber
        {
            get { return totalNumber; }
            set
            {
                totalNumber = value;
                NotifyOfPropertyChange();
            }
        }

        private int releasedNumber;
        public int ReleasedNumber
        {
            get { return releasedNumber; }
            set
            {
                releasedNumber = value;
                NotifyOfPropertyChange();
            }
        }

        private int remainderNumber;
        public int RemainderNumber
        {
            get { return remainderNumber; }
            set
            {
                remainderNumber = value;
                NotifyOfPropertyChange();
            }
        }

        private long remainderSize;
        public long RemainderSize
        {
            get { return remainderSize; }
            // Uses the expression form of notification, which raises the same property name as the
            // parameterless calls elsewhere, since those take the caller's member name.
            set { remainderSize = value; NotifyOfPropertyChange(() => RemainderSize); }
        }

        /// <summary>
        /// Starts in the Stoping state until a caller sets another status.
        /// </summary>
        private CacheProgress status = CacheProgress.Stoping;
        public CacheProgress Status
        {
            get { return status; }
            set
            {
                status = value;
                NotifyOfPropertyChange();
            }
        }

        private string name;
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                NotifyOfPropertyChange();
            }
        }

        private string path;
        public string Path
        {
            get { return path; }
            set
            {
                path = value;
                NotifyOfPropertyChange();
            }
        }

        private List<FileSystemInfo> files;
        /// <summary>
        /// Only replacing the list raises a notification. Adding or removing items in the existing
        /// list does not.
        /// </summary>
        public List<FileSystemInfo> Files
        {
            get { return files; }
            set
            {
                files = value;
                NotifyOfPropertyChange();
            }
        }

        /// <summary>
        /// Assigns through the properties, so name and path notifications fire during construction.
        /// All counts and sizes start at zero, and Files starts as null.
        /// </summary>
        public CacheFilesInfo(string name, string path)
        {
            Name = name;
            Path = path;
        }
    }
}
