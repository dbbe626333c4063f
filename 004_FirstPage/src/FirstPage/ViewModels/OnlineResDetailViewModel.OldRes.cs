/*
 * Keeps a back-navigation history of resources in OldResLst, with OldResDetailInfo as the current
 * entry. Opening or downloading first refreshes the detail, then moves the current entry to the
 * end of the list. Going back drops the current entry, makes the new last entry current, reloads
 * the data and writes the loaded id and name into that entry.
 */
using PelneZa;
using PelneZa.Models;
using PelneZa.ViewModels;
using System.Linq;

namespace FirstPage.ViewModels
{
    public partial class OnlineResDetailViewModel : Caliburn.Micro.Screen
    {
        private async void doOpenCollect(string s)
        {
            await RefDetail(s);
            // ResDto is compared with ==, so this matches by reference unless ResDto defines that
            // operator; removing and then re-adding moves the entry to the end instead of adding a
            // duplicate.
            var current = this.OldResLst.FirstOrDefault(b => b == this.GetCurrentRes());
            if (current != null)
            {
                this.OldResLst.Remove(current);
            }
            this.OldResLst.Add(this.GetCurrentRes());
        }

        private async void doDownMMTo(string s)
        {
            await RefDetail(s);
            var currentRess = new System.Collections.Generic.List<ResDto>();
            // The collect view model gets a one-item list holding a new object with only the
            // loaded id and name, not the history entry itself.
            currentRess.Add(new ResDto
            {
                LLID = this.OnlineResDetailInfo.LLID,
                ResName = this.OnlineResDetailInfo.ResName,
            });
            CollectVM.CurrentRess = currentRess;
            var current = System.Linq.Enumerable.FirstOrDefault(this.OldResLst, r => r == this.GetCurrentRes());
            if (current != null)
            {
                this.OldResLst.Remove(current);
            }
            this.OldResLst.Add(this.GetCurrentRes());
        }

        /// <summary>
        /// The resource the page was opened with or last moved to (the last one in OldResLst's history).
        /// </summary>
        private ResDto GetCurrentRes()
        {
            return OldResDetailInfo;
        }

        private void SelectOldRes(ResDto res)
        {
            OldResDetailInfo = res;
        }

        private async void doBackOldRes()
        {
            // Going back only happens when the current resource is recorded in the history.
            if (this.OldResLst.IndexOf(this.GetCurrentRes()) != -1)
            {
                TaskQueue.DefaultTaskQueue.Do("打开集锦错误", async () =>
                {
                    // Dropping the current entry makes Last() the previous resource. Nothing is done
                    // when no other entry remains.
                    if (!this.OldResLst.Any(r => r != this.GetCurrentRes()))
                    {
                        return;
                    }
                    this.OldResLst.Remove(this.GetCurrentRes());
                    this.SelectOldRes(this.OldResLst.Last());
                    await InitData();
                    if (OnlineResDetailInfo != null)
                    {
                        // The entry is changed in place, so the list already holds the refreshed
                        // id and name when the tab is refreshed.
                        this.GetCurrentRes().LLID = OnlineResDetailInfo.LLID;
                        this.GetCurrentRes().ResName = OnlineResDetailInfo.ResName;
                        OldResRefTab();
                    }
                });
            }
        }
    }
}
