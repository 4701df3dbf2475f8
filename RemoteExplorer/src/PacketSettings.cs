using System;
using Packets;

namespace RemoteExplorer
{
	// the host's capture, media, channel and recording settings: read them, or with qflsave store
	// the ones sent; the reply always carries the host's values and clock
	class PacketSettings : Packet
	{
		public bool qflsave;
		public Settings.MediaType[] qrMediaTypes = null;
		public string qrRecordingsFolder = "";
		public string qrDefaultTVTunerChannel = "";
		public int qrDigitalTVQuality;
		public Settings.Channel[] qrChannels = null;
		public Settings.ScheduledRecording[] qrScheduledRecordings = null;
		public DateTime rdtnow = DateTime.MinValue;

		public override byte GetPacketType()
		{
			return (byte)PacketType.Settings;
		}

		protected override void MakeResponse()
		{
			Settings settings = Common.settings;
			if (qflsave)
			{
				lock (settings)
				{
					settings.MediaTypes.Clear();
					settings.MediaTypes.AddRange(qrMediaTypes);
					settings.RecordingsFolder = qrRecordingsFolder;
					settings.DefaultTVTunerChannel = qrDefaultTVTunerChannel;
					settings.DigitalTVQuality = qrDigitalTVQuality;
					settings.Channels.Clear();
					settings.Channels.AddRange(qrChannels);
					settings.ScheduledRecordings.Clear();
					settings.ScheduledRecordings.AddRange(qrScheduledRecordings);
					settings.save();
				}
				Common.recordings.checkrecordings();
			}
			qrMediaTypes = settings.MediaTypes.ToArray();
			qrRecordingsFolder = settings.RecordingsFolder;
			qrDefaultTVTunerChannel = settings.DefaultTVTunerChannel;
			qrDigitalTVQuality = settings.DigitalTVQuality;
			qrChannels = settings.Channels.ToArray();
			qrScheduledRecordings = settings.ScheduledRecordings.ToArray();
			rdtnow = DateTime.Now;
		}

		protected override void Write(PacketBinaryWriter pbw, bool flquery)
		{
			if (flquery)
			{
				pbw.Write(qflsave);
				if (!qflsave)
					return;
			}
			pbw.Write(qrMediaTypes.Length);
			for (int i = 0; i < qrMediaTypes.Length; i++)
				qrMediaTypes[i].write(pbw);
			pbw.Write(qrRecordingsFolder);
			pbw.Write(qrDefaultTVTunerChannel);
			pbw.Write(qrDigitalTVQuality);
			pbw.Write(qrChannels.Length);
			for (int i = 0; i < qrChannels.Length; i++)
				qrChannels[i].write(pbw);
			pbw.Write(qrScheduledRecordings.Length);
			for (int i = 0; i < qrScheduledRecordings.Length; i++)
				qrScheduledRecordings[i].write(pbw);
			if (!flquery)
				pbw.Write(rdtnow);
		}

		protected override void Read(PacketBinaryReader pbr, bool flquery)
		{
			if (flquery)
			{
				qflsave = pbr.ReadBoolean();
				if (!qflsave)
					return;
			}
			qrMediaTypes = new Settings.MediaType[pbr.ReadInt32()];
			for (int i = 0; i < qrMediaTypes.Length; i++)
			{
				qrMediaTypes[i] = new Settings.MediaType("", false);
				qrMediaTypes[i].read(pbr);
			}
			qrRecordingsFolder = pbr.ReadString();
			qrDefaultTVTunerChannel = pbr.ReadString();
			qrDigitalTVQuality = pbr.ReadInt32();
			qrChannels = new Settings.Channel[pbr.ReadInt32()];
			for (int i = 0; i < qrChannels.Length; i++)
			{
				qrChannels[i] = new Settings.Channel();
				qrChannels[i].read(pbr);
			}
			qrScheduledRecordings = new Settings.ScheduledRecording[pbr.ReadInt32()];
			for (int i = 0; i < qrScheduledRecordings.Length; i++)
			{
				qrScheduledRecordings[i] = new Settings.ScheduledRecording();
				qrScheduledRecordings[i].read(pbr);
			}
			if (!flquery)
				rdtnow = pbr.ReadDateTime();
		}
	}
}
