namespace Cake3
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	/// <summary>
	/// The entries of an archive. It holds them all, and shows those in Directory ('' being the
	/// top) and, with Subdir, those in its subfolders too, sorted and possibly reversed. A new
	/// list shows all that it holds.
	/// </summary>
	public class ContentList
	{
		private List<ContentType> items = new List<ContentType>();
		// what is shown; null when it must be worked out again
		private List<ContentType> shown;
		private string directory = "";
		private bool subdir = true;
		private bool reverse;
		private ContentType.SortMetric? metric;

		/// <summary>
		/// Occurs when what the list shows has changed.
		/// </summary>
		public event EventHandler OnItemChanged;

		/// <summary>
		/// Adds an entry.
		/// </summary>
		/// <param name="item">The entry.</param>
		public void Add(ContentType item)
		{
			items.Add(item);
			shown = null;
		}

		/// <summary>
		/// Removes all entries.
		/// </summary>
		public void Clear()
		{
			items.Clear();
			shown = null;
		}

		/// <summary>
		/// Gets the number of entries held, shown or not.
		/// </summary>
		public int TotalCount
		{
			get { return items.Count; }
		}

		/// <summary>
		/// Gets the number of entries shown.
		/// </summary>
		public int Count
		{
			get { return Shown.Count; }
		}

		/// <summary>
		/// Gets the shown entry at the specified index.
		/// </summary>
		public ContentType this[int index]
		{
			get { return Shown[index]; }
		}

		/// <summary>
		/// Gets or sets the folder shown; '' is the top.
		/// </summary>
		public string Directory
		{
			get { return directory; }
			set { directory = value; Changed(); }
		}

		/// <summary>
		/// Gets or sets whether the entries in the subfolders of Directory are shown too.
		/// </summary>
		public bool Subdir
		{
			get { return subdir; }
			set { subdir = value; Changed(); }
		}

		/// <summary>
		/// Gets or sets whether the order is turned round.
		/// </summary>
		public bool Reverse
		{
			get { return reverse; }
			set { reverse = value; Changed(); }
		}

		/// <summary>
		/// Sorts the entries, in the unreversed order.
		/// </summary>
		/// <param name="sortMetric">What to sort by.</param>
		public void Sort(ContentType.SortMetric sortMetric)
		{
			metric = sortMetric;
			reverse = false;
			Changed();
		}

		/// <summary>
		/// Raises OnItemChanged; what is shown is worked out again when next asked for.
		/// </summary>
		internal void Changed()
		{
			shown = null;
			if (OnItemChanged != null) OnItemChanged(this, EventArgs.Empty);
		}

		private List<ContentType> Shown
		{
			get
			{
				if (shown == null)
				{
					string dir = Folder(directory);
					IEnumerable<ContentType> list = items.Where(ct =>
					{
						string folder = Folder(Utils.ExtractFilePath(ct.fileName));
						return folder == dir || (subdir && (dir == "" || folder.StartsWith(dir + "/")));
					});
					if (metric != null) list = list.OrderBy(ct => Key(ct, metric.Value));
					shown = list.ToList();
					if (reverse) shown.Reverse();
				}
				return shown;
			}
		}

		private static string Folder(string path)
		{
			return path.Replace('\\', '/').Trim('/');
		}

		private static IComparable Key(ContentType ct, ContentType.SortMetric sortMetric)
		{
			switch (sortMetric)
			{
				case ContentType.SortMetric.FileName: return Utils.ExtractFileName(ct.fileName).ToLower();
				case ContentType.SortMetric.Type: return Utils.GetFileType(ct.fileName);
				case ContentType.SortMetric.Size: return ct.fileSize;
				case ContentType.SortMetric.Date: return ct.fileTime;
				case ContentType.SortMetric.PackedSize: return ct.filePackedSize;
				// as FileList shows it: zero-size entries count as 100%
				case ContentType.SortMetric.Ratio: return ct.fileSize == 0 ? 1.0 : (double)ct.filePackedSize / ct.fileSize;
				default: return Utils.ExtractFilePath(ct.fileName).ToLower();
			}
		}
	}
}
