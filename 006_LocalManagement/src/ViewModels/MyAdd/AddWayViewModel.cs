/*
 * Builds the tabbed add screens for one DataType the first time its view loads: a single-add and a
 * batch-add screen, a Max screen for four DataType values only, and a 3DL screen for every
 * DataType. One of the first two is activated, depending on the global fast-batch settings.
 */
using Caliburn.Micro;
using PelneZa;
using LocalManagement.ViewModels.MyAdd._3DL;
using LocalManagement.ViewModels.MyAdd.Batch;
using LocalManagement.ViewModels.MyAdd.Max;
using LocalManagement.ViewModels.MyAdd.Single;
using System.Linq;

namespace LocalManagement.ViewModels.MyAdd
{
    public class AddWayViewModel : Conductor<IScreen>.Collection.OneActive
    {
        private readonly DataType mDataType;
        private string _displayName;
        public AddWayViewModel(DataType dataType) : base()
        {
            mDataType = dataType;
            // The tab title is the enum's description text.
            DisplayName = EnumHelper.GetDescription(dataType);
        }

        public DataType DataType
        {
            get { return mDataType; }
        }

        public sealed override string DisplayName
        {
            get { return _displayName; }
            set
            {
                _displayName = value;
            }
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);

            // Guard against a repeated view load, which would otherwise add a second copy of every
            // tab.
            if (this.Items.Any()) return;

            // Batch opens active only when fast batch add is on and at least one fast path is
            // cached; otherwise single-add opens active.
            if (GlobalCache.IsFastBatchAdd == true && GlobalCache.FastPathList.Any())
            {
                Items.Add(new SingleAddViewModel(DataType));
                ActivateItemAsync(new BatchAddViewModel(DataType));
            }
            else
            {
                ActivateItemAsync(new SingleAddViewModel(DataType));
                Items.Add(new BatchAddViewModel(DataType));
            }

            if (DataType == (DataType)1 || DataType == (DataType)20 || DataType == (DataType)2 || DataType == (DataType)7)
            {
                Items.Add(new MaxAddViewModel(DataType));
            }
            Items.Add(new ThreeDLAddViewModel(DataType));
        }
    }
}
