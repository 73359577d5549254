/*
 * Byte-packed callback record: the shared three-uint header, then GlobalData, ArchiveData and
 * FileData pointers, read only by explicit dereference.
 */
namespace AceDllWrapped {
    using System;
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack=1)]
    public struct sACECallbackArchivedFileStruc {
        public uint StructureType;
        public uint Code;
        public uint Operation;
        public IntPtr GlobalData;
        public IntPtr ArchiveData;
        public IntPtr FileData;
    }
}
