using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml;
using Packets;
using Xunit;

namespace Tests
{
    // A query of text answered with that text repeated to the asked length.
    class PacketEcho : Packet
    {
        public string qtext = "";
        public int qlength;
        public byte[] rdata;
        public static ManualResetEvent mrehold = new ManualResetEvent(true);
        public bool flmade;

        public override byte GetPacketType() { return 200; }
        protected override void MakeResponse()
        {
            if (qtext == "hold")
                mrehold.WaitOne();
            byte[] buf = System.Text.Encoding.ASCII.GetBytes(qtext);
            rdata = new byte[qlength];
            for (int i = 0; i < qlength; i++)
                rdata[i] = buf[i % buf.Length];
            flmade = true;
        }
        protected override void Write(PacketBinaryWriter pbw, bool flquery)
        {
            if (flquery)
            {
                pbw.Write(qtext);
                pbw.Write(qlength);
            }
            else
            {
                pbw.Write(rdata.Length);
                pbw.Write(rdata);
            }
        }
        protected override void Read(PacketBinaryReader pbr, bool flquery)
        {
            if (flquery)
            {
                qtext = pbr.ReadString();
                qlength = pbr.ReadInt32();
            }
            else
                rdata = pbr.ReadBytes(pbr.ReadInt32());
        }
    }

    // a query of PacketEcho's type whose length is missing
    class PacketEchoHalf : PacketEcho
    {
        protected override void Write(PacketBinaryWriter pbw, bool flquery) { pbw.Write(qtext); }
    }

    class PacketTick : PacketBaseSeries
    {
        public override byte GetPacketType() { return 201; }
        protected override void MakeResponse() { PacketEcho.mrehold.WaitOne(); }
    }

    // a stream that hands out a few bytes a read, as a network stream may
    class TrickleStream : MemoryStream
    {
        public TrickleStream(byte[] buf) : base(buf) { }
        public override int Read(byte[] buffer, int offset, int count) { return base.Read(buffer, offset, Math.Min(count, 5)); }
    }

    // A listening PacketManagerCollection with one user, and a client collection connected to it.
    class Peers : IDisposable
    {
        public PacketManagerCollection server = new PacketManagerCollection(), client = new PacketManagerCollection();
        public PacketManager pmclient, pmserver;
        public PacketEcho lastecho;
        public bool flclientconnected, flserverdisconnected;
        public int port;

        public Peers()
        {
            TcpListener tl = new TcpListener(IPAddress.Loopback, 0);
            tl.Start();
            port = ((IPEndPoint)tl.LocalEndpoint).Port;
            tl.Stop();
            Users users = new Users();
            users.Add(new User("anna", "secret"));
            server.GetUser += (pm, name, password) => users.finduser(name, password);
            server.CreatePacket += (pm, type) => type == 200 ? (Packet)(lastecho = new PacketEcho()) : new PacketTick();
            server.Connected += pm => pmserver = pm;
            server.Disconnected += pm => flserverdisconnected = true;
            client.Connected += pm => flclientconnected = true;
            server.StartListening(port);
        }
        public bool connect(string password)
        {
            pmclient = client.Connect("127.0.0.1", port, new User("anna", password));
            return Wait.Until(() => flclientconnected, password == "secret" ? 10 : 2);
        }
        public void Dispose()
        {
            client.DisconnectAll();
            server.DisconnectAll();
            server.StopListening();
        }
    }

    public class PacketManagerTests
    {
        [Fact]
        public void ConnectsWithTheRightPasswordAndIsRefusedWithAWrongOne()
        {
            using (Peers peers = new Peers())
            {
                Assert.True(peers.connect("secret"));
                Assert.Equal("anna", peers.pmserver.info.user.name);
                Assert.Single(peers.server.GetPacketManagers());
            }
            using (Peers peers = new Peers())
            {
                Assert.False(peers.connect("wrong"));
                Assert.True(Wait.Until(() => peers.flserverdisconnected));
                Assert.Null(peers.pmserver);
                Assert.Empty(peers.server.GetPacketManagers());
            }
        }

        [Fact]
        public void QueryIsAnsweredAcrossSeveralMessages()
        {
            using (Peers peers = new Peers())
            {
                Assert.True(peers.connect("secret"));
                PacketEcho p = new PacketEcho { qtext = "PtMg-abc", qlength = 250003 };
                bool flreplied = false;
                p.Replied += p1 => flreplied = true;
                peers.pmclient.SendPacketQuery(p);
                Assert.True(Wait.Until(() => flreplied));
                Assert.Equal(250003, p.rdata.Length);
                Assert.Equal("PtMg-abcPtMg", System.Text.Encoding.ASCII.GetString(p.rdata, 0, 12));
                Assert.Equal((byte)'M', p.rdata[250002]);
                Assert.True(p.IsFinished());
            }
        }

        [Fact]
        public void FailedPacketsAreCancelledAndTheirErrorsReported()
        {
            using (Peers peers = new Peers())
            {
                Assert.True(peers.connect("secret"));
                string servererror = null, clienterror = null;
                peers.server.Error += (pm, error) => servererror = error;
                peers.client.Error += (pm, error) => clienterror = error;

                // the host fails to make the response: nothing is replied as if it were made
                PacketEcho p = new PacketEcho { qtext = "", qlength = 5 };
                bool flreplied = false;
                p.Replied += p1 => flreplied = true;
                peers.pmclient.SendPacketQuery(p);
                Assert.True(Wait.Until(() => p.IsCancelled() && servererror != null));
                Assert.True(peers.lastecho.IsCancelled());
                Assert.False(flreplied);

                // the host can't read the query
                servererror = null;
                peers.pmclient.SendPacketQuery(new PacketEchoHalf { qtext = "half" });
                Assert.True(Wait.Until(() => servererror != null && peers.lastecho.qtext == "half"));
                Assert.True(peers.lastecho.IsCancelled());

                // a query that can't be written
                p = new PacketEcho { qtext = null };
                peers.pmclient.SendPacketQuery(p);
                Assert.True(Wait.Until(() => p.IsCancelled() && clienterror != null));
                Assert.False(p.NeedsWriting());
            }
        }

        [Fact]
        public void CancelledQueryIsNeverReplied()
        {
            using (Peers peers = new Peers())
            {
                Assert.True(peers.connect("secret"));
                PacketEcho.mrehold.Reset();
                PacketEcho p = new PacketEcho { qtext = "hold", qlength = 10 };
                bool flreplied = false;
                p.Replied += p1 => flreplied = true;
                peers.pmclient.SendPacketQuery(p);
                Assert.True(Wait.Until(() => peers.lastecho != null));
                PacketEcho onserver = peers.lastecho;
                peers.pmclient.CancelPacket(p);
                Assert.True(Wait.Until(() => onserver.IsCancelled()));
                PacketEcho.mrehold.Set();
                Assert.True(Wait.Until(() => onserver.flmade));
                Thread.Sleep(300);
                Assert.False(flreplied);
                Assert.True(p.IsCancelled());
            }
        }

        [Fact]
        public void SeriesIsDeliveredUntilCancelled()
        {
            using (Peers peers = new Peers())
            {
                Assert.True(peers.connect("secret"));
                Guid seriesID = Guid.NewGuid();
                int received = 0;
                Series series = null;
                peers.server.PacketReceived += (pm, p) =>
                {
                    if (series != null) return;
                    series = pm.GetSeries(((PacketBaseSeries)p).seriesID);
                    series.PacketReceived += count;
                    series.Flush();
                };
                void count(PacketBaseSeries pbs) { Assert.Equal(seriesID, pbs.seriesID); Interlocked.Increment(ref received); }

                TimerSeries ts = new TimerSeries(peers.pmclient, 20);
                PacketTick last = null;
                ts.GetPacketSeries += () => last = new PacketTick { seriesID = seriesID };
                ts.Start();
                Assert.True(Wait.Until(() => received >= 3));

                peers.pmserver.CancelSeries(seriesID);
                // the packets that came before the cancel are still delivered, however busy the machine
                Thread.Sleep(1000);
                int atcancel = received;
                Thread.Sleep(300);
                Assert.Equal(atcancel, received);
                ts.Stop();

                // every packet of a series in flight is cancelled with it
                PacketEcho.mrehold.Reset();
                Guid seriesID2 = Guid.NewGuid();
                PacketTick[] ticks = Enumerable.Range(0, 3).Select(i => new PacketTick { seriesID = seriesID2 }).ToArray();
                foreach (PacketTick t in ticks)
                    peers.pmclient.SendPacketQuery(t);
                Thread.Sleep(300);
                peers.pmclient.CancelSeries(seriesID2);
                PacketEcho.mrehold.Set();
                Assert.All(ticks, t => Assert.True(t.IsCancelled()));
            }
        }

        [Fact]
        public void SeriesDeliversEveryPacketAddedFromSeveralThreads()
        {
            Series series = new Series(Guid.NewGuid());
            int received = 0;
            Exception error = null;
            series.PacketReceived += pbs => Interlocked.Increment(ref received);
            Thread[] threads = Enumerable.Range(0, 4).Select(i => new Thread(() =>
            {
                try
                {
                    for (int j = 0; j < 2000; j++)
                        series.AddPacket(new PacketTick());
                }
                catch (Exception e) { error = e; }
            })).ToArray();
            foreach (Thread t in threads)
                t.Start();
            foreach (Thread t in threads)
                t.Join();
            Assert.Null(error);
            Assert.True(Wait.Until(() => received == 8000, 5));
        }
    }

    public class MessageTests
    {
        [Fact]
        public void MessageWithStartBytesInsideItsDataSurvivesFraming()
        {
            byte[] data = System.Text.Encoding.ASCII.GetBytes("xPtMg\u0001PtMgPtMg\u0002y");
            byte[] framed = new Message(Message.Type.PacketQuery, data).write();
            // start marker, message, end marker: the inner markers are broken by an added 0
            Assert.Equal(new byte[] { 80, 116, 77, 103, 1 }, framed.Take(5).ToArray());
            Assert.Equal(new byte[] { 80, 116, 77, 103, 2 }, framed.Skip(framed.Length - 5).ToArray());
            Assert.Equal(1 + data.Length + 20 + 10 + 3, framed.Length);

            // the receiver drops the added bytes and the markers
            byte[] inner = framed.Skip(5).Take(framed.Length - 10).ToArray();
            var unescaped = new MemoryStream();
            for (int i = 0; i < inner.Length; i++)
            {
                unescaped.WriteByte(inner[i]);
                if (i >= 3 && inner[i - 3] == 80 && inner[i - 2] == 116 && inner[i - 1] == 77 && inner[i] == 103 && i + 1 < inner.Length && inner[i + 1] == 0)
                    i++;
            }
            Message m = new Message(unescaped.ToArray());
            Assert.Equal(Message.Type.PacketQuery, m.type);
            Assert.Equal(data, m.data);
        }

        [Fact]
        public void MessageWithABadChecksumIsRefused()
        {
            byte[] buf = new byte[] { 10, 1, 2, 3, 4 }.Concat(BitConverter.GetBytes(5)).Concat(new byte[16]).ToArray();
            Assert.ThrowsAny<Exception>(() => new Message(buf));
        }
    }

    public class EncodingTests
    {
        [Fact]
        public void CredentialsRoundTripAndNeedTheirKey()
        {
            string code = CredentialEncoding.encode("jürgen", "p\u00e4ss w:rd", "UserCredentials");
            Assert.True(CredentialEncoding.decode(code, "UserCredentials", out string user, out string password));
            Assert.Equal("jürgen", user);
            Assert.Equal("p\u00e4ss w:rd", password);
            Assert.DoesNotContain("jürgen", code);
            CredentialEncoding.decode(code, "PtMgUser", out user, out password);
            Assert.NotEqual("jürgen", user);
            Assert.False(CredentialEncoding.decode("not base32!", "UserCredentials", out user, out password));
        }

        [Fact]
        public void UsersAreSavedAndLoaded()
        {
            Users users = new Users { new User("anna", "one"), new User("bob", "two") };
            XmlDocument xd = new XmlDocument();
            xd.AppendChild(users.save(xd));
            Assert.DoesNotContain("one", xd.OuterXml);
            Users loaded = new Users();
            loaded.load(xd.DocumentElement);
            Assert.Equal(2, loaded.Count);
            Assert.Equal("bob", loaded.finduser("bob", "two").name);
            Assert.Null(loaded.finduser("bob", "one"));
        }

        [Fact]
        public void GuidsAndChecksumsAreReadWhole()
        {
            Guid id = Guid.NewGuid();
            CheckSums.MD5 md5 = CheckSums.getMD5(new byte[] { 1, 2, 3 }, 0, 3);
            MemoryStream ms = new MemoryStream();
            PacketBinaryWriter pbw = new PacketBinaryWriter(ms);
            pbw.Write(id);
            pbw.Write(md5);
            pbw.Write(7);
            PacketBinaryReader pbr = new PacketBinaryReader(new TrickleStream(ms.ToArray()));
            Assert.Equal(id, pbr.ReadGuid());
            Assert.Equal(md5.convert(), pbr.ReadMD5().convert());
            Assert.Equal(7, pbr.ReadInt32());
            // a Guid cut short is an error, not a Guid
            Assert.ThrowsAny<Exception>(() => new PacketBinaryReader(new MemoryStream(new byte[5])).ReadGuid());
        }

        [Fact]
        public void EncodeAndDecodeRoundTrip()
        {
            byte[] buf = new byte[5000];
            new Random(1).NextBytes(buf);
            byte[] encoded = Packet.Encode((byte[])buf.Clone());
            Assert.NotEqual(buf.Take(10), encoded.Take(10));
            Assert.Equal(buf, Packet.Decode(encoded));
        }

        [Fact]
        public void CheckSumsOfStreams()
        {
            MemoryStream ms = new MemoryStream(Enumerable.Range(0, 100).Select(i => (byte)i).ToArray());
            // ten bytes from the middle: 45..54
            Assert.Equal(Enumerable.Range(45, 10).Sum(), CheckSums.getchecksum(ms));
            Assert.Equal(0, CheckSums.getchecksum(new MemoryStream()));
            CheckSums.MD5 md5 = CheckSums.getMD5(ms);
            Assert.Equal("7ACEDD1A84A4CFCB6E7A16003242945E", md5.convert());
            Assert.Equal(0, md5.CompareTo(CheckSums.getMD5(ms.ToArray(), 0, 100)));
        }
    }
}
