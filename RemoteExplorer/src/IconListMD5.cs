using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Packets;

namespace RemoteExplorer
{
	// the host's icons of files, by the MD5 of the icon's PNG bytes, so equal icons are kept once
	public class IconListMD5
	{
		Dictionary<string, Bitmap> dicons = new Dictionary<string, Bitmap>();

		public Bitmap get(CheckSums.MD5 md5)
		{
			Bitmap b = null;
			lock (dicons)
				if (md5 != null)
					dicons.TryGetValue(md5.convert(), out b);
			return b;
		}

		// the icon of a file; null when it has none
		public CheckSums.MD5 add(string fpath)
		{
			Bitmap b;
			try
			{
				using (Icon icon = Icon.ExtractAssociatedIcon(fpath))
					b = icon.ToBitmap();
			}
			catch
			{
				return null;
			}
			MemoryStream ms = new MemoryStream();
			b.Save(ms, ImageFormat.Png);
			CheckSums.MD5 md5 = CheckSums.getMD5(ms);
			ms.Close();
			lock (dicons)
			{
				if (dicons.ContainsKey(md5.convert()))
					b.Dispose();
				else
					dicons.Add(md5.convert(), b);
			}
			return md5;
		}
	}
}
