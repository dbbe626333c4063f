/*
 * Shows a dictionary as a list of selectable CommonModel items in a dialog and closes it when the
 * user confirms. The constructor builds Items and points each item's SelectAction at
 * SelectedAction, which keeps a single selection when isMultiple is false. Determine closes at
 * once unless IsLightCase is set; in that case ValidationUserInput must pass first, and a failure
 * is reported through ToolTip. GetSelectedItems filters the current selection from Items.
 */
using PelneZa;
using LocalManagement.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace LocalManagement.ViewModels.MyAdd.Windows
{
    public class SelectItemViewModel : PelneZa.ScreenEx
    {
        private readonly bool isMultiple;
        private bool isLightCase = false;
        private ObservableCollection<CommonModel> items;
        private string _toolTip;

        public SelectItemViewModel(Dictionary<string, string> dic, string title,string toolTip = null,bool isMultiple = false)
        {
            this.LogOnclosed();
            this.SetHeader(title);
            this.ToolTip = toolTip;
            this.Items = new ObservableCollection<CommonModel>();

            foreach (var i in dic)
            {
                // Each dictionary entry becomes one item whose SelectAction calls back into this
                // view model, so the selection rules live here rather than in the model.
                CommonModel liuYunCommonModel = new CommonModel(0,
                    i.Value,
                    false,
                    false, 
                    i.Key,
                    null)
                {
                    SelectAction = SelectedAction,
                };
                this.Items.Add(liuYunCommonModel);
            }

            // Assigning this after the items are built is fine, because SelectedAction reads the
            // field only when it runs.
            this.isMultiple = isMultiple;
        }

        public bool IsLightCase { get => isLightCase; set => isLightCase = value; }
        public string ToolTip { get => _toolTip; set => this.Set(ref _toolTip, value); }
        public ObservableCollection<CommonModel> Items { get => items; set => this.Set(ref items, value); }

        /// <summary>
        /// 在标题提示中显示错误
        /// </summary>
        public void SetHeaderToolTipError(string message, bool isError)
        {
            // Passing isError as false sets ToolTip to null, which clears any earlier message.
            ToolTip = isError ? message : null;
        }

        public void SelectedAction(CommonModel current)
        {
            // In multiple mode nothing is done here, so each item keeps whatever selection state
            // it already has.
            if (!this.isMultiple)
            {
                // Every item is cleared before the current one is set, so exactly one item stays
                // selected, even when the user clicks the already selected item.
                items.ForEachEx(t =>
                {
                    t.SetSelected(false);
                });

                current.SetSelected(true);
            }
        }

        public List<CommonModel> GetSelectedItems()
        {
            return this.Items.Where(t => t.IsSelected).ToList();
        }

        /// <summary>
        /// 用于检查用户输入是否有效，并将验证结果显示在界面上。
        /// </summary>
        private bool ValidationUserInput()
        {
            List<string> duplicityCheck = new List<string>();

            List<string> animeIdIsAll = new List<string>();

            List<string> catIdIsAll = new List<string>();

            List<string> errorData = new List<string>();

            //错误和重复数据统计
            foreach (var item in this.Items.Where(t => t.IsSelected))
            {
                // If Data is not a string, url is null and the item counts as mismatched.
                var url = item.Data as string;
                var args = url?.Split('?');

                //不匹配的数据统计
                var errorIds = args?.Length is null or 1 ? errorData : System.Web.HttpUtility.ParseQueryString(args[1])["type"] switch
                {
                    "0" => duplicityCheck,
                    "1" => catIdIsAll,
                    "2" => animeIdIsAll,
                    _ => errorData,
                };

                errorIds.Add(url);
            }


            // The checks run in this order and stop at the first failure, so only one message is
            // shown. Two or more selected entries of the same type also fail.
            if (duplicityCheck.Count > 1)
            {
                this.SetHeaderToolTipError("选中的目录ID具有重复", true);
                return false;
            }

            if (animeIdIsAll.Count > 1)
            {
                this.SetHeaderToolTipError("选中的番剧ID具有重复", true);
                return false;
            }

            if (catIdIsAll.Count > 1)
            {
                this.SetHeaderToolTipError("选中的专栏ID具有重复", true);
                return false;
            }

            if (errorData.Any())
            {
                this.SetHeaderToolTipError("选中的类型不匹配", true);
                return false;
            }

            return true;
        }

        public override void Determine()
        {
            // Validation runs only in light-case mode. Otherwise the dialog closes with no checks.
            if (this.IsLightCase)
            {
                if (ValidationUserInput())
                {
                    this.RequestClose();
                }
            }
            else
            {
                this.RequestClose();
            }
        }
    }
}
