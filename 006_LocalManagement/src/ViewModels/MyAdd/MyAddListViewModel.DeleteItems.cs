/*
 * Deletes a batch of items after a permission check and a confirmation prompt. The prompt gains an
 * extra warning for each kind of attached data found on any item. Each item whose delete succeeds
 * is then removed from Items.
 */
using PelneZa;
using PelneZa.Enums;
using LocalManagement.Models;
using LocalManagement.MyControls;
using LocalManagement.Utils;
using System.Linq;
using System.Threading.Tasks;

namespace LocalManagement.ViewModels.MyAdd
{
    public partial class MyAddListViewModel : ScreenEx
    {
        private async void DeleteItems(ThingInfo[] items)
        {
            if (!(PermissionUtil.IsCanOperate(DataType, OperateType.Delete, true))) return;
            string message = items.Length == 1 ? ResourceStrings.ResourceLookup.GetResource(43944) : ResourceStrings.ResourceLookup.GetResource(43920);
            if (items.Any(e => e.ImgurlOrder != null || e.SoundUrl != null))
                message += ResourceStrings.ResourceLookup.GetResource(43966);
            if (items.Any(e => e.Biaozi != null))
                message += ResourceStrings.ResourceLookup.GetResource(44016);
            if (items.Any(e => e.ResApiInfo != null))
                message += ResourceStrings.ResourceLookup.GetResource(44056);

            if (await new YesOrNo(message).DialogShowAsync(this))
            {
                for (int i = 0; i < items.Length; i++)
                {
                    ThingInfo editInfo = items[i];
                    // ExecuteTask yields a task wrapping the delete's own task, so both awaits are
                    // needed to reach the bool; an item whose delete returns false stays in the
                    // list.
                    if (await await NasUtil.ExecuteTask<Task<bool>>(() => editInfo.Delete(true, true, true, null)))
                    {
                        if (Items.Contains(editInfo))
                            Items.Remove(editInfo);
                    }
                }
            }
        }
    }
}
