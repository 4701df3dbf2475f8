/*
 * Fingerprints streams in two ways: a quick sum of up to ten bytes around the middle, and a full
 * MD5 hash wrapped in a 16-byte value that supports equality, hashing, ordering and hex text. The
 * stream methods seek first, so they move the position of a seekable stream.
 */
using System;

namespace Packets
{
    public static class CheckSums
    {
        /// <summary>
        /// A short read sums only the bytes actually returned, so an empty stream gives 0.
        /// </summary>
        static int getsum(System.IO.Stream s)
        {
            int count = 10;
            byte[] buf = new byte[count];
            int readin = s.Read(buf, 0, count);
            int sum = 0;
            for (int i = 0; i < readin; i++)
                sum += buf[i];
            return sum;
        }

        public static int getchecksum(System.IO.Stream s)
        {
            // Starting five bytes before the middle centres the ten summed bytes on it: length 100
            // gives position 45 and bytes 45 to 54, while length 4 clamps to 0.
            long pos = s.Length / 2 - 5;
            if (pos >= s.Length)
                pos = s.Length - 1;
            if (pos < 0)
                pos = 0;
            s.Seek(pos, System.IO.SeekOrigin.Begin);
            return getsum(s);
        }


        public static MD5 getMD5(System.IO.Stream s)
        {
            System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
            // Rewinding makes the hash cover the whole stream whatever its current position.
            s.Seek(0, System.IO.SeekOrigin.Begin);
            return new MD5(md5.ComputeHash(s));
        }
        public static MD5 getMD5(byte[] buf, int offset, int count)
        {
            System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
            return new MD5(md5.ComputeHash(buf, offset, count));
        }

        public class MD5 : IEquatable<MD5>, IComparable<MD5>
        {
            public byte[] buf;

            public MD5(byte[] buf)
            {
                // The array is kept as given, not copied.
                if (buf == null || buf.Length != 16)
                    throw new Exception("The buffer is invalid");
                this.buf = buf;
            }
            public string convert()
            {
                string st = "";
                for (int i = 0; i < 16; i++)
                    st += String.Format("{0:X2}", buf[i]);
                return st;
            }
            public bool Equals(MD5 other)
            {
                for (int i = 0; i < 16; i++)
                    if (buf[i] != other.buf[i])
                        return false;
                return true;
            }

            public override int GetHashCode()
            {
                // Built from the first three bytes only, so values range from 0 to 16777215.
                return buf[0] + buf[1] * 256 + buf[2] * 65536;
            }

            public int CompareTo(MD5 other)
            {
                // The first differing byte decides the order.
                for (int i = 0; i < 16; i++)
                {
                    if (buf[i] < other.buf[i])
                        return -1;
                    if (buf[i] > other.buf[i])
                        return 1;
                }
                return 0;
            }
        }
    }
}
