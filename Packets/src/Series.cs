/*
 * Delivers packets of one series to subscribers in arrival order, one at a time on a background
 * worker. AddPacket queues a packet and Flush starts the worker when a handler is subscribed and
 * the worker is idle; the worker drains the queue, and its completion calls Flush again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Packets
{
    public abstract class PacketBaseSeries : Packet
    {
        public Guid seriesID = Guid.Empty;

        /// <summary>
        /// Only the series Guid is serialized, as 16 raw bytes, for both query and reply.
        /// </summary>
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
        event dPacketReceived packetreceivedhandler = null;
        public event dPacketReceived PacketReceived { add { lock (this) { packetreceivedhandler += value; } } remove { lock (this) { packetreceivedhandler -= value; } } }

        public Guid ID = Guid.Empty;
        BackgroundWorker bw = new BackgroundWorker();
        Queue<PacketBaseSeries> qcache = new Queue<PacketBaseSeries>();

        public Series(Guid ID)
        {
            this.ID = ID;
            bw.DoWork += new DoWorkEventHandler(bw_DoWork);
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
        }

        public void AddPacket(PacketBaseSeries pbs)
        {
            lock (qcache)
                qcache.Enqueue(pbs);
            Flush();
        }
        public void Flush()
        {
            // Without a subscriber packets stay queued; calling Flush after subscribing delivers
            // them.
            if (packetreceivedhandler == null) return;
            lock (qcache)
                if (!bw.IsBusy && qcache.Count > 0)
                    bw.RunWorkerAsync();
        }
        void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            while (qcache.Count > 0)
            {
                dPacketReceived handler = packetreceivedhandler;
                // If every handler is removed while draining, the remaining packets stay queued.
                if (handler == null) return;
                PacketBaseSeries pbs;
                lock (qcache)
                    pbs = qcache.Dequeue();
                handler(pbs);
            }
        }
        // a packet added while the worker was ending is delivered now
        void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Flush();
        }
    }
}
