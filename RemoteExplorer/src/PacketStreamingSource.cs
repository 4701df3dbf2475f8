using System;
using Packets;

namespace RemoteExplorer
{
	// asks the host to convert a file of one of its listings for streaming; the reply is the ID of
	// the host's StreamingSource, which PacketStreamingData then reads
	class PacketStreamingSource : PacketBaseErrors
	{
		public Guid qfilesID = Guid.Empty;
		public int qix;
		public string qprofile = "";
		public Guid rID = Guid.Empty;

		public override byte GetPacketType()
		{
			return (byte)PacketType.StreamingSource;
		}

		protected override void MakeResponse()
		{
			try
			{
				Files files = Common.sessionobjects.Get(qfilesID) as Files;
				if (files == null)
					throw new Exception("The listing is no longer there");
				StreamingSource ss = new StreamingSource(pm, files.getfpathbyix(qix), qprofile);
				Common.sessionobjects.Add(ss);
				rID = ss.ID;
			}
			catch (Exception ex)
			{
				AddToErrors("Streaming", ex.Message);
			}
		}

		protected override void Write(PacketBinaryWriter pbw, bool flquery)
		{
			base.Write(pbw, flquery);
			if (flquery)
			{
				pbw.Write(qfilesID);
				pbw.Write(qix);
				pbw.Write(qprofile);
			}
			else
				pbw.Write(rID);
		}

		protected override void Read(PacketBinaryReader pbr, bool flquery)
		{
			base.Read(pbr, flquery);
			if (flquery)
			{
				qfilesID = pbr.ReadGuid();
				qix = pbr.ReadInt32();
				qprofile = pbr.ReadString();
			}
			else
				rID = pbr.ReadGuid();
		}
	}
}
