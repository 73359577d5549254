/*
 * Exercises the archive browsing and extraction code against a small zip built in a temp folder:
 * listing into a FileList, header sorting, selection, drag-and-drop in both directions, the
 * progress screen and work item, and the ContentList's folder filter and reverse order.
 * TestFileList raises the ListView's protected events the way user input does. Parallel runs are
 * disabled for the whole assembly, so these form tests and the message-loop pumping in them run
 * one at a time.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Cake3;
using Cake3.Queue;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CYOA.Tests
{
	// FileList reached as the program reaches it: through the ListView's own events.
	class TestFileList : FileList
	{
		public void ClickHeader(int column) { OnColumnClick(new ColumnClickEventArgs(column)); }
		/// <summary>
		/// Drop and Over both offer Copy as the allowed and current effect; Over returns whatever
		/// Effect the FileList's drag-over handler leaves in the args.
		/// </summary>
		public void Drop(IDataObject data) { OnDragDrop(new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy)); }
		public DragDropEffects Over(IDataObject data)
		{
			DragEventArgs e = new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy);
			OnDragOver(e);
			return e.Effect;
		}
		/// <summary>
		/// Row returns every subitem text of a row; below, index 1 is the type, 2 the size, 3 the
		/// date and 6 the folder.
		/// </summary>
		public string[] Row(int i) { return Items[i].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray(); }
		/// <summary>
		/// Names reads items by index up to VirtualListSize, so it follows the current sort and
		/// folder view.
		/// </summary>
		public string[] Names() { return Enumerable.Range(0, VirtualListSize).Select(i => Items[i].Text).ToArray(); }
	}

	// A zip in a temp folder: docs/ and pics/ plus a top file; pics/secret.txt is AES-encrypted with "pw".
	public class TestZip : IDisposable
	{
		/// <summary>
		/// Names and Sizes are parallel arrays: entry i gets Sizes[i] bytes.
		/// </summary>
		static readonly string[] Names = { "docs/readme.txt", "docs/notes.txt", "pics/photo.bin", "pics/secret.txt", "top.md" };
		static readonly int[] Sizes = { 650, 3000, 5000, 11, 5 };
		public readonly string Dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		public readonly string Zip;

		public TestZip()
		{
			Directory.CreateDirectory(Dir);
			Zip = Path.Combine(Dir, "test.zip");
			using (ZipOutputStream zip = new ZipOutputStream(File.Create(Zip)))
				for (int i = 0; i < Names.Length; i++)
				{
					// Only pics/secret.txt gets a password, and its entry uses a 256-bit AES key;
					// every other entry has key size 0.
					zip.Password = Names[i] == "pics/secret.txt" ? "pw" : null;
					zip.PutNextEntry(new ZipEntry(Names[i]) { AESKeySize = zip.Password == null ? 0 : 256 });
					// Every entry except photo.bin (i == 2) holds the repeating text 'a' + n % 3,
					// so secret.txt (11 bytes) is "abcabcabcab" and top.md (5 bytes) is "abcab".
					byte[] data = Enumerable.Range(0, Sizes[i]).Select(n => (byte)(i == 2 ? n * 7919 >> 3 : 'a' + n % 3)).ToArray();
					zip.Write(data, 0, data.Length);
				}
		}

		/// <summary>
		/// Removes the temp folder with the zip and anything extracted into it.
		/// </summary>
		public void Dispose() { Directory.Delete(Dir, true); }
	}

	/// <summary>
	/// xUnit creates a new instance for each test, so every test gets its own zip and folder from
	/// TestZip's constructor and Dispose.
	/// </summary>
	public class Cake3Tests : TestZip
	{
		static string Read(string path) { return File.ReadAllText(path); }

		/// <summary>
		/// Lists every entry into a fresh TestFileList and hands back the Cakdir3 so tests can
		/// change its options and contents.
		/// </summary>
		TestFileList Listed(out Cakdir3 cakdir)
		{
			cakdir = new Cakdir3(Zip);
			cakdir.List("*");
			TestFileList list = new TestFileList();
			list.InitFileList(cakdir);
			// as on screen: the ListView raises SelectedIndexChanged only once it has a handle
			Assert.NotEqual(IntPtr.Zero, list.Handle);
			return list;
		}

		[Fact]
		public void ListFillsFileList()
		{
			Cakdir3 cakdir;
			TestFileList list = Listed(out cakdir);
			// Names show without their folder, sorted by name, and the encrypted entry carries a
			// trailing '*'.
			Assert.Equal(new[] { "notes.txt", "photo.bin", "readme.txt", "secret.txt*", "top.md" }, list.Names());
			string[] row = list.Row(3);
			// secret.txt is 11 bytes, which SizeInK rounds up to 1 KB ((11 + 1023) / 1024 = 1);
			// GetFileType turns ".txt" into "TXT File".
			Assert.Equal(new[] { "secret.txt*", "TXT File", "1 KB" }, row.Take(3));
			Assert.Equal(DateTime.Now.ToString("dd MMM yyyy"), row[3].Substring(0, 11));
			Assert.Equal("pics/", row[6]);
			Assert.Equal("0%", list.Row(0)[5]);
			Assert.Equal("BIN File", list.Row(1)[1]);
			// The test expects one image per extension: the two .txt rows share an index, while
			// .txt, .bin and .md get three different ones.
			Assert.Equal(list.Items[0].ImageIndex, list.Items[2].ImageIndex);
			Assert.Equal(3, new[] { 0, 1, 4 }.Select(i => list.Items[i].ImageIndex).Distinct().Count());
		}

		[Fact]
		public void HeaderClickSortsThenReverses()
		{
			Cakdir3 cakdir;
			TestFileList list = Listed(out cakdir);
			// Column 2 is size: the first click sorts smallest first (5, 11, 650, 3000, 5000
			// bytes), the second click on the same header reverses it.
			list.ClickHeader(2);
			Assert.Equal(new[] { "top.md", "secret.txt*", "readme.txt", "notes.txt", "photo.bin" }, list.Names());
			list.ClickHeader(2);
			Assert.Equal(new[] { "photo.bin", "notes.txt", "readme.txt", "secret.txt*", "top.md" }, list.Names());
			// Sorting by the folder column puts top.md first, as its folder is empty.
			list.ClickHeader(6);
			Assert.Equal("top.md", list.Names()[0]);
		}

		[Fact]
		public void SelectionIsKept()
		{
			Cakdir3 cakdir;
			TestFileList list = Listed(out cakdir);
			list.SelectedIndices.Add(1);
			list.SelectedIndices.Add(3);
			// SelectionList gives full archive paths, without the '*' shown on encrypted rows.
			Assert.Equal(new[] { "pics/photo.bin", "pics/secret.txt" }, list.SelectionList);
			Assert.Equal(2, list.SelectedList.TotalCount);
			Assert.True(list.SelectionContentList[1].fileEncrypted);
			// kept after a sort moves the rows
			list.ClickHeader(2);
			// After sorting by size, rows 1 and 3 hold other entries, yet the selection still
			// starts with photo.bin, so it follows entries rather than row positions.
			Assert.Equal("pics/photo.bin", list.SelectionContentList[0].fileName);
		}

		[Fact]
		public void DropAddsUnderCurrentFolder()
		{
			Cakdir3 cakdir;
			TestFileList list = Listed(out cakdir);
			string drop = Path.Combine(Dir, "drop");
			Directory.CreateDirectory(Path.Combine(drop, "more", "sub"));
			File.WriteAllText(Path.Combine(drop, "new.txt"), "new");
			File.WriteAllText(Path.Combine(drop, "more", "sub", "deep.txt"), "deep");
			// The drop holds a single file and a folder with a nested subfolder; setting Directory
			// to "docs" before it places both under docs/.
			DataObject data = new DataObject(DataFormats.FileDrop, new[] { Path.Combine(drop, "new.txt"), Path.Combine(drop, "more") });
			bool reload = false;
			list.OnReloadRequired += delegate { reload = true; };
			cakdir.Archive_Contents.Directory = "docs";

			Assert.Equal(DragDropEffects.Copy, list.Over(data));
			list.Drop(data);

			Assert.True(reload);
			// The view shows docs and its subfolders: the two old docs files, new.txt, and
			// deep.txt added recursively with its relative path.
			Assert.Equal(new[] { "deep.txt", "new.txt", "notes.txt", "readme.txt" }, list.Names());
			Assert.Equal("docs/more/sub/", list.Row(0)[6]);
			// Five original entries plus the two dropped files.
			Assert.Equal(7, cakdir.Archive_Contents.TotalCount);
			TestFileList empty = new TestFileList();
			empty.InitFileList();
			// A FileList initialised without an archive refuses the drag with None.
			Assert.Equal(DragDropEffects.None, empty.Over(data));
		}

		[Fact]
		public void DragOutExtractsOnDropWithPassword()
		{
			Cakdir3 cakdir;
			TestFileList list = Listed(out cakdir);
			cakdir.ExtractOptions.password = "pw";
			list.SelectedIndices.Add(3);
			list.SelectedIndices.Add(4);
			// what FileList_ItemDrag and FileList_QueryContinueDrag do around the drag
			CakDataObject data = new CakDataObject(cakdir.ArchiveName, list.SelectionList, cakdir.ExtractOptions.password);
			// TempFilenameList only names where each selected entry will be extracted; nothing is
			// written yet.
			string[] temp = data.TempFilenameList();
			data.SetData(DataFormats.FileDrop, temp);
			// While InShellDragLoop is 1, reading FileDrop returns the names without extracting,
			// as the check on temp[0] shows.
			data.SetData("InShellDragLoop", 1);
			Assert.Equal(temp, data.GetData(DataFormats.FileDrop));
			Assert.False(File.Exists(temp[0]));

			// Once the flag is 0, the next read extracts both entries with the password,
			// secret.txt keeping its pics folder.
			data.SetData("InShellDragLoop", 0);
			Assert.Equal(temp, data.GetData(DataFormats.FileDrop));
			Assert.Equal("abcabcabcab", Read(temp[0]));
			Assert.Equal("abcab", Read(temp[1]));
			Assert.EndsWith(Path.Combine("pics", "secret.txt"), temp[0]);
			// A deleted file is not extracted again by a later read.
			File.Delete(temp[1]);
			data.GetData(DataFormats.FileDrop);
			Assert.False(File.Exists(temp[1]));
			Directory.Delete(Path.GetDirectoryName(temp[1]), true);
		}

		static T Field<T>(Form form, string name)
		{
			return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
		}

		[Fact]
		public void ProgressScreenShowsCakdirAndWorkItem()
		{
			Cakdir3 cakdir = new Cakdir3(Zip);
			cakdir.ExtractOptions.extractFolder = Path.Combine(Dir, "out");
			cakdir.ExtractOptions.extractFile = new[] { "top.md" };
			// Built directly on the Cakdir3, the screen is updated during the synchronous Extract
			// on this thread, so no pumping is needed before the asserts.
			using (ProgressScreen screen = new ProgressScreen(cakdir))
			{
				cakdir.Extract();
				Assert.Contains("Extracting top.md", Field<TextBox>(screen, "tbMessage").Text);
				Assert.Equal(100, Field<ProgressBar>(screen, "pBar").Value);
			}

			cakdir.ExtractOptions.extractFile = new[] { "docs/notes.txt" };
			// This time the same extraction runs on the work item's worker thread.
			CakdirWorkItem item = new CakdirWorkItem(cakdir, c => c.Extract());
			using (ProgressScreen screen = new ProgressScreen(item))
			{
				screen.Show();
				bool done = false;
				item.OnStopWorking += delegate { done = true; };
				item.Start();
				// the screen's handlers Invoke onto this thread, so pump until the end
				while (!done) Application.DoEvents();
				// One more pass handles any screen update still queued when done was set.
				Application.DoEvents();
				Assert.Contains("Extracting docs/notes.txt", Field<TextBox>(screen, "tbMessage").Text);
				Assert.Equal(100, Field<ProgressBar>(screen, "pBar").Value);
			}
			// 3000 bytes is the size TestZip gave docs/notes.txt.
			Assert.Equal(3000, new FileInfo(Path.Combine(Dir, "out", "docs", "notes.txt")).Length);
		}

		[Fact]
		public void WorkItemReportsWrongPassword()
		{
			Cakdir3 cakdir = new Cakdir3(Zip);
			cakdir.ExtractOptions.extractFolder = Path.Combine(Dir, "out");
			cakdir.ExtractOptions.password = "wrong";
			string messages = "";
			CakdirWorkItem item = new CakdirWorkItem(cakdir, c => c.Extract());
			item.OnMessage += (s, e) => messages += e.Message + "\n";
			bool stopped = false;
			item.OnStopWorking += delegate { stopped = true; };
			item.Start();
			// Waits up to 5000 ms for the worker to report a message containing "Error: ".
			Assert.True(System.Threading.SpinWait.SpinUntil(() => messages.Contains("Error: "), 5000));
			Assert.True(stopped);
			// No entry is written, not even the unencrypted top.md.
			Assert.False(File.Exists(Path.Combine(Dir, "out", "top.md")));
		}

		/// <summary>
		/// Four entries whose size equals the name length: b.txt 5, docs/a.txt 10, docs/sub/c.txt
		/// 14, docsx/d.txt 11.
		/// </summary>
		static ContentList Contents()
		{
			ContentList list = new ContentList();
			foreach (string name in new[] { "b.txt", "docs/a.txt", "docs/sub/c.txt", "docsx/d.txt" })
				list.Add(new ContentType { fileName = name, fileSize = name.Length });
			return list;
		}

		/// <summary>
		/// Shown reads by index up to Count, so it returns only the filtered view.
		/// </summary>
		static string[] Shown(ContentList list)
		{
			return Enumerable.Range(0, list.Count).Select(i => list[i].fileName).ToArray();
		}

		[Fact]
		public void DirectoryAndSubdirView()
		{
			ContentList list = Contents();
			int changes = 0;
			list.OnItemChanged += delegate { changes++; };
			Assert.Equal(4, list.Count);
			list.Subdir = false;
			Assert.Equal(new[] { "b.txt" }, Shown(list));
			list.Directory = "docs";
			// "docs" matches docs/a.txt but not docsx/d.txt, so the folder must match whole, not
			// as a prefix.
			Assert.Equal(new[] { "docs/a.txt" }, Shown(list));
			list.Subdir = true;
			Assert.Equal(new[] { "docs/a.txt", "docs/sub/c.txt" }, Shown(list));
			Assert.Equal(4, list.TotalCount);
			// TotalCount ignores the view; each of the three property changes raised OnItemChanged
			// once.
			Assert.Equal(3, changes);
		}

		[Fact]
		public void ReverseTurnsOrderRound()
		{
			ContentList list = Contents();
			list.Sort(ContentType.SortMetric.Size);
			list.Reverse = true;
			// Sizes 5, 10, 11, 14 give b, a, d, c ascending; reversed that is c, d, a, b.
			Assert.Equal(new[] { "docs/sub/c.txt", "docsx/d.txt", "docs/a.txt", "b.txt" }, Shown(list));
			list.Reverse = false;
			Assert.Equal("b.txt", list[0].fileName);
			list.Reverse = true;
			// A new Sort resets Reverse to false, and sorting by file name orders by the name
			// without its folder: a, b, c, d.
			list.Sort(ContentType.SortMetric.FileName);
			Assert.False(list.Reverse);
			Assert.Equal(new[] { "docs/a.txt", "b.txt", "docs/sub/c.txt", "docsx/d.txt" }, Shown(list));
		}
	}
}
