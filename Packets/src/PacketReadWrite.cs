/*
 * Extends the binary reader and writer with matching encodings for dates, images, Guids and MD5
 * values; each Read method expects exactly the layout its Write counterpart produces.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Packets
{
    public class PacketBinaryWriter : BinaryWriter
    {
        public PacketBinaryWriter(Stream s) : base(s) { }
        public void Write(DateTime dt)
        {
            // ToBinary keeps the DateTime's Kind in the eight bytes, and FromBinary restores it.
            base.Write(dt.ToBinary());
        }
        public void Write(Bitmap b, ImageFormat iformat)
        {
            if (b == null)
            {
                // A zero length stands for no image, which ReadImage turns back into null.
                base.Write(0);
                return;
            }

            MemoryStream msImage = new MemoryStream();
            b.Save(msImage, iformat);

            base.Write((int)msImage.Length);
            base.Write(msImage.ToArray());

            msImage.Close();
        }
        public void Write(Guid ID)
        {
            // Raw 16 bytes with no length prefix, as BinaryWriter.Write(byte[]) writes none;
            // ReadGuid reads back exactly 16.
            Write(ID.ToByteArray());
        }
        public void Write(CheckSums.MD5 md5)
        {
            // A presence flag comes first so null can round-trip.
            base.Write(!(md5 == null));
            if (md5 == null) return;
            Write(md5.buf);
        }
    }

    public class PacketBinaryReader : BinaryReader
    {
        public PacketBinaryReader(Stream s) : base(s) { }
        public DateTime ReadDateTime()
        {
            return DateTime.FromBinary(ReadInt64());
        }

        static Bitmap getimagefromstream(Stream s)
        {
            // Drawing into a new bitmap detaches the result from the stream, which a Bitmap built
            // from a stream needs for its lifetime, so the stream can be closed.
            Bitmap bIn = new Bitmap(s);
            Bitmap bOut = new Bitmap(bIn.Width, bIn.Height);
            Graphics g = Graphics.FromImage(bOut);
            g.DrawImage(bIn, 0, 0, bIn.Width, bIn.Height);
            g.Dispose();
            bIn.Dispose();
            return bOut;
        }
        public Bitmap ReadImage()
        {
            int cb = ReadInt32();

            if (cb == 0)
                return null;

            byte[] bufimg = ReadBytes(cb);

            MemoryStream msimg = new MemoryStream(bufimg);
            Bitmap br = null;
            try
            {
                br = getimagefromstream(msimg);
            }
            catch { }
            msimg.Close();

            return br;
        }
        public Guid ReadGuid()
        {
            return new Guid(ReadBytes(16));
        }
        public CheckSums.MD5 ReadMD5()
        {
            bool b = ReadBoolean();
            if (!b) return null;
            return new CheckSums.MD5(ReadBytes(16));
        }
    }
}
