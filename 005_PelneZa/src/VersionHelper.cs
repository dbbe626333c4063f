/*
 * Reads the current version record from version.xml in the application base folder. The first root
 * child named ui_json_version supplies the version text, the publish path and all its log entries.
 * Null comes back when the document has no root or no such child.
 */
using System;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;
using PelneZa.Models;
using PelneZa.Util;

namespace PelneZa
{
	/// <summary>
	/// 用于更新中心版本的更新
	/// </summary>
	public abstract class VersionHelper
	{
		private static XmlConfigUtil VersionConfig
		{
			get
			{
				return XmlConfigUtil.Open(string.Concat(AppDomain.CurrentDomain.BaseDirectory, "version.xml"));
			}
		}

		/// <summary>
		/// 得到    当前软件的版本信息
		/// </summary>
		/// <returns>返回当前版本信息</returns>
		public static VersionModel GetVersionInfo()
		{
			string mac = KuNetUtil.GetMac();
			XElement root = VersionHelper.VersionConfig.Root;
			if (root == null)
			{
				return null;
			}
			XElement xElement = (from p in root.Elements()
								 where p.Name == "ui_json_version"
								 select p).FirstOrDefault<XElement>();
			if (xElement == null)
			{
				return null;
			}
			VersionModel versionModel = new VersionModel();
			// Element returns null for a missing version or publish child, and reading .Value on
			// that null then throws.
			versionModel.CurrentVersion = xElement.Element("version").Value;
			versionModel.PublishPath = xElement.Element("publish").Value;
			versionModel.VersionLogs = (from p in xElement.Elements("log")
										select p.Value).ToList<string>();
			VersionModel versionModel2 = versionModel;
			if (versionModel == null)
			{
				return null;
			}
			return versionModel2;
		}
	}
}
