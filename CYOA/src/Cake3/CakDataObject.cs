namespace Cake3
{
	using System;
	using System.IO;
	using System.Windows.Forms;

	/// <summary>
	/// A DataObject for dragging entries out of an archive. The entries are extracted into a
	/// fresh temp folder only when the file drop is asked for after the drop (InShellDragLoop
	/// set to 0), and only once.
	/// </summary>
	public class CakDataObject : DataObject
	{
		private string archiveName;
		private string[] names;
		private string password;
		private string tempFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		private bool extracted;

		/// <summary>
		/// Initializes a new instance of the <see cref="CakDataObject"/> class.
		/// </summary>
		/// <param name="archiveName">The archive's file name.</param>
		/// <param name="names">The names of the entries dragged.</param>
		/// <param name="password">The password of encrypted entries.</param>
		public CakDataObject(string archiveName, string[] names, string password)
		{
			this.archiveName = archiveName;
			this.names = names;
			this.password = password;
		}

		/// <summary>
		/// Gets where each entry will lie once extracted.
		/// </summary>
		public string[] TempFilenameList()
		{
			string[] Result = new string[names.Length];
			for (int I = 0; I < names.Length; I++)
				Result[I] = Path.Combine(tempFolder, names[I].Replace('/', Path.DirectorySeparatorChar));
			return Result;
		}

		/// <summary>
		/// Gets the data; the file drop, once the drop is done, after extracting the entries.
		/// </summary>
		public override object GetData(string format, bool autoConvert)
		{
			if (format == DataFormats.FileDrop && !extracted && Equals(base.GetData("InShellDragLoop", false), 0))
			{
				extracted = true;
				Cakdir3 cakdir = new Cakdir3(archiveName);
				cakdir.ExtractOptions.password = password;
				cakdir.ExtractOptions.extractFile = names;
				cakdir.ExtractOptions.extractFolder = tempFolder;
				cakdir.Extract();
			}
			return base.GetData(format, autoConvert);
		}
	}
}
