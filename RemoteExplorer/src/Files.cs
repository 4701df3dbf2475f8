using System;
using System.IO;
using Converter;

namespace RemoteExplorer
{
	public class Files : SessionObjectSimple
	{
		public class Folder
		{
			public string fpath = "";
			public Packets.CheckSums.MD5 iconmd5;

			public void write(Packets.PacketBinaryWriter pbw)
			{
				pbw.Write(fpath);
				pbw.Write(iconmd5);
			}

			public void read(Packets.PacketBinaryReader pbr)
			{
				fpath = pbr.ReadString();
				iconmd5 = pbr.ReadMD5();
			}
		}

		public class File
		{
			public string name = "";
			public int ixfolder;
			public Packets.CheckSums.MD5 iconmd5;

			public void write(Packets.PacketBinaryWriter pbw)
			{
				pbw.Write(ixfolder);
				pbw.Write(name);
				pbw.Write(iconmd5);
			}

			public void read(Packets.PacketBinaryReader pbr)
			{
				ixfolder = pbr.ReadInt32();
				name = pbr.ReadString();
				iconmd5 = pbr.ReadMD5();
			}
		}

		public Folder[] folders = null;
		public File[] files = null;

		public Files(Packets.PacketManager pm) : base(pm)
		{
		}

		public void write(Packets.PacketBinaryWriter pbw)
		{
			if (folders == null)
				pbw.Write(0);
			else
			{
				pbw.Write(folders.Length);
				for (int i = 0; i < folders.Length; i++)
				{
					folders[i].write(pbw);
				}
			}
			if (files == null)
				pbw.Write(0);
			else
			{
				pbw.Write(files.Length);
				for (int i = 0; i < files.Length; i++)
				{
					files[i].write(pbw);
				}
			}
		}
		public void read(Packets.PacketBinaryReader pbr)
		{
			int length = pbr.ReadInt32();
			folders = new Folder[length];
			int i;
			for(i=0; i < length; i++)
			{
				folders[i] = new Folder();
				folders[i].read(pbr);
			}
			length = pbr.ReadInt32();
			files = new File[length];
			for(i=0; i < length; i++)
			{
				files[i] = new File();
				files[i].read(pbr);
			}
		}

		public string getfpathbyix(int ix)
		{
			if (ix < 0 || ix >= files.Length)
				return "";
			File file = files[ix];
			return Path.Combine(folders[file.ixfolder].fpath, file.name);
		}
	}
}
