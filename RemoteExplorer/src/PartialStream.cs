using System;
using System.IO;

namespace RemoteExplorer
{
	// a read-only stream over bytes start..end (end included) of another stream; closing it
	// leaves the other stream open
	public class PartialStream : Stream
	{
		Stream s;
		long start;
		long length;
		long position = 0;

		public PartialStream(Stream s, long start, long end)
		{
			this.s = s;
			this.start = start;
			this.length = Math.Max(0, Math.Min(end + 1, s.Length) - start);
		}

		public override bool CanRead { get { return true; } }
		public override bool CanSeek { get { return true; } }
		public override bool CanWrite { get { return false; } }
		public override long Length { get { return length; } }
		public override long Position
		{
			get { return position; }
			set { position = value; }
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			if (position >= length)
				return 0;
			s.Position = start + position;
			int read = s.Read(buffer, offset, (int)Math.Min(count, length - position));
			position += read;
			return read;
		}

		public override long Seek(long offset, SeekOrigin origin)
		{
			if (origin == SeekOrigin.Begin)
				position = offset;
			else if (origin == SeekOrigin.Current)
				position += offset;
			else
				position = length + offset;
			return position;
		}

		public override void Flush() { }
		public override void SetLength(long value) { throw new NotSupportedException(); }
		public override void Write(byte[] buffer, int offset, int count) { throw new NotSupportedException(); }
	}
}
