using System;
using System.IO;
using System.ComponentModel;
using System.Threading;
using System.Net.Sockets;

using Packets;

namespace RemoteExplorer
{
    public class PacketStreamingData : Packet
    {
        public Guid qsessionobjectID = Guid.Empty;

        FileStream fsreading;
        FileStream fswriting;

        StreamingSource ss;
        public NetworkStream ns;
        BackgroundWorker bw;
        FileStream fstemp;
        ASFfile asffile;

        byte[] bufheader;

        public override byte GetPacketType()
        {
            return (byte)PacketType.StreamingData;
        }

        protected override void MakeResponse()
        {

            object o = Common.sessionobjects.Get(qsessionobjectID);
            if ((o != null) && (o is StreamingSource))
            {
                ss = (StreamingSource)o;
                ss.psd = this;
            }
        }

        protected override void Write(PacketBinaryWriter pbw, bool flquery)
        {
            if (flquery)
                pbw.Write(qsessionobjectID);            
        }

        protected override void Read(PacketBinaryReader pbr, bool flquery)
        {
            if (flquery)
                qsessionobjectID = pbr.ReadGuid();
            
        }

        protected override void BeginWritingMessages(bool flquery)
        {
            if (flquery)
                base.BeginWritingMessages(true);
            else
                CreateFileReading();
        }

        protected override void EndWritingMessages(bool flquery)
        {
            if (flquery)
                base.EndWritingMessages(true);            
        }

        protected override Message WriteMessage(bool flquery)
        {
            if (flquery)
                return base.WriteMessage(true);

            if (bufheader != null)
            {
                Message m = MakeMessage(false, bufheader, false);
                bufheader = null;
                return m;
            }

            if (fsreading.Position == fsreading.Length)
            {
                Thread.Sleep(10);
                return null;
            }

            MemoryStream ms = new MemoryStream();
            while (fsreading.Position < fsreading.Length)
            {
                byte[] b = new byte[asffile.packetsize];

                long pos = fsreading.Position;
                int n = fsreading.Read(b, 0, b.Length);                
                if (n == 0)
                    return null;

                if (n < b.Length)
                {
                    fsreading.Position = pos;
                    break;
                }

                asffile.fixpresentationtimes(b);

                ms.Write(b, 0, b.Length);

                if (ms.Length > 100000)
                    break;
                
            }
            byte[] bs = ms.ToArray();
            ms.Close();
            if (bs.Length == 0)
            {
                Thread.Sleep(10);
                return null;
            }

            return MakeMessage(false, bs, false);
        }

        protected override void BeginReadingMessages(bool flquery)
        {
            if (flquery)
                base.BeginReadingMessages(true);
            else
                CreateFileWriting();
        }

        protected override void EndReadingMessages(bool flquery)
        {
            if (flquery)
                base.EndReadingMessages(true);
        }

        protected override void ReadMessage(Message msg, bool flquery)
        {
            if (flquery)
            {
                base.ReadMessage(msg, true);
                return;
            }

            fswriting.Write(msg.data, 18, msg.data.Length - 18);
            fswriting.Flush();
            
            if (!bw.IsBusy)
                bw.RunWorkerAsync();
            
        }


        public override void Cancel()
        {
            base.Cancel();

            if (fsreading != null)
                fsreading.Close();
            if (fswriting != null)
                fswriting.Close();

        }

        void CreateFileReading()
        {
            try
            {
                fsreading = new FileStream(ss.GetStreamFile(), FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            }
            catch (Exception exc)
            {
                fsreading = null;
                Common.AddMessage(new string[] { "Error", "Streaming", exc.Message});
                return;

            }

            asffile = new ASFfile(fsreading);
            for (; !asffile.flsuccess; )
            {
                Thread.Sleep(10);
                asffile = new ASFfile(fsreading);
            }

            bufheader = new byte[asffile.posstartpackets];
            fsreading.Position = 0;
            int nr = fsreading.Read(bufheader, 0, (int)asffile.posstartpackets);
            if (nr != asffile.posstartpackets)
            {
                Common.AddMessage(new string[] { "Error", "Streaming","1" });
                return;
            }

            double sec = ss.GetStartSeconds();
            if (sec > 0)
            {
                long packet = asffile.findpacketforseconds(sec);
                fsreading.Position = asffile.getpacketposition(packet);
            }

        }

        void CreateFileWriting()
        {
            try
            {
                fswriting = new FileStream(
                    Common.getuserdatastreamfolder()+ "\\" + Guid.NewGuid() +".wmv",
                    FileMode.Create,
                    FileAccess.Write,
                    FileShare.Read);
                          
                fstemp = new FileStream(fswriting.Name, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            }
            catch (Exception exc) {
                fswriting = null;
                Common.AddMessage(new string[] { "Error", "Streaming", exc.Message});
                return;
            }

            bw = new BackgroundWorker();
            bw.DoWork += new DoWorkEventHandler(bw_DoWork);
        }


        void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                for(; fstemp.Position < fstemp.Length;)
                {
                    byte[] b = new byte[100000];
                    int n = fstemp.Read(b, 0, b.Length);

                    ns.Write(b, 0, n);
                    
                }
            }
            catch
            {
                Cancel();
            }
        }


    }
}
