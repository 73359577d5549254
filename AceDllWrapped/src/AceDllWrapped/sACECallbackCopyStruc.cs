/*
 * Byte-packed callback record: common three-uint header, then GlobalData, ArchiveData and CopyData
 * pointers, left unmarshalled.
 */
namespace AceDllWrapped {
    using System;
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack=1)]
    public struct sACECallbackCopyStruc {
        public uint StructureType;
        public uint Code;
        public uint Operation;
        public IntPtr GlobalData;
        public IntPtr ArchiveData;
        public IntPtr CopyData;
    }
}
