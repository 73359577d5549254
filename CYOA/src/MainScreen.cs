namespace CYOA
{
	using System;
	using System.Windows.Forms;

	using Cake3;
	using Cake3.Queue;

	/// <summary>
	/// The main window: a File menu over a FileList of the open archive.
	/// </summary>
	public partial class MainScreen : Form
	{
		// the open archive; null until one is opened
		Cakdir3 cakdir;

		/// <summary>
		/// Initializes a new instance of the <see cref="MainScreen"/> class.
		/// </summary>
		public MainScreen()
		{
			InitializeComponent();
			fileList.InitFileList();
			fileList.OnReloadRequired += new EventHandler(fileList_OnReloadRequired);
			UpdateMenu();
		}

		/// <summary>
		/// Opens an archive and lists it.
		/// </summary>
		/// <param name="archiveName">The archive's file name.</param>
		public void OpenArchive(string archiveName)
		{
			cakdir = new Cakdir3(archiveName);
			cakdir.List("*");
			fileList.InitFileList(cakdir);
			Text = "CYOA - " + archiveName;
			UpdateMenu();
		}

		/// <summary>
		/// Extracts the selected entries (all of them when none is selected) on a worker thread,
		/// while a ProgressScreen shows the work.
		/// </summary>
		/// <param name="extractTo">The folder to extract into.</param>
		/// <returns>The work item, already started.</returns>
		public CakdirWorkItem Extract(string extractTo)
		{
			cakdir.ExtractOptions.extractFile = fileList.SelectionList;
			cakdir.ExtractOptions.extractFolder = extractTo;
			CakdirWorkItem workItem = new CakdirWorkItem(cakdir, c => c.Extract());
			new ProgressScreen(workItem).Show(this);
			workItem.Start();
			return workItem;
		}

		// Extract needs an archive open
		private void UpdateMenu()
		{
			extractToolStripMenuItem.Enabled = cakdir != null;
		}

		private void openToolStripMenuItem_Click(object sender, EventArgs e)
		{
			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				dialog.Filter = "Zip archives (*.zip)|*.zip|All files (*.*)|*.*";
				if (dialog.ShowDialog(this) == DialogResult.OK) OpenArchive(dialog.FileName);
			}
		}

		private void extractToolStripMenuItem_Click(object sender, EventArgs e)
		{
			using (ExtractDialog dialog = new ExtractDialog())
				if (dialog.ShowDialog(this) == DialogResult.OK) Extract(dialog.ExtractTo);
		}

		private void exitToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Close();
		}

		// files were dropped into the archive
		private void fileList_OnReloadRequired(object sender, EventArgs e)
		{
			fileList.ResetFileList();
			UpdateMenu();
		}
	}
}
