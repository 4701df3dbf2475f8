/*
 * Runs one TCP connection from either side. The client constructor plus Connect dials out and
 * sends credentials, while the server constructor wraps an accepted TcpClient and requires the
 * first message to be Connect. A 10 ms timer drains the stream into IncomingData, which splits the
 * byte flow into Message objects and hands each one to a dispatcher that routes it by type.
 * Packets live in a Guid-keyed dictionary shared by the receive path, the background writer
 * workers and the one-second counter timer, so every access locks it. Series packets are grouped
 * by series ID, and a cancelled series stays blocked until UnblockSeries.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.IO;
using System.ComponentModel;
using System.Timers;
using System.Threading;
using System.Linq;

namespace Packets
{
    public class PacketManager
    {
        /// <summary>
        /// Free slot for the caller; nothing in this class reads it.
        /// </summary>
        public Object Tag;
        private TcpClient tc;
        private NetworkStream ns;
        /// <summary>
        /// Set only by the server constructor. The first dispatched message clears it, and if that
        /// message isn't Connect the connection is dropped.
        /// </summary>
        private bool flcheckmessageconnect;
        /// <summary>
        /// Once true, sendmessage silently drops every message. It is set when a failed write finds
        /// the socket dead, and Connect clears it again.
        /// </summary>
        private bool flstopwriting;
        /// <summary>
        /// Speeds held here are rounded counts of 1024-byte units per one-second tick.
        /// </summary>
        public Info info = new Info();
        /// <summary>
        /// Keeps framing state between polls, so a message split across two reads is still
        /// assembled.
        /// </summary>
        IncomingData incomingdata = new IncomingData();
        private dConnected connectedhandler;
        public event dConnected Connected
        {
            add { this.connectedhandler += value; }
            remove { this.connectedhandler -= value; }
        }
        private dDisconnected disconnectedhandler;
        public event dDisconnected Disconnected
        {
            add { this.disconnectedhandler += value; }
            remove { this.disconnectedhandler -= value; }
        }
        private dGetUser getuserhandler;
        public event dGetUser GetUser
        {
            add { this.getuserhandler += value; }
            remove { this.getuserhandler -= value; }
        }
        private dCreatePacket createpackethandler;
        public event dCreatePacket CreatePacket
        {
            add { this.createpackethandler += value; }
            remove { this.createpackethandler -= value; }
        }
        private dPacketReceived packetreceivedhandler;
        public event dPacketReceived PacketReceived
        {
            add { this.packetreceivedhandler += value; }
            remove { this.packetreceivedhandler -= value; }
        }
        private dError errorhandler;
        public event dError Error
        {
            add { this.errorhandler += value; }
            remove { this.errorhandler -= value; }
        }
        private dSpeedDownloadChanged speeddownloadchangedhandler;
        public event dSpeedDownloadChanged SpeedDownloadChanged
        {
            add { this.speeddownloadchangedhandler += value; }
            remove { this.speeddownloadchangedhandler -= value; }
        }
        private dSpeedUploadChanged speeduploadchangedhandler;
        public event dSpeedUploadChanged SpeedUploadChanged
        {
            add { this.speeduploadchangedhandler += value; }
            remove { this.speeduploadchangedhandler -= value; }
        }

        /// <summary>
        /// Live packets by ID from both directions: queries sent from here and queries received
        /// from the peer. Every read or write of it takes a lock on the dictionary.
        /// </summary>
        private Dictionary<Guid, Packet> dpackets = new Dictionary<Guid, Packet>();
        /// <summary>
        /// Series are created on demand by GetSeries. IDs in hsseriesstopped are refused until
        /// UnblockSeries. Both collections are guarded by the lock on dseries.
        /// </summary>
        private Dictionary<Guid, Series> dseries = new Dictionary<Guid, Series>();
        private HashSet<Guid> hsseriesstopped = new HashSet<Guid>();
        /// <summary>
        /// Byte counts for the current one-second window. The read and write paths fill them, and
        /// timercounters reads and then resets them.
        /// </summary>
        private SyncCounter scdownload = new SyncCounter();
        private SyncCounter scupload = new SyncCounter();
        /// <summary>
        /// Polling period for incoming data, in milliseconds.
        /// </summary>
        private System.Timers.Timer timerdata = new System.Timers.Timer(10);
        private System.Timers.Timer timercounters = new System.Timers.Timer(1000);
        /// <summary>
        /// Serializes stream writes from the several background workers that send packets.
        /// </summary>
        private object lockwrite = new object();
        // platform: client
        public PacketManager()
        {
            // Only wires the handlers; the timers start in Connect once a stream exists.
            init();
        }
        // platform: server
        public PacketManager(TcpClient tc)
        {
            init();
            this.tc = tc;
            this.ns = tc.GetStream();
            // The peer must open with a Connect message; incomingdata_NewMessage enforces this.
            this.flcheckmessageconnect = true;
            this.info.host = getIPhostname(tc);
            this.info.name = this.info.host;
            this.info.port = ((IPEndPoint)tc.Client.RemoteEndPoint).Port;
            timerdata.Start();
            timercounters.Start();
        }
        /// <summary>
        /// Both constructors call this once, so each handler is attached only once per instance.
        /// </summary>
        private void init()
        {
            timerdata.Elapsed += new ElapsedEventHandler(timerdata_Elapsed);
            timercounters.Elapsed += new ElapsedEventHandler(timercounters_Elapsed);
            incomingdata.NewMessage += new IncomingData.dNewMessage(incomingdata_NewMessage);
        }
        ~PacketManager()
        {
            Disconnect();
        }
        /// <summary>
        /// Raises Error with the text if anyone subscribed. Most failures in this class are
        /// reported this way rather than thrown.
        /// </summary>
        internal void OnError(string error)
        {
            if (errorhandler != null)
                errorhandler(this, error);
        }
        // platform: client
        public bool Connect(string host, int port, User user)
        {
            // Only ports 1024 to 65535 pass. For example, 80 reports an error and returns false
            // before any socket is created.
            if (port < 1024 || port > 65535)
            {
                OnError("Port " + port + " is invalid");
                return false;
            }
            this.tc = new TcpClient();
            try
            {
                // Tries each address the name resolves to. A failed lookup or a refused connection
                // lands in the catch, which reports it and closes the unused client.
                this.tc.Connect(Dns.GetHostAddresses(host), port);
                this.ns = this.tc.GetStream();
            }
            catch (Exception e)
            {
                OnError(e.Message);
                this.tc.Close();
                return false;
            }
            this.info.name = host;
            this.info.host = host;
            this.info.port = port;
            this.info.user = user;
            // Resetting the speeds raises both speed events with 0, so listeners start from zero.
            setspeeddownload(0);
            setspeedupload(0);
            timerdata.Start();
            timercounters.Start();
            // Clears a stop flag that a previous dead-socket failure may have left, so this
            // session can write again.
            this.flstopwriting = false;
            // The credentials travel as the ASCII bytes of the encoded string. processmsgConnect
            // on the peer decodes them with the same key string.
            string cred = CredentialEncoding.encode(user.name, user.password, "PtMgUser");
            byte[] cred_buf = Encoding.ASCII.GetBytes(cred);
            Message msg = new Message(Message.Type.Connect, cred_buf);
            sendmessage(msg);
            // True only means the socket opened and Connect was handed to sendmessage. Acceptance
            // arrives later as a Connected message, which raises Connected.
            return true;
        }
        /// <summary>
        /// The order of teardown matters. Timers stop first, so no poll or counter tick runs on a
        /// closing stream. Then each live packet is cancelled while the stream is still open, so
        /// the peer receives its CancelPacket message. Only after that are the stream and client
        /// closed and nulled, and Disconnected fires last. A second call finds nothing to close but
        /// raises the speed and Disconnected events again.
        /// </summary>
        public void Disconnect()
        {
            timerdata.Stop();
            timercounters.Stop();
            // The snapshot is taken and the dictionary cleared under the lock, so CancelPacket
            // runs outside it and concurrent lookups no longer see these packets.
            Packet[] pp = null;
            lock (dpackets)
            {
                pp = dpackets.Values.ToArray();
                dpackets.Clear();
            }
            for (int i = 0; i < pp.Length; i++)
                CancelPacket(pp[i]);
            if (this.ns != null)
            {
                this.ns.Close();
                this.ns = null;
            }
            if (this.tc != null)
            {
                this.tc.Close();
                this.tc = null;
            }
            setspeeddownload(0);
            setspeedupload(0);
            if (disconnectedhandler != null)
                disconnectedhandler(this);
        }
        /// <summary>
        /// Probes the socket with a zero-byte non-blocking send, because TcpClient.Connected only
        /// reflects the last operation. A WouldBlock error still counts as connected; any other
        /// socket error means the link is gone.
        /// </summary>
        public bool IsConnected()
        {
            if (this.tc == null || !this.tc.Connected || this.tc.Client == null)
                return false;
            try
            {
                this.tc.Client.Blocking = false;
                this.tc.Client.Send(new byte[1], 0, SocketFlags.None);
            }
            catch (SocketException ex)
            {
                if (ex.NativeErrorCode != (int)SocketError.WouldBlock)
                    return false;
            }
            finally
            {
                // Blocking mode is restored whatever happened, and a failure while restoring it is
                // ignored.
                try
                {
                    this.tc.Client.Blocking = true;
                }
                catch
                {
                }
            }
            return true;
        }
        /// <summary>
        /// Writes one framed message. A null stream or the stop flag makes this a no-op, which lets
        /// Disconnect and CancelPacket call it after the link is gone.
        /// </summary>
        private void sendmessage(Message msg)
        {
            if (this.ns == null || this.flstopwriting)
                return;
            // msg -> buf
            byte[] buf = msg.write();
            try
            {
                // one message at a time, so the messages of packets written at once don't interleave
                lock (lockwrite)
                    this.ns.Write(buf, 0, buf.Length);
                // Upload is counted by framed size, so framing overhead is included in the
                // reported speed.
                scupload.add(buf.Length);
            }
            catch (Exception e)
            {
                OnError(e.Message);
                // A write error alone doesn't drop the link; only a failed probe does. The flag is
                // set before Disconnect, so the cancel messages Disconnect sends return at once
                // instead of failing again.
                if (!IsConnected())
                {
                    this.flstopwriting = true;
                    Disconnect();
                }
            }
        }
        /// <summary>
        /// The timer stays stopped during the poll so ticks never overlap, and it restarts only
        /// while the stream exists; once Disconnect nulls the stream, polling ends.
        /// </summary>
        private void timerdata_Elapsed(object sender, ElapsedEventArgs e)
        {
            timerdata.Stop();
            if (this.ns != null)
            {
                processincomingdata();
                timerdata.Start();
            }
        }
        private void processincomingdata()
        {
            // Drains everything currently buffered, in 1000-byte reads, into one array before
            // framing. On a read error, the bytes gathered so far are discarded.
            if (this.ns.DataAvailable)
            {
                MemoryStream ms = new MemoryStream();
                byte[] buf = new byte[1000];
                try
                {
                    int read = 0;
                    while (this.ns.DataAvailable)
                    {
                        read = this.ns.Read(buf, 0, buf.Length);
                        scdownload.add(read);
                        ms.Write(buf, 0, read);
                    }
                }
                catch (Exception e)
                {
                    OnError(e.Message);
                    ms.Close();
                    return;
                }
                buf = ms.ToArray();
                ms.Close();
                // The array may hold part of a message, several messages, or both; IncomingData
                // keeps partial state between calls.
                incomingdata.processdata(buf);
            }
        }
        private void incomingdata_NewMessage(Message msg)
        {
            // Handshake gate that applies to the first message only.
            if (this.flcheckmessageconnect)
            {
                this.flcheckmessageconnect = false;
                if (msg.type != Message.Type.Connect)
                {
                    Disconnect();
                    return;
                }
            }
            // Unknown message types fall through and are ignored.
            switch (msg.type)
            {
                case Message.Type.Connect:
                    processmsgConnect(msg);
                    break;
                case Message.Type.Connected:
                    processmsgConnected(msg);
                    break;
                case Message.Type.PacketQuery:
                    processmsgPacketQuery(msg);
                    break;
                case Message.Type.PacketReply:
                    processmsgPacketReply(msg);
                    break;
                case Message.Type.CancelPacket:
                    processmsgCancelPacket(msg);
                    break;
                case Message.Type.CancelSeries:
                    processmsgCancelSeries(msg);
                    break;
            }
        }
        /// <summary>
        /// Server side of the handshake. With no GetUser subscriber, every client is accepted and
        /// info.user keeps its prior value. With a subscriber, a null return drops the connection
        /// before Connected is raised or replied.
        /// </summary>
        private void processmsgConnect(Message msg)
        {
            string cred = Encoding.ASCII.GetString(msg.data);
            string name = "",
                password = "";
            CredentialEncoding.decode(cred, "PtMgUser", out name, out password);
            if (getuserhandler != null)
            {
                info.user = getuserhandler(this, name, password);
                if (info.user == null)
                {
                    Disconnect();
                    return;
                }
            }
            setspeeddownload(0);
            setspeedupload(0);
            if (connectedhandler != null)
                connectedhandler(this);
            // This reply makes the client raise its own Connected event in processmsgConnected.
            sendmessage(new Message(Message.Type.Connected, null));
        }
        private void processmsgConnected(Message msg)
        {
            if (connectedhandler != null)
                connectedhandler(this);
        }
        /// <summary>
        /// Reads the 16-byte Guid starting at ix. A buffer shorter than ix+16 makes Array.Copy
        /// throw, which the packet handlers catch and report.
        /// </summary>
        private Guid getID(byte[] buf, int ix)
        {
            byte[] buf1 = new byte[16];
            Array.Copy(buf, ix, buf1, 0, 16);
            return new Guid(buf1);
        }
        /// <summary>
        /// Data layout used here: bytes 0-15 are the packet ID, byte 16 is the type passed to
        /// CreatePacket, and byte 17 is a flag read as a boolean, where any non-zero byte is true.
        /// The first query for an ID creates and registers the packet, and later queries with that
        /// ID feed the same instance. When the flag is set, series packets join their series and
        /// PacketReceived fires, after ReadMessage has already handled that message.
        /// </summary>
        private void processmsgPacketQuery(Message msg)
        {
            try
            {
                Guid ID = getID(msg.data, 0);
                Packet p = getpacket(ID);
                if (p == null)
                {
                    if (createpackethandler != null)
                        p = createpackethandler(this, msg.data[16]);
                    // With no subscriber, or a subscriber that returns null for this type, the
                    // query is dropped without a reply.
                    if (p == null)
                        return;
                    p.ID = ID;
                    p.AssignPacketManager(this);
                    // Once the packet has built its response, the same background writer used for
                    // outgoing queries sends it.
                    p.FinishedMakingResponse += new Packet.dFinishedMakingResponse(p_FinishedMakingResponse);
                    addpacket(p);
                }
                if (!p.IsCancelled())
                    p.ReadMessage(msg);
                else
                {
                    // A packet already cancelled here tells the peer again instead of reading
                    // more.
                    CancelPacket(p);
                    return;
                }
                if (BitConverter.ToBoolean(msg.data, 17))
                {
                    if (p is PacketBaseSeries)
                        addpackettoseries((PacketBaseSeries)p);
                    if (packetreceivedhandler != null)
                        packetreceivedhandler(this, p);
                }
            }
            catch (Exception e)
            {
                OnError(e.Message);
            }
        }
        private void p_FinishedMakingResponse(Packet p)
        {
            writepacket(p);
        }
        /// <summary>
        /// Handles replies to queries sent from this side. Replies for unknown or already removed
        /// IDs are ignored.
        /// </summary>
        private void processmsgPacketReply(Message msg)
        {
            try
            {
                Guid ID = getID(msg.data, 0);
                Packet p = getpacket(ID);
                if (p == null)
                    return;
                if (!p.IsCancelled())
                    p.ReadMessage(msg);
                else
                {
                    CancelPacket(p);
                    return;
                }
            }
            catch (Exception e)
            {
                OnError(e.Message);
            }
        }
        /// <summary>
        /// Cancels locally only, sending nothing back, so no cancel is echoed to the peer. Missing
        /// or short data is ignored.
        /// </summary>
        private void processmsgCancelPacket(Message msg)
        {
            if (msg.data == null || msg.data.Length < 16)
                return;
            Guid packetID = getID(msg.data, 0);
            Packet p = getpacket(packetID);
            if (p != null)
                p.Cancel();
        }
        /// <summary>
        /// A series cancel requested by the peer cancels each local packet of the series and sends
        /// a cancel for each one. Unlike CancelSeries, it doesn't block the series ID here.
        /// </summary>
        private void processmsgCancelSeries(Message msg)
        {
            if (msg.data == null || msg.data.Length < 16)
                return;
            Guid seriesID = getID(msg.data, 0);
            cancelseriespackets(seriesID);
        }
        /// <summary>
        /// Dictionary.Add throws on a duplicate ID, so a packet can be registered only while no
        /// packet with its ID is present.
        /// </summary>
        private void addpacket(Packet p)
        {
            lock (dpackets)
                dpackets.Add(p.ID, p);
        }
        private void removepacket(Packet p)
        {
            lock (dpackets)
                dpackets.Remove(p.ID);
        }
        private Packet getpacket(Guid ID)
        {
            Packet p = null;
            lock (dpackets)
            {
                if (dpackets.TryGetValue(ID, out p))
                    return p;
            }
            return null;
        }
        /// <summary>
        /// Registers the packet so replies can find it by ID, then writes it on a background
        /// worker. The call returns before any byte is sent.
        /// </summary>
        public void SendPacketQuery(Packet p)
        {
            if (p == null)
            {
                OnError("Communication error\t2");
                return;
            }
            addpacket(p);
            writepacket(p);
        }
        /// <summary>
        /// Each call gets its own BackgroundWorker, so several packets can be written at once;
        /// lockwrite keeps their messages whole on the stream.
        /// </summary>
        private void writepacket(Packet p)
        {
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += new DoWorkEventHandler(bwWritePacket_DoWork);
            bw.RunWorkerAsync(p);
        }
        private void bwWritePacket_DoWork(object sender, DoWorkEventArgs e)
        {
            Packet p = (Packet)e.Argument;
            try
            {
                // A null message skips the send and re-checks NeedsWriting.
                while (p.NeedsWriting())
                {
                    Message msg = p.WriteMessage();
                    if (msg == null)
                        continue;
                    sendmessage(msg);
                }
            }
            catch (Exception e1)
            {
                // Any failure while producing messages cancels the packet on both sides.
                OnError(e1.Message);
                CancelPacket(p);
            }
        }
        /// <summary>
        /// Marks the packet cancelled and tells the peer. Removal from dpackets is left to
        /// removefinishedpackets or Disconnect.
        /// </summary>
        public void CancelPacket(Packet p)
        {
            p.Cancel();
            sendmessage(new Message(Message.Type.CancelPacket, p.ID.ToByteArray()));
        }

        /// <summary>
        /// Runs once a second: turns the bytes counted in the last window into speeds, prunes
        /// finished packets, and starts a new window. Stopping the timer during the work keeps
        /// ticks from overlapping.
        /// </summary>
        private void timercounters_Elapsed(object sender, ElapsedEventArgs e)
        {
            timercounters.Stop();
            int downloadbytes = scdownload.get();
            int uploadbytes = scupload.get();
            // Bytes per tick are divided by 1024 and rounded to nearest, with ties going to even.
            // For example, 1536 bytes gives 2, 2560 gives 2, and 500 gives 0.
            int speeddownload = (int)Math.Round(downloadbytes / 1024d);
            // Events fire only when the rounded value changes.
            if (speeddownload != info.speeddownload)
                setspeeddownload(speeddownload);
            int speedupload = (int)Math.Round(uploadbytes / 1024d);
            if (speedupload != info.speedupload)
                setspeedupload(speedupload);
            removefinishedpackets();
            scdownload.reset();
            scupload.reset();
            timercounters.Start();
        }
        private void setspeeddownload(int value)
        {
            info.speeddownload = value;
            if (speeddownloadchangedhandler != null)
                speeddownloadchangedhandler(this, info.speeddownload);
        }
        private void setspeedupload(int value)
        {
            info.speedupload = value;
            if (speeduploadchangedhandler != null)
                speeduploadchangedhandler(this, info.speedupload);
        }
        /// <summary>
        /// Finished packets are collected under the lock, then removed one by one, taking the lock
        /// again for each removal.
        /// </summary>
        private void removefinishedpackets()
        {
            Packet[] pp = null;
            lock (dpackets)
                pp = (from p in dpackets.Values where p.IsFinished() select p).ToArray();
            if (pp.Length > 0)
                for (int i = 0; i < pp.Length; i++)
                    removepacket(pp[i]);
        }
        /// <summary>
        /// Returns the series for the ID, creating it on first use, while a blocked ID gets null
        /// and nothing is created. The lookup, the blocked check and the creation all happen under
        /// the dseries lock, so two callers can't create two series for one ID.
        /// </summary>
        public Series GetSeries(Guid ID)
        {
            Series s = null;
            lock (dseries)
            {
                if (!dseries.TryGetValue(ID, out s))
                {
                    if (hsseriesstopped.Contains(ID))
                        return null;
                    s = new Series(ID);
                    dseries.Add(ID, s);
                }
            }
            return s;
        }
        /// <summary>
        /// Forgets the series and blocks its ID so later packets for it are refused in
        /// addpackettoseries. It then cancels the live packets with a message each and sends
        /// CancelSeries so the peer cancels its packets too.
        /// </summary>
        public void CancelSeries(Guid ID)
        {
            lock (dseries)
            {
                if (dseries.ContainsKey(ID))
                    dseries.Remove(ID);
                if (!hsseriesstopped.Contains(ID))
                    hsseriesstopped.Add(ID);
            }
            cancelseriespackets(ID);
            sendmessage(new Message(Message.Type.CancelSeries, ID.ToByteArray()));
        }
        /// <summary>
        /// Selects live series packets whose seriesID matches; packets of any other type never
        /// match.
        /// </summary>
        private void cancelseriespackets(Guid ID)
        {
            Packet[] pp = null;
            lock (dpackets)
                pp = dpackets.Values.Where(p1 => p1 is PacketBaseSeries ? ((PacketBaseSeries)p1).seriesID == ID : false).ToArray();
            for (int i = 0; i < pp.Length; i++)
                CancelPacket(pp[i]);
        }
        public void UnblockSeries(Guid ID)
        {
            lock (dseries)
                if (hsseriesstopped.Contains(ID))
                    hsseriesstopped.Remove(ID);
        }
        /// <summary>
        /// Called when a query arrives with its flag set. A blocked series ID gets the packet
        /// cancelled on both sides.
        /// </summary>
        private void addpackettoseries(PacketBaseSeries pbs)
        {
            Series s = GetSeries(pbs.seriesID);
            if (s != null)
                s.AddPacket(pbs);
            else
                CancelPacket(pbs); // has been canceled
        }
        /// <summary>
        /// Reverse DNS lookup of the peer address; any lookup failure yields "unknown".
        /// </summary>
        public static string getIPhostname(TcpClient tc)
        {
            IPAddress ip = ((IPEndPoint)tc.Client.RemoteEndPoint).Address;
            string host = "unknown";
            try
            {
                host = Dns.GetHostEntry(ip).HostName;
            }
            catch { }
            return host;
        }
        /// <summary>
        /// Splits the byte stream into messages with a state machine that survives across
        /// processdata calls. ixPtMg counts how many bytes of Message.bufPtMg have matched in a
        /// row. A full match switches mode to 1, so the next byte is read as a control byte.
        /// Control byte 1 opens a fresh buffer and discards any unfinished one, while control byte
        /// 2 closes the buffer and parses it as a Message. In mode 0 every byte goes into the open
        /// buffer, if any, so the marker bytes themselves are buffered too.
        /// </summary>
        class IncomingData
        {
            public delegate void dNewMessage(Message msg);
            private dNewMessage newmessagehandler;
            public event dNewMessage NewMessage
            {
                add { this.newmessagehandler += value; }
                remove { this.newmessagehandler -= value; }
            }
            /// <summary>
            /// 0 means collecting bytes; 1 means the previous byte completed the marker.
            /// </summary>
            private int mode = 0;
            private MemoryStream ms;
            private int ixPtMg = 0;
            public void processdata(byte[] buf)
            {
                for (int i = 0; i < buf.Length; i++)
                {
                    if (mode != 0)
                    {
                        switch (mode)
                        {
                            case 1:
                                if (buf[i] == 1)
                                {
                                    if (ms != null)
                                        ms.Close();
                                    ms = new MemoryStream();
                                }
                                // With fewer than 4 bytes buffered, the buffer is dropped, since
                                // the next step cuts 4 bytes off its end.
                                if (buf[i] == 2 && ms != null && ms.Length < 4)
                                {
                                    ms.Close();
                                    ms = null;
                                }
                                if (buf[i] == 2 && ms != null)
                                {
                                    // The last 4 buffered bytes are left out of the body. For
                                    // example, 20 bytes buffered give a 16-byte array to the
                                    // Message constructor.
                                    byte[] buf1 = new byte[(int)ms.Length - 4];
                                    ms.Position = 0;
                                    ms.Read(buf1, 0, buf1.Length);
                                    ms.Close();
                                    ms = null;
                                    Message msg = null;
                                    try
                                    {
                                        // A body that the Message constructor rejects is skipped
                                        // silently, and framing carries on.
                                        msg = new Message(buf1);
                                    }
                                    catch { }
                                    if (msg != null && newmessagehandler != null)
                                        newmessagehandler(msg);
                                }
                                // Any control byte, including values other than 1 and 2, returns
                                // to collecting; the control byte itself is never buffered.
                                mode = 0;
                                break;
                        }
                    }
                    else
                    {
                        if (ms != null)
                            ms.WriteByte(buf[i]);
                    }

                    // Marker matching runs on every byte, control bytes included.
                    if (buf[i] == Message.bufPtMg[ixPtMg])
                    {
                        ixPtMg++;
                        if (ixPtMg == Message.bufPtMg.Length)
                        {
                            mode = 1;
                            ixPtMg = 0;
                        }
                    }
                    else
                        if (ixPtMg > 0)
                        {
                            // On a mismatch the partial match restarts, and the current byte may
                            // itself begin a new match.
                            ixPtMg = 0;
                            if (buf[i] == Message.bufPtMg[0])
                                ixPtMg = 1;

                        }
                }
            }
        }
        public class Info
        {
            public string name = "",
                host = "";
            public int port;
            public User user;
            public int speeddownload = 0, speedupload = 0;
        }
        // delegates
        public delegate void dConnected(PacketManager pm);
        public delegate void dDisconnected(PacketManager pm);
        /// <summary>
        /// Return null to refuse the login; the connection is then closed.
        /// </summary>
        public delegate User dGetUser(PacketManager pm, string name, string password);
        /// <summary>
        /// Receives byte 16 of a query's data; return null to ignore that query.
        /// </summary>
        public delegate Packet dCreatePacket(PacketManager pm, byte type);
        public delegate void dPacketReceived(PacketManager pm, Packet p);
        public delegate void dError(PacketManager pm, string error);
        public delegate void dSpeedDownloadChanged(PacketManager pm, int value);
        public delegate void dSpeedUploadChanged(PacketManager pm, int value);
    }
}
