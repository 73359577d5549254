/*
 * Byte-packed callback record carrying the shared header and three pointers plus a CRC result
 * flag.
 */
namespace AceDllWrapped {
    using System;
    using System.Runtime.InteropServices;

    [StructLayout(LayoutKind.Sequential, Pack=1)]
    public struct sACECallbackCRCCheckStruc {
        public uint StructureType;
        public uint Code;
        public uint Operation;
        public IntPtr GlobalData;
        public IntPtr ArchiveData;
        public IntPtr FileData;
        /// <summary>
        /// Without a MarshalAs attribute, a struct bool marshals as a 4-byte Win32 BOOL.
        /// </summary>
        public bool CRCOk;
    }
}
