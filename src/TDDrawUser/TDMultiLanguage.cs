using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;

namespace TDDrawUser
{
	/// <summary>
	/// Writes and reads the language tables of language modules as one XML file. A module is a class
	/// with a static TwoLetterISOLanguageName property and static string[] table properties that
	/// rebuild in the new language when the name is set (see WelsaTroLanguage).
	/// </summary>
	/// <remarks>
	/// File layout: &lt;MultiLanguage Languages="de,en" Default="en"&gt; &lt;Module Name="type"&gt;
	/// &lt;Table Name="property"&gt; &lt;Text Index="0"&gt; &lt;Value ISO="de"&gt;...&lt;/Value&gt;.
	/// </remarks>
	public static class TDMultiLanguage
	{
		#region Variable

		private const string NameProperty = "TwoLetterISOLanguageName";

		private static string MyFilePath;

		private static XmlDocument MyDocument;

		private static string[] MyLanguages;

		private static string MyDefaultLanguage;
		#endregion

		#region Property

		/// <summary>The XML file; by default MultiLanguage.xml beside the program.</summary>
		public static string FilePath
		{
			get
			{
				if (MyFilePath == null)
				{
					return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MultiLanguage.xml");
				}
				return MyFilePath;
			}
			set
			{
				MyFilePath = value;
			}
		}
		#endregion

		#region Save

		/// <summary>Starts a new file for the comma separated Languages, Default being the fallback.</summary>
		public static void SaveBeginXml(string Languages, string DefaultLanguage)
		{
			MyLanguages = Languages.Split(new char[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries);
			MyDefaultLanguage = DefaultLanguage;
			MyDocument = new XmlDocument();
			MyDocument.AppendChild(MyDocument.CreateXmlDeclaration("1.0", "utf-8", null));
			XmlElement Root;
			Root = MyDocument.CreateElement("MultiLanguage");
			Root.SetAttribute("Languages", string.Join(",", MyLanguages));
			Root.SetAttribute("Default", DefaultLanguage);
			MyDocument.AppendChild(Root);
		}

		/// <summary>Adds every table of the module, filled once per language of SaveBeginXml.</summary>
		public static void SaveModule(Type Module)
		{
			PropertyInfo Language;
			Language = Module.GetProperty(NameProperty, BindingFlags.Public | BindingFlags.Static);
			if (MyDocument == null || Language == null)
			{
				return;
			}
			object Current;
			Current = Language.GetValue(null, null);
			XmlElement ModuleElement;
			ModuleElement = MyDocument.CreateElement("Module");
			ModuleElement.SetAttribute("Name", Module.FullName);
			MyDocument.DocumentElement.AppendChild(ModuleElement);
			foreach (PropertyInfo Table in GetTables(Module))
			{
				XmlElement TableElement;
				TableElement = MyDocument.CreateElement("Table");
				TableElement.SetAttribute("Name", Table.Name);
				ModuleElement.AppendChild(TableElement);
				// Each text row collects its value in every language.
				XmlElement[] Rows;
				Rows = new XmlElement[0];
				foreach (string ISO in MyLanguages)
				{
					Language.SetValue(null, ISO, null);
					string[] Texts;
					Texts = (string[])Table.GetValue(null, null);
					if (Texts == null)
					{
						continue;
					}
					if (Rows.Length < Texts.Length)
					{
						Array.Resize(ref Rows, Texts.Length);
					}
					for (int i = 0; i < Texts.Length; i++)
					{
						if (Texts[i] == null)
						{
							continue;
						}
						if (Rows[i] == null)
						{
							Rows[i] = MyDocument.CreateElement("Text");
							Rows[i].SetAttribute("Index", i.ToString());
						}
						XmlElement Value;
						Value = MyDocument.CreateElement("Value");
						Value.SetAttribute("ISO", ISO);
						Value.InnerText = Texts[i];
						Rows[i].AppendChild(Value);
					}
				}
				foreach (XmlElement Row in Rows)
				{
					if (Row != null)
					{
						TableElement.AppendChild(Row);
					}
				}
			}
			// The module goes back to the language it had.
			Language.SetValue(null, Current, null);
		}

		/// <summary>Writes the file to FilePath and ends the save.</summary>
		public static void SaveEndXml()
		{
			if (MyDocument == null)
			{
				return;
			}
			XmlWriterSettings Settings;
			Settings = new XmlWriterSettings();
			Settings.Indent = true;
			Settings.IndentChars = "\t";
			Settings.Encoding = new UTF8Encoding(false);
			using (XmlWriter Writer = XmlWriter.Create(FilePath, Settings))
			{
				MyDocument.Save(Writer);
			}
			MyDocument = null;
		}
		#endregion

		#region Load

		/// <summary>Opens FilePath; false when there is no readable language file.</summary>
		public static bool LoadBeginXml()
		{
			MyDocument = null;
			if (!File.Exists(FilePath))
			{
				return false;
			}
			try
			{
				XmlDocument Document;
				Document = new XmlDocument();
				Document.Load(FilePath);
				if (Document.DocumentElement == null || Document.DocumentElement.Name != "MultiLanguage")
				{
					return false;
				}
				MyDocument = Document;
				MyDefaultLanguage = Document.DocumentElement.GetAttribute("Default");
				return true;
			}
			catch (XmlException)
			{
				return false;
			}
			catch (IOException)
			{
				return false;
			}
		}

		/// <summary>
		/// Sets the module to ISO and overwrites its tables with the file's texts in ISO, or in the
		/// file's default language where ISO has none. Texts the file lacks keep the built-in ones.
		/// </summary>
		public static void LoadModule(Type Module, string ISO)
		{
			PropertyInfo Language;
			Language = Module.GetProperty(NameProperty, BindingFlags.Public | BindingFlags.Static);
			if (Language == null)
			{
				return;
			}
			Language.SetValue(null, ISO, null);
			if (MyDocument == null)
			{
				return;
			}
			XmlElement ModuleElement;
			ModuleElement = null;
			foreach (XmlElement Element in MyDocument.DocumentElement.GetElementsByTagName("Module"))
			{
				if (Element.GetAttribute("Name") == Module.FullName)
				{
					ModuleElement = Element;
					break;
				}
			}
			if (ModuleElement == null)
			{
				return;
			}
			foreach (XmlElement TableElement in ModuleElement.GetElementsByTagName("Table"))
			{
				PropertyInfo Table;
				Table = Module.GetProperty(TableElement.GetAttribute("Name"), BindingFlags.Public | BindingFlags.Static);
				if (Table == null || Table.PropertyType != typeof(string[]))
				{
					continue;
				}
				// The table property hands out the same array until the language changes again, so
				// writing into it changes the texts every reader gets.
				string[] Texts;
				Texts = (string[])Table.GetValue(null, null);
				if (Texts == null)
				{
					continue;
				}
				foreach (XmlElement Row in TableElement.GetElementsByTagName("Text"))
				{
					int Index;
					if (!int.TryParse(Row.GetAttribute("Index"), out Index) || Index < 0 || Index >= Texts.Length)
					{
						continue;
					}
					string Text;
					Text = GetValue(Row, ISO);
					if (Text == null)
					{
						Text = GetValue(Row, MyDefaultLanguage);
					}
					if (Text != null)
					{
						Texts[Index] = Text;
					}
				}
			}
		}

		/// <summary>Ends the load.</summary>
		public static void LoadEndXml()
		{
			MyDocument = null;
		}
		#endregion

		#region Other

		private static PropertyInfo[] GetTables(Type Module)
		{
			return Array.FindAll(Module.GetProperties(BindingFlags.Public | BindingFlags.Static), delegate(PropertyInfo Property)
			{
				return Property.PropertyType == typeof(string[]) && Property.CanRead;
			});
		}

		private static string GetValue(XmlElement Row, string ISO)
		{
			foreach (XmlElement Value in Row.GetElementsByTagName("Value"))
			{
				if (Value.GetAttribute("ISO") == ISO)
				{
					return Value.InnerText;
				}
			}
			return null;
		}
		#endregion
	}
}
