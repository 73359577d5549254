namespace Cake3
{
	using System;
	using System.IO;

	/// <summary>
	/// File name and file system helpers. Names may use '/' and '\' alike.
	/// </summary>
	public static partial class Utils
	{
		/// <summary>
		/// Gets the name of a file without its folder.
		/// </summary>
		/// <param name="fileName">The file name.</param>
		public static string ExtractFileName(string fileName)
		{
			return fileName.Substring(fileName.LastIndexOfAny(new char[] { '/', '\\' }) + 1);
		}

		/// <summary>
		/// Gets the folder of a file with its trailing separator, or "" if it has none.
		/// </summary>
		/// <param name="fileName">The file name.</param>
		public static string ExtractFilePath(string fileName)
		{
			return fileName.Substring(0, fileName.LastIndexOfAny(new char[] { '/', '\\' }) + 1);
		}

		/// <summary>
		/// Gets the extension of a file with its dot, or "" if it has none.
		/// </summary>
		/// <param name="fileName">The file name.</param>
		public static string ExtractFileExt(string fileName)
		{
			string name = ExtractFileName(fileName);
			int dot = name.LastIndexOf('.');
			return dot < 0 ? "" : name.Substring(dot);
		}

		/// <summary>
		/// Gives a size in kilobytes, rounded up as Explorer does ("2 KB").
		/// </summary>
		/// <param name="size">The size in bytes.</param>
		public static string SizeInK(long size)
		{
			return ((size + 1023) / 1024).ToString("N0") + " KB";
		}

		/// <summary>
		/// Tells whether a folder exists.
		/// </summary>
		/// <param name="path">The folder.</param>
		public static bool DirectoryExists(string path)
		{
			return Directory.Exists(path);
		}

		/// <summary>
		/// Ends a folder with the platform's separator unless it already ends with one.
		/// </summary>
		/// <param name="path">The folder.</param>
		public static string AppendSlash(string path)
		{
			return path.EndsWith("/") || path.EndsWith("\\") ? path : path + Path.DirectorySeparatorChar;
		}
	}
}
