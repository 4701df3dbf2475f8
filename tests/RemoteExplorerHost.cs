using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Packets;
using RemoteExplorer;
using Xunit;

namespace Tests
{
    // The program as it starts: its settings in a folder of its own, its main window on a thread
    // with a message loop, and a client connected to it as the default user.
    static class Host
    {
        public static string folder = Path.Combine(Path.GetTempPath(), "re" + Guid.NewGuid().ToString("N"));
        public static Form1 form;
        public static PacketManagerCollection client = new PacketManagerCollection();
        public static PacketManager pm;

        static readonly object lockinit = new object();
        static bool flstarted = false;

        // starts the program once; not in a static constructor, since the window's thread must not
        // wait for this class to be initialised
        public static void init()
        {
            lock (lockinit)
            {
                if (flstarted)
                    return;
                flstarted = true;
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
                // the settings of this folder, whenever Common was first touched
                Common.settings = new Settings();
                Common.settings.Port = freeport();
                Common.settings.RecordingsFolder = Path.Combine(folder, "Recordings");
                string empty = Path.Combine(folder, "empty");
                Directory.CreateDirectory(empty);
                ManualResetEvent mreshown = new ManualResetEvent(false);
                Form1 f = null;
                Thread t = new Thread(() =>
                {
                    f = new Form1();
                    f.fpathfolder = empty;
                    f.Shown += (s, e) => mreshown.Set();
                    Application.Run(f);
                });
                t.SetApartmentState(ApartmentState.STA);
                t.IsBackground = true;
                t.Start();
                Assert.True(mreshown.WaitOne(30000));
                form = f;
                pm = connect("user", "password");
            }
        }

        // a free port whose next port is free too
        public static int freeport()
        {
            while (true)
            {
                TcpListener tl = new TcpListener(IPAddress.Any, 0);
                tl.Start();
                int port = ((IPEndPoint)tl.LocalEndpoint).Port;
                tl.Stop();
                try
                {
                    TcpListener tl2 = new TcpListener(IPAddress.Any, port + 1);
                    tl2.Start();
                    tl2.Stop();
                    return port;
                }
                catch (SocketException) { }
            }
        }

        public static PacketManager connect(string user, string password)
        {
            bool flconnected = false;
            PacketManagerCollection.dConnected connected = p => flconnected = true;
            client.Connected += connected;
            PacketManager p1 = client.Connect("127.0.0.1", Common.settings.Port, new User(user, password));
            bool flok = Wait.Until(() => flconnected, password == "password" ? 10 : 2);
            client.Connected -= connected;
            return flok ? p1 : null;
        }

        // runs a packet on the host (or here, with fllocal) and waits for it
        public static T run<T>(T p, bool fllocal = false) where T : Packet
        {
            ManualResetEvent mredone = new ManualResetEvent(false);
            ProcessPacket pp = new ProcessPacket(pm, fllocal, p);
            pp.Completed += x => mredone.Set();
            pp.Start();
            Assert.True(mredone.WaitOne(20000));
            return p;
        }
    }
}
