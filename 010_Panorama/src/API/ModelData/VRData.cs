/*
 * Plain data holder for one VR record with no logic: identifiers and names, integer-coded status
 * flags, view and render counts, a string timestamp, image lists, and share, view and edit URLs.
 */
using System.Collections.Generic; 

namespace Panorama.API.ModelData
{
    public class VRData
    {
        public int VrId { get; set; }
        public string VrName { get; set; }
        public int VrClassId { get; set; }
        public int OpenStatus { get; set; }
        public int ImgStatus { get; set; }
        /// <summary>
        /// Yes/no options such as watermark removal, encryption and hiding are stored as int rather
        /// than bool.
        /// </summary>
        public int IsRemoveWatermark { get; set; }
        public int IsEncrypt { get; set; }
        public string EncryptPwd { get; set; }
        public int IsHide { get; set; }
        public int VrViews { get; set; }
        public string RefusedWay { get; set; }
        public int Language { get; set; }
        public string AddTime { get; set; }
        public int RenderTime { get; set; }
        public string ClassName { get; set; }
        public int HomeOpenStatus { get; set; }
        /// <summary>
        /// FailImgs and VrImgs leave their element type open as object, unlike the typed VrOrgImgs
        /// list.
        /// </summary>
        public List<object> FailImgs { get; set; }
        public List<object> VrImgs { get; set; }
        public List<VROrgImgs> VrOrgImgs { get; set; }
        public string ShareUrl { get; set; }
        public string BurnShareUrl { get; set; }
        public string ViewUrl { get; set; }
        public string EditUrl { get; set; }
    }
}
