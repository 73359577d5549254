/*
 * Tests that ThemePreview renders every DisplayMode, with and without the start menu, at full
 * size, with command1's colour near the bottom-right corner and the background image at mid-height
 * on the right edge. A second test expects ArgumentException when the background file is absent.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using NorvaVia.ThemeBuilder;
using NorvaVia.UI.Painter;
using Xunit;

namespace CYOA.Tests
{
	public class ThemePreviewTests
	{
		[Fact]
		public void EachModePaintsBarsAndItsOwnBackground()
		{
			// A unique temp name avoids clashing with other runs, and a solid red PNG makes the
			// background easy to spot by pixel.
			string background = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");
			using (Bitmap red = new Bitmap(8, 8))
			{
				using (Graphics g = Graphics.FromImage(red)) g.Clear(Color.Red);
				red.Save(background, ImageFormat.Png);
			}
			ThemePreview preview = new ThemePreview();
			preview.themeData.command1 = Color.FromArgb(0, 128, 0);
			preview.themeData.backGroundBitmap = background;

			foreach (DisplayMode mode in Enum.GetValues(typeof(DisplayMode)))
			{
				preview.ChangeMode(mode);
				foreach (bool startMenu in new[] { false, true })
					using (Bitmap bmp = preview.previewBitmap(startMenu))
					{
						Assert.Equal(preview.FullSize(), bmp.Size);
						// ToArgb is compared because Color equality also checks names, so a named
						// colour would not equal a read pixel.
						Assert.Equal(Color.FromArgb(0, 128, 0).ToArgb(), bmp.GetPixel(bmp.Width - 5, bmp.Height - 5).ToArgb());
						Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel(bmp.Width - 5, bmp.Height / 2).ToArgb());
					}
			}
			preview.ChangeMode(DisplayMode.QVGA_Portrait);
			Assert.Equal(new Size(240, 320), preview.FullSize());
			preview.ChangeMode(DisplayMode.VGA);
			Assert.Equal(new Size(640, 640), preview.FullSize());
		}

		[Fact]
		public void MissingBackgroundThrows()
		{
			ThemePreview preview = new ThemePreview();
			// This Guid path is never written, so the file does not exist.
			preview.themeData.backGroundBitmap = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");
			Assert.Throws<ArgumentException>(() => preview.previewBitmap(false));
		}
	}
}
