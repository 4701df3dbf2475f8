using System;
using System.IO;

using Packets;

namespace RemoteExplorer
{
	// base class for packets with querie with file ranges that respond with a file result for each item, the
	// file path to apply also passed within the packet: path, ranges / info array
	abstract class PacketBaseFileRangeInfo : PacketBaseErrors
	{
		// query variable
		public string qfpath = "";
		public FileRange[] qranges = null;

		// override stuff
		protected abstract void InitResults();
		protected abstract void MakeResult(int ix, PartialStream ps);

		// see if the file specified exist and apply function
		protected override void MakeResponse()
		{
			if(!System.IO.File.Exists(qfpath))
			{
				AddToErrors(new string[] {qfpath, "File does not exists"});
				return;
			}
			if(null == qranges) return;

			// open file and apply
			FileStream fs = null;
			PartialStream ps = null;
			try
			{
				fs = new FileStream(qfpath, FileMode.Open, FileAccess.Read, FileShare.Read);
				InitResults();
				for(int ix = 0; ix < qranges.Length; ++ix)
				{
					if(IsCancelled()) break;
					ps = new PartialStream(fs, qranges[ix].start, qranges[ix].end);
					MakeResult(ix, ps);
					ps.Close();
				}
			}
			catch(Exception ex)
			{
				AddToErrors(new string[] {qfpath, ex.Message});
			}
			finally
			{
				if(ps != null) ps.Close();
				if(fs != null) fs.Close();
			}
		}

		// writing
		protected override void Write(PacketBinaryWriter pbw, bool flquery)
		{
			base.Write(pbw, flquery);
			if(flquery)
			{
				pbw.Write(qfpath);
				// ranges
				if(null == qranges) pbw.Write(0);
				else
				{
					pbw.Write(qranges.Length);
					for(int ix = 0; ix < qranges.Length; ++ix)
						qranges[ix].write(pbw);
				}
			}
		}

		// reading
		protected override void Read(PacketBinaryReader pbr, bool flquery)
		{
			base.Read(pbr, flquery);
			if(flquery)
			{
				qfpath = pbr.ReadString();
				int len = pbr.ReadInt32();
				qranges = new FileRange[len];
				for(int ix = 0; ix < len; ++ix)
					qranges[ix] = new FileRange(pbr);
			}
		}
	}

	class PacketFileRangeCheckSums : PacketBaseFileRangeInfo
	{
		// return of check sum data
		public int[] rchecksums = null;

		// packet type
		public override byte GetPacketType()
		{
			return (byte)PacketType.FileRangeCheckSums;
		}

		// override from base
		protected override void InitResults()
		{
			rchecksums = new int[qranges.Length];
		}
		protected override void MakeResult(int ix, PartialStream ps)
		{
			rchecksums[ix] = CheckSums.getchecksum(ps);
		}

		// write
		protected override void Write(PacketBinaryWriter pbw, bool flquery)
		{
			base.Write(pbw, flquery);
			if(!flquery)
			{
				if(null == rchecksums) pbw.Write(0);
				else
				{
					pbw.Write(rchecksums.Length);
					for(int ix = 0; ix < rchecksums.Length; ++ix)
						pbw.Write(rchecksums[ix]);
				}
			}
		}
		protected override void Read(PacketBinaryReader pbr, bool flquery)
		{
			base.Read(pbr, flquery);
			if(!flquery)
			{
				int len = pbr.ReadInt32();
				rchecksums = new int[len];
				for(int ix = 0; ix < len; ++ix)
					rchecksums[ix] = pbr.ReadInt32();
			}
		}
	}
}
