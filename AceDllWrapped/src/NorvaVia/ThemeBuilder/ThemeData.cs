using System;
using System.Drawing;

namespace NorvaVia.ThemeBuilder {
    /// <summary>
    /// The colours and background image of a Today-screen theme, as ThemePreview paints them.
    /// </summary>
    public class ThemeData {
        /// <summary>
        /// File name of the default background, which lies in the Data folder.
        /// </summary>
        public const String tdywater = "tdywater.png";

        public Color navigationBar1 = Color.FromArgb(0, 51, 153);
        public Color navigationBar2 = Color.FromArgb(102, 153, 255);
        public Color navigationBarText = Color.White;
        public Color command1 = Color.FromArgb(214, 227, 255);
        public Color todayText = Color.Black;
        public Color today1 = Color.FromArgb(0, 51, 153);

        /// <summary>
        /// Path of the background image; the default names tdywater in the Data folder.
        /// </summary>
        public String backGroundBitmap = tdywater;
    }
}
