/*
 * Holds one panorama record as read from JSON and bound in the UI, along with the image entries
 * attached to it. Newtonsoft fills the private fields through their JsonProperty keys. The public
 * properties route every later write through Caliburn.Micro's Set, so bound views get a change
 * notification. PanoramaDataImage is a plain holder whose path-style members all derive from img.
 */
using System.Collections.Generic;
using Caliburn.Micro;
using Newtonsoft.Json;

namespace Panorama.Models
{
    public class PanoramaData : PropertyChangedBase
    {
        /// <summary>
        /// JSON keys land on these private fields directly during deserialization, so loading a
        /// record raises no PropertyChanged; only writes through the public properties notify.
        /// </summary>
        [JsonProperty("vr_id")] private int _id;
        [JsonProperty("vr_name")] private string _name;
        [JsonProperty("vr_class_id")] private int _type;
        [JsonProperty("open_status")] private PanoramaAudit _auditState;
        [JsonProperty("img_status")] private PanoramaComposition _compositionState;
        [JsonProperty("is_remove_watermark")] private bool _waterMark;
        [JsonProperty("is_encrypt")] private bool _encrypt;
        [JsonProperty("encrypt_pwd")] private string _encryptPassword;
        [JsonProperty("is_hide")] private bool _hidden;
        [JsonProperty("vr_views")] private int _views;
        [JsonProperty("refused_way")] private string _refusedReason;
        [JsonProperty("language")] private PanoramaLanguage _language;
        [JsonProperty("add_time")] private string _time;
        [JsonProperty("burn_time")] private int _burnTime;
        [JsonProperty("class_name")] private string _typeName;
        /// <summary>
        /// _publishOfficial is private and has no JsonProperty, so Newtonsoft neither reads it from
        /// JSON nor writes it out; it changes only through PublishOfficial.
        /// </summary>
        private bool _publishOfficial;
        [JsonProperty("home_open_status")] private bool _publishPrivate;
        [JsonProperty("is_tel_share")] private bool _phoneDisplay;
        /// <summary>
        /// No constructor creates the lists, so they stay null unless the JSON supplies a value for
        /// the key.
        /// </summary>
        [JsonProperty("fail_imgs")] private List<string> _failImages;
        [JsonProperty("vr_imgs")] private List<string> _panoramaImages;
        [JsonProperty("vr_org_imgs")] private List<PanoramaDataImage> _panoramaOrgImages;
        [JsonProperty("share_url")] private string _shareUrl;
        [JsonProperty("burn_share_url")] private string _burnShareUrl;
        [JsonProperty("view_url")] private string _viewUrl;
        [JsonProperty("edit_url")] private string _editUrl;
        [JsonProperty("user_id")] private int _userId;
        [JsonProperty("real_name")] private string _realName;

        public int Id
        {
            get => _id;
            // Set compares the old and new value with default equality, stores the new value and
            // raises PropertyChanged only when the two differ, so assigning the same Id again
            // notifies no one.
            set => Set(ref _id, value);
        }

        public string Name
        {
            get => _name;
            set => Set(ref _name, value);
        }

        public int Type
        {
            get => _type;
            set => Set(ref _type, value);
        }

        /// <summary>
        /// Newtonsoft maps a numeric open_status onto the enum member with that number, and a
        /// string onto the member with that name.
        /// </summary>
        public PanoramaAudit AuditState
        {
            get => _auditState;
            set => Set(ref _auditState, value);
        }

        public PanoramaComposition CompositionState
        {
            get => _compositionState;
            set => Set(ref _compositionState, value);
        }

        public bool WaterMark
        {
            get => _waterMark;
            set => Set(ref _waterMark, value);
        }

        public bool Encrypt
        {
            get => _encrypt;
            set => Set(ref _encrypt, value);
        }

        public string EncryptPassword
        {
            get => _encryptPassword;
            set => Set(ref _encryptPassword, value);
        }

        public bool Hidden
        {
            get => _hidden;
            set => Set(ref _hidden, value);
        }

        public int Views
        {
            get => _views;
            set => Set(ref _views, value);
        }

        public string RefusedReason
        {
            get => _refusedReason;
            set => Set(ref _refusedReason, value);
        }

        public PanoramaLanguage Language
        {
            get => _language;
            set => Set(ref _language, value);
        }

        public string Time
        {
            get => _time;
            set => Set(ref _time, value);
        }

        public int BurnTime
        {
            get => _burnTime;
            set => Set(ref _burnTime, value);
        }

        public string TypeName
        {
            get => _typeName;
            set => Set(ref _typeName, value);
        }

        public bool PublishOfficial
        {
            get => _publishOfficial;
            set => Set(ref _publishOfficial, value);
        }

        public bool PublishPrivate
        {
            get => _publishPrivate;
            set => Set(ref _publishPrivate, value);
        }

        public bool PhoneDisplay
        {
            get => _phoneDisplay;
            set => Set(ref _phoneDisplay, value);
        }

        public List<string> FailImages
        {
            get => _failImages;
            // For a List, Set's equality check compares references, so adding to or removing from
            // the existing list raises no notification; only assigning a different list instance
            // does.
            set => Set(ref _failImages, value);
        }

        public List<string> PanoramaImages
        {
            get => _panoramaImages;
            set => Set(ref _panoramaImages, value);
        }

        public List<PanoramaDataImage> PanoramaOrgImages
        {
            get => _panoramaOrgImages;
            set => Set(ref _panoramaOrgImages, value);
        }

        public string ShareUrl
        {
            get => _shareUrl;
            set => Set(ref _shareUrl, value);
        }

        public string BurnShareUrl
        {
            get => _burnShareUrl;
            set => Set(ref _burnShareUrl, value);
        }

        public string ViewUrl
        {
            get => _viewUrl;
            set => Set(ref _viewUrl, value);
        }

        public string EditUrl
        {
            get => _editUrl;
            set => Set(ref _editUrl, value);
        }

        public int UserId
        {
            get => _userId;
            set => Set(ref _userId, value);
        }

        public string RealName
        {
            get => _realName;
            set => Set(ref _realName, value);
        }

        /// <summary>
        /// Which player shows the panorama; the enterprise detail call sets 2.
        /// </summary>
        [JsonIgnore]
        public int PlayerType { get; set; }

        public PanoramaData()
        {
            // Only the enum and string fields get explicit defaults; the rest keep their CLR
            // defaults (0, false, null). A record built without JSON therefore has empty strings
            // rather than null strings.
            _compositionState = PanoramaComposition.None;
            _name = string.Empty;
            _encryptPassword = string.Empty;
            _refusedReason = string.Empty;
            _time = string.Empty;
            _typeName = string.Empty;
            _shareUrl = string.Empty;
            _burnShareUrl = string.Empty;
            _viewUrl = string.Empty;
            _editUrl = string.Empty;
            _realName = string.Empty;
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so the empty-string defaults are in place
        /// before these three values overwrite them. The writes go through the properties, but no
        /// subscriber can be attached yet, so they only store the values.
        /// </summary>
        public PanoramaData(string name, int type, string typeName) : this()
        {
            Name = name;
            Type = type;
            TypeName = typeName;
        }
    }

    /// <summary>
    /// Serializes as just id and img. name, the path helpers, needupload and order are JsonIgnore
    /// and exist only in memory.
    /// </summary>
    public class PanoramaDataImage
    {
        private int _id;
        private string _img;
        private string _name;

        /// <summary>
        /// id and img are plain fields with no change notification, unlike PanoramaData, so a bound
        /// view does not refresh when they change.
        /// </summary>
        [JsonProperty("id")]
        public int id
        {
            get => _id;
            set => _id = value;
        }

        [JsonProperty("img")]
        public string img
        {
            get => _img;
            set => _img = value;
        }

        [JsonIgnore]
        public string name
        {
            get => _name;
            set => _name = value;
        }

        /// <summary>
        /// Local path of an image picked from disk; the view models keep it in img.
        /// </summary>
        [JsonIgnore]
        public string loaclUrl => img;

        /// <summary>
        /// Path.GetFileName keeps the text after the last directory separator; for example, img
        /// C:\pics\a.jpg gives a.jpg, and a null img gives null.
        /// </summary>
        [JsonIgnore]
        public string fileName => System.IO.Path.GetFileName(img);

        /// <summary>
        /// Default, like loaclUrl, just returns img, so all three read the same value and change
        /// together.
        /// </summary>
        [JsonIgnore]
        public string Default => img;

        /// <summary>
        /// Starts true on every new entry, including deserialized ones; the class itself never sets
        /// it to false.
        /// </summary>
        [JsonIgnore]
        public bool needupload { get; set; } = true;

        /// <summary>
        /// order is not read from JSON, so every entry in a deserialized list has 0 until something
        /// assigns it.
        /// </summary>
        [JsonIgnore]
        public int order { get; set; }
    }
}
