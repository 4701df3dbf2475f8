using System;
using System.IO;
using Converter;

namespace RemoteExplorer
{
	class PacketFileTransfer : PacketBaseErrors
	{
		public string qfpath = "";
		public bool qflwrite;
		public FileRange[] qranges;
		public byte[][] qrbuffers;

		public override byte GetPacketType()
		{
			return (byte)PacketType.FileTransfer;
		}

		protected override void MakeResponse()
		{
			if (qranges == null)
				return;
			FileStream os=null;
			try
			{
				if (qflwrite == false)
					os = new FileStream(qfpath, FileMode.Open, FileAccess.Read, FileShare.Read);
				else
				{
					string dfolder = Path.GetDirectoryName(qfpath);
					if (Directory.Exists(dfolder) == false)
						Directory.CreateDirectory(dfolder);
					os = new FileStream(qfpath, FileMode.OpenOrCreate, FileAccess.Write, FileShare.None);
				}
				if (qflwrite == false)
					qrbuffers = new byte[qranges.Length][];
				for (int i = 0; i < qranges.Length; i++)
				{
					if (IsCancelled() == true)
						return;
					os.Position = qranges[i].start;
					int rangesize = (int)(qranges[i].end - qranges[i].start + 1);
					if (qflwrite == true)
						os.Write(qrbuffers[i], 0, rangesize);
					else
					{
						qrbuffers[i] = new byte[rangesize];
						int bytesread = 0;
						do
						{
							int read = os.Read(qrbuffers[i], bytesread, rangesize - bytesread);
							if (read <= 0)
								throw new EndOfStreamException();
							bytesread += read;
						} while (bytesread < rangesize);
					}
				}
			}
			catch (Exception ex)
			{
				AddToErrors(qfpath, ex.Message);
			}
			finally
			{
				if (os != null)
					os.Close();
			}
		}

		protected override void Write(Packets.PacketBinaryWriter pbw, bool flquery)
		{
			base.Write(pbw, flquery);
			if(flquery == true)
			{
				pbw.Write(qfpath);
				pbw.Write(qflwrite);
				if (qranges == null)
					pbw.Write(0);
				else
				{
					pbw.Write(qranges.Length);
					for (int i = 0; i < qranges.Length; i++)
					{
						qranges[i].write(pbw);
					}
				}
			}
			if (flquery == qflwrite)
			{
				if (qrbuffers == null)
					pbw.Write(0);
				else
				{
					pbw.Write(qrbuffers.Length);
					for (int i = 0; i < qrbuffers.Length; i++)
					{
						// a range not read (an error, in rErrors) goes empty
						byte[] buffer = qrbuffers[i] ?? new byte[0];
						pbw.Write(buffer.Length);
						pbw.Write(buffer);
					}
				}
			}
		}

		protected override void Read(Packets.PacketBinaryReader pbr, bool flquery)
		{
			base.Read(pbr, flquery);
			if (flquery == true)
			{
				qfpath = pbr.ReadString();
				qflwrite = pbr.ReadBoolean();
				int length=pbr.ReadInt32();
				qranges = new FileRange[length];
				for(int i=0; i < length; i++)
				{
					qranges[i] = new FileRange(pbr);
				}
			}
			if (flquery == qflwrite)
			{
				int length = pbr.ReadInt32();
				qrbuffers = new byte[length][];
				for (int i=0; i < length; i++)
				{
					int rangelength = pbr.ReadInt32();
					qrbuffers[i] = pbr.ReadBytes(rangelength);
				}
			}
		}
	}
}
