using System;
using System.Collections.Generic;

namespace TDDrawUser
{
	/// <summary>
	/// What the main frame tells the program info window: the program's name and id and the file
	/// extensions the program opens.
	/// </summary>
	public class TDMainInfoArgs
	{
		private string MyProgramName;

		private string MyProgramID;

		private List<string> MyExtensionNames = new List<string>();

		private List<string> MyExtensions = new List<string>();

		private List<string> MyExtensionDescriptions = new List<string>();

		public string ProgramName
		{
			get
			{
				return this.MyProgramName;
			}
		}

		public string ProgramID
		{
			get
			{
				return this.MyProgramID;
			}
		}

		/// <summary>The file type names, in the order added (same index as Extensions).</summary>
		public List<string> ExtensionNames
		{
			get
			{
				return this.MyExtensionNames;
			}
		}

		/// <summary>The extensions with their dot, for example ".ppp".</summary>
		public List<string> Extensions
		{
			get
			{
				return this.MyExtensions;
			}
		}

		public List<string> ExtensionDescriptions
		{
			get
			{
				return this.MyExtensionDescriptions;
			}
		}

		public void AddProgramInfo(string Name, string ID)
		{
			this.MyProgramName = Name;
			this.MyProgramID = ID;
		}

		public void AddFileExtension(string Name, string Extension, string Description)
		{
			this.MyExtensionNames.Add(Name);
			this.MyExtensions.Add(Extension);
			this.MyExtensionDescriptions.Add(Description);
		}
	}
}
