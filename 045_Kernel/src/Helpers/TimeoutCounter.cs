/*
 * Measures elapsed milliseconds with Environment.TickCount. Reading IsTimedOut reports whether
 * more than timeOut has passed since the last reset, and it restarts the interval whenever it
 * reports true.
 */
using System;

namespace Kernel.Helpers
{
    // not thread safe
    public class TimeoutCounter
    {
        public TimeoutCounter(int timeOut, bool ignoreFirst)
        {
            this.timeOut = timeOut;
            // With ignoreFirst false, the first read reports a timeout immediately.
            this.firstPass = ignoreFirst ? false : true;
        }

        public bool IsTimedOut
        {
            get
            {
                int difference;
                // The else branch handles TickCount having dropped below the stored value after
                // its wraparound.
                if (Environment.TickCount >= now)
                    difference = Environment.TickCount - now;
                else
                    difference = int.MaxValue - now - (now - Environment.TickCount) + 1;
                difference = Math.Abs(difference);
                if (difference > timeOut || firstPass)
                {
                    Reset();
                    firstPass = false;
                    return true;
                }
                return false;
            }
        }

        public void Reset()
        {
            now = Environment.TickCount;
        }

        private int timeOut;
        private int now;

        private bool firstPass;
    }
}
