/*
 * Holds one record pairing a local resource id with an online resource id and a sync time. Two
 * static methods return table-creation SQL: one reads a named entry from a resource manager, the
 * other looks one up by numeric id.
 */
using PelneZa;
using Microsoft.VisualBasic;

namespace LocalManagement
{
    public class LocalInspirationOnlineRel
    {
		private string _ResId;
		[IgnoreInsertAttribute()]
		public string DiskName
		{
			get { return this._DiskName; }
			set { if (this._DiskName != value) { this._DiskName = value; } }
		}

		private string _DiskName;

		/// <summary>
		/// The resource object is cast to string, so a missing entry yields null.
		/// </summary>
		public static string GetCreateSql()
		{
			return (string)MyProject.Resources.ResInsSql.ResourceManager.GetObject("LocalInspirationOnlineRel");
		}

		public static string GetCreateMysqlSql()
		{
			return ResourceStrings.ResourceLookup.GetResource(4938);
		}

		public string ResId
		{
			get { return this._ResId; }
			set { if (this._ResId != value) { this._ResId = value; } }
		}

		private int _OnlineResId;

		public int OnlineResId
		{
			get { return this._OnlineResId; }
			set { if (this._OnlineResId != value) { this._OnlineResId = value; } }
		}

		private string _SyncTime;

		public string SyncTime
		{
			get { return this._SyncTime; }
			set { if (this._SyncTime != value) { this._SyncTime = value; } }
		}

		public LocalInspirationOnlineRel()
		{
		}
		/// <summary>
		/// The numeric syncTime is stored as its decimal text, so 1700000000 becomes "1700000000";
		/// collId becomes OnlineResId.
		/// </summary>
		public LocalInspirationOnlineRel(string localResId, int collId, long syncTime)
		{
			this._ResId = localResId;
			this._OnlineResId = collId;
			this._SyncTime = syncTime.ToString();
		}
	}
}
