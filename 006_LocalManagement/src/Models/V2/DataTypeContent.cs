/*
 * Holds, for one data type, the view models behind its classify, image list and dynamic list
 * panels, keeping one set for ordinary types and a separate Ins-prefixed set for Inspiration. The
 * constructor sets only the type and its display name, so callers must assign the matching view
 * models before calling the getters or Refresh. Each getter picks the set by checking whether
 * DataType is Inspiration. Refresh reloads the classify list first and passes the total count it
 * returns to the image list title. It then reloads the image list itself.
 */
using PelneZa;
using PelneZa.Models;
using LocalManagement.Interfaces;
using LocalManagement.Utils;
using LocalManagement.ViewModels.V2.Inspiration;
using LocalManagement.ViewModels.V2.Root;
using System.Threading.Tasks;

namespace LocalManagement.Models.V2
{
    public class DataTypeContent
    {
        /// <summary>
        /// Decides which of the two view model sets every getter and Refresh use: Inspiration uses
        /// the Ins properties, and any other value uses the plain ones.
        /// </summary>
        DataType dataType;
        /// <summary>
        /// 数据类型
        /// </summary>
        public DataType DataType
        {
            get
            {
                return dataType;
            }

            set
            {
                dataType = value;
            }
        }
        string name;

        /// <summary>
        /// 数据类型名称
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }

            set
            {
                name = value;
            }
        }

        SearchResInfo firstPageSearchInfo;
        /// <summary>
        /// 分类 第 1 页 信息
        /// </summary>
        public SearchResInfo FirstPageSearchInfo
        {
            get
            {
                return firstPageSearchInfo;
            }

            set
            {
                firstPageSearchInfo = value;
            }
        }

        /// <summary>
        /// The three plain view models serve every non-Inspiration type and the three Ins view
        /// models serve only Inspiration. This class never creates them, so they stay null until
        /// assigned.
        /// </summary>
        ClassifyContentViewModel classifyContent;
        /// <summary>
        /// 分类列表 内容
        /// </summary>
        public ClassifyContentViewModel ClassifyContent
        {
            get
            {
                return classifyContent;
            }

            set
            {
                classifyContent = value;
            }
        }

        ImageListContentViewModel imageListContent;
        /// <summary>
        /// 图片列表 内容
        /// </summary>
        public ImageListContentViewModel ImageListContent
        {
            get
            {
                return imageListContent;
            }

            set
            {
                imageListContent = value;
            }
        }

        DynamicContentViewModel dynamicContent;
        /// <summary>
        /// 动态列表 内容
        /// </summary>
        public DynamicContentViewModel DynamicContent
        {
            get
            {
                return dynamicContent;
            }

            set
            {
                dynamicContent = value;
            }
        }

        InsClassifyContentViewModel insClassifyContent;
        /// <summary>
        /// 灵感集分类 内容
        /// </summary>
        public InsClassifyContentViewModel InsClassifyContent
        {
            get
            {
                return insClassifyContent;
            }

            set
            {
                insClassifyContent = value;
            }
        }

        InsImageListContentViewModel insImageListContent;
        /// <summary>
        /// 灵感集图片列表 内容
        /// </summary>
        public InsImageListContentViewModel InsImageListContent
        {
            get
            {
                return insImageListContent;
            }

            set
            {
                insImageListContent = value;
            }
        }

        InsDynamicContentViewModel insDynamicContent;
        /// <summary>
        /// 灵感集动态列表 内容
        /// </summary>
        public InsDynamicContentViewModel InsDynamicContent
        {
            get
            {
                return insDynamicContent;
            }

            set
            {
                insDynamicContent = value;
            }
        }

        /// <summary>
        /// Name comes from the enum's description through the GetEnumDescription extension, so it
        /// follows the enum's attribute text rather than the member name.
        /// </summary>
        public DataTypeContent(DataType dataType)
        {
            DataType = dataType;
            Name = dataType.GetEnumDescription();
        }

        /// <summary>
        /// 获取 分类列表 内容
        /// </summary>
        /// <returns>对应的控件视图 或 视图模型</returns>
        public object GetClassifyContent()
        {
            // Returns object because the two classify view models are different types, and callers
            // must cast to whichever one matches DataType.
            if (DataType == DataType.Inspiration)
                return InsClassifyContent;
            return ClassifyContent;
        }
        /// <summary>
        /// 获取 图片列表 内容
        /// </summary>
        public IImageListContent GetImageListContent()
        {
            // Both image list view models are returned as IImageListContent, so each must
            // implement that interface for this method to compile.
            if (DataType == DataType.Inspiration)
                return InsImageListContent;
            return ImageListContent;
        }
        /// <summary>
        /// 获取 动态列表 内容
        /// </summary>
        public object GetDynamicContent()
        {
            if (DataType == DataType.Inspiration)
                return InsDynamicContent;
            return DynamicContent;
        }

        /// <summary>
        /// 刷新数据
        /// </summary>
        /// <param name="isRefreshClassify">是否刷新分类</param>
        /// <param name="isRefreshImageList">是否刷新列表</param>
        public async Task Refresh(bool isRefreshClassify = true, bool isRefreshImageList = true)
        {
            // The branches run the same steps and differ only in which set of view models they
            // call.
            if (DataType != DataType.Inspiration)
            {
                if (isRefreshClassify)
                {
                    // The classify refresh is awaited before the title update because the title
                    // shows the total count that RefreshData returns. When isRefreshClassify is
                    // false, the title keeps its old count.
                    var totalCount = await ClassifyContent.RefreshData();
                    ImageListContent.RefreshTitle(totalCount, false);
                }
                // Runs whether or not the classify list was refreshed. With both flags false,
                // Refresh does nothing.
                if (isRefreshImageList)
                    ImageListContent.RefreshImageList();
            }
            else
            {
                if (isRefreshClassify)
                {
                    // Same order as the ordinary branch: the Inspiration classify count feeds the
                    // Inspiration image list title.
                    var totalCount = await InsClassifyContent.RefreshData();
                    InsImageListContent.RefreshTitle(totalCount, false);
                }
                if (isRefreshImageList)
                    InsImageListContent.RefreshImageList();
            }
        }
    }
}
