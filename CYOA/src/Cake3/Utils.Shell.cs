// STAND-IN: on Windows these come from the shell (SHGetFileInfo), which Mono lacks. Here the type
// is given in Windows' own words for a type it does not know ("TXT File"), and the icons are plain
// placeholders of 16x16 and 32x32.
namespace Cake3
{
	using System;
	using System.Drawing;

	public static partial class Utils
	{
		/// <summary>
		/// Gets the type of a file as Windows names it.
		/// </summary>
		/// <param name="fileName">The file name.</param>
		public static string GetFileType(string fileName)
		{
			string ext = ExtractFileExt(fileName);
			return ext.Length > 1 ? ext.Substring(1).ToUpper() + " File" : "File";
		}

		/// <summary>
		/// Gets the small (16x16) icon of a file.
		/// </summary>
		/// <param name="fileName">The file name.</param>
		public static Image GetSmallFileIcon(string fileName)
		{
			return PlaceholderIcon(16);
		}

		/// <summary>
		/// Gets the large (32x32) icon of a file.
		/// </summary>
		/// <param name="fileName">The file name.</param>
		public static Image GetLargeFileIcon(string fileName)
		{
			return PlaceholderIcon(32);
		}

		// a white page with a grey border
		private static Image PlaceholderIcon(int size)
		{
			Bitmap icon = new Bitmap(size, size);
			using (Graphics g = Graphics.FromImage(icon))
			{
				g.FillRectangle(Brushes.White, size / 8, 0, size * 3 / 4, size - 1);
				g.DrawRectangle(Pens.Gray, size / 8, 0, size * 3 / 4, size - 1);
			}
			return icon;
		}
	}
}
