/*
 * Actions on a shown image list: refresh with an optional keyword or search image, focus search,
 * delete selected items, copy an id, and edit the bottom directory.
 */
namespace LocalManagement.Interfaces
{
    public interface IImageListContent
    {
        void RefreshImageList(bool isResetFilterValue = false, string keyword = null, string searchImage = null);

        void FocusSearchTextBox();

        void DeleteSelectedItems();

        void CopyId();

        #region 底部目录
        void MoveUpClassify();
        void MoveDownClassify();
        void AddLevelClassify();
        void DeleteClassify();
        void ModifyClassifyName();
        #endregion
    }
}
