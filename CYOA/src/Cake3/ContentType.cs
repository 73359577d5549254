namespace Cake3
{
	using System;

	/// <summary>
	/// One entry of an archive.
	/// </summary>
	public class ContentType
	{
		/// <summary>
		/// The ways a ContentList can be sorted, one for each of FileList's columns.
		/// </summary>
		public enum SortMetric
		{
			/// <summary>By file name, without its folder.</summary>
			FileName,
			/// <summary>By file type.</summary>
			Type,
			/// <summary>By size.</summary>
			Size,
			/// <summary>By time.</summary>
			Date,
			/// <summary>By packed size.</summary>
			PackedSize,
			/// <summary>By packed size over size.</summary>
			Ratio,
			/// <summary>By folder.</summary>
			Folder
		}

		/// <summary>
		/// The entry's name with its folder, as the archive stores it.
		/// </summary>
		public string fileName;
		/// <summary>
		/// The unpacked size.
		/// </summary>
		public long fileSize;
		/// <summary>
		/// The packed size.
		/// </summary>
		public long filePackedSize;
		/// <summary>
		/// The time of the file.
		/// </summary>
		public DateTime fileTime;
		/// <summary>
		/// Whether the entry needs a password.
		/// </summary>
		public bool fileEncrypted;
	}
}
