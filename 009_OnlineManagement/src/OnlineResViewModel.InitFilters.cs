/*
 * Loads the user's search-term history into an observable list, then sets the filter options for
 * the current data type. Those options are the renderer and cost lists, the style lists, which
 * filter panels are visible, and the classification view model. Because the method is async void,
 * callers cannot await it, and properties change as each await completes. McVm and ColorVM are
 * created only when null and are then reused.
 */
using Caliburn.Micro;
using PelneZa;
using OnlineManagement.ViewModels;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace OnlineManagement
{
    /// <summary>
    /// 云朵在线素材应用类
    /// </summary>
    public partial class OnlineResViewModel : Screen, IApp, IHandle<Result<object>>
    {
        /// <summary>
        /// 加载用户搜索词历史并按数据类型初始化筛选选项
        /// </summary>
        private async void InitSearchInfo()
        {
            // The history is awaited before the switch, so SearchInfoLst is replaced before any
            // filter property changes. StrSearch is passed together with the two current values.
            var searchInfo = await BadgeCache.Invoke(ProgressCache.Invoke(ProgressCache.current), StrSearch, BadgeCache.current);
            // A new collection is assigned instead of clearing and refilling the existing one, so
            // bindings see a property change rather than collection changes.
            SearchInfoLst = new ObservableCollection<string>(searchInfo);

            // Each branch sets only the properties it needs, and the others keep values from
            // earlier calls. For example, going from Texture to Model leaves VisRender collapsed,
            // because the Model branch never sets it.
            switch (dataTypeTag)
            {
                // 模型
                case DataType.Model:
                    DefaultSelectRender = RowState.Invoke(FontCache.Invoke(ThemeCache.Invoke(CommonStaticProperty.Instance, ThemeCache.current), FontCache.current), RowState.third);
                    RendererList = new List<string> { "全部", Platform.ResourceStrings.GetString(790) };
                    CostLst = new List<string> { "Vray", "Arnold", "积分", "下载" };
                    // Style names are awaited, and the entry from resource string 1540 is put at
                    // index 0. With three styles, StyleLst gets four items, and the resource entry
                    // comes first.
                    var modelStyles = (await ToggleState.Invoke(ToggleState.second)).Select(s => s.Name).ToList();
                    modelStyles.Insert(0, Platform.ResourceStrings.GetString(1540));
                    StyleLst = modelStyles;
                    VisStyle = Visibility.Visible;
                    // McVm is built with this branch's DataType only if it is still null. If
                    // another type created it first, that instance and its DataType are reused
                    // here, and the same holds in every branch.
                    if (McVm == null)
                    {
                        McVm = new ModelClassViewModel(DataType.Model);
                    }
                    ClassVM = McVm;
                    break;
                //材质
                case DataType.StyleMaterial:
                    DefaultSelectRender = RowState.Invoke(FontCache.Invoke(ThemeCache.Invoke(CommonStaticProperty.Instance, ThemeCache.current), FontCache.current), RowState.fifth);
                    RendererList = new List<string> { Platform.ResourceStrings.GetString(848), Platform.ResourceStrings.GetString(822), Platform.ResourceStrings.GetString(790) };
                    CostLst = new List<string> { "积分", "下载" };
                    VisStyle = Visibility.Collapsed;
                    if (McVm == null)
                    {
                        McVm = new ModelClassViewModel(DataType.StyleMaterial);
                    }
                    ClassVM = McVm;
                    break;
                // haode
                case DataType.HdScene:
                    VisRender = Visibility.Collapsed;
                    VisCost = Visibility.Collapsed;
                    // VisCost is collapsed only in this branch, yet CostLst is still replaced with
                    // two entries.
                    CostLst = new List<string> { "积分", Platform.ResourceStrings.GetString(3902) };
                    VisStyle = Visibility.Collapsed;
                    if (McVm == null)
                    {
                        McVm = new ModelClassViewModel(DataType.HdScene);
                    }
                    ClassVM = McVm;
                    break;
                //贴图
                case DataType.Texture:
                    VisRender = Visibility.Collapsed;
                    CostLst = new List<string> { "积分", "下载" };
                    VisStyle = Visibility.Collapsed;
                    // Texture is the only branch that assigns FilterVM. The same ColorVM instance
                    // is kept across calls.
                    if (ColorVM == null)
                    {
                        ColorVM = new ColorViewModel();
                    }
                    FilterVM = ColorVM;
                    if (McVm == null)
                    {
                        McVm = new ModelClassViewModel(DataType.Texture);
                    }
                    ClassVM = McVm;
                    break;
                //插件
                case DataType.Plugin:
                    DefaultSelectRender = RowState.Invoke(FontCache.Invoke(ThemeCache.Invoke(CommonStaticProperty.Instance, ThemeCache.current), FontCache.current), RowState.fourth);
                    RendererList = new List<string> { "全部", "Vray", "Arnold" };
                    CostLst = new List<string> { "Vray", "Arnold", "积分", "下载" };
                    // Unlike the Model branch, no leading entry is inserted, so StyleLst holds
                    // only the awaited style names.
                    StyleLst = (await ToggleState.Invoke(ToggleState.first)).Select(s => s.Name).ToList();
                    VisStyle = Visibility.Visible;
                    if (McVm == null)
                    {
                        McVm = new ModelClassViewModel(DataType.Plugin);
                    }
                    ClassVM = McVm;
                    break;
                //灯光
                case DataType.Light:
                    RendererList = new List<string> { Platform.ResourceStrings.GetString(822) };
                    CostLst = new List<string> { "积分", Platform.ResourceStrings.GetString(3890) };
                    VisStyle = Visibility.Collapsed;

                    // Each of the three light style lists is built from its own awaited fetch.
                    // That result is filtered by EdgeState with first, second or third, then
                    // reduced to names, in that order.
                    var lightInfo = await ShadowCache.Invoke(ShadowCache.current);
                    ListhStyle1Lst = EdgeState.Invoke(lightInfo, EdgeState.first).Select(s => s.Name).ToList();
                    lightInfo = await ShadowCache.Invoke(ShadowCache.current);
                    ListhStyle2Lst = EdgeState.Invoke(lightInfo, EdgeState.second).Select(s => s.Name).ToList();
                    lightInfo = await ShadowCache.Invoke(ShadowCache.current);
                    ListhStyle3Lst = EdgeState.Invoke(lightInfo, EdgeState.third).Select(s => s.Name).ToList();

                    // VisLightStyle is set only here, so the light style panel stays visible if a
                    // later call switches to another type.
                    VisLightStyle = Visibility.Visible;
                    if (McVm == null)
                    {
                        McVm = new ModelClassViewModel(DataType.Light);
                    }
                    ClassVM = McVm;
                    break;
                // Unmatched types change nothing beyond the search history already loaded above.
                default:
                    break;
            }
        }
    }
}
