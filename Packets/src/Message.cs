using System;
using System.IO;
using System.Linq;
using System.Text;

namespace Packets
{
    /// <summary>
    /// Defines a message.
    /// </summary>
    public class Message
    {
        /// <summary>
        /// The start buffer for the packets.
        /// </summary>
        public static byte[] bufPtMg = new byte[] { 80, 116, 77, 103 };
        /// <summary>
        /// Defines the type of the message.
        /// </summary>
        public enum Type
        {
            //connecting:
            /// <summary>
            /// connect
            /// </summary>
            Connect = 1,
            /// <summary>
            /// connected
            /// </summary>
            Connected = 2,
            //other
            /// <summary>
            /// Packet Query
            /// </summary>
            PacketQuery = 10,
            /// <summary>
            /// packetReply
            /// </summary>
            PacketReply = 11,
            /// <summary>
            /// Cancel packet
            /// </summary>
            CancelPacket = 12,
            /// <summary>
            /// Cancel series 
            /// </summary>
            CancelSeries = 13
        }
        /// <summary>
        /// The type is sent as one byte, so only values up to 255 survive write and read.
        /// </summary>
        public Type type;
        public byte[] data;
        public Message(Type type, byte[] data)
        {
            this.type = type;
            this.data = data;
        }
        public Message(byte[] bufinfo)
        {
            // Throws if the length or the checksum does not match, so a Message built from bytes
            // has always passed both checks.
            read(bufinfo);
        }
        /// <summary>
        /// Writes this message to a buffer.
        /// </summary>
        /// <returns>Returns the written buffer.</returns>
        public byte[] write()
        {
            //create message package
            MemoryStream msmessage = new MemoryStream();
            //type
            msmessage.WriteByte((byte)type);
            //data
            if (data != null)
                msmessage.Write(data, 0, data.Length);
            //calculate checksum
            int datalength = (int)msmessage.Length ;
            // The checksum covers the type byte and the data only, before the length and checksum
            // are added.
            CheckSums.MD5 md5 = CheckSums.getMD5(msmessage);
            //datalength
            msmessage.Write(BitConverter.GetBytes(datalength), 0, 4);
            //md5
            msmessage.Write(md5.buf, 0, 16);
            //create messagePacket
            MemoryStream msfullmessage = new MemoryStream();
            //start
            msfullmessage.Write(bufPtMg, 0, bufPtMg.Length);
            //message start
            msfullmessage.WriteByte(1);
            //write the packet to ms
            msmessage.Position = 0;
            //count for correct data start identifier
            int indexPtMg = 0;
            //write the message buffer to the msfullmessage buffer
            while (msmessage.Position < msmessage.Length) 
            {
                //data
                byte msg = (byte)msmessage.ReadByte();
                //write
                msfullmessage.WriteByte(msg);
                //check if this byte is the start bufPtMg
                if (msg == Message.bufPtMg[indexPtMg])
                {
                    //add to the index
                    indexPtMg++;  
                    //if not counts up to 4 so if equals start bufPtMg
                    if (indexPtMg == Message.bufPtMg.Length)
                    {
                        //make the data invalid
                        msfullmessage.WriteByte(0);
                        //reset the index
                        indexPtMg = 0;
                    }
                }
                else if (indexPtMg > 0)//if indexPtMg = 0 nothing is found
                {
                    //reset the index
                    indexPtMg = 0;
                    //is it the first time the start buffer is found?
                    if (msg == Message.bufPtMg[0])
                    {
                        //yes
                        indexPtMg = 1;
                    }

                }
            } 
            //end of Message (FIN)
            msfullmessage.Write(bufPtMg, 0, bufPtMg.Length);
            //message end
            msfullmessage.WriteByte(2);
            //return
            var res = msfullmessage.ToArray();
            // Both streams are closed after ToArray, so the returned bytes do not depend on them.
            msfullmessage.Close();
            msmessage.Close();
            return res;
        }
        /// <summary>
        /// Reads this message from a buffer.
        /// </summary>
        /// <param name="bufinfo">The buffer info.</param>
        private void read(byte[] bufinfo)
        {
            //datalength is written as a 4 byte int right before the checksum, at buflength - 20
            //checksum md5 is written last at 16 buffer long so ,from length if length = 100 then checksum from 84-99 
            //so for the buffer starting with 0:  [GetInt32(buflength -20), buflength -20], [buflength - 16, buflength]
            //data lengh without checksum
            int datalength = BitConverter.ToInt32(bufinfo, bufinfo.Length - 20);
            //the length must match the buffer
            if (bufinfo.Length - 20 != datalength)
                throw new Exception("Invalid message");
            //md5 byte[]
            byte[] bufmd5 = new byte[16];
            //copy bits
            Array.Copy(bufinfo, bufinfo.Length - 16, bufmd5, 0, 16);
            //the MD5 written in the buffer
            CheckSums.MD5 md5buffer = new CheckSums.MD5(bufmd5);
            //calculates the MD5 of the buffer
            CheckSums.MD5 md5 = CheckSums.getMD5(bufinfo, 0, datalength) ;
            //compare if they have all the indentical bits
            if(md5buffer.Equals(md5)==false)  throw new Exception("Invalid message");
            //type
            type = (Message.Type)bufinfo[0];
            //the other are just data
            data = new byte[datalength-1];
            // The type byte at index 0 is skipped; for a buffer of 25 bytes the length field is 5
            // and the data is bytes 1 to 4.
            Array.Copy(bufinfo, 1, data, 0, data.Length);
        }
    }
}
