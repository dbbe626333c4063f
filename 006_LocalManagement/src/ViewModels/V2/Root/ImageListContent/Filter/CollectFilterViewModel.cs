/*
 * Holds the extra filters for an online image list: cost, material colour, and the three light
 * filters. The style and renderer filters come from the base class. Each filter has its own sub
 * view model plus a check flag, a display text, an "is filtering" flag and a reset method.
 * LoadData creates only the sub view models that fit the DataType and wires their ExecuteSelect to
 * ChangeText, which sends the chosen text to the matching property. SetFilterParams and ResetValue
 * pass through to whichever sub view models exist, so until LoadData runs these filters add
 * nothing.
 */
using PelneZa;
using LocalManagement.Models;
using LocalManagement.Models.Api;
using LocalManagement.ViewModels.V2.Root.ImageListContent.Filter.Part;
using LocalManagement.ViewModels.V2.Root.ImageListContent.Filter.Part.LightCase;
using LocalManagement.Views.V2;

namespace LocalManagement.ViewModels.V2.Root.ImageListContent.Filter
{
    public class CollectFilterViewModel : OnlineFilterViewModel
    {
        /// <summary>
        /// The text fields start as empty strings, so every IsFilter flag stays false until a
        /// non-empty text arrives through ChangeText.
        /// </summary>
        public CollectFilterViewModel(DataType dataType) : base(dataType)
        {
            _costText = "";
            _colorText = "";
            _lightAtmosphereText = "";
            _lightSpaceText = "";
            _lightTypeText = "";
        }

        private CostViewModel _costViewModel;
        public CostViewModel CostViewModel
        {
            get => _costViewModel;
            set => Set(ref _costViewModel, value);
        }

        private bool _isCheckCost;
        public bool IsCheckCost
        {
            get => _isCheckCost;
            // Set's result is ignored here, so setting true again on an already checked flag
            // records the behaviour a second time.
            set
            {
                Set(ref _isCheckCost, value);
                if (value == true)
                {
                    GlobalCache.RecordUserBehavior(BehaviorUid.Filter13);
                }
            }
        }

        private string _costText;
        public string CostText
        {
            get => _costText;
            // The filtered flag is only recomputed when Set reports a change. For example, ""
            // gives false, any non-empty text gives true, and null also gives true because null !=
            // "".
            set
            {
                if (Set(ref _costText, value))
                {
                    IsFilterCost = (_costText != "");
                }
            }
        }

        private bool _isFilterCost;
        public bool IsFilterCost
        {
            get => _isFilterCost;
            set => Set(ref _isFilterCost, value);
        }

        /// <summary>
        /// The sub view model is reset before ResListFilter runs, so that call sees the cleared
        /// cost value. This method is safe to call when no CostViewModel was built, for example for
        /// cases.
        /// </summary>
        public void ResetCost()
        {
            CostViewModel?.ResetValue();
            ResListFilter();
        }

        /// <summary>
        /// This is the colour filter type from the Inspiration namespace, not a local one. LoadData
        /// builds it only for materials.
        /// </summary>
        private Inspiration.InsImageListContent.Filter.ColorViewModel _colorViewModel;
        public Inspiration.InsImageListContent.Filter.ColorViewModel ColorViewModel
        {
            get => _colorViewModel;
            set => Set(ref _colorViewModel, value);
        }

        private bool _isCheckColor;
        public bool IsCheckColor
        {
            get => _isCheckColor;
            // Records Filter7 on every true assignment, whether or not the value changed, the same
            // as the cost check.
            set
            {
                Set(ref _isCheckColor, value);
                if (value == true)
                {
                    GlobalCache.RecordUserBehavior(BehaviorUid.Filter7);
                }
            }
        }

        private string _colorText;
        public string ColorText
        {
            get => _colorText;
            // Follows the same rule as CostText: a change to a non-empty value turns IsFilterColor
            // on, and a change back to "" turns it off.
            set
            {
                if (Set(ref _colorText, value))
                {
                    IsFilterColor = (_colorText != "");
                }
            }
        }

        private bool _isFilterColor;
        public bool IsFilterColor
        {
            get => _isFilterColor;
            set => Set(ref _isFilterColor, value);
        }

        /// <summary>
        /// As with ResetCost, the value is cleared before the list filter runs again. The
        /// null-conditional covers every data type except material.
        /// </summary>
        public void ResetColor()
        {
            ColorViewModel?.ResetValue();
            ResListFilter();
        }

        private LightAtmosphereViewModel _lightAtmosphereViewModel;
        public LightAtmosphereViewModel LightAtmosphereViewModel
        {
            get => _lightAtmosphereViewModel;
            set => Set(ref _lightAtmosphereViewModel, value);
        }

        private bool _isCheckLightAtmosphere;
        public bool IsCheckLightAtmosphere
        {
            get => _isCheckLightAtmosphere;
            // Records Filter9 when the light atmosphere section is checked. LoadData builds the
            // related view model only for lights.
            set
            {
                Set(ref _isCheckLightAtmosphere, value);
                if (value == true)
                {
                    GlobalCache.RecordUserBehavior(BehaviorUid.Filter9);
                }
            }
        }

        private string _lightAtmosphereText;
        public string LightAtmosphereText
        {
            get => _lightAtmosphereText;
            set
            {
                if (Set(ref _lightAtmosphereText, value))
                {
                    IsFilterLightAtmosphere = (_lightAtmosphereText != "");
                }
            }
        }

        private bool _isFilterLightAtmosphere;
        public bool IsFilterLightAtmosphere
        {
            get => _isFilterLightAtmosphere;
            set => Set(ref _isFilterLightAtmosphere, value);
        }

        /// <summary>
        /// Does nothing to the atmosphere value unless LoadData built it for DataType.Light, but
        /// ResListFilter still runs.
        /// </summary>
        public void ResetLightAtmosphere()
        {
            LightAtmosphereViewModel?.ResetValue();
            ResListFilter();
        }

        private LightSpaceViewModel _lightSpaceViewModel;
        public LightSpaceViewModel LightSpaceViewModel
        {
            get => _lightSpaceViewModel;
            set => Set(ref _lightSpaceViewModel, value);
        }

        private bool _isCheckLightSpace;
        public bool IsCheckLightSpace
        {
            get => _isCheckLightSpace;
            // Records Filter11 when the light space section is checked, even if the flag was
            // already true.
            set
            {
                Set(ref _isCheckLightSpace, value);
                if (value == true)
                {
                    GlobalCache.RecordUserBehavior(BehaviorUid.Filter11);
                }
            }
        }

        private string _lightSpaceText;
        public string LightSpaceText
        {
            get => _lightSpaceText;
            set
            {
                if (Set(ref _lightSpaceText, value))
                {
                    IsFilterLightSpace = (_lightSpaceText != "");
                }
            }
        }

        private bool _isFilterLightSpace;
        public bool IsFilterLightSpace
        {
            get => _isFilterLightSpace;
            set => Set(ref _isFilterLightSpace, value);
        }

        /// <summary>
        /// Clears the light space selection, if it exists, and then calls ResListFilter.
        /// </summary>
        public void ResetLightSpace()
        {
            LightSpaceViewModel?.ResetValue();
            ResListFilter();
        }

        private LightTypeViewModel _lightTypeViewModel;
        public LightTypeViewModel LightTypeViewModel
        {
            get => _lightTypeViewModel;
            set => Set(ref _lightTypeViewModel, value);
        }

        private bool _isCheckLightType;
        /// <summary>
        /// Unlike the other check flags in this class, checking the light type records no user
        /// behaviour.
        /// </summary>
        public bool IsCheckLightType
        {
            get => _isCheckLightType;
            set => Set(ref _isCheckLightType, value);
        }

        private string _lightTypeText;
        /// <summary>
        /// Only a real change to the text, as reported by Set, updates IsFilterLightType.
        /// </summary>
        public string LightTypeText
        {
            get => _lightTypeText;
            set
            {
                if (Set(ref _lightTypeText, value))
                {
                    IsFilterLightType = (_lightTypeText != "");
                }
            }
        }

        private bool _isFilterLightType;
        public bool IsFilterLightType
        {
            get => _isFilterLightType;
            set => Set(ref _isFilterLightType, value);
        }

        /// <summary>
        /// Clears the light type selection, if it exists, and then calls ResListFilter.
        /// </summary>
        public void ResetLightType()
        {
            LightTypeViewModel?.ResetValue();
            ResListFilter();
        }

        /// <summary>
        /// Builds only the filters that apply to the current DataType. Cases get no renderer or
        /// cost filter and hide the split line. Only models and scenes get a style filter, only
        /// materials get colour, and only lights get atmosphere, space and type. Filters not built
        /// here stay null, which the null-conditional calls elsewhere rely on.
        /// </summary>
        public override void LoadData()
        {
            // Clearing first keeps repeated LoadData calls from stacking duplicate renderer
            // entries.
            RendererItems.Clear();
            if (DataType == DataType.Case)
            {
                IsHideSplitLine = true;
            }
            else
            {
                // Each renderer item gets SelectRenderer as its select action, so choosing one
                // goes back into this view model.
                foreach (var i in RendererViewModel.GetRendererList(DataType, true))
                {
                    RendererItems.Add(new CommonModel(i.Id, i.SimpleName, false)
                    {
                        SelectAction = SelectRenderer
                    });
                }
                CostViewModel = new CostViewModel(DataType);
                // Each sub view model built below reports its selection through ChangeText, which
                // is how the matching text and IsFilter flag get updated. Calling LoadData again
                // replaces the instance, and the old instance keeps its subscription.
                CostViewModel.ExecuteSelect += ChangeText;
            }
            if (DataType == DataType.Model || DataType == DataType.Scene)
            {
                StyleViewModel = new StyleViewModel(DataType, -1, true);
                StyleViewModel.ExecuteSelect += ChangeText;
            }
            if (DataType == DataType.Material)
            {
                ColorViewModel = new Inspiration.InsImageListContent.Filter.ColorViewModel(DataType);
                ColorViewModel.ExecuteSelect += ChangeText;
            }
            else if (DataType == DataType.Light)
            {
                LightAtmosphereViewModel = new LightAtmosphereViewModel();
                LightAtmosphereViewModel.ExecuteSelect += ChangeText;
                LightSpaceViewModel = new LightSpaceViewModel();
                LightSpaceViewModel.ExecuteSelect += ChangeText;
                LightTypeViewModel = new LightTypeViewModel();
                LightTypeViewModel.ExecuteSelect += ChangeText;
            }
        }

        /// <summary>
        /// The base parameters are written first. Then each existing sub view model adds its own
        /// values to the same paramInfo, and any filter not built for this DataType is skipped.
        /// </summary>
        public override void SetFilterParams(ListParamInfo paramInfo)
        {
            base.SetFilterParams(paramInfo);
            CostViewModel?.SetFilterParams(paramInfo);
            ColorViewModel?.SetFilterParams(paramInfo);
            LightAtmosphereViewModel?.SetFilterParams(paramInfo);
            LightSpaceViewModel?.SetFilterParams(paramInfo);
            LightTypeViewModel?.SetFilterParams(paramInfo);
        }

        /// <summary>
        /// The base class handles its own filters first. Then vm is matched by reference against
        /// each sub view model, and only the first match gets the text. For example, a selection
        /// from LightSpaceViewModel with text "Indoor" sets LightSpaceText, which sets
        /// IsFilterLightSpace to true.
        /// </summary>
        public override void ChangeText(object vm, string text)
        {
            base.ChangeText(vm, text);
            if (vm == CostViewModel)
            {
                CostText = text;
            }
            else if (vm == ColorViewModel)
            {
                ColorText = text;
            }
            else if (vm == LightAtmosphereViewModel)
            {
                LightAtmosphereText = text;
            }
            else if (vm == LightSpaceViewModel)
            {
                LightSpaceText = text;
            }
            else if (vm == LightTypeViewModel)
            {
                LightTypeText = text;
            }
        }

        /// <summary>
        /// The child filters are reset before base.ResetValue, so any work the base class does on
        /// reset happens after these selections are already cleared.
        /// </summary>
        public override void ResetValue()
        {
            CostViewModel?.ResetValue();
            ColorViewModel?.ResetValue();
            LightAtmosphereViewModel?.ResetValue();
            LightSpaceViewModel?.ResetValue();
            LightTypeViewModel?.ResetValue();
            base.ResetValue();
        }
    }
}
