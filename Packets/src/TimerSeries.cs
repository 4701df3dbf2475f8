/*
 * Drives a repeating series of queries over a PacketManager. Each cycle waits until the interval
 * has elapsed and the previous packet has replied, then asks the GetPacketSeries handler for the
 * next packet and sends it. A BackgroundWorker does the waiting on the two events, and its
 * completion handler starts the next cycle. aresync serializes that handler with Start, Stop and
 * the timer and reply callbacks.
 */
using System.Timers;
using System.Threading;
using System.ComponentModel;

namespace Packets
{
    public class TimerSeries
    {
        PacketManager pm;
        public bool flstopped = false;
        private System.Timers.Timer timer;
        /// <summary>
        /// Held by one of Start, Stop or a callback at a time; it starts signalled, so the first
        /// caller gets in.
        /// </summary>
        private AutoResetEvent aresync = new AutoResetEvent(true);
        /// <summary>
        /// Set once the interval has passed.
        /// </summary>
        private ManualResetEvent mretimer = new ManualResetEvent(false);
        /// <summary>
        /// Set while no reply is pending, so it starts set.
        /// </summary>
        private ManualResetEvent mrepacket = new ManualResetEvent(true);
        private BackgroundWorker bw = new BackgroundWorker();
        // required method:
        public delegate PacketBaseSeries dGetPacketSeries();
        private dGetPacketSeries getpacketserieshandler;
        public event dGetPacketSeries GetPacketSeries
        {
            add { this.getpacketserieshandler += value; }
            remove { this.getpacketserieshandler -= value; }
        }

        /// <summary>
        /// The interval is in milliseconds, as System.Timers.Timer takes it.
        /// </summary>
        public TimerSeries(PacketManager pm, double interval)
        {
            this.pm = pm;
            this.timer = new System.Timers.Timer(interval);
            this.timer.Elapsed += new ElapsedEventHandler(timer_Elapsed);
            this.bw.DoWork += new DoWorkEventHandler(bw_DoWork);
            this.bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
        }
        public void Start()
        {
            aresync.WaitOne();
            flstopped = false;
            this.mretimer.Reset();
            this.mrepacket.Set();
            this.timer.Start();
            // The worker must be idle here, since RunWorkerAsync throws if it is busy.
            this.bw.RunWorkerAsync();
            aresync.Set();
        }
        /// <summary>
        /// Sets both events so the waiting worker returns, then waits for it while holding aresync.
        /// The completion handler then sees flstopped and doesn't restart the cycle.
        /// </summary>
        public void Stop()
        {
            aresync.WaitOne();
            flstopped = true;
            this.mretimer.Set();
            this.mrepacket.Set();
            while (this.bw.IsBusy)
            {
                Thread.Sleep(10);
            }
            aresync.Set();
        }
        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            WaitHandle.WaitAll(new WaitHandle[] { mretimer, mrepacket });
        }
        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            aresync.WaitOne();
            if (!flstopped && !this.bw.IsBusy)
            {
                if (getpacketserieshandler != null)
                {
                    PacketBaseSeries p = getpacketserieshandler();
                    // When the handler returns null, no reply is awaited, so the next cycle waits
                    // on the timer alone.
                    if (p != null)
                    {
                        this.mrepacket.Reset();
                        p.Replied += new Packet.dReplied(ps_Replied);
                        this.pm.SendPacketQuery(p);
                    }
                }
                // The interval is measured from this point, after the send has been started.
                this.mretimer.Reset();
                this.timer.Start();
                this.bw.RunWorkerAsync();
            }
            aresync.Set();
        }
        private void timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            aresync.WaitOne();
            this.timer.Stop();
            this.mretimer.Set();
            aresync.Set();
        }
        private void ps_Replied(Packet p)
        {
            aresync.WaitOne();
            mrepacket.Set();
            aresync.Set();
        }
    }
}
