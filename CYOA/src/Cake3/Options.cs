namespace Cake3
{
	using System;

	/// <summary>
	/// What Cakdir3.AddToFolder adds.
	/// </summary>
	public class AddOptions
	{
		/// <summary>
		/// How added files are named in the archive.
		/// </summary>
		public enum folderMode
		{
			/// <summary>Each file is stored under its path relative to baseFolder.</summary>
			Flatten
		}

		/// <summary>
		/// The files to add; a pattern such as docs/* stands for everything under that folder.
		/// </summary>
		public string[] addFile = new string[0];
		/// <summary>
		/// The folder the stored paths are relative to.
		/// </summary>
		public string baseFolder = "";
		/// <summary>
		/// How added files are named in the archive.
		/// </summary>
		public folderMode addFolder = folderMode.Flatten;
	}

	/// <summary>
	/// What Cakdir3.Extract extracts.
	/// </summary>
	public class ExtractOptions
	{
		/// <summary>
		/// The password of encrypted entries.
		/// </summary>
		public string password;
		/// <summary>
		/// The names of the entries to extract; all of them when empty.
		/// </summary>
		public string[] extractFile = new string[0];
		/// <summary>
		/// The folder to extract into.
		/// </summary>
		public string extractFolder = "";
	}
}
