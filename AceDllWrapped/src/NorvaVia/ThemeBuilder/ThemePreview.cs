/*
 * Renders a preview bitmap of a themed screen with these parts: a top bar holding a flag, status
 * icons, clock text and a Start label; a background image with a clock graphic, a date line and a
 * separator; a bottom command bar; and optionally a start menu overlay. ChangeMode sets the shared
 * layout state (background size, bar height, font and image scale) that every rectangle and
 * position helper reads. The constructor calls it with QVGA_Portrait. Colours and the background
 * path come from themeData, and the image files are read from a Data folder beside the running
 * assembly.
 */
using System;
using System.Reflection;
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using ICSharpCode.SharpZipLib.Zip;
using NorvaVia.UI.Painter;

namespace NorvaVia.ThemeBuilder {
    public class ThemePreview {
        /// <summary>
        /// Current mode, written only by ChangeMode; previewBitmap reads it to choose the portrait
        /// or landscape start menu image.
        /// </summary>
        public DisplayMode dispMode;
        
        /// <summary>
        /// Scale applied to the clock and start menu images: 1 in the QVGA modes, 2 in the VGA
        /// modes.
        /// </summary>
        private int Multiplier = 1;
        /// <summary>
        /// These initial values are replaced by the constructor's ChangeMode call, which sets
        /// 240x268.
        /// </summary>
        private System.Drawing.Size backgroundSize = new System.Drawing.Size(320, 294);
        /// <summary>
        /// Height of both the top and bottom bars, and the side of each square status icon.
        /// </summary>
        private int barHeight = 26;
        private Font mainFont = new Font("Microsoft Sans Serif",8,FontStyle.Bold);
        public ThemeData themeData = new ThemeData();

        public ThemePreview(){
            this.ChangeMode(DisplayMode.QVGA_Portrait);
        }



        /// <summary>
        /// Offset that vertically centres mainFont text in a bar; for example, a 13-pixel text
        /// height in a 26-pixel bar gives 6.5.
        /// </summary>
        private System.Single centreY(Graphics g){
            return (this.barHeight - g.MeasureString("Start",mainFont).Height) / 2;
        }

        /// <summary>
        /// Background plus both bars; in QVGA_Portrait that is 240 by 268 + 2 * 26 = 320.
        /// </summary>
        public System.Drawing.Size FullSize(){
            return new Size(backgroundSize.Width,backgroundSize.Height + barHeight * 2);
        }

        public Rectangle navigationBarRect(){
            return new Rectangle(0,0,backgroundSize.Width,barHeight);
        }

        public Rectangle backGroundRect(){
            return new Rectangle(0,barHeight,backgroundSize.Width,backgroundSize.Height);
        }

        public Rectangle commandBarRect(){
            // Bottom bar; in QVGA_Portrait its top is 320 - 26 = 294.
            return new Rectangle(0,FullSize().Height - barHeight,backgroundSize.Width,barHeight);
        }
        
        public System.Single clockX(){
            // Scales with width only; at 240 pixels the clock text starts at about 189.6.
            return (float)(backgroundSize.Width * 0.789916);
        }

        /// <summary>
        /// Two icon widths left of the clock, truncated: 189.6 - 52 gives 137 in QVGA_Portrait, and
        /// VoiceX gives 163, so the icons sit side by side.
        /// </summary>
        public System.Int32 CritialX(){
            return (int)(this.clockX() - this.barHeight - this.barHeight);
        }

        public System.Int32 VoiceX(){
            return (int)(this.clockX() - this.barHeight);
        }
        
        /// <summary>
        /// Estimates the drawn width by rendering the text black on white and scanning columns from
        /// the right. It steps width / 50 columns at a time (at least 1) and scans each column from
        /// the bottom up for a pixel whose red value is below 200. That column becomes the width,
        /// while the height stays as measured. Column 0 and row 0 are never checked, and if no dark
        /// pixel is found or an exception occurs, the plain MeasureString size is returned.
        /// </summary>
        public System.Drawing.SizeF TextSize2(Graphics g,String aText,Font aFont){
			SizeF res = g.MeasureString(aText,aFont);
			System.Int32 j = (int)(res.Width / 50);
			if (j == 0)
				j = 1;
			Bitmap textBitmap = new Bitmap((int)res.Width + 1,(int)res.Height + 1); 
			Graphics textGraphics = Graphics.FromImage(textBitmap); 
			try {
				textGraphics.FillRectangle(new SolidBrush(Color.White),new Rectangle(0,0,(int)res.Width + 1,(int)res.Height + 1)); 
				textGraphics.DrawString(aText,aFont,new SolidBrush(Color.Black),new PointF(0,0)); 
				for (int i = (int)res.Width - 1; i > 0; i -= j)
					for (int s = (int)res.Height - 1; s > 0; s--)
						if (textBitmap.GetPixel(i,s).R < 200)
							return new SizeF(i,res.Height);
			} catch {
				return res;
			} finally {
				textGraphics.Dispose();
				textBitmap.Dispose();
			}
			return res;
		}
		 
        public Bitmap previewBitmap(System.Boolean startMenu){
			Bitmap Bmp = new Bitmap(FullSize().Width,FullSize().Height);
			// Image files come from a Data folder next to the executing assembly's first module,
			// not from the working directory.
			String assemblyPath = Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName;
			String wDir = Path.GetDirectoryName(assemblyPath) + Path.DirectorySeparatorChar;
			String dataDir = wDir + "Data" + Path.DirectorySeparatorChar;
			Bitmap flag = new Bitmap(dataDir + "Flag.png"); 
			// The icons treat black as transparent, while the clock below treats white as
			// transparent.
			flag.MakeTransparent(Color.Black);	
			Bitmap critial = new Bitmap(dataDir + "Critial.png"); 
			critial.MakeTransparent(Color.Black);
			Bitmap voice = new Bitmap(dataDir + "Voice.png"); 
			voice.MakeTransparent(Color.Black);
			Bitmap clock = new Bitmap(dataDir + "Clock.png"); 
			clock.MakeTransparent(Color.White);
			// A background equal to ThemeData.tdywater is resolved against the Data folder; the
			// field itself is overwritten, so later calls see the full path and skip this step.
			if (themeData.backGroundBitmap == ThemeData.tdywater){
				themeData.backGroundBitmap = dataDir + themeData.backGroundBitmap;
			}
			Bitmap background = new Bitmap(themeData.backGroundBitmap);
			
			Graphics g = Graphics.FromImage(Bmp); 
			try {
				// The gradient runs from the top-left corner to the bar's bottom-right corner.
				g.FillRectangle(new LinearGradientBrush(new Point(0,0),new Point(backgroundSize.Width,barHeight),themeData.navigationBar1,themeData.navigationBar2),navigationBarRect());
				g.DrawImage(flag,new Rectangle(0,0,barHeight,barHeight),new Rectangle(0,0,flag.Width,flag.Height)
				,GraphicsUnit.Pixel);
				g.DrawImage(critial,new RectangleF(this.CritialX(),0,barHeight,barHeight),new Rectangle(0,0,critial.Width,critial.Height)
				,GraphicsUnit.Pixel);
				g.DrawImage(voice,new RectangleF(this.VoiceX(),0,barHeight,barHeight),new Rectangle(0,0,voice.Width,voice.Height)
				,GraphicsUnit.Pixel);
				g.DrawString("08:48",mainFont,new SolidBrush(themeData.navigationBarText),this.clockX(),this.centreY(g));
				// Separator one pixel right of the flag icon, with the Start label one pixel
				// further right.
				g.DrawLine(new Pen(themeData.navigationBarText),barHeight + 1,0,barHeight + 1,barHeight);
				g.DrawString("Start",mainFont,new SolidBrush(themeData.navigationBarText),barHeight + 2,this.centreY(g));
				// Tiles the background across the whole area first, then draws one untiled copy at
				// its top-left corner over the tiles.
				g.FillRectangle(new TextureBrush(background),backGroundRect());
				g.DrawImage(background,backGroundRect().Left,backGroundRect().Top);
				g.FillRectangle(new SolidBrush(themeData.command1),commandBarRect());
				g.DrawString("New",mainFont,new SolidBrush(themeData.todayText),2,commandBarRect().Top + centreY(g));
				g.DrawRectangle(new Pen(new SolidBrush(themeData.today1)),navigationBarRect().Left,navigationBarRect().Top, navigationBarRect().Width -1 , navigationBarRect().Height - 1);
				g.DrawRectangle(new Pen(new SolidBrush(themeData.today1)),backGroundRect().Left,backGroundRect().Top, backGroundRect().Width - 1, backGroundRect().Height);
				g.DrawRectangle(Pens.Black,0,0,FullSize().Width - 1,FullSize().Height - 1);
				g.DrawRectangle(Pens.Black,commandBarRect().Left,commandBarRect().Top,commandBarRect().Width - 1,commandBarRect().Height - 1);
				
				// Clock image drawn at its pixel size times Multiplier, at the left edge just
				// under the top bar.
				g.DrawImage(clock,new RectangleF(0,backGroundRect().Top,clock.Width * Multiplier,clock.Height * Multiplier)
				,new Rectangle(0,0,clock.Width,clock.Height)
				,GraphicsUnit.Pixel);
				// The date's top is placed one measured text height above the clock's bottom edge,
				// so its text box ends level with the clock.
				g.DrawString("Monday, August 14, 2006",mainFont,new SolidBrush(themeData.todayText),barHeight + 2,backGroundRect().Top + clock.Height * Multiplier - this.TextSize2(g,"Test",mainFont).Height);
				// Separator 3 pixels below the scaled clock, across the full width.
				g.DrawLine(new Pen(themeData.today1),0,backGroundRect().Top + clock.Height * Multiplier + 3,backGroundRect().Width,backGroundRect().Top + clock.Height * Multiplier + 3);
				if (startMenu){
					System.Drawing.Bitmap startMenuBitmap;
					// Only the two portrait modes use MenuP.png; QVGA, QVGA_Landscape, VGA and
					// VGA_Landscape all fall through to MenuL.png.
					switch (this.dispMode){                        
						case DisplayMode.QVGA_Portrait:
							startMenuBitmap = new Bitmap(dataDir + "MenuP.png");
							break;
						case DisplayMode.VGA_Portrait:
							startMenuBitmap = new Bitmap(dataDir + "MenuP.png");
							break;
						case DisplayMode.VGA:    
						case DisplayMode.VGA_Landscape:
						default:
							startMenuBitmap = new Bitmap(dataDir + "MenuL.png");
							break;
					}
					startMenuBitmap.MakeTransparent(Color.White);
					RectangleF startMenuRect = new RectangleF(0,this.backGroundRect().Top,startMenuBitmap.Width * Multiplier,startMenuBitmap.Height * Multiplier);
					// Clipping to the menu rectangle repaints only that area's background, so the
					// menu image, with white made transparent, shows the background rather than
					// the clock and date beneath it.
					g.Clip = new Region(startMenuRect);
					g.FillRectangle(new TextureBrush(background),startMenuRect);
					g.DrawImage(background,backGroundRect().Left,backGroundRect().Top);
					g.DrawImage(startMenuBitmap,
					new RectangleF(0,backGroundRect().Top,startMenuBitmap.Width * Multiplier,startMenuBitmap.Height * Multiplier)
					,new Rectangle(0,0,startMenuBitmap.Width,startMenuBitmap.Height)
					,GraphicsUnit.Pixel);
					startMenuBitmap.Dispose();
				}
			} finally {
				flag.Dispose();
				critial.Dispose();
				voice.Dispose();
				clock.Dispose();
				background.Dispose();
				g.Dispose();
			}
			return Bmp;
		}
		
		/// <summary>
		/// Sets every layout field read by the rectangle and position helpers; a mode not listed
		/// only updates dispMode and keeps the previous sizes.
		/// </summary>
		public void ChangeMode(DisplayMode mode){
			this.dispMode = mode;
			switch (mode){
				case DisplayMode.VGA:
					backgroundSize = new Size(640,536);
					barHeight = 52;
					mainFont = new Font("Microsoft Sans Serif",16,FontStyle.Bold);
					Multiplier = 2;
					break;
				case DisplayMode.VGA_Portrait:
					backgroundSize = new Size(480,536);
					barHeight = 52;
					mainFont = new Font("Microsoft Sans Serif",16,FontStyle.Bold);
					Multiplier = 2;
					break;
				case DisplayMode.VGA_Landscape:
					backgroundSize = new Size(640,376);
					barHeight = 52;
					mainFont = new Font("Microsoft Sans Serif",16,FontStyle.Bold);
					Multiplier = 2;
					break;
				case DisplayMode.QVGA:
					backgroundSize = new Size(320,268);
					barHeight = 26;
					mainFont = new Font("Microsoft Sans Serif",8,FontStyle.Bold);
					Multiplier = 1;
					break;
				case DisplayMode.QVGA_Portrait:
					backgroundSize = new Size(240,268);
					barHeight = 26;
					mainFont = new Font("Microsoft Sans Serif",8,FontStyle.Bold);
					Multiplier = 1;
					break;
				case DisplayMode.QVGA_Landscape:
					backgroundSize = new Size(320,188);
					barHeight = 26;
					mainFont = new Font("Microsoft Sans Serif",8,FontStyle.Bold);
					Multiplier = 1;
					break;
			}
		}
    }
}
