/*
 * Byte-packed callback record with the common header and four pointers; only addresses cross the
 * boundary, not the data behind them.
 */
namespace AceDllWrapped {
    using System;
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack=1)]
    public struct sACECallbackProgressStruc {
        public uint StructureType;
        public uint Code;
        public uint Operation;
        public IntPtr GlobalData;
        public IntPtr ArchiveData;
        public IntPtr FileData;
        public IntPtr ProgressData;
    }
}
