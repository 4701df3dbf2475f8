using Packets;

namespace RemoteExplorer
{
	// bytes start..end of a file, end included
	public class FileRange
	{
		public long start;
		public long end;

		public FileRange(long start, long end)
		{
			this.start = start;
			this.end = end;
		}

		public FileRange(PacketBinaryReader pbr)
		{
			start = pbr.ReadInt64();
			end = pbr.ReadInt64();
		}

		public void write(PacketBinaryWriter pbw)
		{
			pbw.Write(start);
			pbw.Write(end);
		}
	}
}
