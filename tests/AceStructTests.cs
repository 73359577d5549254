/*
 * Checks that the compress-parameter structure marshals to native memory with its V20 block laid
 * out inline, and that the values written come back unchanged.
 */
using System;
using System.Runtime.InteropServices;
using AceDllWrapped;
using Xunit;

namespace CYOA.Tests
{
	public class AceStructTests
	{
		[Fact]
		public void CompressParamsMarshalWithTheV20BlockInline()
		{
			sACECompressParamsStruc value = new sACECompressParamsStruc();
			value.Level = 5;
			value.Dictionary = 22;
			value.V20Compression.DoUse = 1;
			value.V20Compression.DoUseSound = 7;
			value.TestAfter = true;
			value.Reserved = new byte[0x40];
			// The expected 96 bytes are two 4-byte ints, a 20-byte inline V20 block, a 4-byte
			// TestAfter and 64 reserved bytes.
			Assert.Equal(4 + 4 + 20 + 4 + 64, Marshal.SizeOf(typeof(sACECompressParamsStruc)));

			IntPtr native = Marshal.AllocHGlobal(Marshal.SizeOf(value));
			try
			{
				Marshal.StructureToPtr(value, native, false);
				// Offsets 8 to 27 hold the V20 block, so DoUse is its first field and DoUseSound
				// sits 16 bytes in; offset 28 is TestAfter, read back as the 4-byte value 1.
				Assert.Equal(1, Marshal.ReadInt32(native, 8));
				Assert.Equal(7, Marshal.ReadInt32(native, 24));
				Assert.Equal(1, Marshal.ReadInt32(native, 28));
				sACECompressParamsStruc back = (sACECompressParamsStruc)Marshal.PtrToStructure(native, typeof(sACECompressParamsStruc));
				Assert.Equal(7u, back.V20Compression.DoUseSound);
				Assert.True(back.TestAfter);
			}
			finally
			{
				Marshal.FreeHGlobal(native);
			}
		}
	}
}
