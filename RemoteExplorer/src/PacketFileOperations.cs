using System;
using System.IO;
using Packets;

namespace RemoteExplorer
{
	// copies, moves and deletes files and folders on the host; each failure is one line of rErrors
	class PacketFileOperations : PacketBaseErrors
	{
		public enum FileOperationType { Copy, Move, Delete }

		public class FileOperation
		{
			public FileOperationType type;
			public string fpath1 = "";
			public string fpath2 = "";

			public void write(PacketBinaryWriter pbw)
			{
				pbw.Write((int)type);
				pbw.Write(fpath1);
				pbw.Write(fpath2);
			}

			public void read(PacketBinaryReader pbr)
			{
				type = (FileOperationType)pbr.ReadInt32();
				fpath1 = pbr.ReadString();
				fpath2 = pbr.ReadString();
			}
		}

		public FileOperation[] qfileoperations = null;

		public override byte GetPacketType()
		{
			return (byte)PacketType.FileOperations;
		}

		protected override void MakeResponse()
		{
			if (qfileoperations == null)
				return;
			for (int i = 0; i < qfileoperations.Length; i++)
			{
				if (IsCancelled())
					return;
				FileOperation fo = qfileoperations[i];
				try
				{
					bool flfolder = Directory.Exists(fo.fpath1);
					if (fo.type == FileOperationType.Copy)
					{
						if (flfolder)
							copyfolder(fo.fpath1, fo.fpath2);
						else
							File.Copy(fo.fpath1, fo.fpath2);
					}
					else if (fo.type == FileOperationType.Move)
					{
						if (flfolder)
							Directory.Move(fo.fpath1, fo.fpath2);
						else
							File.Move(fo.fpath1, fo.fpath2);
					}
					else if (flfolder)
						Directory.Delete(fo.fpath1, true);
					else if (File.Exists(fo.fpath1))
						File.Delete(fo.fpath1);
					else
						throw new FileNotFoundException("File does not exists");
				}
				catch (Exception ex)
				{
					AddToErrors(fo.fpath1, ex.Message);
				}
			}
		}

		static void copyfolder(string fpath1, string fpath2)
		{
			if (Directory.Exists(fpath2))
				throw new IOException("Folder exists\t" + fpath2);
			Directory.CreateDirectory(fpath2);
			foreach (string f in Directory.GetFiles(fpath1))
				File.Copy(f, Path.Combine(fpath2, Path.GetFileName(f)));
			foreach (string d in Directory.GetDirectories(fpath1))
				copyfolder(d, Path.Combine(fpath2, Path.GetFileName(d)));
		}

		protected override void Write(PacketBinaryWriter pbw, bool flquery)
		{
			base.Write(pbw, flquery);
			if (flquery)
			{
				pbw.Write(qfileoperations == null ? 0 : qfileoperations.Length);
				for (int i = 0; qfileoperations != null && i < qfileoperations.Length; i++)
					qfileoperations[i].write(pbw);
			}
		}

		protected override void Read(PacketBinaryReader pbr, bool flquery)
		{
			base.Read(pbr, flquery);
			if (flquery)
			{
				qfileoperations = new FileOperation[pbr.ReadInt32()];
				for (int i = 0; i < qfileoperations.Length; i++)
				{
					qfileoperations[i] = new FileOperation();
					qfileoperations[i].read(pbr);
				}
			}
		}
	}
}
