using System;
using System.Threading;

namespace Tests
{
    static class Wait
    {
        // Polls until the condition holds or the seconds run out; returns the condition's last value.
        public static bool Until(Func<bool> condition, double seconds = 10)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.Now > end)
                    return false;
                Thread.Sleep(20);
            }
            return true;
        }
    }
}
