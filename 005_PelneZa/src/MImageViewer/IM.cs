// MImageViewer: the company's image-viewer library, missing from the tree. Only the members
// ShowMaxImageView calls: the runtime data (comic and page name) kept per shown image id.
using System.Collections.Generic;
using MImageViewer.ImageList.Controls.MImageBox.Classes;

namespace MImageViewer.ImageList.Controls.MImageBox
{
    public class IM
    {
        private static readonly IM instance = new IM();
        private readonly Dictionary<int, RuntimeData> datas = new Dictionary<int, RuntimeData>();

        public static IM GetInstance()
        {
            return instance;
        }

        /// <summary>
        /// The runtime data of the image with this id; created empty on first look-up.
        /// </summary>
        public RuntimeData FindRuntimeData(int id)
        {
            lock (datas)
            {
                if (!datas.TryGetValue(id, out var data))
                {
                    data = new RuntimeData { Id = id };
                    datas[id] = data;
                }
                return data;
            }
        }
    }
}
