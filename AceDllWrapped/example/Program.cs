/*
 * Reads an installer script, writes the setup file the script asks for into the output folder,
 * reads that file back and writes what it holds as a script again beside it. The format is XML or
 * binary, chosen by the script. The program then lists each script file's source, stored name and
 * target. It saves a theme preview as a PNG for two display modes and prints the marshalled sizes
 * of two ACE structures. It exits with 1 on a wrong argument count and 0 after a full run.
 */
using System;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;
using AceDllWrapped;
using NorvaVia.InstallBuilder;
using NorvaVia.ThemeBuilder;
using NorvaVia.UI.Painter;

namespace Example
{
	/// <summary>
	/// A caller of the library: Example &lt;script&gt; &lt;output folder&gt;.
	/// </summary>
	static class Program
	{
		static int Main(string[] args)
		{
			// Exactly two arguments are accepted; any other count prints the usage and exits with
			// code 1.
			if (args.Length != 2)
			{
				Console.WriteLine("usage: Example <script> <output folder>");
				return 1;
			}
			// Both paths are made absolute before the current directory changes below, since
			// relative arguments would otherwise resolve against the script's folder.
			string script = Path.GetFullPath(args[0]);
			string output = Path.GetFullPath(args[1]);
			Directory.CreateDirectory(output);
			// Source paths in the script are relative to its folder.
			Directory.SetCurrentDirectory(Path.GetDirectoryName(script));

			InnoProject project = new InnoProject();
			using (StreamReader reader = new StreamReader(script))
				project.Read(reader);

			// Write the setup file that the script asks for, then read it back.
			InstallProject setup;
			string setupFile;
			// EncodedXml writes _setup.xml; any other SetupFile value writes the binary setup.000.
			if (project.SetupFile == SetupFileType.EncodedXml)
			{
				setupFile = Path.Combine(output, "_setup.xml");
				XmlWriterSettings settings = new XmlWriterSettings();
				settings.OmitXmlDeclaration = true;
				using (XmlWriter writer = XmlWriter.Create(setupFile, settings))
					new XmlProject(project.Data).Write(writer);
				// Reading into a fresh object makes the script written below come from what the
				// file holds, not from the data still in memory.
				XmlProject xml = new XmlProject();
				using (XmlTextReader reader = new XmlTextReader(setupFile))
					xml.Read(reader);
				setup = xml;
			}
			else
			{
				setupFile = Path.Combine(output, "setup.000");
				using (BinaryWriter writer = new BinaryWriter(File.Create(setupFile)))
					new Encoded_INF(project.Data).Write(writer);
				Encoded_INF inf = new Encoded_INF();
				using (BinaryReader reader = new BinaryReader(File.OpenRead(setupFile)))
					inf.Read(reader);
				setup = inf;
			}
			// The script's name is the setup file's name plus .iss, e.g. setup.000 gives
			// setup.000.iss.
			string scriptBack = Path.Combine(output, Path.GetFileName(setupFile) + ".iss");
			using (StreamWriter writer = new StreamWriter(scriptBack))
				new InnoProject(setup.Data).Write(writer);
			Console.WriteLine("Wrote {0} and {1}", setupFile, scriptBack);

			for (short index = 0; index < project.Data.Files.Count; index++)
			{
				string source, stored, destDir, destName;
				project.FileInfo(index, out source, out stored, out destDir, out destName);
				Console.WriteLine("{0} -> {1} -> {2}\\{3}", source, stored, destDir, destName);
			}

			ThemePreview preview = new ThemePreview();
			// Each mode's preview is saved as its enum name plus .png, e.g. VGA.png, and the
			// bitmap is disposed once saved.
			foreach (DisplayMode mode in new DisplayMode[] { DisplayMode.QVGA_Portrait, DisplayMode.VGA })
			{
				preview.ChangeMode(mode);
				string png = Path.Combine(output, mode + ".png");
				using (System.Drawing.Bitmap bitmap = preview.previewBitmap(true))
					bitmap.Save(png, ImageFormat.Png);
				Console.WriteLine("Wrote {0}", png);
			}

			// Marshal.SizeOf gives the unmanaged size under each struct's layout, the byte count
			// native code sees.
			Console.WriteLine("sACECompressParamsStruc: {0} bytes", Marshal.SizeOf(typeof(sACECompressParamsStruc)));
			Console.WriteLine("sACEFileDataStruc: {0} bytes", Marshal.SizeOf(typeof(sACEFileDataStruc)));
			return 0;
		}
	}
}
