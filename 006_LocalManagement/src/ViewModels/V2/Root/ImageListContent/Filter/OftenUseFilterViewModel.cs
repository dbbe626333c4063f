/*
 * Filter for often-used items whose only part beyond the base is a sort view model, created after
 * base loading with true as its second argument and hooked to ChangeText.
 */
using LocalManagement.ViewModels.V2.Root.ImageListContent.Filter.Part;

namespace LocalManagement.ViewModels.V2.Root.ImageListContent.Filter
{
    public class OftenUseFilterViewModel : FilterBaseViewModel
    {
        public OftenUseFilterViewModel(PelneZa.DataType dataType) : base(dataType)
        {
        }

        #region 公共方法

        public override void LoadData()
        {
            base.LoadData();
            SortViewModel = new SortViewModel(DataType, true);
            SortViewModel.ExecuteSelect += ChangeText;
        }

        #endregion
    }
}
