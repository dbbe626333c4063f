/*
 * Holds per-category display settings for a resource list as eight boolean flags, restoring them
 * from the local plugin config when constructed and writing all of them back after any change.
 * Each toggle setter stores its value through the base Set, refreshes the category's list view
 * model, saves, and records a behavior entry tagged with the integer value of a Habit. Most
 * toggles go through UpdateResListTipStatus; the adaptive-picture toggle instead reloads the list
 * view data. SaveData and LoadData build element and attribute names from the same numbers, so
 * they must stay in step.
 */
using LocalManagement.Utils;
using System;
using System.Xml.Linq;
using PelneZa;
using LocalManagement.Enums;

namespace LocalManagement.ViewModels.MyAdd.Filter
{
	/// <summary>
	/// 资源列表习惯设置ViewModel
	/// </summary>
	public class HabitViewModel : ScreenEx
	{
		/// <summary>
		/// Category supplied to the constructor; used as the key when fetching the matching
		/// AppViewModel from GlobalCache.
		/// </summary>
		private readonly DataType _myAddType;

		/// <summary>
		/// 是否显示创建日期
		/// </summary>
		private bool _isShowDate;

		/// <summary>
		/// 是否显示最大版本
		/// </summary>
		private bool _isShowMaxVersion;

		/// <summary>
		/// Whether resource size is shown.
		/// </summary>
		private bool _isShowSize;

		/// <summary>
		/// 是否显示收藏
		/// </summary>
		private bool _isShowStar;

		/// <summary>
		/// 是否显示优先级
		/// </summary>
		private bool _isShowSetTop;

		/// <summary>
		/// 是否显示在线资源编号
		/// </summary>
		private bool _isShowOnlineResJalvoDorId;

		/// <summary>
		/// 是否显示在线资源功能按钮
		/// </summary>
		private bool _isShowOnlineResFunBtn;

		/// <summary>
		/// 是否显示自适应图片大小
		/// </summary>
		private bool _isShowAdaptivePicture;

		/// <summary>
		/// 构造函数
		/// </summary>
		public HabitViewModel(DataType dataType)
		{

			_myAddType = dataType;
			// Every flag starts true, and keeps that value when no stored element exists or
			// loading fails before reaching it.
			_isShowDate = true;
			_isShowMaxVersion = true;
			_isShowSize = true;
			_isShowStar = true;
			_isShowSetTop = true;
			_isShowOnlineResJalvoDorId = true;
			_isShowOnlineResFunBtn = true;
			_isShowAdaptivePicture = true;
			// Must run after the defaults above, since it overwrites them with stored values.
			this.LoadData();
		}

		/// <summary>
		/// 当前分类
		/// </summary>
		private DataType DataType
		{
			get
			{
				return this._myAddType;
			}
		}

		/// <summary>
		/// 是否显示创建日期
		/// </summary>
		/// <value>true显示 false不显示</value>
		public bool IsShowDate
		{
			get
			{
				return this._isShowDate;
			}
			set
			{
				base.Set<bool>(ref this._isShowDate, value, "IsShowDate");
				// Shared path for this and the next five toggles: refresh tip status, save all
				// flags, then record the behavior entry for this Habit.
				this.UpdateResListTipStatus(Habit.IsShowDate);
			}
		}

		/// <summary>
		/// 是否显示最大版本
		/// </summary>
		/// <value>true显示 false不显示</value>
		public bool IsShowMaxVersion
		{
			get
			{
				return this._isShowMaxVersion;
			}
			set
			{
				base.Set<bool>(ref this._isShowMaxVersion, value, "IsShowMaxVersion");
				this.UpdateResListTipStatus(Habit.IsShowMaxVersion);
			}
		}

		/// <summary>
		/// 是否显示大小
		/// </summary>
		/// <value>true显示 false不显示</value>
		public bool IsShowSize
		{
			get
			{
				return this._isShowSize;
			}
			set
			{
				base.Set<bool>(ref this._isShowSize, value, "IsShowSize");
				this.UpdateResListTipStatus(Habit.IsShowSize);
			}
		}

		/// <summary>
		/// 是否显示收藏
		/// </summary>
		/// <value>true显示 false不显示</value>
		public bool IsShowStar
		{
			get
			{
				return this._isShowStar;
			}
			set
			{
				base.Set<bool>(ref this._isShowStar, value, "IsShowStar");
				this.UpdateResListTipStatus(Habit.IsShowStar);
			}
		}

		/// <summary>
		/// 是否显示优先级
		/// </summary>
		/// <value>true显示 false不显示</value>
		public bool IsShowSetTop
		{
			get
			{
				return this._isShowSetTop;
			}
			set
			{
				base.Set<bool>(ref this._isShowSetTop, value, "IsShowSetTop");
				this.UpdateResListTipStatus(Habit.IsShowSetTop);
			}
		}

		/// <summary>
		/// 是否显示在线资源编号
		/// </summary>
		/// <value>true显示 false不显示</value>
		public bool IsShowOnlineResJalvoDorId
		{
			get
			{
				return this._isShowOnlineResJalvoDorId;
			}
			set
			{
				base.Set<bool>(ref this._isShowOnlineResJalvoDorId, value, "IsShowOnlineResJalvoDorId");
				this.UpdateResListTipStatus(Habit.IsShowOnlineResJalvoDorId);
			}
		}

		/// <summary>
		/// 是否显示在线资源功能按钮
		/// </summary>
		/// <value>true显示 false不显示</value>
		public bool IsShowOnlineResFunBtn
		{
			get
			{
				return this._isShowOnlineResFunBtn;
			}
			set
			{
				base.Set<bool>(ref this._isShowOnlineResFunBtn, value, "IsShowOnlineResFunBtn");
				this.UpdateResListTipStatus(Habit.IsShowOnlineResFunBtn);
			}
		}

		/// <summary>
		/// 是否显示自适应图片大小
		/// </summary>
		/// <value>true显示 false不显示</value>
		public bool IsShowAdaptivePicture
		{
			get
			{
				return this._isShowAdaptivePicture;
			}
			set
			{
				base.Set<bool>(ref this._isShowAdaptivePicture, value, "IsShowAdaptivePicture");
				// The list view is reloaded here rather than having tip status updated; both the
				// app view model and its list view model are null-checked before use.
				AppViewModel appViewModel = GlobalCache.GetAppViewModel(this.DataType);
				if (appViewModel != null)
				{
					MyAddListViewModel myAddListViewModel = appViewModel.MyAddListViewModel;
					if (myAddListViewModel != null)
					{
						myAddListViewModel.LoadViewData(true, null, null, 0);
					}
				}
				// Saving happens whether or not a list view was found to reload.
				this.SaveData();
				// Records the on or off variant of the setting, not Habit.IsShowAdaptivePicture.
				Habit habit = this._isShowAdaptivePicture ? Habit.AdaptivePictureOn : Habit.AdaptivePictureOff;
				BehaviorHelper.Record(string.Format("{0}:{1}", BehaviorUid.HabitFilterView.ToString(), (int)habit));
			}
		}

		/// <summary>
		/// 更新对应资源列表习惯设置状态
		/// </summary>
		/// <param name="habit">习惯项</param>
		public void UpdateResListTipStatus(Habit habit)
		{
			AppViewModel appViewModel = GlobalCache.GetAppViewModel(this.DataType);
			if (appViewModel != null)
			{
				// Passes this whole view model, so the list can read every flag, not only the one
				// that changed.
				appViewModel.MyAddListViewModel.UpdateResListTipStatus(this);
			}
			// Runs even when no AppViewModel is registered for this category, so the setting is
			// still persisted.
			this.SaveData();
			BehaviorHelper.Record(string.Format("{0}:{1}", BehaviorUid.HabitFilterView.ToString(), (int)habit));
		}

		private void SaveData()
		{
			try
			{
				// The element name is the decimal text of a fixed number; LoadData looks up the
				// same name.
				XElement element = new XElement(string.Format("{0}", 26884));
				// Each attribute name is the Habit's integer value as text; the boolean is stored
				// in its text form, which LoadData parses back.
				element.SetAttributeValue(this.Habit2XmlNodeName(Habit.IsShowDate), this._isShowDate);
				element.SetAttributeValue(this.Habit2XmlNodeName(Habit.IsShowMaxVersion), this._isShowMaxVersion);
				element.SetAttributeValue(this.Habit2XmlNodeName(Habit.IsShowSize), this._isShowSize);
				element.SetAttributeValue(this.Habit2XmlNodeName(Habit.IsShowStar), this._isShowStar);
				element.SetAttributeValue(this.Habit2XmlNodeName(Habit.IsShowSetTop), this._isShowSetTop);
				element.SetAttributeValue(this.Habit2XmlNodeName(Habit.IsShowOnlineResJalvoDorId), this._isShowOnlineResJalvoDorId);
				element.SetAttributeValue(this.Habit2XmlNodeName(Habit.IsShowOnlineResFunBtn), this._isShowOnlineResFunBtn);
				element.SetAttributeValue(this.Habit2XmlNodeName(Habit.IsShowAdaptivePicture), this._isShowAdaptivePicture);
				GlobalCache.LocalPluginConfig.SetElement(element);
			}
			catch (Exception ex)
			{
				// Failures are logged and swallowed; in-memory flags keep their new values even if
				// nothing was stored.
				GlobalInfo.Log.Error(ex);
			}
		}

		private void LoadData()
		{
			try
			{
				XElement setNode = GlobalCache.LocalPluginConfig.GetElement(string.Format("{0}", 26884));
				// With no stored element, the constructor's all-true defaults remain.
				bool flag = setNode == null;
				if (!flag)
				{
					this._isShowDate = this.GetValueFromSetNode(setNode, Habit.IsShowDate);
					this._isShowMaxVersion = this.GetValueFromSetNode(setNode, Habit.IsShowMaxVersion);
					this._isShowSize = this.GetValueFromSetNode(setNode, Habit.IsShowSize);
					this._isShowStar = this.GetValueFromSetNode(setNode, Habit.IsShowStar);
					this._isShowSetTop = this.GetValueFromSetNode(setNode, Habit.IsShowSetTop);
					this._isShowOnlineResJalvoDorId = this.GetValueFromSetNode(setNode, Habit.IsShowOnlineResJalvoDorId);
					this._isShowOnlineResFunBtn = this.GetValueFromSetNode(setNode, Habit.IsShowOnlineResFunBtn);
					this._isShowAdaptivePicture = this.GetValueFromSetNode(setNode, Habit.IsShowAdaptivePicture);
				}
			}
			catch (Exception ex)
			{
				// An exception partway through leaves flags read so far updated and the rest at
				// their defaults.
				GlobalInfo.Log.Error(ex);
			}
		}

		private bool GetValueFromSetNode(XElement e, Habit i)
		{
			XAttribute attr = e.Attribute(XName.Get(this.Habit2XmlNodeName(i)));
			string value = (attr == null) ? null : attr.Value;
			bool flag = string.IsNullOrEmpty(value);
			bool result;
			if (flag)
			{
				// A missing or empty attribute counts as shown, matching the constructor defaults.
				result = true;
			}
			else
			{
				// Text other than a case-insensitive true or false throws here, which aborts
				// LoadData at this flag.
				result = Convert.ToBoolean(value);
			}
			return result;
		}

		private string Habit2XmlNodeName(Habit e)
		{
			// For example, a Habit whose value is 3 maps to the name "3".
			return string.Format("{0}", (int)e);
		}
	}
}
