/*
 * A bindable record of one Max installation, holding its version text, its folder and whether the
 * script tool has been installed there, plus two corner radii and two thicknesses that a view can
 * bind. Every setter goes through NotifyBase.Set, so bound views see each change.
 */
using System.Windows;

namespace PelneZa.ViewModels.Max
{
    /// <summary>
    /// 3dMax路径信息.
    /// </summary>
    public class MaxPathInfo : NotifyBase
    {
        /// <summary>
        /// The version text that ScriptToolDeployViewModel puts in front of ScriptName to name the
        /// deployed file; FindCustomer fills it from Launcher.Is3dMax.
        /// </summary>
        private string _maxVersion;

        /// <summary>
        /// 3dMax版本.
        /// </summary>
        public string MaxVersion
        {
            get => this._maxVersion;
            set => Set(ref this._maxVersion, value);
        }
        /// <summary>
        /// The installation root; deployment writes into its Scripts subfolder and creates that
        /// folder if it is missing.
        /// </summary>
        private string _maxPath;

        /// <summary>
        /// 3dMax路径.
        /// </summary>
        public string MaxPath
        {
            get => this._maxPath;
            set => Set(ref this._maxPath, value);
        }
        private CornerRadius cornerRadius1;

        /// <summary>
        /// 边角.
        /// </summary>
        public CornerRadius CornerRadius1
        {
            get => this.cornerRadius1;
            set => Set(ref this.cornerRadius1, value);
        }

        private CornerRadius _cornerRadius2;

        /// <summary>
        /// 边角.
        /// </summary>
        public CornerRadius CornerRadius2
        {
            get => this._cornerRadius2;
            set => Set(ref this._cornerRadius2, value);
        }

        private Thickness _thickness1;

        /// <summary>
        /// 间隔.
        /// </summary>
        public Thickness Thickness1
        {
            get => this._thickness1;
            set => Set(ref this._thickness1, value);
        }

        private Thickness _thickness2;

        /// <summary>
        /// 间隔.
        /// </summary>
        public Thickness Thickness2
        {
            get => this._thickness2;
            set => Set(ref this._thickness2, value);
        }
        /// <summary>
        /// Install's completion callback sets this in a finally block, so it becomes true even when
        /// deleting the download folder fails, but it stays false if no update file was found.
        /// </summary>
        private bool _isInstalled;

        /// <summary>
        /// 安装.
        /// </summary>
        public bool IsInstalled
        {
            get => this._isInstalled;
            set
            {
                Set(ref this._isInstalled, value);
            }
        }
    }
}
