/*
 * A Caliburn.Micro screen for one tab of online resources, built from a SearchResInfo that gives
 * its type, starting keyword and category. The constructor creates the search bar, the category
 * tree and an OnlineImagePanel, plus only the filter popups that fit the DataType. Text search,
 * category, colour, local-file and view-mode changes each write into ImagePanelVm's
 * SearchCondition or settings and then reload with SearchAsync(null). Item height, view mode and
 * the info flag are also copied into CommonStaticProperty.Instance.WinInfo.ImagePanelEleSetting,
 * which is shared outside this tab. The tab title comes from the SearchResInfo passed in.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using Caliburn.Micro;
using PelneZa.Models;
using Newtonsoft.Json;
using PelneZa;
using OnlineManagement.ViewModels;
using PelneZa.ViewModels;
using System.Windows.Controls;
using PelneZa.Utils;
using Newtonsoft.Json.Linq;
namespace OnlineManagement
{
	public class NewOnlineResViewModel : Screen
	{
		/// <summary>
		/// UpdateResTitle reads this object's classId and keyword. Later searches change only
		/// ImagePanelVm.SearchCondition, so the keyword part of the title stays the one handed in.
		/// </summary>
		public SearchResInfo _searchResInfo;
		private OnlineManagement.ViewModels.ModelClassViewModel m_ClassVM;
		private string m_ResTitle;
		/// <summary>
		/// Gate for RefData: 1 means idle and 2 means a refresh is running. It stays 0 until the
		/// constructor finishes.
		/// </summary>
		private int m_RefDataState;
		private PelneZa.ViewModels.ImagePanelViewModel m_ImagePanelVm;
		private OnlineManagement.ModelSearchViewModel m_ModelSearchVM;
		private int m_ItemPanelHeight;
		private bool m_IsSettingOpen;
		private PelneZa.DataType m_DataType;
		private bool m_IsLocal;
		private bool m_IsCheckView1;
		private bool m_IsCheckView2;
		private bool m_IsShowResInfo;
		/// <summary>
		/// One tab of online resources of a type: the image panel searching them, its search bar
		/// and its category tree.
		/// </summary>
		public NewOnlineResViewModel ( SearchResInfo searchResInfo )
		{
			_searchResInfo = searchResInfo;
			DataType = searchResInfo . res_type;
			ModelSearchVM = new ModelSearchViewModel ( );
			ModelSearchVM . StrSearch = searchResInfo . keyword;
			// Built before the title is made, because UpdateResTitle may read
			// ClassVM.ClassTxtInfo.
			ClassVM = new OnlineManagement.ViewModels.ModelClassViewModel ( DataType );
			ImagePanelVm = new OnlineImagePanel ( searchResInfo );
			// The settings' slider starts at the list's item height.
			m_ItemPanelHeight = ImagePanelVm . ItemPanelHeight;
			// The filter popups of this type; each narrows ImagePanelVm's search.
			CostVM = new CostViewModel ( DataType, this );
			// Popups not made for this type stay null, which is why ClearFilters uses ?. on them.
			if ( DataType == PelneZa.DataType.Model || DataType == PelneZa.DataType.SU )
			{
				StyleSearchVM = new StyleSearchViewModel ( DataType, this );
			}
			if ( DataType == PelneZa.DataType.Texture )
			{
				ColorVM = new ColorViewModel ( );
			}
			if ( DataType == PelneZa.DataType.Light || DataType == PelneZa.DataType.LightCase )
			{
				AtmosphereVM = new AtmosphereViewModel ( DataType, this );
				SpaceVM = new SpaceViewModel ( DataType, this );
				LightTypeVM = new LightTypeViewModel ( DataType, this );
			}
			// The search bar calls these delegates back. ClearFilters and SearchText are set after
			// the filter popups exist, so a callback never finds CostVM unset.
			ModelSearchVM . ClearFilters = ClearFilters;
			ModelSearchVM . Search = SearchText;
			// As 006's picture search asks it: online, this tab's type, no picture yet, not from the home page.
			ModelSearchVM . SearchImage = ( ) => GlobalInfo.Service.Invoke ( "SearchInternetImg", new System.Collections.Generic.List<object> { true, DataType, "", false } );
			// A category chosen in the class tree popup (its SelectItem2) filters the panel.
			ClassVM . PropertyChanged += ( s, e ) =>
			{
				// SelectItem2 can change to null, so only a real node is passed on; FitterClass
				// reads its ClassId.
				if ( e . PropertyName == nameof ( ModelClassViewModel . SelectItem2 ) && ClassVM . SelectItem2 != null )
				{
					FitterClass ( ClassVM . SelectItem2 );
				}
			};
			// Set last, so RefData can run only once every part the refresh uses exists.
			m_RefDataState = 1;
			UpdateResTitle ( );
		}
		public CostViewModel CostVM { get; private set; }
		public StyleSearchViewModel StyleSearchVM { get; private set; }
		public ColorViewModel ColorVM { get; private set; }
		public AtmosphereViewModel AtmosphereVM { get; private set; }
		public SpaceViewModel SpaceVM { get; private set; }
		public LightTypeViewModel LightTypeVM { get; private set; }
		/// <summary>
		/// Drops every filter's choice without reloading (a new text or picture search follows).
		/// </summary>
		private void ClearFilters ( )
		{
			// CostVM is made for every type, so it needs no null check.
			CostVM . ClearSelect ( );
			StyleSearchVM ? . ClearSelect ( );
			AtmosphereVM ? . ClearSelect ( );
			SpaceVM ? . ClearSelect ( );
			LightTypeVM ? . ClearSelect ( );
		}
		/// <summary>
		/// The search box's text (Enter, or a suggestion picked) searches the list, as a text
		/// search handed in by the shell does.
		/// </summary>
		private async void SearchText ( )
		{
			// The same two flags are cleared in RefData and ResLocal before their reloads.
			ModelSearchVM . ShowImage = false;
			ModelSearchVM . VisImageSearch = false;
			// The current text replaces the keyword in the shared SearchCondition. Other
			// conditions, such as classId or ColorId, stay as they were for this search.
			ImagePanelVm . SearchCondition . keyword = ModelSearchVM . StrSearch;
			await ImagePanelVm . SearchAsync ( null );
		}
		/// <summary>
		/// The first entry of the tree ("所有", ClassId 0) clears the category filter.
		/// </summary>
		private async void FitterClass ( ChildListItem node )
		{
			ClassVM . IsOpen = false;
			// For example, ClassId 0 gives an empty label and classId "". ClassId 12 named "Sofa"
			// gives label "Sofa" and classId "12".
			ClassVM . ClassTxtInfo = node . ClassId == 0 ? "" : node . Name;
			ImagePanelVm . SearchCondition . classId = node . ClassId == 0 ? "" : node . ClassId . ToString ( );
			UpdateResTitle ( );
			await ImagePanelVm . SearchAsync ( null );
		}
		/// <summary>
		/// A colour picked in the colour popup: "全部" puts back the placeholder label.
		/// </summary>
		public async void FitterColor ( int colorId, string colorName )
		{
			ColorVM . IsOpen = false;
			// For example, ("全部", 0) shows "颜色" and searches with ColorId 0. (5, "红") shows "红"
			// and searches with ColorId 5.
			ColorVM . ColorTxtInfo = colorName == "全部" ? "颜色" : colorName;
			ImagePanelVm . SearchCondition . ColorId = colorId;
			await ImagePanelVm . SearchAsync ( null );
		}
		public  OnlineManagement.ViewModels.ModelClassViewModel ClassVM
		{
			get
			{
				return m_ClassVM ;
			}
			set
			{
				if ( m_ClassVM  !=  value )
				{
					m_ClassVM  =  value;
					NotifyOfPropertyChange ( ()  => ClassVM );
				}
			}
		}
		/// <summary>
		/// Only calls the base; the view adds no work of its own here.
		/// </summary>
		protected override void OnViewLoaded ( object view )
		{
			base.OnViewLoaded ( view );
		}
		public  string ResTitle
		{
			get
			{
				return m_ResTitle ;
			}
			set
			{
				// Ordinal comparison, so titles that differ only in case still raise a change.
				if ( !string.Equals ( m_ResTitle, value, StringComparison.Ordinal ) )
				{
					m_ResTitle  =  value;
					NotifyOfPropertyChange ( ()  => ResTitle );
				}
			}
		}	
		/// <summary>
		/// If SearchAsync throws, the state is left at 2 and later calls do nothing. Because the
		/// method is async void, the caller cannot await it or catch the error.
		/// </summary>
		public async void RefData ( )
		{
			// Runs only while the state is 1; setting it to 2 during the refresh makes repeat
			// calls do nothing until it is set back. The constructor sets it to 1.
			if ( m_RefDataState == 1 )
			{
				m_RefDataState = 2;
				ModelSearchVM . ShowImage  =  false;
				ModelSearchVM . VisImageSearch  =  false;
				await ImagePanelVm . SearchAsync ( null );
				m_RefDataState = 1;
			}
		}	
		public void ShowSetting ( )
		{
			IsSettingOpen = true;
		}
		public  PelneZa.ViewModels.ImagePanelViewModel ImagePanelVm
		{
			get
			{
				return m_ImagePanelVm ;
			}
			set
			{
				if ( m_ImagePanelVm  !=  value )
				{
					m_ImagePanelVm  =  value;
					NotifyOfPropertyChange ( ()  => ImagePanelVm );
				}
			}
		}
		public  OnlineManagement.ModelSearchViewModel ModelSearchVM
		{
			get
			{
				return m_ModelSearchVM ;
			}
			set
			{
				if ( m_ModelSearchVM  !=  value )
				{
					m_ModelSearchVM  =  value;
					NotifyOfPropertyChange ( ()  => ModelSearchVM );
				}
			}
		}
		/// <summary>
		/// Set assigns and notifies. The new height then goes to the live panel and to the shared
		/// setting, and a second notification follows. No reload is done.
		/// </summary>
		public  int ItemPanelHeight
		{
			get
			{
				return m_ItemPanelHeight ;
			}
			set
			{
				if ( m_ItemPanelHeight  !=  value )
				{
					Set ( ref m_ItemPanelHeight  , value, "ItemPanelHeight" );
					ImagePanelVm . ItemPanelHeight  =  ItemPanelHeight;
					PelneZa.CommonStaticProperty . Instance.WinInfo.ImagePanelEleSetting.EleHeight  =  ItemPanelHeight;
					NotifyOfPropertyChange ( ()  => ItemPanelHeight );
				}
			}
		}	
		/// <summary>
		/// The view binds IsLocal first. This copies it into IsLocalFile, clears the picture-search
		/// flags and reloads.
		/// </summary>
		public async void ResLocal ( )
		{
			System.Diagnostics.Debug.WriteLine ( "res_local_ok" );
			ImagePanelVm . SearchCondition . IsLocalFile  =  IsLocal;
			ModelSearchVM . ShowImage  =  false;
			ModelSearchVM . VisImageSearch  =  false;
			await ImagePanelVm . SearchAsync ( null );
		}
		public  bool IsSettingOpen
		{
			get
			{
				return m_IsSettingOpen ;
			}
			set
			{
				if ( m_IsSettingOpen  !=  value )
				{
					m_IsSettingOpen  =  value;
					NotifyOfPropertyChange ( ()  => IsSettingOpen );
				}
			}
		}
		public  PelneZa.DataType DataType
		{
			get
			{
				return m_DataType ;
			}
			set
			{
				if ( m_DataType  !=  value )
				{
					m_DataType  =  value;
					NotifyOfPropertyChange ( ()  => DataType );
				}
			}
		}
		public  bool IsLocal
		{
			get
			{
				return m_IsLocal ;
			}
			set
			{
				if ( m_IsLocal  !=  value )
				{
					m_IsLocal  =  value;
					NotifyOfPropertyChange ( ()  => IsLocal );
				}
			}
		}
		public  bool IsCheckView1
		{
			get
			{
				return m_IsCheckView1 ;
			}
			set
			{
				if ( m_IsCheckView1  !=  value )
				{
					m_IsCheckView1  =  value;
					NotifyOfPropertyChange ( ()  => IsCheckView1 );
				}
			}
		}
		public  bool IsCheckView2
		{
			get
			{
				return m_IsCheckView2 ;
			}
			set
			{
				if ( m_IsCheckView2  !=  value )
				{
					m_IsCheckView2  =  value;
					NotifyOfPropertyChange ( ()  => IsCheckView2 );
				}
			}
		}
		public  bool IsShowResInfo
		{
			get
			{
				return m_IsShowResInfo ;
			}
			set
			{
				if ( m_IsShowResInfo  !=  value )
				{
					m_IsShowResInfo  =  value;
					NotifyOfPropertyChange ( ()  => IsShowResInfo );
				}
			}
		}
		/// <summary>
		/// IsCheckView1 true asks for mode 1, otherwise mode 2. The panel reloads only when the
		/// mode actually changes. For example, mode 2 with IsCheckView1 true switches to mode 1 and
		/// searches, while mode 1 with the box still checked does nothing.
		/// </summary>
		public async void UpdateView ( )
		{
			if ( IsCheckView1 )
			{
				if ( ImagePanelVm . ViewMode  !=  1 )
				{
					ImagePanelVm . ViewMode  =  1;
					CommonStaticProperty . Instance.WinInfo.ImagePanelEleSetting.ViewMode  =  1;
					await ImagePanelVm . SearchAsync ( null );
				}
			}
			else if ( ImagePanelVm . ViewMode  !=  2 )
			{
				ImagePanelVm . ViewMode  =  2;
				CommonStaticProperty . Instance.WinInfo.ImagePanelEleSetting.ViewMode  =  2;
				await ImagePanelVm . SearchAsync ( null );
			}
		}	
		/// <summary>
		/// Pushes the bound flag to the panel and the shared setting without a reload.
		/// </summary>
		public void ShowResInfo ( )
		{
			ImagePanelVm.IsShowResInfo  =  IsShowResInfo;
			CommonStaticProperty . Instance.WinInfo.ImagePanelEleSetting.IsShowResInfo  =  IsShowResInfo;
		}
		/// <summary>
		/// With classId "" the type name heads the title; otherwise the category label does. A null
		/// classId is not equal to "", so it takes the label branch. The trimmed keyword is
		/// appended: DataType Model with keyword " sofa " gives "Model - sofa". A 25-character
		/// keyword keeps its first 20 characters plus "...".
		/// </summary>
		private void UpdateResTitle ( )
		{
			string title = "";
			if ( _searchResInfo . classId == "" )
			{
				title = DataType . ToString ( );
			}
			else
			{
				title = ClassVM . ClassTxtInfo;
			}
			if ( !string.IsNullOrEmpty ( _searchResInfo . keyword ) )
			{
				string keyWord = _searchResInfo . keyword . Trim ( );
				if ( keyWord . Length > 20 )
				{
					keyWord = keyWord . Substring ( 0, 20 ) + "...";
				}
				title = title + " - " + keyWord;
			}
			ResTitle = title;
		}
	}
}
