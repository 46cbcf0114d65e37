/*
 * Times the span between StartMeasure and StopMeasure and writes it to standard error, both in
 * whole milliseconds and in fractional milliseconds from raw ticks.
 */
using System;
using System.Diagnostics;

namespace WComp.BasicBeans
{
    [WComp.Beans.BeanAttribute]
    public class StopWatch
    {
        public StopWatch()
        {
        }

        public void StartMeasure()
        {
            watch = new Stopwatch();
            startCount++;
            watch.Start();

        }

        public void StopMeasure()
        {
            if (watch !=null)
            {
                watch.Stop();
                
                // Reports more than one start since the last stop; each start replaced the watch,
                // so only the latest start is timed.
                if (startCount != 1) 
                {
                    Console.Error.WriteLine("ERROR: START COUNT IS {0}", startCount);
                }
                
                // Ticks / Frequency * 1000 gives fractional milliseconds, e.g. 12,345 ticks at
                // 10,000,000 per second is 1.2345.
                Console.Error.WriteLine("EXECUTION TIME STOPWATCH_PVE: {0}\t{1}", watch.ElapsedMilliseconds, (double)watch.ElapsedTicks / Stopwatch.Frequency * 1000.0 );

                watch = null;
                startCount = 0;
            }
        }

        Stopwatch watch;
        int startCount = 0;


    }
}
