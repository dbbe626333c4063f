/*
 * Holds the filter properties of the online resource screen. Each selection setter stores its
 * value with Set, turns the selection into fields of ImagePanelVm.SearchInfo (file-kind flags,
 * cost ids, style ids, light-style ids) and then runs CheckCmd. The list, default and visibility
 * properties only store and notify. The style setters fetch style lists through Inst and wait for
 * them synchronously, so the setter does not return until that lookup finishes.
 */
using System.Collections.Generic;
using Caliburn.Micro;
using PelneZa;
using PelneZa.ViewModels;
using PelneZa.Models;
using System.Linq;
using System;
using System.Windows;
using OnlineManagement.ViewModels;
using System.Windows.Controls;



namespace OnlineManagement
{
    public partial class OnlineResViewModel : Screen, IApp, IHandle<Result<object>>
    {
        /// <summary>
        /// Picks one of three file-kind states. Empty clears both flags. A value equal to
        /// LookupString(1050) selects image files. Any other value selects model files and also
        /// resets the class selector and ClassIds.
        /// </summary>
        public string StrFileInfo
        {
            get { return fileInfoText; }
            set
            {
                this.Set(ref fileInfoText, value);
                // Compares the value just stored by Set, so the branch follows the new selection.
                if (StrFileInfo == "")
                {
                    LogHelper.Debug((string)LookupString(982));
                    ImagePanelVm.SearchInfo.IsImageFile = false;
                    ImagePanelVm.SearchInfo.IsModelFile = false;
                }
                else if (StrFileInfo == (string)LookupString(1050))
                {
                    LogHelper.Debug((string)LookupString(1060));
                    // Both non-empty branches clear DefaultCost; the empty branch leaves it as it
                    // was.
                    DefaultCost = "";
                    ImagePanelVm.SearchInfo.IsImageFile = true;
                    ImagePanelVm.SearchInfo.IsModelFile = false;
                    // For lighting data the color selector is reset and paging restarts at the
                    // first page, so results for the new file kind are not shown from a stale
                    // page.
                    if (dataTypeTag == DataType.Lighting)
                    {
                        SetColorText(ColorVM, "OnStyle");
                        ImagePanelVm.SearchInfo.PageIndex = 0;
                    }
                }
                else
                {
                    LogHelper.Debug((string)LookupString(1136));
                    DefaultCost = "";
                    ImagePanelVm.SearchInfo.IsImageFile = false;
                    ImagePanelVm.SearchInfo.IsModelFile = true;
                    SetClassText(McVm, "OnlineLight");
                    ImagePanelVm.SearchInfo.ClassIds = "";
                    if (dataTypeTag == DataType.Lighting)
                    {
                        SetColorText(ColorVM, "OnStyle");
                        ImagePanelVm.SearchInfo.PageIndex = 0;
                    }
                }
                // Runs after every assignment, including the empty one.
                CheckCmd.Execute(null);
            }

        }

        public string DefaultFileInfo
        {
            get { return fallbackFileInfo; }
            set
            {
                this.Set(ref fallbackFileInfo, value);
            }
        }

        public Visibility VisRender
        {
            get { return renderVisibility; }
            set
            {
                this.Set(ref renderVisibility, value);
            }
        }

        public List<string> CostLst
        {
            get { return costItems; }
            set { this.Set(ref costItems, value); }
        }

        public Visibility VisCost
        {
            get { return costVisibility; }
            set
            {
                this.Set(ref costVisibility, value);
            }
        }

        public string StrCostInfo
        {
            get { return costInfoText; }
            set
            {
                this.Set(ref costInfoText, value);
                // An empty selection clears CostIds and leaves early, so DefaultFileInfo is not
                // touched on this path.
                if (StrCostInfo == "")
                {
                    ImagePanelVm.SearchInfo.CostIds = "";
                    CheckCmd.Execute(null);
                    return;
                }
                // Each match appends its own fragment, so CostIds is the fragments joined in check
                // order. The last check uses StartsWith rather than Contains.
                string costIds = "";
                if (StrCostInfo.Contains((string)LookupString(1330)))
                {
                    costIds = (string)LookupString(1338);
                }
                if (StrCostInfo.Contains((string)LookupString(1346)))
                {
                    costIds += (string)LookupString(1354);
                }
                if (StrCostInfo.Contains((string)LookupString(1362)))
                {
                    costIds += (string)LookupString(1372);
                }
                if (StrCostInfo.StartsWith((string)LookupString(1380)))
                {
                    costIds += (string)LookupString(1388);
                }

                // DefaultFileInfo is cleared only when at least one fragment matched. When nothing
                // matched, CostIds becomes empty and DefaultFileInfo is kept.
                if (costIds != "")
                {
                    DefaultFileInfo = "";
                }
                ImagePanelVm.SearchInfo.CostIds = costIds;
                // Commas are replaced only in the logged text; SearchInfo keeps the
                // comma-separated form.
                LogHelper.Debug("Tab UpdateCost " + ImagePanelVm.SearchInfo.CostIds.Replace(",", (string)LookupString(950)));
                CheckCmd.Execute(null);
            }
        }

        public string DefaultCost
        {
            get { return fallbackCost; }
            set
            {
                this.Set(ref fallbackCost, value);
            }
        }

        public List<string> StyleLst
        {
            get { return styleItems; }
            set { this.Set(ref styleItems, value); }
        }

        public string StrStyleInfo
        {
            get { return styleInfoText; }
            set
            {
                this.Set(ref styleInfoText, value);
                // Both LookupString(1540) and the empty string clear the style filter.
                if (StrStyleInfo == (string)LookupString(1540) || StrStyleInfo == "")
                {
                    ImagePanelVm.SearchInfo.StyleIds = "";
                }
                else
                {
                    // Splits on ';' and keeps empty entries; names are matched exactly against
                    // StyleName. For example, "A;B" against styles A (id 3), B (id 7) and C (id 9)
                    // gives "3,7". Ids follow the order of the fetched list, and names with no
                    // match are dropped.
                    string[] styleNames = StrStyleInfo.Split(';', StringSplitOptions.None);
                    // Model data reads model styles and every other data type reads the general
                    // styles. GetResult blocks the calling thread until the task finishes and
                    // rethrows its exception.
                    List<ModelStyleResult> styles = dataTypeTag == DataType.Model
                        ? Inst.GetModelStyles().GetAwaiter().GetResult()
                        : Inst.GetStyles().GetAwaiter().GetResult();
                    var indexArr = styles.Where(style => styleNames.Contains(style.StyleName)).Select(style => style.Id).ToArray();
                    var ids = string.Join(",", indexArr);
                    ImagePanelVm.SearchInfo.StyleIds = ids;
                }
                LogHelper.Debug((string)LookupString(1548) + ImagePanelVm.SearchInfo.StyleIds.Replace(",", (string)LookupString(950)));
                CheckCmd.Execute(null);
            }
        }

        public string DefaultStyleInfo
        {
            get { return fallbackStyleInfo; }
            set
            {
                this.Set(ref fallbackStyleInfo, value);
            }
        }

        public Visibility VisStyle
        {
            get { return styleVisibility; }
            set
            {
                this.Set(ref styleVisibility, value);
            }
        }

        public List<string> ListhStyle1Lst
        {
            get { return listStyle1Value; }
            set { this.Set(ref listStyle1Value, value); }
        }

        public string StrLightStyleInfo
        {
            get { return strLightStyleValue; }
            set
            {
                this.Set(ref strLightStyleValue, value);
                if (StrLightStyleInfo == "")
                {
                    ImagePanelVm.SearchInfo.LightStyleIds = "";
                }
                else
                {
                    // Works like the style setter, but matches against the Styles of the light
                    // info and writes LightStyleIds.
                    string[] lightWeightInfo = StrLightStyleInfo.Split(';', StringSplitOptions.None);
                    LightInfoResult lightInfo = Inst.GetLightInfo().GetAwaiter().GetResult();
                    var indexArr = lightInfo.Styles.Where(style => lightWeightInfo.Contains(style.StyleName)).Select(style => style.Id).ToArray();
                    var ids = string.Join(",", indexArr);
                    ImagePanelVm.SearchInfo.LightStyleIds = ids;
                }
                LogHelper.Debug((string)LookupString(1744) + ImagePanelVm.SearchInfo.LightStyleIds.Replace(",", (string)LookupString(950)));
                // Like the other filters, a changed light style triggers a new check.
                CheckCmd.Execute(null);
            }
        }
    }
}
