/*
 * Builds a list of client versions from GlobalInfo.FrameworVersion: at most one ClientVersion,
 * marked Current, whose notes are the update text split into lines and whose time is the version
 * file's last write time. ClientVersion is a plain holder whose setters store values without
 * change notification.
 */
using Caliburn.Micro;
using PelneZa.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace PelneZa.Options.ViewModels
{
    public class UpdateViewModel : Screen
    {
        private ObservableCollection<ClientVersion> _VersionCollections;

        public ObservableCollection<ClientVersion> VersionCollections
        {
            get { return _VersionCollections; }
            // The setter raises no notification; items added to the collection reach bindings
            // through the ObservableCollection's own change events.
            set { if (_VersionCollections != value) _VersionCollections = value; }
        }

        /// <summary>
        /// 列出检查更新得到的客户端版本（<see cref="GlobalInfo.FrameworVersion"/>），更新时间取版本文件的写入时间
        /// </summary>
        public UpdateViewModel()
        {
            VersionCollections = new ObservableCollection<ClientVersion>();
            var version = GlobalInfo.FrameworVersion;
            // A null version leaves the list empty. Notes split on CRLF or LF with blank lines
            // dropped, so "a\r\n\r\nb" gives ["a","b"]; a null update_info gives no notes, and a
            // missing version file falls back to the current time.
            if (version != null)
                VersionCollections.Add(new ClientVersion(version.version_name,
                    version.update_info?.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries).ToList() ?? new List<string>(),
                    System.IO.File.Exists(GlobalInfo.FrameworkVersionPath) ? System.IO.File.GetLastWriteTime(GlobalInfo.FrameworkVersionPath) : DateTime.Now) { Current = true });
        }
    }




    public class ClientVersion
    {
        private bool _Current;
        private string _Version;
        private List<string> _Content;
        private DateTime _UpgradeTime;

        public bool Current
        {
            get { return _Current; }
            set { if (_Current != value) _Current = value; }
        }

        public string Version
        {
            get { return _Version; }
            set { if (_Version != value) _Version = value; }
        }

        public List<string> Content
        {
            get { return _Content; }
            set { if (_Content != value) _Content = value; }
        }

        public DateTime UpgradeTime
        {
            get { return _UpgradeTime; }
            set { if (_UpgradeTime != value) _UpgradeTime = value; }
        }

        /// <summary>
        /// Current is not a constructor parameter and stays false unless set afterwards, as the
        /// object initializer above does.
        /// </summary>
        public ClientVersion(string version, List<string> content, DateTime upgradeTime)
        {
            Version = version;
            Content = content;
            UpgradeTime = upgradeTime;
        }

    }
}
