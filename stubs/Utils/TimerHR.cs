/*
 * Replacement for the author's Utils library, written from its callers in Morphing: a
 * high-resolution timer. Duration gives the seconds between the last Start and Stop.
 */
using System.Diagnostics;

namespace Utils
{
    public class TimerHR
    {
        private readonly Stopwatch watch = new Stopwatch();

        public void Start()
        {
            watch.Restart();
        }

        public void Stop()
        {
            watch.Stop();
        }

        public double Duration()
        {
            return watch.Elapsed.TotalSeconds;
        }
    }
}
