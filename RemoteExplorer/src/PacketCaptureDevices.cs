using Converter;
using Packets;

namespace RemoteExplorer
{
	// the host's video and audio capture devices
	class PacketCaptureDevices : Packet
	{
		public string[] rvideodevices = new string[0];
		public string[] raudiodevices = new string[0];

		public override byte GetPacketType()
		{
			return (byte)PacketType.CaptureDevices;
		}

		protected override void MakeResponse()
		{
			Graph.getcapturedevices(out rvideodevices, out raudiodevices);
		}

		protected override void Write(PacketBinaryWriter pbw, bool flquery)
		{
			if (flquery)
				return;
			pbw.Write(rvideodevices.Length);
			foreach (string st in rvideodevices)
				pbw.Write(st);
			pbw.Write(raudiodevices.Length);
			foreach (string st in raudiodevices)
				pbw.Write(st);
		}

		protected override void Read(PacketBinaryReader pbr, bool flquery)
		{
			if (flquery)
				return;
			rvideodevices = new string[pbr.ReadInt32()];
			for (int i = 0; i < rvideodevices.Length; i++)
				rvideodevices[i] = pbr.ReadString();
			raudiodevices = new string[pbr.ReadInt32()];
			for (int i = 0; i < raudiodevices.Length; i++)
				raudiodevices[i] = pbr.ReadString();
		}
	}
}
