namespace CYOA.Controls
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Windows.Forms;

	using Cake3;

	/// <summary>
	/// Represents an association between a filetype and 
	/// an ID.
	/// </summary>
	public class IconInfo
	{
		private string _ext;
		/// <summary>
		/// Gets the file extension this instance is for.
		/// </summary>
		public string Ext
		{
			get { return _ext; }
		}
		
		private string _type;
		/// <summary>
		/// Gets the filetype retrieved from Windows for this instance's extension
		/// </summary>
		public string Type
		{
			get { return _type; }
		}
		
		private Image _largeIcon;
		/// <summary>
		/// Gets the large icon.
		/// </summary>
		public Image LargeIcon
		{
			get { return _largeIcon; }
		}

		private Image _smallIcon;
		/// <summary>
		/// Gets the small icon.
		/// </summary>
		public Image SmallIcon
		{
			get { return _smallIcon; }
		}

		// The ID this instance refers to in the ImageList
		private int _id;
		/// <summary>
		/// Gets the ID.
		/// </summary>
		public int Id
		{
			get { return _id; }
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="IconInfo"/> class.
		/// </summary>
		/// <param name="id">The id.</param>
		/// <param name="ext">The extension.</param>
		/// <param name="type">The type.</param>
		/// <param name="largeIcon">The large icon.</param>
		/// <param name="smallIcon">The small icon.</param>
		public IconInfo(int id, string ext, string type, Image largeIcon, Image smallIcon)
		{
			_id = id;
			_ext = ext;
			_type = type;
			_largeIcon = largeIcon;
			_smallIcon = smallIcon;
		}
	}

	/// <summary>
	/// Gets and image based on a filetype.
	/// </summary>
	public class IconDispenserMini
	{
		// Small imagelist
		private ImageList imageS;
		/// <summary>
		/// Gets the image list containing small images.
		/// </summary>
		public ImageList SmallImages
		{
			get { return imageS; }
		}

		// Large imagelist
		private ImageList imageL;
		/// <summary>
		/// Gets the image list containing large images.
		/// </summary>
		public ImageList LargeImages
		{
			get { return imageL; }
		}

		// A list of extensions found so far. This is used to store associations
		// between extension->ID.
		private List<string> imageExt = new List<string>();
		// A list of types for each icon.
		private List<string> imageType = new List<string>();

		/// <summary>
		/// Initializes a new instance of the <see cref="IconDispenserMini"/> class.
		/// </summary>
		public IconDispenserMini()
		{
			// Create a new ImageList to hold our images
			imageS = new ImageList();
			// Both lists are sized before any image is added. Icons added later are scaled to
			// 16x16 and 32x32.
			imageL = new ImageList();
			imageS.ColorDepth = ColorDepth.Depth8Bit;
			imageL.ColorDepth = ColorDepth.Depth8Bit;
			imageS.ImageSize = new Size(16, 16);
			imageL.ImageSize = new Size(32, 32);
		}

		/// <summary>
		/// Gets a file's ID. If it is not available, one is created. All filenames
		/// with the  same file extension share the same image and ID.
		/// </summary>
		/// <param name="ext">The extension.</param>
		/// <returns>
		/// The filetype's ID associated with the ImageList.
		/// </returns>
		private int getInfoID(string ext)
		{
			// See if we have this extension cached already.
			ext = ext.ToLower();
			// Lowercased above so ".TXT" and ".txt" share one entry. Every extension maps to one
			// made-up name, so all files of a type get the same type string and icons.
			string filename = "text" + ext;

			// The position in imageExt is also the index in imageType and in both ImageLists. This
			// holds only because all four adds below happen together, in this order.
			if (!imageExt.Contains(ext))
			{
				// Nope, generate an ID for it and add the new ext/ID to our
				// caches, along with an image.
				imageExt.Add(ext);
				imageType.Add(Utils.GetFileType(filename));
				imageS.Images.Add(ext, Utils.GetSmallFileIcon(filename));
				imageL.Images.Add(ext, Utils.GetLargeFileIcon(filename));
			}

			// Return the cached ID.
			return imageExt.IndexOf(ext);
		}
		private IconInfo getInfo(string ext)
		{
			int I = getInfoID(ext);
			// A new IconInfo is built on each call. Its images are the ones held in the ImageLists
			// at index I.
			return new IconInfo(I, imageExt[I], imageType[I], imageL.Images[I], imageS.Images[I]);
		}

		/// <summary>
		/// Gets info on a file based on its extension.
		/// </summary>
		/// <param name="ext">The ext.</param>
		/// <returns></returns>
		public IconInfo this[string ext]
		{
			get
			{
				return getInfo(ext);
			}
		}
	}
}
