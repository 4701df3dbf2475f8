/*
 * Fetches icon bitmaps by their MD5 keys from the remote node. The query side sends the key array.
 * The receiving node looks up each key in Common.iconsfromfiles. The response carries the bitmaps,
 * encoded as PNG, in the same order as the keys.
 */
using System.Drawing;
using System.Drawing.Imaging;

using Packets;

namespace RemoteExplorer
{
	public class PacketGetIcons : Packet
	{
		// used on query
		public CheckSums.MD5[] qiconmd5s = null;

		// used on response
		public Bitmap[] ricons = null;

		// packet type
		public override byte GetPacketType()
		{
			return (byte)PacketType.GetIcons;
		}

		// called at receiving node
		protected override void MakeResponse()
		{
			if(null == qiconmd5s) return;
			// The result array has the query's length, so ricons[ix] answers qiconmd5s[ix].
			ricons = new Bitmap[qiconmd5s.Length];

			// get icons
			for(int ix = 0; ix < qiconmd5s.Length; ++ix)
				ricons[ix] = Common.iconsfromfiles.get(qiconmd5s[ix]);
		}

		// writing
		protected override void Write(PacketBinaryWriter pbw, bool flquery)
		{
			if(flquery)
			{
				// A null array is written as count 0, so the reader rebuilds it as an empty array,
				// not null.
				if(null == qiconmd5s) pbw.Write(0);
				else
				{
					pbw.Write(qiconmd5s.Length);
					for(int ix = 0; ix < qiconmd5s.Length; ++ix)
						pbw.Write(qiconmd5s[ix]);
				}
			}
			else // response
			{
				if(null == ricons) pbw.Write(0);
				else
				{
					pbw.Write(ricons.Length);
					// Each bitmap is locked while it is encoded, so other code locking the same
					// Bitmap object cannot use it mid-write.
					for(int ix = 0; ix < ricons.Length; ++ix)
						lock(ricons[ix])
							pbw.Write(ricons[ix], ImageFormat.Png);
				}
			}
		}

		// reading
		protected override void Read(PacketBinaryReader pbr, bool flquery)
		{
			if(flquery)
			{
				int len = pbr.ReadInt32();
				qiconmd5s = new CheckSums.MD5[len];
				for(int ix = 0; ix < len; ++ix)
					qiconmd5s[ix] = pbr.ReadMD5();
			}
			else // response
			{
				int len = pbr.ReadInt32();
				ricons = new Bitmap[len];
				for(int ix = 0; ix < len; ++ix)
					ricons[ix] = pbr.ReadImage();
			}
		}
	}
}
