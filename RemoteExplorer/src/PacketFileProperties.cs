using System;
using System.IO;
using Packets;

namespace RemoteExplorer
{
	// the length, dates and attributes of a host's file; with qflset the host sets the length
	// (making the file if needed) and, with qflsetdates, the dates and attributes
	class PacketFileProperties : PacketBaseErrors
	{
		public string qfpath = "";
		public bool qflset;
		public bool qflsetdates;
		public long qrlength;
		public DateTime qrcreationtime;
		public DateTime qrlastwritetime;
		public FileAttributes qrattributes;
		public bool rflexists;

		public override byte GetPacketType()
		{
			return (byte)PacketType.FileProperties;
		}

		protected override void MakeResponse()
		{
			try
			{
				if (qflset)
				{
					using (FileStream fs = new FileStream(qfpath, FileMode.OpenOrCreate, FileAccess.Write, FileShare.None))
						fs.SetLength(qrlength);
					if (qflsetdates)
					{
						File.SetCreationTime(qfpath, qrcreationtime);
						File.SetLastWriteTime(qfpath, qrlastwritetime);
						File.SetAttributes(qfpath, qrattributes);
					}
				}
				FileInfo fi = new FileInfo(qfpath);
				rflexists = fi.Exists;
				if (rflexists)
				{
					qrlength = fi.Length;
					qrcreationtime = fi.CreationTime;
					qrlastwritetime = fi.LastWriteTime;
					qrattributes = fi.Attributes;
				}
			}
			catch (Exception ex)
			{
				AddToErrors(qfpath, ex.Message);
			}
		}

		protected override void Write(PacketBinaryWriter pbw, bool flquery)
		{
			base.Write(pbw, flquery);
			if (flquery)
			{
				pbw.Write(qfpath);
				pbw.Write(qflset);
				pbw.Write(qflsetdates);
			}
			else
				pbw.Write(rflexists);
			pbw.Write(qrlength);
			pbw.Write(qrcreationtime);
			pbw.Write(qrlastwritetime);
			pbw.Write((int)qrattributes);
		}

		protected override void Read(PacketBinaryReader pbr, bool flquery)
		{
			base.Read(pbr, flquery);
			if (flquery)
			{
				qfpath = pbr.ReadString();
				qflset = pbr.ReadBoolean();
				qflsetdates = pbr.ReadBoolean();
			}
			else
				rflexists = pbr.ReadBoolean();
			qrlength = pbr.ReadInt64();
			qrcreationtime = pbr.ReadDateTime();
			qrlastwritetime = pbr.ReadDateTime();
			qrattributes = (FileAttributes)pbr.ReadInt32();
		}
	}
}
