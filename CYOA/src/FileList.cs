namespace CYOA
{
	using System;
	using System.Windows.Forms;

	using Cake3;
	using CYOA.Controls;
	using System.Drawing;

	/// <summary>
	/// Essentially a virtual ListView for displaying Cakdir3 CONTENT. This is an
	/// optimized replacement for the listFiles ListView, which is extremely sluggish
	/// for working with HUGE archives.
	/// 
	/// This class is derived from the std .NET control, just to keep things simple for
	/// the GUI, but it's a different monster internally.
	/// </summary>
	public class FileList : ListView
	{
		#region Members
		CYOA.Controls.IconDispenserMini iconDispenser;
		ContentList selectedList = new ContentList();
		Cakdir3 cakdir;
		ContentList contentList;
		int lastSortColumn;
		/// <summary>
		/// Occurs when [on reload required].
		/// </summary>
		public EventHandler OnReloadRequired;
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="FileList"/> class.
		/// </summary>
		public FileList()
			: base()
		{
			// setup the image dispensor
			iconDispenser = new IconDispenserMini();
			SmallImageList = iconDispenser.SmallImages;
			LargeImageList = iconDispenser.LargeImages;

			// setup columns
			Columns.Add("Filename", 200);
			Columns.Add("Type", 100);
			Columns.Add("Size", 60);
			Columns.Add("Time", 150);
			Columns.Add("PackedSize", 60);
			Columns.Add("Ratio", 60);
			Columns.Add("Folder", 300);

			// some other options
			VirtualMode = true;
			View = View.Details;
			UseCompatibleStateImageBehavior = false;
			this.AllowDrop = true;

			// event wireup
			ColumnClick += FileList_ColumnClick;
			SelectedIndexChanged += FileList_SelectedIndexChanged;
			VirtualItemsSelectionRangeChanged += FileList_SelectedIndexChanged;
			RetrieveVirtualItem += FileList_RetrieveVirtualItem;
			ItemDrag += FileList_ItemDrag;
			QueryContinueDrag += FileList_QueryContinueDrag;
			DragOver += FileList_DragOver;
			DragDrop += FileList_DragDrop;
		}


		/// <summary>
		/// Initializes the file list with no cakdir attached.
		/// </summary>
		public void InitFileList()
		{
			// start with a 0 size list; this is just for initializing
			// the list view and would be the default if no cakdir was
			// wired up to us. Then it can be manually populated if
			// needed.
			VirtualListSize = 0;
		}


		/// <summary>
		/// Initializes the file list from a cakdir.
		/// </summary>
		/// <param name="aCakdir">The cakdir.</param>
		public void InitFileList(Cakdir3 aCakdir)
		{
			// keep a copy
			cakdir = aCakdir;

			// set the content list to a 0 size virtual list.
			InitFileList();

			// update to the current number of items if a cakdir was passed
			if (aCakdir == null) return;

			// get a copy of the content list; this is the list of
			// items in the archive directory listed in the cakdir
			contentList = aCakdir.Archive_Contents;

			// wire to the content list if it should change
			contentList.OnItemChanged += new EventHandler(ContentList_OnItemChanged);

			// always use subdir in the GUI
			contentList.Subdir = true;

			// reset to the top level
			contentList.Directory = "";

			// sort as a first action
			lastSortColumn = -1;
			// With lastSortColumn at -1, this always does a real sort by file name rather than
			// toggling Reverse.
			SortColumn(0);
		}


		/// <summary>
		/// Resets the FileList. You should call this after operating on any
		/// data source operations attached to the content list.
		/// </summary>
		public void ResetFileList()
		{
			// Setting the size to the same value does nothing, so dropping to 0 first makes the
			// control throw away items it already fetched, even when the count has not changed.
			VirtualListSize = 0;
			if (contentList != null) VirtualListSize = contentList.Count;
		}


		/// <summary>
		/// Sorts the content list by column.
		/// </summary>
		/// <param name="Column">The column.</param>
		public void SortColumn(int Column)
		{
			// reversing?
			if (Column == lastSortColumn)
				cakdir.Archive_Contents.Reverse = !cakdir.Archive_Contents.Reverse;
			else
				// sort by header
				switch (Column)
				{
					// The case numbers follow the order of Columns.Add in the constructor, so
					// reorder both together. Clicking the same column again only flips Reverse.
					case 0: cakdir.Archive_Contents.Sort(ContentType.SortMetric.FileName); break;
					case 1: cakdir.Archive_Contents.Sort(ContentType.SortMetric.Type); break;
					case 2: cakdir.Archive_Contents.Sort(ContentType.SortMetric.Size); break;
					case 3: cakdir.Archive_Contents.Sort(ContentType.SortMetric.Date); break;
					case 4: cakdir.Archive_Contents.Sort(ContentType.SortMetric.PackedSize); break;
					case 5: cakdir.Archive_Contents.Sort(ContentType.SortMetric.Ratio); break;
					case 6: cakdir.Archive_Contents.Sort(ContentType.SortMetric.Folder); break;
				}

			// save last sort column
			lastSortColumn = Column;
		}

		// Update a content item's details
		private void UpdateContentItem(ref ListViewItem item, ContentType ct)
		{
			// tag this item
			item.Tag = ct;

			// add some details
			item.Text = Utils.ExtractFileName(ct.fileName);
			// The asterisk marks encrypted entries. The extension below is taken from ct.fileName,
			// so the marker never affects the icon.
			if (ct.fileEncrypted) item.Text += "*";
			string ext = Utils.ExtractFileExt(ct.fileName).ToLower();
			item.ImageIndex = iconDispenser[ext].Id;
			item.SubItems.Add(iconDispenser[ext].Type);
			item.SubItems.Add(Utils.SizeInK(ct.fileSize));
			item.SubItems.Add(ct.fileTime.ToString("dd MMM yyyy [HH:mm]"));
			item.SubItems.Add(Utils.SizeInK(ct.filePackedSize));

			// ratio?
			if (ct.fileSize != 0)
			{
				// Packed over unpacked as a truncated percentage: 300 of 1000 gives 30%, and 999
				// of 1000 gives 99%. Zero-size entries skip this and show 100%.
				int ratio = (int)((float)ct.filePackedSize / (float)ct.fileSize * 100.0f);
				item.SubItems.Add(ratio.ToString() + "%");
			}
			else item.SubItems.Add("100%");

			// folder
			item.SubItems.Add(Utils.ExtractFilePath(ct.fileName));
		}

		// click a column header - sort!
		private void FileList_ColumnClick(
			object sender, ColumnClickEventArgs e)
		{
			// don't do anything unless a cakdir is attached
			if (cakdir == null) return;

			// sort this column
			SortColumn(e.Column);
		}

		// Some items were changed, force a reset
		/// <summary>
		/// Handles the OnItemChanged event of the ContentList control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		public void ContentList_OnItemChanged(object sender, EventArgs e)
		{
			ResetFileList();
		}

		/// <summary>
		/// Selected indices refer to the current sort order, so the entries are copied now, before
		/// a re-sort or re-list moves them.
		/// </summary>
		private void FileList_SelectedIndexChanged(
			object sender, EventArgs e)
		{
			// reset list each click
			selectedList.Clear();

			// for each selected item, create a reference to it.
			// Make a copy as we modify our device with future
			// actions, and these references could be lost.
			foreach (int I in SelectedIndices)
				selectedList.Add(cakdir.Archive_Contents[I]);
		}

		private void FileList_RetrieveVirtualItem(
			object sender, RetrieveVirtualItemEventArgs e)
		{
			// The handler must always set e.Item, because a virtual ListView throws if it is left
			// null. A null cakdir or a failing lookup lands in the catch and empties the list.
			try
			{
				// if this item is in range...
				if (e.ItemIndex < cakdir.Archive_Contents.Count)
				{
					// get the details
					ContentType ct = cakdir.Archive_Contents[e.ItemIndex];

					// return it!
					ListViewItem item = new ListViewItem();
					UpdateContentItem(ref item, ct);
					e.Item = item;
				}
				else
				{
					// not in range - return a blank string
					e.Item = new ListViewItem("");
					for (int I = 0; I < Columns.Count; I++)
						e.Item.SubItems.Add("");
					// The index is past the contents, which have shrunk, so the list is collapsed
					// until the next reset.
					VirtualListSize = 0;
				}
			}
			catch
			{
                e.Item = new ListViewItem(" ");
                for (int I = 0; I < Columns.Count; I++)
                    e.Item.SubItems.Add(" ");
                Items.Clear();
                VirtualListSize = 0;
            }
		}

		/// <summary>
		/// Gets the selected list.
		/// </summary>
		public ContentList SelectedList
		{
			get { return selectedList; }
		}
		/// <summary>
		/// Gets the filename of each selected item in the list.
		/// </summary>
		/// <value>
		/// A list containing the filenames of selected items.
		/// </value>
		public string[] SelectionList
		{
			get
			{
				string[] Result = new string[selectedList.TotalCount];
				for (int I = 0; I < selectedList.TotalCount; I++)
				{
					Result[I] = selectedList[I].fileName;
				}
				return Result;
			}
		}
		/// <summary>
		/// Gets the content list for each selected item in the list.
		/// </summary>
		public ContentType[] SelectionContentList
		{
			get
			{
				ContentType[] Result = new ContentType[selectedList.TotalCount];
				for (int I = 0; I < selectedList.TotalCount; I++)
				{
					Result[I] = selectedList[I];
				}
				return Result;
			}
		}
		CakDataObject dataObj;
		private void FileList_ItemDrag(object sender, ItemDragEventArgs e)
		{
			// Kept in a field so that QueryContinueDrag can flag this same object when the drop
			// completes.
			dataObj = new CakDataObject(cakdir.ArchiveName, SelectionList, cakdir.ExtractOptions.password);
			dataObj.SetData(DataFormats.FileDrop, dataObj.TempFilenameList());
			dataObj.SetData("Preferred DropEffect", DragDropEffects.Move);
			dataObj.SetData("InShellDragLoop", 1);
			// Stops the list from accepting its own outgoing drag as files to add. It is turned
			// back on in QueryContinueDrag on cancel or drop.
			AllowDrop = false;
			DoDragDrop(dataObj, DragDropEffects.Copy | DragDropEffects.Move);
		}

		private void FileList_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
		{
			// Escape was pressed, cancel the drag operation and
			// clear the clipboard.
			if (e.EscapePressed)
			{
				e.Action = DragAction.Cancel;
				AllowDrop = true;
			}
			else
			{
				// The mouse button was released, complete the
				// drag operation.
				if (e.KeyState == 0)
				{
					// drop is complete; since a new instance of CakDataObject is always retrieved,
					// we'll stop the current extraction when it gets to the next instance (this one)
					// if it's extracting...
					dataObj.SetData("InShellDragLoop", 0);

					// mark a drop
					e.Action = DragAction.Drop;
					// A KeyState of 0 means no mouse button or modifier key is still held.
					AllowDrop = true;
				}
				// Otherwise, continue with the operation.
				else e.Action = DragAction.Continue;
			}
		}

		/// <summary>
		/// A drop is offered only when an archive is open and cakdir reports that it can add files.
		/// </summary>
		private void FileList_DragOver(object sender, DragEventArgs e)
		{
			// see if it's true that files are hovering near the list
			if (e.Data.GetDataPresent(DataFormats.FileDrop) &&
				cakdir != null && cakdir.ArchiveName != "" && cakdir.CanAdd)
			{
				// can copy
				e.Effect = DragDropEffects.Copy;
			}
			else
			{
				e.Effect = DragDropEffects.None;
			}
		}

		private void FileList_DragDrop(object sender, DragEventArgs e)
		{
			// see if in fact files were dragged on to the listview
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				// get the current destination folder
				string destFolder = cakdir.Archive_Contents.Directory;

				// get the fileList
				string[] fileList = (string[])e.Data.GetData(DataFormats.FileDrop);

				// fix paths for folders
                // get the base folder
                string baseFolder = Utils.ExtractFilePath(fileList[0]);
                // The base folder comes from the first dropped item only. Folders become wildcard
                // patterns, such as docs plus a slash plus *, so their contents are added.
                for (int I = 0; I < fileList.Length; I++)
					if (Utils.DirectoryExists(fileList[I])) fileList[I] = Utils.AppendSlash(fileList[I]) + "*";

				// set the options
				cakdir.AddOptions.addFolder = AddOptions.folderMode.Flatten;
				cakdir.AddOptions.baseFolder = baseFolder;
				cakdir.AddOptions.addFile = fileList;
				
				// perform the add
				cakdir.AddToFolder(destFolder);

				// refresh the file listing
				cakdir.List("*");

				// tell the main screen it needs to update (for things like CAN_ADD changes)
				if (OnReloadRequired != null) OnReloadRequired(this, new EventArgs());
			}
		}
	}
}
