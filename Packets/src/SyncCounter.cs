/*
 * Keeps an integer total shared across threads; an AutoResetEvent that starts signalled lets one
 * caller at a time add to, read or zero it.
 */
using System.Threading;

namespace Packets
{
    internal class SyncCounter
    {
        AutoResetEvent are = new AutoResetEvent(true);
        int br = 0;

        public void add(int value)
        {
            are.WaitOne();
            br += value;
            are.Set();
        }
        public int get()
        {
            int rbr;
            are.WaitOne();
            rbr = br;
            are.Set();
            return rbr;
        }
        public void reset()
        {
            are.WaitOne();
            br = 0;
            are.Set();
        }
    }
}
