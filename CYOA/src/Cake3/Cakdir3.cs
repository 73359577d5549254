namespace Cake3
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Text.RegularExpressions;

	using ICSharpCode.SharpZipLib.Zip;

	/// <summary>
	/// An archive: lists its entries, adds files to it and extracts entries from it. Each
	/// operation raises OnStartWorking, its messages and progress, then OnStopWorking.
	/// </summary>
	public class Cakdir3
	{
		private string archiveName;
		private ContentList archiveContents = new ContentList();
		private AddOptions addOptions = new AddOptions();
		private ExtractOptions extractOptions = new ExtractOptions();

		/// <summary>
		/// Occurs when an operation has something to say.
		/// </summary>
		public event MessageEventHandler OnMessage;
		/// <summary>
		/// Occurs when an operation has got further.
		/// </summary>
		public event ProgressEventHandler OnProgress;
		/// <summary>
		/// Occurs when an operation starts.
		/// </summary>
		public event EventHandler OnStartWorking;
		/// <summary>
		/// Occurs when an operation ends, whether or not it succeeded.
		/// </summary>
		public event EventHandler OnStopWorking;

		/// <summary>
		/// Initializes a new instance of the <see cref="Cakdir3"/> class.
		/// </summary>
		/// <param name="archiveName">The archive's file name.</param>
		public Cakdir3(string archiveName)
		{
			this.archiveName = archiveName;
		}

		/// <summary>
		/// Gets the archive's file name.
		/// </summary>
		public string ArchiveName
		{
			get { return archiveName; }
		}

		/// <summary>
		/// Gets the entries that List read.
		/// </summary>
		public ContentList Archive_Contents
		{
			get { return archiveContents; }
		}

		/// <summary>
		/// Gets what AddToFolder adds.
		/// </summary>
		public AddOptions AddOptions
		{
			get { return addOptions; }
		}

		/// <summary>
		/// Gets what Extract extracts.
		/// </summary>
		public ExtractOptions ExtractOptions
		{
			get { return extractOptions; }
		}

		/// <summary>
		/// Gets whether files can be added to the archive, which is so for zip archives.
		/// </summary>
		public bool CanAdd
		{
			get { return Utils.ExtractFileExt(archiveName).ToLower() == ".zip"; }
		}

		/// <summary>
		/// Reads the entries whose names match a mask (with * and ?) into Archive_Contents.
		/// </summary>
		/// <param name="mask">The mask.</param>
		public void List(string mask)
		{
			Regex match = new Regex("^" + Regex.Escape(mask).Replace("\\*", ".*").Replace("\\?", ".") + "$",
				RegexOptions.IgnoreCase | RegexOptions.Singleline);
			Run("Listing " + archiveName, delegate
			{
				archiveContents.Clear();
				using (ZipFile zip = new ZipFile(archiveName))
					foreach (ZipEntry entry in zip)
						if (entry.IsFile && match.IsMatch(entry.Name))
							archiveContents.Add(new ContentType
							{
								fileName = entry.Name,
								fileSize = entry.Size,
								filePackedSize = entry.CompressedSize,
								fileTime = entry.DateTime,
								fileEncrypted = entry.IsCrypted
							});
				archiveContents.Changed();
			});
		}

		/// <summary>
		/// Adds AddOptions.addFile into the archive under an archive folder, creating the
		/// archive if there is none.
		/// </summary>
		/// <param name="folder">The archive folder; "" is the top.</param>
		public void AddToFolder(string folder)
		{
			folder = folder.Replace('\\', '/').Trim('/');
			if (folder != "") folder += "/";
			Run("Adding to " + archiveName, delegate
			{
				List<string> files = new List<string>();
				foreach (string name in addOptions.addFile)
					if (Utils.ExtractFileName(name).IndexOfAny(new char[] { '*', '?' }) >= 0)
						files.AddRange(Directory.GetFiles(Utils.ExtractFilePath(name), Utils.ExtractFileName(name), SearchOption.AllDirectories));
					else
						files.Add(name);

				using (ZipFile zip = File.Exists(archiveName) ? new ZipFile(archiveName) : ZipFile.Create(archiveName))
				{
					zip.BeginUpdate();
					for (int I = 0; I < files.Count; I++)
					{
						// Flatten: the path relative to baseFolder, or the bare name outside it
						string entryName = files[I].StartsWith(addOptions.baseFolder) ?
							files[I].Substring(addOptions.baseFolder.Length) : Utils.ExtractFileName(files[I]);
						entryName = folder + entryName.Replace('\\', '/').TrimStart('/');
						Message("Adding " + entryName);
						Progress(I * 100 / files.Count);
						zip.Add(files[I], entryName);
					}
					zip.CommitUpdate();
				}
			});
		}

		/// <summary>
		/// Extracts ExtractOptions.extractFile (all entries when it is empty) into
		/// ExtractOptions.extractFolder, with their folders, using ExtractOptions.password for
		/// encrypted entries.
		/// </summary>
		public void Extract()
		{
			Run("Extracting from " + archiveName, delegate
			{
				using (ZipFile zip = new ZipFile(archiveName))
				{
					zip.Password = extractOptions.password;
					List<ZipEntry> entries = new List<ZipEntry>();
					foreach (ZipEntry entry in zip)
						if (entry.IsFile && (extractOptions.extractFile.Length == 0 || Array.IndexOf(extractOptions.extractFile, entry.Name) >= 0))
							entries.Add(entry);

					for (int I = 0; I < entries.Count; I++)
					{
						Message("Extracting " + entries[I].Name);
						Progress(I * 100 / entries.Count);
						string target = Path.Combine(extractOptions.extractFolder, entries[I].Name.Replace('/', Path.DirectorySeparatorChar));
						using (Stream input = zip.GetInputStream(entries[I]))
						{
							Directory.CreateDirectory(Path.GetDirectoryName(target));
							using (FileStream output = File.Create(target))
								input.CopyTo(output);
						}
					}
				}
			});
		}

		// raises the start, the opening message, and the end with 100% once the work is done
		private void Run(string what, Action work)
		{
			if (OnStartWorking != null) OnStartWorking(this, EventArgs.Empty);
			try
			{
				Message(what);
				work();
				Progress(100);
			}
			finally
			{
				if (OnStopWorking != null) OnStopWorking(this, EventArgs.Empty);
			}
		}

		private void Message(string message)
		{
			if (OnMessage != null) OnMessage(this, new MessageEventArgs(message));
		}

		private void Progress(int percent)
		{
			if (OnProgress != null) OnProgress(this, new ProgressEventArgs(percent));
		}
	}
}
