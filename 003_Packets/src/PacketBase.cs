using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Packets
{
    public abstract class PacketBaseSeries : Packet
    {
        public Guid seriesID = Guid.Empty;

        protected override void Write(PacketBinaryWriter pbw, bool flquery)
        {
            pbw.Write(seriesID);
        }
        protected override void Read(PacketBinaryReader pbr, bool flquery)
        {
            this.seriesID = pbr.ReadGuid();
        }
    }

    public class Series
    {
        public delegate void dPacketReceived(PacketBaseSeries pbs);
        event dPacketReceived h = null;
        public event dPacketReceived PacketReceived { add { lock (this) { h += value; } } remove { lock (this) { h -= value; } } }

        public Guid ID = Guid.Empty;
        BackgroundWorker bw = new BackgroundWorker();
        Queue<PacketBaseSeries> qcache = new Queue<PacketBaseSeries>();

        public Series(Guid ID)
        {
            this.ID = ID;
            bw.DoWork += new DoWorkEventHandler(bw_DoWork);
        }

        public void AddPacket(PacketBaseSeries pbs)
        {
            qcache.Enqueue(pbs);
            Flush();
        }
        public void Flush()
        {
            if (h == null) return;
            if (!bw.IsBusy)
                bw.RunWorkerAsync();
        }
        void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            while (qcache.Count > 0)
            {
                PacketBaseSeries pbs = qcache.Dequeue();
                h(pbs);
            }
        }
    }
}
