using System;
using System.IO;
using Packets;

namespace RemoteExplorer
{
	// lists a folder of the host: its subfolders and files, with the MD5s of the files' icons; the
	// host keeps the listing as a session object under rID
	class PacketFiles : PacketBaseErrors
	{
		public string qfpath = "";
		public Guid rID = Guid.Empty;
		public Files rfiles = null;

		public override byte GetPacketType()
		{
			return (byte)PacketType.Files;
		}

		protected override void MakeResponse()
		{
			try
			{
				Files files = new Files(pm);
				string[] folders = Directory.GetDirectories(qfpath);
				Array.Sort(folders, StringComparer.OrdinalIgnoreCase);
				files.folders = new Files.Folder[folders.Length + 1];
				files.folders[0] = new Files.Folder { fpath = qfpath };
				for (int i = 0; i < folders.Length; i++)
					files.folders[i + 1] = new Files.Folder { fpath = folders[i] };
				string[] m = Directory.GetFiles(qfpath);
				Array.Sort(m, StringComparer.OrdinalIgnoreCase);
				files.files = new Files.File[m.Length];
				for (int i = 0; i < m.Length; i++)
					files.files[i] = new Files.File { ixfolder = 0, name = Path.GetFileName(m[i]), iconmd5 = Common.iconsfromfiles.add(m[i]) };
				if (pm != null)
					Common.sessionobjects.Add(files);
				rID = files.ID;
				rfiles = files;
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
				pbw.Write(qfpath);
			else
			{
				pbw.Write(rID);
				pbw.Write(rfiles != null);
				if (rfiles != null)
					rfiles.write(pbw);
			}
		}

		protected override void Read(PacketBinaryReader pbr, bool flquery)
		{
			base.Read(pbr, flquery);
			if (flquery)
				qfpath = pbr.ReadString();
			else
			{
				rID = pbr.ReadGuid();
				if (pbr.ReadBoolean())
				{
					rfiles = new Files(null);
					rfiles.read(pbr);
					rfiles.ID = rID;
				}
			}
		}
	}
}
