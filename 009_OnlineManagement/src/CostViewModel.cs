/*
 * Shows a popup of cost options for one resource type and turns the checked options into a cost
 * filter for a search on the parent view model. ShowPopup opens the popup and fills Costs the
 * first time it runs. SelectCost then reads every checked option: it joins their names into
 * CostInfoStr for display and their IDs into a code string for the search. It writes that string
 * into the parent's image panel search condition, hides the model search image panes and awaits a
 * fresh search. UiClearSelect does the same with an empty filter, while ClearSelect resets only
 * this popup's own state.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;
using PelneZa;
using PelneZa.Models;
using System.Collections.ObjectModel;
using PelneZa.ViewModels;

namespace OnlineManagement
{
    public class CostViewModel:Screen
    {
        /// <summary>
        /// Chooses which option list ShowPopup builds. It is set once, in the constructor.
        /// </summary>
        private DataType _dataType;

        /// <summary>
        /// The parent view model. SelectCost and UiClearSelect write its ImagePanelVm search
        /// condition and ModelSearchVM flags and start its search.
        /// </summary>
        NewOnlineResViewModel rootVM;
        private string _costInfoStr;
        private ObservableCollection<ModelStyleResult> _costs;
        private bool _isOpen;
        public CostViewModel(DataType dataType, NewOnlineResViewModel newOnlineResVM)
        {
            _dataType = dataType;
            rootVM = newOnlineResVM;
            _costInfoStr = "";
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
        }

        /// <summary>
        /// The popup opens on every call, but the list is built only on the first call. Later calls
        /// return early, so checked boxes stay checked between openings.
        /// </summary>
        public async void ShowPopup()
        {
            IsOpen = true;

            if (Costs != null)
            {
                return;
            }

            // The tabs' types, in GetResVM's tab order: Model and SU get four options; Material,
            // Texture, Light and LightCase get only the codes 3 and 0. Any other type leaves Costs
            // null, and SelectCost and the clear methods then run against a null list.
            if (_dataType == DataType.Model || _dataType == DataType.SU)
            {
                Costs = new ObservableCollection<ModelStyleResult>{
                        new ModelStyleResult{ ID=1, Name="费用选项1" , IsCheck=false},
                        new ModelStyleResult{ ID=2, Name="费用选项2" , IsCheck=false},
                        new ModelStyleResult{ ID=3, Name="由外部提供" , IsCheck=false},
                        new ModelStyleResult{ ID=0, Name="上门提供" , IsCheck=false}
                        
                    };
            }
            else if (_dataType == DataType.Material)
            {
                Costs = new ObservableCollection<ModelStyleResult>{
                        new ModelStyleResult{ ID=3, Name="由外部提供" , IsCheck=false},
                        new ModelStyleResult{ ID=0, Name="上门提供" , IsCheck=false}

                    };
            }
            else if (_dataType == DataType.Texture)
            {
                Costs = new ObservableCollection<ModelStyleResult>{
                        new ModelStyleResult{ ID=3, Name="由外部提供" , IsCheck=false},
                        new ModelStyleResult{ ID=0, Name="上门提供" , IsCheck=false}
                        
                    };
            }
            else if (_dataType == DataType.Light)
            {
                Costs = new ObservableCollection<ModelStyleResult>{
                        new ModelStyleResult{ ID=3, Name="由外部提供" , IsCheck=false},
                        new ModelStyleResult{ ID=0, Name="上门提供" , IsCheck=false}
                        
                    };
            }
            else if (_dataType == DataType.LightCase)
            {
                Costs = new ObservableCollection<ModelStyleResult>{
                        new ModelStyleResult{ ID=3, Name="由外部提供" , IsCheck=false},
                        new ModelStyleResult{ ID=0, Name="上门提供" , IsCheck=false}
                        
                    };
            }
        }

        public async void SelectCost(ModelStyleResult cost)
        {
            // The codes are joined in list order. For a Model tab with options 3 and 0 checked,
            // CostInfoStr holds both names and cost_num is "3,0". With nothing checked, both end
            // up empty.
            var cost_num = "";
            if (Costs.Any(o => o.IsCheck == true))
            {
                CostInfoStr = string.Join(",", Costs.Where(o => o.IsCheck == true).Select(o => o.Name));
                cost_num = string.Join(",", Costs.Where(o => o.IsCheck == true).Select(o => o.ID));
            }
            else
            {
                CostInfoStr = "";
            }

            // A single checked option gets a trailing comma, so a lone 3 becomes "3,". Two or more
            // codes are left as joined.
            if (Costs.Count(o => o.IsCheck == true) == 1)
            {
                cost_num = cost_num + ",";
            }
            // The filter is set before the image panes are hidden and the reload is awaited, so
            // SearchAsync reads the new codes.
            rootVM.ImagePanelVm.SearchCondition.Cost = cost_num;
            rootVM.ModelSearchVM.ShowImage = false;
            rootVM.ModelSearchVM.VisImageSearch = false;
            await rootVM.ImagePanelVm.SearchAsync(null);
        }

        /// <summary>
        /// Clears the checks and the text only. The search condition keeps its old Cost value and
        /// no search runs.
        /// </summary>
        public void ClearSelect()
        {
            CoreUtil.ForEachEx(Costs, (o) => o.IsCheck = false);
            CostInfoStr = "";
        }

        /// <summary>
        /// Undoes a selection end to end. It clears the checks and text, empties the Cost filter,
        /// hides the same panes and reloads, in the same order as SelectCost.
        /// </summary>
        public async void UiClearSelect()
        {
            CoreUtil.ForEachEx(Costs, (o) => o.IsCheck = false);
            this.CostInfoStr = "";
            rootVM.ImagePanelVm.SearchCondition.Cost = "";
            rootVM.ModelSearchVM.ShowImage = false;
            rootVM.ModelSearchVM.VisImageSearch = false;
            await rootVM.ImagePanelVm.SearchAsync(null);
        }

        public string CostInfoStr
        {
            get
            {
                return _costInfoStr;
            }
            set
            {
                // Equal text returns early, so bound views get no change notice when the value is
                // reassigned unchanged.
                if (_costInfoStr == value)
                {
                    return;
                }

                _costInfoStr = value;
                NotifyOfPropertyChange(() => CostInfoStr);
            }
        }
        public ObservableCollection<ModelStyleResult> Costs
        {
            get { return _costs; }
            set
            {
                // The list is compared by reference. Editing items inside the same list raises no
                // notice here.
                if (_costs == value)
                {
                    return;
                }
                _costs = value;
                NotifyOfPropertyChange(() => Costs);
            }
        }
        public bool IsOpen
        {
            get { return _isOpen; }
            set
            {
                // An unchanged IsOpen raises no notice, so repeated ShowPopup calls on an open
                // popup do not re-signal the view.
                if (_isOpen == value)
                {
                    return;
                }
                _isOpen = value;
                NotifyOfPropertyChange(() => IsOpen);
            }
        }
    }
}
