/*
 * Turns a user name and password into one text string and back. Encoding joins the UTF-8 bytes of
 * both around a 255 separator, XORs every byte with a single value derived from the key string,
 * then packs the result into a 32-character alphabet with a final character recording the padding.
 * Decoding runs the same steps in reverse and reports failure with false for malformed text.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Packets
{
    public static class CredentialEncoding
    {
        public static string encode(string user, string password, string stkey)
        {
            byte[] bytesuser = Encoding.UTF8.GetBytes(user);
            byte[] bytespassword = Encoding.UTF8.GetBytes(password);

            byte[] buf = new byte[bytesuser.Length + bytespassword.Length + 1];
            int ix = 0;
            bytesuser.CopyTo(buf, ix); ix += bytesuser.Length;
            // UTF-8 output never contains 255, so decoding can split at the first 255 even when
            // either part is empty.
            buf[ix] = 255; ix++;
            bytespassword.CopyTo(buf, ix);

            applykey(buf, stkey);

            return tobase32(buf);
        }

        public static bool decode(string code, string stkey, out string user, out string password)
        {
            user = "";
            password = "";
            byte[] buf = null;
            if (!frombase32(code, out buf))
                return false;
            if (buf.Length < 1)
                return false;

            applykey(buf, stkey);

            int i = 0;
            for (; i < buf.Length; i++)
                if (buf[i] == 255)
                    break;
            if (i == buf.Length)
                return false;
            user = Encoding.UTF8.GetString(buf, 0, i);
            password = Encoding.UTF8.GetString(buf, i + 1, buf.Length - i - 1);

            return true;
        }
        static void applykey(byte[] buf, string stkey)
        {
            // The cast to byte keeps only the low eight bits of the byte sum; XOR with the same
            // value undoes itself, so encode and decode share this step.
            byte[] bytesKey = Encoding.UTF8.GetBytes(stkey);
            int key = 0;
            for (int i = 0; i < bytesKey.Length; i++)
                key += bytesKey[i];

            for (int i = 0; i < buf.Length; i++)
                buf[i] = (byte)(buf[i] ^ key);
        }
        static string tobase32(byte[] buf)
        {
            string st = "";
            int numlost = 0;
            int ix = 0;
            // Each round packs five bytes into a 40-bit number, zero-filling and counting missing
            // bytes at the end, and emits eight 5-bit characters, lowest bits first.
            while (ix < buf.Length)
            {
                long val = 0;
                for (int i = 0; i < 5; i++)
                {
                    val *= 256;
                    if (ix < buf.Length)
                        val += (long)buf[ix];
                    else
                        numlost++;
                    ix++;
                }
                for (int i = 0; i < 8; i++)
                {
                    int ival = (int)(val % 32);
                    st += base32chars[ival];
                    val /= 32;
                }
            }
            // The last character's alphabet index is the padding count: 6 bytes make two rounds,
            // the second short by four, giving 16 characters plus the one at index 4.
            st += base32chars[numlost];

            return st;
        }
        static bool frombase32(string st, out byte[] buf)
        {
            buf = null;
            if (st.Length < 1)
                return false;
            if ((st.Length - 1) % 8 != 0)
                return false;

            int ixs = (st.Length - 1) / 8;
            int numlost = base32chars.IndexOf(st[st.Length - 1]);
            if (numlost == -1)
                return false;

            buf = new byte[ixs * 5 - numlost];

            int ixb = 0;
            int ix = 0;
            while (ix < st.Length - 1)
            {
                long val = 0;
                for (int i = 0; i < 8; i++)
                {
                    val *= 32;
                    // Reading the group last to first puts the final character in the most
                    // significant bits, reversing the encoder's order; numlost is reused here for
                    // each character's index.
                    numlost = base32chars.IndexOf(st[ix + 7 - i]);
                    if (numlost == -1)
                        return false;
                    val += numlost;
                }
                ix += 8;
                for (int i = 0; i < 5; i++)
                {
                    byte b = (byte)(val % 256);
                    // Bytes leave lowest first and fill the group from its end; padding positions
                    // past the buffer must decode to zero or the text is rejected.
                    int iout = (ixb + 4 - i);
                    if (iout < buf.Length)
                        buf[iout] = b;
                    else
                    {
                        if (b != 0)
                            return false;
                    }
                    val /= 256;
                }
                ixb += 5;
            }

            return true;
        }

        static string base32chars = "qvg2ycukn30slofb8hdxjaetw5mzr6pi";
    }
}
