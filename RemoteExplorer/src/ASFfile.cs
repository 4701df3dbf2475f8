using System;
using System.Text;

namespace RemoteExplorer
{
	public class ASFfile
	{
		System.IO.FileStream fs;
		public UInt64 sizeheader;
		public UInt32 packetsize;
		public Int64 posstartpackets;
		public int pospreroll;
		public Int64 brpackets;
		public uint sendtimefirst, sendtimelast;
		public double packetduration;
		public bool flsuccess;
		public UInt32 presentationtimefirst;
		private uint minpresentationtime = UInt32.MaxValue;
		private int? deltapresentationtime = null;

		public ASFfile(System.IO.FileStream fs)
		{
			this.fs = fs;
			flsuccess=getinfo();
		}

		private bool getinfo()
		{
			if (fs.Length < 28)
				return false;
			byte[] buf = new byte[16];
			fs.Position = 16;
			fs.Read(buf, 0, 8);
			sizeheader = BitConverter.ToUInt64(buf, 0);
			fs.Read(buf, 0, 4);
			int brheaders = (int)BitConverter.ToUInt32(buf, 0);
			int posheader = 30;
			Guid idfilepropertiesobject=new Guid("8cabdca1-a947-11cf-8ee4-00c00c205365");
			for (int i = 0; i < brheaders; i++)
			{
				if (fs.Length < posheader + 24)
					return false;
				fs.Position = posheader;
				fs.Read(buf, 0, 16);
				Guid idheader = new Guid(buf);
				fs.Read(buf, 0, 8);
				UInt64 sizeobject = BitConverter.ToUInt64(buf, 0);
				if (idheader == idfilepropertiesobject)
				{
					if (fs.Length < posheader + 96)
						return false;
					fs.Position = posheader + 92;
					fs.Read(buf, 0, 4);
					packetsize = BitConverter.ToUInt32(buf, 0);
					posstartpackets = (Int64)sizeheader + 50;
					if (fs.Length < posstartpackets)
						return false;
					pospreroll = posheader + 80;
					brpackets = (fs.Length - posstartpackets) / packetsize;
					sendtimefirst = getpacketsendtime(0);
					if (sendtimefirst == UInt32.MaxValue)
						return false;
					sendtimelast = getpacketsendtime(brpackets-1);
					if (sendtimelast == UInt32.MaxValue)
						return false;
					packetduration = (sendtimelast - sendtimefirst) / (double)brpackets / 1000.0;
					return true;
				}
				posheader += (int)sizeobject;
			}
			return false;
		}

		public UInt32 getpacketsendtime(long packet)
		{
			long posheader = getpacketposition(packet);
			if (fs.Length < posheader + 4)
				return UInt32.MaxValue;
			fs.Position = posheader + 3;
			byte flags = (byte)fs.ReadByte();
			long posdata = posheader + 5;
			posdata += getlength((flags & 0x60)>>5);
			posdata += getlength((flags & 0x06) >> 1);
			posdata += getlength((flags & 0x18) >> 3);
			if (fs.Length < posdata + 4)
				return UInt32.MaxValue;
			byte[] buf = new byte[4];
			fs.Position=posdata;
			fs.Read(buf, 0, 4);
			return BitConverter.ToUInt32(buf, 0);
		}
		private int getlength(int lentype)
		{
			switch (lentype)
			{
				case 0x01:
					return 1;
				case 0x02:
					return 2;
				case 0x03:
					return 4;
			}
			return 0;
		}

		private uint getvalue(byte[]buf, int pos, int length)
		{
			uint val=0;
			switch (length)
			{
				case 1:
					val=buf[pos];
					break;
				case 2:
					val=BitConverter.ToUInt16(buf, pos);
					break;
				case 4:
					val = BitConverter.ToUInt32(buf, pos);
					break;
			}
			return val;
		}

		public void fixpresentationtimes(byte[] bufpacket)
		{
			byte flags = bufpacket[3];
			byte flagsproperty=bufpacket[4];
			int pos=5;
			pos += getlength((flags & 0x60) >> 5);
			pos += getlength((flags & 0x06) >> 1);
			pos += getlength((flags & 0x18) >> 3);
			int poscontent=pos+6;
			if ((flags & 0x01) == 0)
				fixpayload(bufpacket, poscontent, flagsproperty);
			else
				fixmultiplepayloads(bufpacket, poscontent, flagsproperty);
			if (deltapresentationtime == null)
			{
				deltapresentationtime = 5000 - (int)minpresentationtime;
				if ((flags & 0x01) == 0)
					fixpayload(bufpacket, poscontent, flagsproperty);
				else
					fixmultiplepayloads(bufpacket, poscontent, flagsproperty);
			}
		}

		private void fixmultiplepayloads(byte[] bufpacket, int posstartpayloads, byte flagsproperty)
		{
			byte bytebrpayloads = bufpacket[posstartpayloads];
			int brpayloads = bytebrpayloads & 0x3f;
			int lenreplicated = getlength((bytebrpayloads & 0xc0) >> 6);
			int pos=posstartpayloads+1;
			for (int i = 0; i < brpayloads; i++)
			{
				int len = fixpayload(bufpacket, pos, flagsproperty);
				uint lenmedia = getvalue(bufpacket, len, lenreplicated);
				pos = len + lenreplicated + (int)lenmedia;
			}
		}

		private int fixpayload(byte[] bufpacket, int pospayload, byte flagsproperty)
		{
			int pos=pospayload+1;
			pos += getlength((flagsproperty & 0x30) >> 4);
			pos += getlength((flagsproperty & 0x0c) >> 2);
			int lenmedia=getlength(flagsproperty & 0x03);
			uint lenobject=getvalue(bufpacket, pos, lenmedia);
			if (lenobject >= 8)
			{
				int posobject = pos + lenmedia + 4;
				UInt32 value = BitConverter.ToUInt32(bufpacket, posobject);
				if (deltapresentationtime == null)
				{
					if (value < minpresentationtime)
						minpresentationtime = value;
				}
				else
				{
					long newvalue = (long)value + (int)deltapresentationtime;
					value = (UInt32)newvalue;
					Array.Copy(BitConverter.GetBytes(value), 0, bufpacket, posobject, 4);
				}
			}
			// a compressed payload (replicated data shorter than 8 bytes) has no time to fix
			return pos+lenmedia + (int)lenobject;
		}

		public long getpacketposition(long packet)
		{
			return posstartpackets + packet * packetsize;
		}

		public long findpacketforseconds(double seconds)
		{
			// a single packet, or packets all sent at once: the stream starts at the first
			if (packetduration == 0)
				return 0;
			return (long)(seconds / packetduration);
		}

	}
}
