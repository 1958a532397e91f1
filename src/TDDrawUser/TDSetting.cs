using System;
using System.Collections.Generic;
using System.Globalization;

namespace TDDrawUser
{
	/// <summary>
	/// The stored values of one module (a window or a panel), by key. TDGlobalSetting loads and
	/// saves every module in one plain file, so a value set now is there on the next run.
	/// </summary>
	public class TDSetting
	{
		#region Variable

		private static Dictionary<string, TDSetting> MyModuleList = new Dictionary<string, TDSetting>();

		private string MyName;

		private Dictionary<string, string> MyValueList = new Dictionary<string, string>();
		#endregion

		#region Main

		private TDSetting(string Name)
		{
			this.MyName = Name;
		}

		/// <summary>Returns the module of this name, creating an empty one if none is stored.</summary>
		public static TDSetting GetModuleAlways(string Name)
		{
			TDSetting Module;
			lock (MyModuleList)
			{
				if (!MyModuleList.TryGetValue(Name, out Module))
				{
					Module = new TDSetting(Name);
					MyModuleList.Add(Name, Module);
				}
			}
			return Module;
		}

		public string Name
		{
			get
			{
				return this.MyName;
			}
		}

		/// <summary>Every module, for TDGlobalSetting to save.</summary>
		internal static List<TDSetting> ModuleList
		{
			get
			{
				lock (MyModuleList)
				{
					return new List<TDSetting>(MyModuleList.Values);
				}
			}
		}

		/// <summary>The raw key and text pairs, for TDGlobalSetting to load and save.</summary>
		internal Dictionary<string, string> ValueList
		{
			get
			{
				return this.MyValueList;
			}
		}
		#endregion

		#region Get

		/// <summary>The stored text, or Default when the key is not stored.</summary>
		public string GetString(string Key, string Default)
		{
			string Value;
			if (this.MyValueList.TryGetValue(Key, out Value))
			{
				return Value;
			}
			return Default;
		}

		public bool GetBoolean(string Key, bool Default)
		{
			bool Value;
			if (bool.TryParse(this.GetString(Key, null), out Value))
			{
				return Value;
			}
			return Default;
		}

		/// <summary>The stored number when it parses and lies between Minimum and Maximum, else Default.</summary>
		public int GetInt32(string Key, int Minimum, int Maximum, int Default)
		{
			int Value;
			if (int.TryParse(this.GetString(Key, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out Value) && Value >= Minimum && Value <= Maximum)
			{
				return Value;
			}
			return Default;
		}

		public uint GetUInt32(string Key, uint Minimum, uint Maximum, uint Default)
		{
			uint Value;
			if (uint.TryParse(this.GetString(Key, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out Value) && Value >= Minimum && Value <= Maximum)
			{
				return Value;
			}
			return Default;
		}

		public byte GetByte(string Key, byte Minimum, byte Maximum, byte Default)
		{
			byte Value;
			if (byte.TryParse(this.GetString(Key, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out Value) && Value >= Minimum && Value <= Maximum)
			{
				return Value;
			}
			return Default;
		}
		#endregion

		#region Set

		/// <summary>Stores the text; null removes the key, so the next Get returns its default.</summary>
		public void SetString(string Key, string Value)
		{
			if (Value == null)
			{
				this.MyValueList.Remove(Key);
				return;
			}
			this.MyValueList[Key] = Value;
		}

		public void SetBoolean(string Key, bool Value)
		{
			this.MyValueList[Key] = Value.ToString();
		}

		public void SetInt32(string Key, int Value)
		{
			this.MyValueList[Key] = Value.ToString(CultureInfo.InvariantCulture);
		}

		public void SetUInt32(string Key, uint Value)
		{
			this.MyValueList[Key] = Value.ToString(CultureInfo.InvariantCulture);
		}

		public void SetByte(string Key, byte Value)
		{
			this.MyValueList[Key] = Value.ToString(CultureInfo.InvariantCulture);
		}
		#endregion
	}
}
