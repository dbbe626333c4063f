/*
 * Reads and writes named child elements under the root of one XML config file, either as raw
 * XElements or as XML-serialized objects keyed by element name. Every read loads the file again
 * from disk. Every write loads the whole file, changes one child and saves it back. A single
 * static lock is shared by all instances. The Set and Save helpers return false instead of
 * throwing, and they return true even when no matching element was found.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Xml.Linq;
using System.Linq;
using NLog.LayoutRenderers.Wrappers;

namespace PelneZa
{
	public class XmlConfigUtil
	{
		private readonly string configFile;
		private readonly string rootName;
		/// <summary>
		/// The field is static, so it serializes access across every instance and every config
		/// file, not just within one file.
		/// </summary>
		private static readonly object xmllock = new object();
		public XmlConfigUtil(string configFile, string rootName)
		{
			this.configFile = configFile;
			this.rootName = rootName;
		}

		/// <summary>
		/// 程序的配置文件（<see cref="GlobalInfo.LYKConfigPath"/>，未设置时为程序目录下的 config.xml）
		/// </summary>
		public XmlConfigUtil() : this(GlobalInfo.LYKConfigPath ?? System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config.xml"), null)
		{
		}

		/// <summary>
		/// 读取根元素下名为 key 的子元素（XML 序列化的 T），没有时为 new T()
		/// </summary>
		public T LoadConfig<T>(string key) where T : new()
		{
			var element = GetElement(key);
			if (element == null)
				return new T();
			// The XmlRootAttribute lets an element named key be read as the root of T, whatever
			// root name T declares itself.
			using (var reader = element.CreateReader())
				return (T)new System.Xml.Serialization.XmlSerializer(typeof(T), new System.Xml.Serialization.XmlRootAttribute(key)).Deserialize(reader);
		}

		/// <summary>
		/// 把 value 以 XML 序列化后存为根元素下名为 key 的子元素
		/// </summary>
		public void SaveConfig(string key, object value)
		{
			// Serializing into an empty document makes the key-named element that document's root,
			// and SetElement then stores it. value must be non-null, because its runtime type
			// selects the serializer.
			var document = new XDocument();
			using (var writer = document.CreateWriter())
				new System.Xml.Serialization.XmlSerializer(value.GetType(), new System.Xml.Serialization.XmlRootAttribute(key)).Serialize(writer, value);
			SetElement(document.Root);
		}

		/// <summary>
		/// 打开配置文件
		/// </summary>
		public static XmlConfigUtil Open(string configFile) => new XmlConfigUtil(configFile, null);

		/// <summary>
		/// 配置文件的根元素，文件不存在时为 null
		/// </summary>
		public XElement Root => System.IO.File.Exists(configFile) ? XElement.Load(configFile) : null;

		/// <summary>
		/// 配置文件根元素下第一个该名称的子元素，文件或元素不存在时为 null
		/// </summary>
		public XElement GetElement(string name)
		{
			lock (xmllock)
			{
				// Root loads the file on each call, so every read sees the latest saved state and
				// nothing is cached.
				return Root?.Element(name);
			}
		}

		/// <summary>
		/// 同 <see cref="GetElement"/>
		/// </summary>
		public XElement Element(string name) => GetElement(name);

		public Task<XElement> GetElementAsync(string name) => Task.Run(() => GetElement(name));

		/// <summary>
		/// 用 element 替换根元素下同名的子元素（没有时添加）并保存；文件不存在时以 rootName 新建
		/// </summary>
		public void SetElement(XElement element)
		{
			lock (xmllock)
			{
				var root = LoadOrCreateRoot();
				// Only the first child with this name is replaced; any later duplicates are left
				// in place.
				var old = root.Element(element.Name);
				if (old != null)
					old.ReplaceWith(element);
				else
					root.Add(element);
				// The whole file is rewritten from the tree that was loaded under the lock.
				root.Save(configFile);
			}
		}

		/// <summary>
		/// 同 <see cref="SetElement"/>
		/// </summary>
		public void SetElementValue(XElement element) => SetElement(element);

		/// <summary>
		/// 删除根元素下该名称的子元素并保存
		/// </summary>
		public void RemoveElement(string name)
		{
			lock (xmllock)
			{
				var root = Root;
				if (root == null)
					return;
				// Unlike SetElement, this removes every child with the name, and it does not
				// create a file that is missing.
				root.Elements(name).Remove();
				root.Save(configFile);
			}
		}

		private XElement LoadOrCreateRoot()
		{
			if (System.IO.File.Exists(configFile))
				return XElement.Load(configFile);
			var dir = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(configFile));
			System.IO.Directory.CreateDirectory(dir);
			// The parameterless constructor and Open both pass a null rootName, so a file they
			// create gets a Settings root.
			return new XElement(rootName ?? "Settings");
		}
		[MethodImplAttribute(MethodImplOptions.Synchronized)]
		public bool SaveInfoToConfig(XElement xElement)
		{
			// SetElement enters xmllock again on this thread. Monitor locks are re-entrant, so the
			// thread does not block itself.
			lock (xmllock)
			{
				try
				{
					SetElement(xElement);
					return true;
				}
				catch (Exception ex)
				{
					return false;
				}
			}
		}
		public async Task<XElement> ReadConfigInfoAsync(string xElementName)
		{
			// No lock is taken here, and the file is read synchronously, so the task returned is
			// already complete.
			XElement xRoot = XElement.Load(configFile);
			if (!xRoot.IsEmpty)
			{
				if (xRoot.Elements(xElementName).Any())
				{
					return await Task.FromResult(xRoot.Element(xElementName));
				}
			}

			return await Task.FromResult<XElement>(null);
		}
		public XElement ReadConfigInfo(string xElementName)
		{
			// Reads the embedded Settings resource rather than configFile, so changes saved to the
			// file never appear here.
			XElement xRoot = XElement.Parse(Properties.Resources.Settings);
			if (!xRoot.IsEmpty)
			{
				if (xRoot.Elements(xElementName).Any())
				{
					return xRoot.Element(xElementName);
				}
			}

			return null;
		}
		private void GetRoot()
		{
			try
			{
				if (!System.IO.File.Exists(configFile))
				{

				}
			}
			catch (Exception ex)
			{
			}
		}
		[MethodImplAttribute(MethodImplOptions.Synchronized)]
		public bool SetAttributesValueAndSave(string elementsName, string containsKey, string containsValue, string setKey, object setValue)
		{

			try
			{
				XElement xRoot = XElement.Load(configFile);
				if (!xRoot.IsEmpty)
				{
					if (xRoot.Element(elementsName) != null)
					{
					}
				}

				return true;
			}
			catch (Exception ex)
			{
				return false;
			}
		}
		[MethodImplAttribute(MethodImplOptions.Synchronized)]
		public bool SetAttributeValueAndSave(string elementName, string setKey, object setValue)
		{
			lock (xmllock)
			{
				try
				{
					XElement xRoot = XElement.Load(configFile);
					if (!xRoot.IsEmpty)
					{
						if (xRoot.Element(elementName) != null)
						{
							// Only an existing attribute on the first matching element is updated.
							// If the element or the attribute is missing, nothing is saved and the
							// method still returns true. Convert.ToString turns a setValue of 5
							// into "5".
							XAttribute xatrr = xRoot.Element(elementName).Attribute(setKey);
							if (xatrr != null)
							{
								xatrr.Value = Convert.ToString(setValue);
								xRoot.Save(configFile);
							}
						}
					}
					return true;
				}
				catch (Exception ex)
				{
					return false;
				}
			}
		}
		[MethodImplAttribute(MethodImplOptions.Synchronized)]
		public bool SetValues(string elementName, object value)
		{
			lock (xmllock)
			{
				try
				{
					XElement xRoot = XElement.Load(configFile);
					// Only the first element with this name receives the value. If none exists,
					// nothing is saved and true is still returned; false comes only from an
					// exception.
					if (xRoot.Elements(elementName).Any())
					{
						xRoot.Element(elementName).SetValue(value);
						xRoot.Save(configFile);
					}
					return true;
				}
				catch (Exception ex)
				{
					return false;
				}
			}
		}
		[MethodImplAttribute(MethodImplOptions.Synchronized)]
		public bool SetValue(string elementName, object value)
		{
			lock (xmllock)
			{
				try
				{
					XElement xRoot = XElement.Load(configFile);
					// Behaves the same as SetValues.
					if (xRoot.Elements(elementName).Any())
					{
						xRoot.Element(elementName).SetValue(value);
						xRoot.Save(configFile);
					}
					return true;
				}
				catch (Exception ex)
				{
					return false;
				}
			}
		}
	}
}
