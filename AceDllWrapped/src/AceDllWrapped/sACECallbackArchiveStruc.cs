/*
 * Byte-packed callback record: three uint header fields, then two unmanaged pointers the handler
 * must dereference itself.
 */
namespace AceDllWrapped {
    using System;
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack=1)]
    public struct sACECallbackArchiveStruc {
        public uint StructureType;
        public uint Code;
        public uint Operation;
        public IntPtr GlobalData;
        public IntPtr ArchiveData;
    }
}
