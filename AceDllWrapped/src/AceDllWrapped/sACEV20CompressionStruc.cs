namespace AceDllWrapped {
    using System.Runtime.InteropServices;

    /// <summary>
    /// The V2.0 compression switches, five 4-byte fields, laid inline in sACECompressParamsStruc.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=1)]
    public struct sACEV20CompressionStruc {
        public uint DoUse;
        public uint DoUseDelta;
        public uint DoUseExe;
        public uint DoUsePic;
        public uint DoUseSound;
    }
}
