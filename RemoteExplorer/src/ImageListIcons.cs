using System.Drawing;
using System.Windows.Forms;
using Packets;

namespace RemoteExplorer
{
	// the client's icons of the folder view, keyed by md5.convert()
	public class ImageListIcons
	{
		public ImageList imagelist = new ImageList();

		public ImageListIcons()
		{
			imagelist.ColorDepth = ColorDepth.Depth32Bit;
			imagelist.ImageSize = new Size(16, 16);
		}

		public bool contains(CheckSums.MD5 md5)
		{
			lock (imagelist)
				return imagelist.Images.ContainsKey(md5.convert());
		}

		public void add(CheckSums.MD5 md5, Bitmap b)
		{
			lock (imagelist)
				if (b != null && !imagelist.Images.ContainsKey(md5.convert()))
					imagelist.Images.Add(md5.convert(), b);
		}
	}
}
