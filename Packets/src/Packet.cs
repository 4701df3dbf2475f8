/*
 * Carries one request-and-reply exchange as a sequence of messages, driven by a private state
 * machine. The sending side starts in StartedQueryPacket: repeated WriteMessage calls slice the
 * serialized query into chunks, then ReadMessage gathers the reply chunks, parses them and raises
 * Replied. The receiving side is switched to StartedReplyPacket by AssignPacketManager:
 * ReadMessage gathers and parses the query, MakeResponse runs on a background worker,
 * FinishedMakingResponse fires, and WriteMessage sends the reply chunks. State changes happen
 * while arestate is held, and Cancel can end the exchange from any state.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using System.ComponentModel;
using System.Drawing.Imaging;

namespace Packets
{
    public abstract class Packet
    {
        /// <summary>
        /// Query-side states come before Cancelled and reply-side ones after it; each side moves
        /// only forward through its own group, and Cancel can enter Cancelled from any of them.
        /// </summary>
        private enum State {  StartedQueryPacket, WritingQuery, WaitingReply, ReadingReply, FinishedQueryPacket, 
                              Cancelled,
                              StartedReplyPacket, ReadingQuery, MakingResponse, FinishedMakingResponse, WritingReply, FinishedReplyPacket };

        public Guid ID = Guid.Empty;
        public Object Tag = null;
        
        protected PacketManager pm = null;

        State state = State.StartedQueryPacket;
        /// <summary>
        /// Starts signalled and acts as the lock around state and the message buffers: each public
        /// step waits on it and sets it again when done.
        /// </summary>
        AutoResetEvent arestate = new AutoResetEvent(true);

        public Packet()
        {
            ID = Guid.NewGuid();
        }

        public abstract byte GetPacketType();
        protected abstract void MakeResponse();

        protected abstract void Write(PacketBinaryWriter pbw, bool flquery);
        protected abstract void Read(PacketBinaryReader pbr, bool flquery);

            //delegate for outgoing packets--the packet itself has been replied to

        public delegate void dReplied(Packet p);
        private event dReplied repliedhandler = null;
        public event dReplied Replied { add { lock (this) { repliedhandler += value; } } remove { lock (this) { repliedhandler -= value; } } }

            //delegate for backgroundworker for callback when done...

        public delegate void dFinishedMakingResponse(Packet p);
        private event dFinishedMakingResponse finishedmakingresponsehandler = null;
        public event dFinishedMakingResponse FinishedMakingResponse { add { lock (this) { finishedmakingresponsehandler += value; } } remove { lock (this) { finishedmakingresponsehandler -= value; } } }

        public void AssignPacketManager(PacketManager pm)
        {
            this.pm = pm;
            // The next ReadMessage will then collect a query rather than a reply.
            state = State.StartedReplyPacket;
        }

        public void MakeResponseAsync()
        {
            BackgroundWorker bwMakeResponse = new BackgroundWorker();
            bwMakeResponse.DoWork += new DoWorkEventHandler(bwMakeResponse_DoWork);
            bwMakeResponse.RunWorkerAsync();
        }

        void bwMakeResponse_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                MakeResponse();
            }
            catch (Exception e1)
            {
                //a response that failed is not sent: the error is reported and the packet cancelled at both ends
                if (pm != null)
                {
                    pm.OnError(e1.Message);
                    pm.CancelPacket(this);
                    return;
                }
            }
            //after making response, if not cancelled, fire the delegate
            arestate.WaitOne();
            // Cancel may have run while MakeResponse was working; then the state stays Cancelled
            // and no event is raised.
            bool flcancelled = state == State.Cancelled;
            if (!flcancelled)
                state = State.FinishedMakingResponse;
            arestate.Set();
            // The handler runs after arestate is released, so it can call WriteMessage without
            // waiting on itself.
            dFinishedMakingResponse handler = finishedmakingresponsehandler;
            if (!flcancelled && handler != null)
                handler(this);
        }

        public byte[] Write(bool flquery)
        {
            PacketBinaryWriter pbw = new PacketBinaryWriter(new MemoryStream());
            Write(pbw, flquery);
            byte[] buf = ((MemoryStream)pbw.BaseStream).ToArray();
            pbw.Close();

            return buf;
        }

        public void Read(byte[] buf, bool flquery)
        {
            PacketBinaryReader pbr = new PacketBinaryReader(new MemoryStream(buf));
            Read(pbr, flquery);
            pbr.Close();
        }

        byte[] bufmsg;
        int ixbufmsg = 0;

        MemoryStream msmsg;

        protected virtual void BeginWritingMessages(bool flquery)
        {
            // The whole body is serialized once up front; later calls only slice it.
            bufmsg = Write(flquery);
            ixbufmsg = 0;
        }
        protected virtual void EndWritingMessages(bool flquery)
        {
            bufmsg = null;
            ixbufmsg = 0;
        }

        public Message WriteMessage()
        {
            arestate.WaitOne();
            Message m = null;
            try
            {
                try
                {
                    // The first call of each writing phase serializes the body and enters the
                    // writing state.
                    if (state == State.StartedQueryPacket)
                    {
                        BeginWritingMessages(true);
                        state = State.WritingQuery;
                    }
                    else if (state == State.FinishedMakingResponse)
                    {
                        BeginWritingMessages(false);
                        state = State.WritingReply;
                    }
                    
                    // Waiting, reading, making a response, finished or cancelled packets have
                    // nothing to send, so null comes back; the finally still releases arestate.
                    if (state != State.WritingQuery && state != State.WritingReply)
                        return null;
                        
                    m = WriteMessage(state == State.WritingQuery);
                    // Byte 17 is the end flag written by MakeMessage.
                    if (m != null && BitConverter.ToBoolean(m.data, 17)) //end signal
                    {
                        if (state == State.WritingQuery)
                        {
                            EndWritingMessages(true);
                            state = State.WaitingReply;
                        }
                        else if (state == State.WritingReply)
                        {
                            EndWritingMessages(false);
                            state = State.FinishedReplyPacket;
                        }
                    }
                }
                catch
                {
                    //a packet that can't be written or read is cancelled, and its error goes to the packet manager
                    state = State.Cancelled;
                    throw;
                }
            }
            finally { arestate.Set(); }

            return m;
        }
        protected virtual Message WriteMessage(bool flquery)
        {
            int len = bufmsg.Length - ixbufmsg;

                //only write 100K at a time...

            if (len > 100000)
                len = 100000;

            byte[] bufout = new byte[len];

            Array.Copy(bufmsg, this.ixbufmsg, bufout, 0, bufout.Length);

            this.ixbufmsg += len;

            // The flag is set once the cursor reaches the end: a 250000-byte body goes out as
            // 100000, 100000 and 50000 bytes, only the last flagged; an empty body gives one
            // empty, flagged message.
            bool flLast = ixbufmsg == bufmsg.Length;

            return MakeMessage(flquery, bufout, flLast);
        }
        protected Message MakeMessage(bool flquery, byte[] buf, bool flend)
        {
            PacketBinaryWriter pbw = new PacketBinaryWriter(new MemoryStream());
            // Header read back by position: Guid as 16 raw bytes (0 to 15), packet type at 16, end
            // flag at 17, then the chunk from 18 with no length prefix.
            pbw.Write(this.ID);
            pbw.Write(GetPacketType());
            pbw.Write(flend); //signal end of messages
            pbw.Write(buf);
            buf = ((MemoryStream)pbw.BaseStream).ToArray();
            pbw.Close();

            Message.Type msgtype = Message.Type.PacketQuery;
            if (!flquery)
                msgtype = Message.Type.PacketReply;

            return new Message(msgtype, buf);
        }


        protected virtual void BeginReadingMessages(bool flquery)
        {
            this.msmsg = new MemoryStream();
        }
        protected virtual void EndReadingMessages(bool flquery)
        {
            // Parses only while still in a reading state; Cancel sets Cancelled before calling
            // this, so a partial body is discarded instead.
            if (state == State.ReadingQuery || state == State.ReadingReply)
            {
                byte[] buf = msmsg.ToArray();
                Read(buf, flquery);
            }

            if (msmsg != null)
                msmsg.Close();

            msmsg = null;
        }


        public void ReadMessage(Message msg)
        {
            arestate.WaitOne();
            try
            {
                try
                {
                    if (state == State.StartedReplyPacket)
                    {
                        BeginReadingMessages(true);
                        state = State.ReadingQuery;
                    }
                    else if (state == State.WaitingReply)
                    {
                        BeginReadingMessages(false);
                        state = State.ReadingReply;
                    }

                    // Messages arriving in any other state are ignored.
                    if (state != State.ReadingQuery && state != State.ReadingReply)
                        return;

                    ReadMessage(msg, state == State.ReadingQuery);
                    if (BitConverter.ToBoolean(msg.data, 17))
                    {
                        if (state == State.ReadingQuery)
                        {
                            // EndReadingMessages must run before the state changes, because it
                            // parses only while the state is still ReadingQuery or ReadingReply.
                            EndReadingMessages(true);
                            state = State.MakingResponse;
                            // Called under arestate; the worker's own wait on arestate holds back
                            // its state update until this method returns.
                            this.MakeResponseAsync();
                        }
                        else if (state == State.ReadingReply)
                        {
                            EndReadingMessages(false);
                            state = State.FinishedQueryPacket;
                            // Replied is raised on a separate worker, so ReadMessage returns
                            // without waiting for the handlers.
                            signalpacketreplied();
                        }
                    }
                }
                catch
                {
                    //a packet that can't be written or read is cancelled, and its error goes to the packet manager
                    state = State.Cancelled;
                    throw;
                }
            }
            finally { arestate.Set(); }
        }
        protected virtual void ReadMessage(Message msg, bool flquery)
        {
            // Skips the 18-byte header and appends only the chunk to the collected body.
            msmsg.Write(msg.data, 18, msg.data.Length - 18);
        }

        public virtual void Cancel()
        {
            arestate.WaitOne();
            // Dropping the handlers first means no event fires after cancelling, even from a
            // worker that has not yet raised it.
            repliedhandler = null;
            finishedmakingresponsehandler = null;
            State laststate = state;
            // Set before the cleanup below so a partial read is discarded; any state, even a
            // finished one, becomes Cancelled.
            state = State.Cancelled;
            try
            {
                switch (laststate)
                {
                    case State.WritingQuery:
                        EndWritingMessages(true);
                        break;
                    case State.ReadingQuery:
                        EndReadingMessages(true);
                        break;
                    case State.WritingReply:
                        EndWritingMessages(false);
                        break;
                    case State.ReadingReply:
                        EndReadingMessages(false);
                        break;
                    case State.WaitingReply:
                        break;
                }
            }
            catch { }
            arestate.Set();
        }
        void signalpacketreplied()
        {
            BackgroundWorker bwSignalReplied = new BackgroundWorker();
            bwSignalReplied.DoWork += new DoWorkEventHandler(bwSignalReplied_DoWork);
            bwSignalReplied.RunWorkerAsync();
        }
        void bwSignalReplied_DoWork(object sender, DoWorkEventArgs e)
        {
            if (repliedhandler != null)
                repliedhandler(this);
        }
        public bool IsCancelled()
        {
            return state == State.Cancelled;
        }
        public bool NeedsWriting()
        {
            // True exactly in the states where WriteMessage returns a message.
            return (state == State.StartedQueryPacket || state == State.FinishedMakingResponse) ||
                        state == State.WritingQuery || state == State.WritingReply;
        }
        public bool IsFinished()
        {
            return state == State.FinishedQueryPacket || state == State.FinishedReplyPacket || state == State.Cancelled;
        }

        /// <summary>
        /// Compresses with GZip, then adds each byte's index modulo 256 to it: bytes 0, 1 and 300
        /// get 0, 1 and 44 added. The input array itself is left unchanged.
        /// </summary>
        public static byte[] Encode(byte[] buf)
        {
            MemoryStream msraw = new MemoryStream();
            // leaveOpen is true so msraw can still be read after closing the GZip stream, and
            // closing writes the last compressed data.
            System.IO.Compression.GZipStream gzcomp = new System.IO.Compression.GZipStream(msraw, System.IO.Compression.CompressionMode.Compress, true);
            gzcomp.Write(buf, 0, buf.Length);
            gzcomp.Close();
            buf = msraw.ToArray();
            msraw.Close();

            byte b = 0;
            for (int i = 0; i < buf.Length; i++)
            {
                buf[i] = (byte)(buf[i] + b);
                b++;
            }

            return buf;
        }
        public static byte[] Decode(byte[] buf)
        {
            byte b = 0;
            // Subtracts the same running counter in place, so the caller's array is changed, then
            // decompresses the result.
            for (int i = 0; i < buf.Length; i++)
            {
                buf[i] = (byte)(buf[i] - b);
                b++;
            }

            MemoryStream msraw = new MemoryStream(buf, 0, buf.Length);
            System.IO.Compression.GZipStream gzunzip = new System.IO.Compression.GZipStream(msraw, System.IO.Compression.CompressionMode.Decompress);
            MemoryStream msunzip = new MemoryStream();
            copystream(gzunzip, msunzip);
            gzunzip.Close();
            buf = msunzip.ToArray();
            msunzip.Close();

            return buf;
        }
        static void copystream(Stream s1, Stream s2)
        {
            byte[] buf = new byte[1000];
            int readin = 1000;
            // Copies until Read returns 0 at the end of the decompressed data.
            while (readin > 0)
            {
                readin = s1.Read(buf, 0, buf.Length);
                s2.Write(buf, 0, readin);
            }
        }
    }
}
