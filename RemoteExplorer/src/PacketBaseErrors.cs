using Packets;

namespace RemoteExplorer
{
	// base class for packets whose reply carries the errors met while making it, one a line, its
	// parts tab-separated
	public abstract class PacketBaseErrors : Packet
	{
		public string rErrors = "";

		public void AddToErrors(params string[] m)
		{
			lock (this)
				rErrors += string.Join("\t", m) + "\n";
		}

		protected override void Write(PacketBinaryWriter pbw, bool flquery)
		{
			if (!flquery)
				pbw.Write(rErrors);
		}

		protected override void Read(PacketBinaryReader pbr, bool flquery)
		{
			if (!flquery)
				rErrors = pbr.ReadString();
		}
	}
}
