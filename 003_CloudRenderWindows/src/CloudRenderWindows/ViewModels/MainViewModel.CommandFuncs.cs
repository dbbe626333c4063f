/*
 * Handles the main window's commands for two render task lists, Render1VM and Render3xVM, chosen
 * by SelectIndex (0 for the first list, any other value for the second). The search handlers set
 * filters and a keyword, then reset paging, clear the loaded tasks and call SearchData. The member
 * setter does the same for the second list when the selected company member changes. The dialog
 * handlers build arguments and pass them to GlobalInfo.Service.Invoke on "Dispatcher".
 */
using CloudRenderWindows.Enum;
using Caliburn.Micro;
using CloudRenderWindows.Model;
using CloudRenderWindows.Views;
using RalriLia.Shared.Model;
using PelneZa;
using PelneZa.ViewModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace CloudRenderWindows.ViewModels
{
    public partial class MainViewModel : Screen, IApp
    {
        /// <summary>
        /// Backing field for CurrentCompanyMember3x, whose setter also drives Render3xVM's user id
        /// filter.
        /// </summary>
        private Member currentCompanyMember3x;
        private int memberPickStage3x = 1;

        public Member CurrentCompanyMember3x
        {
            get { return currentCompanyMember3x; }
            set
            {
                Set(ref currentCompanyMember3x, value);
                if (CurrentCompanyMember3x != null)
                {
                    Render3xVM.searchUserId = CurrentCompanyMember3x.user_id;
                    // While memberPickStage3x is 1 the member change only records the user id and skips
                    // the reload; after the first non-null member it is set to 2, so later changes
                    // reset to page 1, clear and search again.
                    if (memberPickStage3x != 1)
                    {
                        Render3xVM.pageIndex = 1;
                        Render3xVM.ClearTask();
                        Render3xVM.SearchData();
                    }
                    memberPickStage3x = 2;
                }
                else
                {
                    // A null member resets the user filter to 0 but does not reload the list.
                    Render3xVM.searchUserId = 0;
                }
            }
        }
        public void RenderTicket()
        {

            GlobalInfo.Service.Invoke("Dispatcher", "ShowSeatChange", null, new Dictionary<string, object> { { "type", MgShowType.渲染 }, { "price", 0 } });
        }

        private void SelectIndexFunc(object b)
        {
            // b must be a boxed int; any other type, such as a string parameter, makes the
            // unboxing cast throw.
            SelectIndex = (int)b;
        }

        private void SelectTabFunc(object b)
        {
            SelectIndex = (int)b;
        }

        private async void ShowAdFunc(object b)
        {
            await GetRenderAd();
            // AdInfo is read only after GetRenderAd has finished; when it is null no ad is shown.
            var result = AdInfo;
            if (result != null)
            {
                GlobalHelpers.ShowTicketAd(result.place_id);
            }
        }

        private void RenderSettingFunc(object b)
        {
            string billTicket = "";
            int price = 0;
            if (SelectIndex == 0)
            {
                // Only tasks with no setting or a blank billticket are collected. If tasks 11, 12
                // and 13 qualify, billTicket becomes "11,12,13" and price stays 0. With exactly
                // one match, price takes its OverTime. With none, both stay empty and 0.
                var r1VMTasks = Render1VM.TaskInfos.Where((p) => p.TaskInfo.setting == null || string.IsNullOrWhiteSpace(p.TaskInfo.setting.billticket)).ToList();
                if (r1VMTasks.Count == 1)
                {
                    price = r1VMTasks.FirstOrDefault().TaskInfo.OverTime;
                }
                billTicket = string.Join(",", r1VMTasks.Select(p => p.TaskInfo.submit_id));
            }
            else
            {
                var r3xVMTasks = Render3xVM.TaskInfos.Where((p) => p.TaskInfo.setting == null || string.IsNullOrWhiteSpace(p.TaskInfo.setting.billticket)).ToList();
                if (r3xVMTasks.Count == 1)
                {
                    var end_time = r3xVMTasks.FirstOrDefault().TaskInfo.OverTime;
                    // On this list OverTime is nullable, so a null value gives a price of 0.
                    price = end_time ?? 0;
                }
                billTicket = string.Join(",", r3xVMTasks.Select(p => p.TaskInfo.submit_id));
            }
            // SelectIndex is passed along so the dialog knows which list the tickets belong to.
            GlobalInfo.Service.Invoke("Dispatcher", "ShowSet", new RenderSettingViewModel(billTicket, SelectIndex, price), new Dictionary<string, object> { { "width", 245 }, { "height", 450 } });
        }

        public void SearchFunc(object b)
        {
            // A status filter applies only when its flag is already set, and it clears the other
            // flag. Any other parameter clears the filter.
            if (Convert.ToString(b) == "渲染完成" && IsRenderFinish)
            {
                IsRendering = false;
                Render1VM.filterStr = "渲染完成";
            }
            else if (Convert.ToString(b) == "渲染中" && IsRendering)
            {
                IsRenderFinish = false;
                Render1VM.filterStr = "渲染中";
            }
            else
            {
                Render1VM.filterStr = "";
            }
            // Null search text is sent as an empty keyword.
            Render1VM.keyword = Search1Txt!=null? Search1Txt:"";
            // The list is cleared and paging reset before SearchData, so the new query starts on
            // an empty list at page 1.
            Render1VM.ClearTask();
            Render1VM.pageIndex = 1;
            Render1VM.SearchData();
        }

        public void Search3xFunc(object b)
        {
            if (Convert.ToString(b) == "渲染完成" && IsRenderFinish3x)
            {
                IsRendering3x = false;
                Render3xVM.feeStatus = "3";
            }
            else if (Convert.ToString(b) == "渲染中" && IsRendering3x)
            {
                IsRenderFinish3x = false;
                Render3xVM.feeStatus = "0";
            }
            else
            {
                // Only this fallback branch clears filterStr for the second list; the two status
                // branches change only feeStatus.
                Render3xVM.filterStr = "";
                Render3xVM.feeStatus = "";
            }
            Render3xVM.keyword = Search1Txt3x != null ? Search1Txt3x : "";
            Render3xVM.ClearTask();
            Render3xVM.pageIndex = 1;
            Render3xVM.SearchData();
        }
    }
}
