/*
 * Round-trips a small setup project between script text, a binary setup file and an XML document,
 * and checks what each conversion keeps, changes or rejects. Load builds a script with [Setup],
 * [Files], [Icons] and [Registry] sections and reads it with InnoProject; Script, ViaBinary, Xml
 * and ViaXml each convert one way through in-memory streams and readers. The constructor writes
 * four source files into a fresh temp folder, which Dispose deletes with everything in it.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using NorvaVia.InstallBuilder;
using Xunit;

namespace CYOA.Tests
{
    public class InstallBuilderTests : IDisposable
    {
        const string Setup = "AppName=Demo App\nAuthor=Norva\nTargetPlatform=SH4\nDefaultDirName={pf}\\Demo App\n";
        const string Icons = "Name: \"{Programs}\\Demo.lnk\"; Filename: \"{app}\\Demo.exe\"\n";
        const string Registry =
            "Root: HKLM; Subkey: \"Software\\Norva\"; ValueType: string; ValueName: Path; ValueData: \"{app}\\Demo.exe\"\n" +
            "Root: HKLM; Subkey: \"Software\\Norva\"; ValueType: dword; ValueName: Count; ValueData: \"42\"\n" +
            "Root: HKCU; Subkey: \"Software\\Norva\\Lists\"; ValueType: multisz; ValueName: List; ValueData: \"one{break}two\"\n" +
            "Root: HKCU; Subkey: \"Software\\Norva\"; ValueType: binary; ValueName: Blob; ValueData: \"DEADBEEF05\"\n";

        /// <summary>
        /// Temp folder of the source files: Demo.exe, data\a.txt, data\b.txt and lib\helper.dll.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public InstallBuilderTests() {
            Directory.CreateDirectory(Path.Combine(dir, "data"));
            Directory.CreateDirectory(Path.Combine(dir, "lib"));
            foreach (string file in new string[] { "Demo.exe", "data/a.txt", "data/b.txt", "lib/helper.dll" }) {
                File.WriteAllText(Path.Combine(dir, file), file);
            }
        }

        public void Dispose() {
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// The middle line is a *.txt wildcard, which loads as one entry per matching file, so
        /// these three lines give four files.
        /// </summary>
        string Files() {
            return "Source: \"" + dir + "\\Demo.exe\"; DestDir: \"{app}\"; DestFile:\"Demo.exe\"\n" +
                "Source: \"" + dir + "\\data\\*.txt\"; DestDir: \"{app}\\Data\"\n" +
                "Source: \"" + dir + "\\lib\\helper.dll\"; DestDir: \"{Windows}\"; DestFile:\"helper.dll\"; Flags: \"NoOverwrite Shared\"\n";
        }

        static InnoProject Load(string setup, string files, string icons) {
            // Every loaded project gets the same [Registry] section; each section is followed by a
            // blank line.
            string text = "; demo\n[Setup]\n" + setup + "\n[Files]\n" + files + "\n[Icons]\n" + icons + "\n[Registry]\n" + Registry;
            InnoProject project = new InnoProject();
            project.Read(new StreamReader(new MemoryStream(Encoding.UTF8.GetBytes(text))));
            return project;
        }

        static string Script(ProjectData data) {
            MemoryStream stream = new MemoryStream();
            StreamWriter writer = new StreamWriter(stream);
            new InnoProject(data).Write(writer);
            writer.Flush();
            // Carriage returns are removed so the asserts can compare with "\n" alone.
            return Encoding.UTF8.GetString(stream.ToArray()).Replace("\r", "");
        }

        static ProjectData ViaBinary(ProjectData data) {
            MemoryStream stream = new MemoryStream();
            // Writes the data to memory as a binary setup file and reads it back into new
            // ProjectData.
            new Encoded_INF(data).Write(new BinaryWriter(stream));
            Encoded_INF read = new Encoded_INF();
            read.Read(new BinaryReader(new MemoryStream(stream.ToArray())));
            return read.Data;
        }

        static string Xml(ProjectData data) {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.OmitXmlDeclaration = true;
            StringBuilder text = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(text, settings)) {
                new XmlProject(data).Write(writer);
            }
            return text.ToString();
        }

        static ProjectData ViaXml(string xml) {
            XmlProject read = new XmlProject();
            read.Read(new XmlTextReader(new StringReader(xml)));
            return read.Data;
        }

        [Fact]
        public void ScriptToBinarySetupFileAndBack() {
            string back = Script(ViaBinary(Load(Setup, Files(), Icons).Data));

            Assert.StartsWith("[Setup]\n" + Setup, back);
            Assert.Contains("DestDir: \"{app}\"; DestFile:\"Demo.exe\"\n", back);
            // The wildcard comes back as one line per matched file, each with an explicit
            // DestFile.
            Assert.Contains("DestDir: \"{app}\\Data\"; DestFile:\"a.txt\"\n", back);
            Assert.Contains("DestDir: \"{app}\\Data\"; DestFile:\"b.txt\"\n", back);
            Assert.Contains("DestDir: \"{Windows}\"; DestFile:\"helper.dll\"; Flags: \"NoOverwrite Shared\"\n", back);
            Assert.Contains("[Icons]\n" + Icons, back);
            // All four registry lines, including multisz and binary values, survive the binary
            // trip unchanged.
            Assert.EndsWith("[Registry]\n" + Registry + "\n", back);
        }

        [Fact]
        public void ScriptToXmlAndBack() {
            string xml = Xml(Load(Setup, Files(), Icons).Data);
            string back = Script(ViaXml(xml));

            Assert.Contains("<characteristic type=\"HKCU\\Software\\Norva\\Lists\"><parm name=\"List\" value=\"one{break}two\" datatype=\"multiplestring\" /></characteristic>", xml);
            // The List value appears only once in the XML.
            Assert.Equal(xml.IndexOf("name=\"List\""), xml.LastIndexOf("name=\"List\""));
            // After the XML trip AppName comes back with the Author value put in front of it.
            Assert.StartsWith("[Setup]\nAppName=Norva Demo App\n", back);
            Assert.Contains("DefaultDirName={pf}\\Demo App\n", back);
            // Flags change through XML: b.txt gains NoSkip and helper.dll keeps only Shared.
            Assert.Contains("DestDir: \"{app}\\Data\"; DestFile:\"b.txt\"; Flags: \"NoSkip\"\n", back);
            Assert.Contains("DestDir: \"{Windows}\"; DestFile:\"helper.dll\"; Flags: \"Shared\"\n", back);
            Assert.Contains("[Icons]\n" + Icons, back);
            // The [Registry] section comes back empty from XML.
            Assert.EndsWith("[Registry]\n\n", back);
        }

        [Fact]
        public void EmptyEntryValuesAndLongerFlagNamesAreRead() {
            string back = Script(ViaBinary(Load("AppName=Demo\n",
                "Source: \"" + dir + "\\Demo.exe\"; DestDir: \"{app}\"; Flags: \"NoOverwriteIfNewer\"\n",
                "Name: \"{Programs}\\Demo\"; Filename: \"{app}\\Demo.exe\"; WorkingDir:\n").Data));

            Assert.Contains("DestFile:\"Demo.exe\"; Flags: \"NoOverwriteIfNewer\"\n", back);
            Assert.Contains("[Icons]\nName: \"{Programs}\\Demo.lnk\"", back);
        }

        [Fact]
        public void XmlOfAProjectWithAnEmptyInstallDir() {
            string xml = Xml(Load("AppName=Demo\nDefaultDirName=\n", Files(), Icons).Data);

            // With an empty DefaultDirName the XML still uses %InstallDir%, creating the Data
            // folder with MakeDir.
            Assert.Contains("<characteristic type=\"%InstallDir%\\Data\" translation=\"install\"><characteristic type=\"MakeDir\" />", xml);
            Assert.Contains("<parm name=\"Source\" value=\"%InstallDir%\\Demo.exe\" translation=\"install\" />", xml);
        }

        [Fact]
        public void FileInfoGivesSourceShortNameAndDestination() {
            InnoProject project = Load(Setup, Files(), Icons);
            string source, shortName, destDir, destName;

            Assert.Equal(4, project.Data.Files.Count);
            for (short i = 0; i < 4; i++) {
                project.FileInfo(i, out source, out shortName, out destDir, out destName);
                Assert.True(File.Exists(source));
                Assert.Equal(destName, Path.GetFileName(source));
            }
            project.FileInfo(0, out source, out shortName, out destDir, out destName);
            // The short name is the upper-case base name with a three-digit number one above the
            // index (0 gives DEMO.001, 3 gives HELPER.004); {app} maps to %InstallDir% and
            // {Windows} to %CE2%.
            Assert.Equal(new string[] { "DEMO.001", "%InstallDir%", "Demo.exe" }, new string[] { shortName, destDir, destName });
            project.FileInfo(3, out source, out shortName, out destDir, out destName);
            Assert.Equal(new string[] { "HELPER.004", "%CE2%", "helper.dll" }, new string[] { shortName, destDir, destName });
        }

        [Fact]
        public void DebugClassWalksEachKindOfProject() {
            ProjectData data = Load(Setup, Files(), Icons).Data;

            // DebugClass only has to run without throwing for data read from script, binary and
            // XML.
            foreach (ProjectData loaded in new ProjectData[] { data, ViaBinary(data), ViaXml(Xml(data)) }) {
                new Describe_INF(loaded).DebugClass();
            }
        }

        [Fact]
        public void WithoutDefaultDirNameTheFolderIsTheAppNameInProgramFiles() {
            // With no DefaultDirName the folder is {pf}\ followed by AppName.
            Assert.Contains("DefaultDirName={pf}\\Demo\n", Script(Load("AppName=Demo\n", "", "").Data));
        }

        [Fact]
        public void IconForAFileNotInFilesThrows() {
            // An icon whose Filename is in no [Files] entry fails the load with FormatException.
            Assert.Throws<FormatException>(() => Load(Setup, Files(), "Name: \"{Programs}\\X\"; Filename: \"{app}\\none.exe\"\n"));
        }

        [Fact]
        public void SourceMatchingNoFileThrows() {
            // A Source wildcard matching no file fails the load with FileNotFoundException.
            Assert.Throws<FileNotFoundException>(() => Load(Setup, "Source: \"" + dir + "\\*.doc\"; DestDir: \"{app}\"\n", ""));
        }

        [Fact]
        public void XmlWithAnotherRootThrows() {
            // XML with a different root element is rejected with FormatException.
            Assert.Throws<FormatException>(() => ViaXml("<provisioningdoc />"));
        }
    }
}
