/*
 * Holds one render node's part of a task as Newtonsoft reads it from JSON. Some keys are renamed
 * through JsonProperty, and the rest are matched by their property names. Only the thumbnail URL
 * and byte setters hand the change to the inherited Set with their property names; every other
 * setter just stores the value.
 */
using PelneZa;
using Newtonsoft.Json;
using System;

namespace CloudRenderWindows.Model
{
    public class NodeTaskInfo : NotifyBase
    {
        private string _TaskNumber;

        public string TaskNumber
        {
            get
            {
                return this._TaskNumber;
            }
            set
            {
                this._TaskNumber = value;
            }
        }

        private string _NodeTimeInfo;

        /// <summary>
        /// The JSON key maxRenderTime lands here as a string, so any time arithmetic must parse it
        /// first; if the attribute text no longer matches the key, the property stays null.
        /// </summary>
        [JsonProperty("maxRenderTime")]
        public string NodeTimeInfo
        {
            get
            {
                return this._NodeTimeInfo;
            }
            set
            {
                this._NodeTimeInfo = value;
            }
        }

        private int _NodeTaskType;

        /// <summary>
        /// Filled from the key TaskType; when the key is absent, the value stays 0.
        /// </summary>
        [JsonProperty("TaskType")]
        public int NodeTaskType
        {
            get
            {
                return this._NodeTaskType;
            }
            set
            {
                this._NodeTaskType = value;
            }
        }

        private System.Nullable<DateTime> _RenderStartTime;

        public System.Nullable<DateTime> RenderStartTime
        {
            get
            {
                return this._RenderStartTime;
            }
            set
            {
                this._RenderStartTime = value;
            }
        }

        private string _SmallPicFile;

        /// <summary>
        /// The property name differs from both the JSON key SmallPicFile and the field. The string
        /// passed to Set must be kept equal to the property name if either is renamed.
        /// </summary>
        [JsonProperty("SmallPicFile")]
        public string NodeSmallImgUrl
        {
            get
            {
                return this._SmallPicFile;
            }
            set
            {
                this.Set<string>(ref this._SmallPicFile, value, "NodeSmallImgUrl");
            }
        }

        private int _TaskState;

        /// <summary>
        /// This property has no attribute, so it is filled from the JSON key TaskState by name.
        /// Task3xInfo maps that same key onto its Status property instead.
        /// </summary>
        public int TaskState
        {
            get
            {
                return this._TaskState;
            }
            set
            {
                this._TaskState = value;
            }
        }
        
        /// <summary>
        /// Newtonsoft also maps public fields by default, so this array is written as base64 under
        /// the key _nodeSmallImgByte as well as under NodeSmallImgByte. Assigning the field
        /// directly skips Set.
        /// </summary>
        public byte[] _nodeSmallImgByte;
        
        public byte[] NodeSmallImgByte
        {
            get
            {
                return this._nodeSmallImgByte;
            }
            set
            {
                this.Set<byte[]>(ref this._nodeSmallImgByte, value, "NodeSmallImgByte");
            }
        }

        private int _FreeRenderState;
        
        public int FreeRenderState
        {
            get
            {
                return this._FreeRenderState;
            }
            set
            {
                this._FreeRenderState = value;
            }
        }
    }
}
