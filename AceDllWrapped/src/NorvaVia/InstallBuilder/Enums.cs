namespace NorvaVia.InstallBuilder
{
    /// <summary>
    /// Windows CE processor codes, the setup file's TargetArchitecture.
    /// </summary>
    internal enum Processor
    {
        X86 = 386,
        ARM = 2577,
        MIPS = 4000,
        SH3 = 10003,
        SH4 = 10005
    }

    /// <summary>
    /// Kind of setup file a script asks for: the binary "MSCE" file or wap-provisioningdoc XML.
    /// </summary>
    internal enum SetupFileType
    {
        EncodedInf,
        EncodedXml
    }

    internal enum RegistryRoot
    {
        HKCR = 1,
        HKCU = 2,
        HKLM = 3,
        HKU = 4
    }

    /// <summary>
    /// Registry value types as the setup file flags them.
    /// </summary>
    internal enum RegistryDataType
    {
        REG_SZ = 0,
        REG_BINARY = 1,
        REG_MULTI_SZ = 0x10000,
        REG_DWORD = 0x10001
    }

    /// <summary>
    /// The same flags named by the script's ValueType words: each name less its first letter.
    /// </summary>
    internal enum KeyDataType
    {
        vstring = 0,
        vbinary = 1,
        vmultisz = 0x10000,
        vdword = 0x10001
    }

    /// <summary>
    /// Pocket PC folders, %CE1% to %CE17% in the setup file; a script names them in braces,
    /// e.g. {Programs}.
    /// </summary>
    internal enum PPC30
    {
        ProgramFiles = 1,
        Windows = 2,
        Desktop = 3,
        StartUp = 4,
        MyDocuments = 5,
        ProgramFilesAccessories = 6,
        ProgramFilesCommunication = 7,
        ProgramFilesGames = 8,
        PocketOutlook = 9,
        Office = 10,
        Programs = 11,
        ProgramsAccessories = 12,
        ProgramsCommunications = 13,
        ProgramsGames = 14,
        Fonts = 15,
        Recent = 16,
        StartMenu = 17
    }

    /// <summary>
    /// What a shortcut points at.
    /// </summary>
    internal enum LinkType
    {
        dir = 0,
        file = 1
    }
}
