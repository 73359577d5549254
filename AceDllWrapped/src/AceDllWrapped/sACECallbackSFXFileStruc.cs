/*
 * Byte-packed callback record ending in a file name; under the default Ansi charset the string
 * marshals as a char pointer.
 */
namespace AceDllWrapped {
    using System;
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack=1)]
    public struct sACECallbackSFXFileStruc {
        public uint StructureType;
        public uint Code;
        public uint Operation;
        public IntPtr GlobalData;
        public IntPtr ArchiveData;
        public string SFXFileName;
    }
}
