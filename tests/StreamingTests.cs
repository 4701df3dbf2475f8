using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using RemoteExplorer;
using Xunit;

namespace Tests
{
    // Play on a remote media file, fetched by an HTTP client from the local web server
    [Collection("program")]
    public class StreamingTests
    {
        static readonly string clip = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "clip.wmv");

        static string[] messages()
        {
            ListView lv = (ListView)typeof(Form1).GetField("listViewMessages", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Host.form);
            return (string[])Host.form.Invoke(new Func<string[]>(() => lv.Items.Cast<ListViewItem>().Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Skip(1).Select(s => s.Text))).ToArray()));
        }

        // the first bytes an HTTP client gets from the address in the seconds it waits
        static byte[] fetch(string address, int count)
        {
            Uri uri = new Uri(address);
            using (TcpClient tc = new TcpClient(uri.Host, uri.Port))
            {
                tc.ReceiveTimeout = 10000;
                NetworkStream ns = tc.GetStream();
                byte[] request = Encoding.ASCII.GetBytes("GET " + uri.PathAndQuery + " HTTP/1.1\r\nHost: " + uri.Authority + "\r\n\r\n");
                ns.Write(request, 0, request.Length);
                MemoryStream ms = new MemoryStream();
                byte[] buf = new byte[65536];
                int read;
                try
                {
                    while (ms.Length < count && (read = ns.Read(buf, 0, buf.Length)) > 0)
                        ms.Write(buf, 0, read);
                }
                catch (IOException) { }
                return ms.ToArray();
            }
        }

        [Fact]
        public void RemoteMediaFileIsStreamedToAnHttpClient()
        {
            Host.init();
            string f = Path.Combine(Host.folder, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(f);
            string fpath = Path.Combine(f, "clip.wmv");
            File.Copy(clip, fpath);
            if (Host.form.pmremote == null || !Host.form.pmc.GetPacketManagers().Contains(Host.form.pmremote))
            {
                Host.form.Invoke(new Action(() => Host.form.connect(new Settings.RemoteHost { host = "127.0.0.1", port = Common.settings.Port, user = "user", password = "password" })));
                Assert.True(Wait.Until(() => Host.form.pmc.GetPacketManagers().Contains(Host.form.pmremote)));
            }
            for (int i = 0; i < 3 && Host.form.fpathfolder != f; i++)
            {
                System.Threading.Thread.Sleep(500);
                Host.form.Invoke(new Action(() => Host.form.listfolder(f)));
                Wait.Until(() => Host.form.fpathfolder == f, 5);
            }
            Assert.Equal(f, Host.form.fpathfolder);

            Common.settings.RemoteStreamingVideo = Settings.VideoSetting.V300;
            Host.form.Invoke(new Action(() => Host.form.open(fpath, false)));
            string address = null;
            Assert.True(Wait.Until(() => (address = messages().Where(m => m.StartsWith("Play|")).Select(m => m.Substring(5)).LastOrDefault()) != null));
            Assert.StartsWith("http://127.0.0.1:" + (Common.settings.Port + 1) + "/stream?ID=", address);
            Guid id = new Guid(address.Substring(address.IndexOf("ID=") + 3));
            StreamingSource ss = (StreamingSource)Common.sessionobjects.Get(id);

            // the ASF header, then the packets with their presentation times moved to start at 5 s
            byte[] data = File.ReadAllBytes(clip);
            byte[] expected;
            using (FileStream fs = File.OpenRead(clip))
            {
                ASFfile asf = new ASFfile(fs);
                expected = data.Take((int)asf.posstartpackets).ToArray();
                for (long p = 0; p < 5; p++)
                {
                    byte[] packet = data.Skip((int)asf.getpacketposition(p)).Take((int)asf.packetsize).ToArray();
                    asf.fixpresentationtimes(packet);
                    expected = expected.Concat(packet).ToArray();
                }
            }
            string head = "HTTP/1.1 200 OK\r\nContent-Type: video/x-ms-wmv\r\n\r\n";
            byte[] got = fetch(address, head.Length + expected.Length);
            Assert.Equal(head, Encoding.ASCII.GetString(got, 0, head.Length));
            Assert.Equal(expected, got.Skip(head.Length).Take(expected.Length));
            Assert.NotEqual(data.Skip(expected.Length - 3200).Take(3200), expected.Skip(expected.Length - 3200));
            Assert.NotNull(ss.psd);

            // the host drops the source of a peer that has gone
            string streamfile = ss.GetStreamFile();
            Assert.True(File.Exists(streamfile));
            Common.sessionobjects.Remove(ss.pm);
            Assert.Null(Common.sessionobjects.Get(id));
            Assert.True(ss.psd.IsCancelled());
            Assert.False(File.Exists(streamfile));

            // an unknown ID is refused
            Assert.Empty(fetch(address.Replace(id.ToString(), Guid.NewGuid().ToString()), 1));
            Assert.True(Wait.Until(() => messages().Contains("Error|ID is invalid")));
        }

        [Fact]
        public void AsfPacketsAreFoundBySeconds()
        {
            using (FileStream fs = File.OpenRead(clip))
            {
                ASFfile asf = new ASFfile(fs);
                Assert.True(asf.flsuccess);
                Assert.Equal(3200u, asf.packetsize);
                Assert.Equal(809, asf.posstartpackets);
                Assert.Equal(809 + 3200 * 5, asf.getpacketposition(5));
                long packet = asf.findpacketforseconds(2.0);
                Assert.True(packet > 0 && packet < asf.brpackets);
                Assert.InRange(asf.getpacketsendtime(packet) - asf.sendtimefirst, 1500u, 2500u);
                Assert.Equal(0, asf.findpacketforseconds(0));
            }
            // packets sent less than a millisecond apart, and a single packet
            string f = Path.GetTempFileName();
            byte[] data = File.ReadAllBytes(clip);
            byte[] two = data.Take(809).Concat(data.Skip(809 + 3200).Take(6400)).ToArray();
            two[809 + 3200 + 6] = 47;
            File.WriteAllBytes(f, two);
            using (FileStream fs = File.OpenRead(f))
                Assert.Equal(1, new ASFfile(fs).findpacketforseconds(0.0005));
            File.WriteAllBytes(f, two.Take(809 + 3200).ToArray());
            using (FileStream fs = File.OpenRead(f))
                Assert.Equal(0, new ASFfile(fs).findpacketforseconds(2.0));

            // a packet of two payloads, the first compressed: the second's time is moved to 5 s
            byte[] payloads = new byte[44];
            payloads[3] = 0x01;
            payloads[4] = 0x5d;
            payloads[11] = 0x82;
            payloads[12] = 0x81;
            payloads[18] = 1;
            payloads[20] = 3;
            payloads[25] = 0x82;
            payloads[31] = 8;
            BitConverter.GetBytes(7000).CopyTo(payloads, 36);
            payloads[40] = 2;
            using (FileStream fs = File.OpenRead(clip))
                new ASFfile(fs).fixpresentationtimes(payloads);
            Assert.Equal(5000, BitConverter.ToInt32(payloads, 36));

            // a file that is not yet an ASF file
            File.WriteAllBytes(f, new byte[20]);
            using (FileStream fs = File.OpenRead(f))
                Assert.False(new ASFfile(fs).flsuccess);
        }
    }
}
