/*
 * Drives the main window end to end: opens the test zip, selects two rows and extracts them
 * through MainScreen.Extract, pumping messages until the worker stops.
 */
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Cake3.Queue;
using Xunit;

namespace CYOA.Tests
{
	public class MainScreenTests : TestZip
	{
		[Fact]
		public void OpensAndExtractsSelection()
		{
			using (MainScreen main = new MainScreen())
			{
				main.Show();
				main.OpenArchive(Zip);
				Assert.Contains("test.zip", main.Text);
				// fileList is private, so reflection reads it.
				FileList list = (FileList)typeof(MainScreen).GetField("fileList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(main);
				Assert.Equal(5, list.VirtualListSize);
				list.SelectedIndices.Add(0);
				// Sorted by name, rows 0 and 4 are notes.txt and top.md.
				list.SelectedIndices.Add(4);

				string target = Path.Combine(Dir, "out");
				CakdirWorkItem item = main.Extract(target);
				// the ProgressScreen's handlers Invoke onto this thread, which must pump until the end
				bool done = false;
				item.OnStopWorking += delegate { done = true; };
				while (!done) Application.DoEvents();

				Assert.Equal("abcab", File.ReadAllText(Path.Combine(target, "top.md")));
				Assert.Equal(3000, new FileInfo(Path.Combine(target, "docs", "notes.txt")).Length);
				// Only the two selected files are written, notes.txt under its docs folder.
				Assert.Equal(2, Directory.GetFiles(target, "*", SearchOption.AllDirectories).Length);
			}
		}
	}
}
