/*
 * A screen view model that, once LoadData runs, builds a common batch-add child for its data type
 * and, only for 文章 or 合集, a feature batch-add child too.
 */
using PelneZa;

namespace LocalManagement.ViewModels.MyAdd.Batch
{
    public class BatchAddViewModel : ScreenEx
    {
        private readonly DataType _dataType;
        private CommonBatchAddViewModel _commonBatchAddViewModel;
        private FeatureBatchAddViewModel _featureBatchAddViewModel;

        /// <summary>
        /// The data type is fixed here; neither child exists until LoadData runs, so both
        /// properties read null before then.
        /// </summary>
        public BatchAddViewModel(DataType dataType)
        {
            _dataType = dataType;

            DisplayName = "批量";
        }

        private DataType DataType => _dataType;

        public CommonBatchAddViewModel CommonBatchAddViewModel
        {
            get => _commonBatchAddViewModel;
            set => Set(ref _commonBatchAddViewModel,value, "CommonBatchAddViewModel");
        }

        public FeatureBatchAddViewModel FeatureBatchAddViewModel
        {
            get => _featureBatchAddViewModel;
            set => Set(ref _featureBatchAddViewModel, value, "FeatureBatchAddViewModel");
        }

        public override void LoadData()
        {
            base.LoadData();
            CommonBatchAddViewModel = new CommonBatchAddViewModel(DataType);
            // For other data types this property is left untouched, so it stays null on a first
            // load.
            if (DataType == DataType.文章 || DataType == DataType.合集)
            {
                FeatureBatchAddViewModel = new FeatureBatchAddViewModel(DataType);
            }
        }
    }
}
