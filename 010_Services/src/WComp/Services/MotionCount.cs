using WComp.EventedBeans;
using System;
using System.Threading;

namespace WComp.Services {
  [Beans.Bean(Category = "Services")]
  public class MotionCount : EventedDrawable {
    public delegate void IntValueEventHandler(int val);
    public event IntValueEventHandler NbPassages;

    // time in milliseconds between measurement samplings
    private const int MEASURE_INTERVAL = 400;

    // nb of ms between end of passage end and next passage start
    private const int CALM_TIME = 1100;

    // value equal to no obstacle
    private const int REF_VAL = 500;

    // offset threshold to consider obstacle
    private const int THRESHOLD = 30;

    private Thread t;
    bool run;
    private bool calm;

    private int nbPassages;
    private DateTime lastMeasure;

    public MotionCount () {
      run = false;
      calm = true;
      nbPassages = 0;
      lastMeasure = DateTime.Now;
    }

    /// <summary>
    /// Each start creates the thread anew, since a Thread object cannot be started again after it
    /// has ended, so Stop followed by Start counts on. It is a background thread: one never stopped
    /// does not keep the application from exiting.
    /// </summary>
    public void Start() {
      if (!run) {
        Console.Out.WriteLine("Starting thread {0}", Thread.CurrentThread);
        run = true;
        t = new Thread (checkEndOfMotion);
        t.IsBackground = true;
        t.Start();
      }
    }

    public void Stop() {
      if (run) {
        Console.Out.WriteLine("Stopping thread {0}", Thread.CurrentThread);
        run = false;
        // Interrupt wakes the worker from its sleep so the loop sees run cleared.
        t.Interrupt();
        t.Join();
      }
    }

    /*
     * parameter sVal is a string containing the Integer value of the measure
     */
    public void IncomingMeasure(string sVal) {
      int val;
      if (!Int32.TryParse(sVal, out val)) {
        return;
      }
      IncomingMeasure (val);
    }

    /// <summary>
    /// The first measure also starts the worker thread, so callers need not call Start.
    /// </summary>
    public void IncomingMeasure(int val) {
      /* ensure thread is running */
      if (!run) {
        Start();
      }
      /* check for incoming motion */
      if (val - REF_VAL > THRESHOLD || val - REF_VAL < -THRESHOLD) {
        /* remember last time it was moving, before calm is cleared */
        lastMeasure = DateTime.Now;
        /* check if we had the time to calm down before */
        if (calm) {
          nbPassages++;
          if (NbPassages != null) {
            NbPassages(nbPassages);
          }
          calm = false;
        }
      }
    }

    /*
     * function to be executed by the thread
     */
    private void checkEndOfMotion () {
      // try-catch needed to be able to interrupt thread and stop it
      while (run && Thread.CurrentThread.IsAlive) {
        // sleep
        try {
          Thread.Sleep (MEASURE_INTERVAL);
        } catch (ThreadInterruptedException) {
          Console.Out.WriteLine ("Thread of MotionCount was interrupted");
        }

        /* check if its not moving anymore */
        TimeSpan ts = DateTime.Now - lastMeasure;
        Console.Out.WriteLine ("nb ms = {0}", GetNbMilliSeconds (ts));
        // calm comes back after more than 1100 ms with no obstacle. The check runs every 400 ms,
        // so the real pause can reach about 1500 ms. calm is read before the time of the last
        // measure, which IncomingMeasure sets first, so calm cleared by a passage comes back only
        // after that passage's own calm time.
        if (!calm && GetNbMilliSeconds(DateTime.Now - lastMeasure) > CALM_TIME) {
          Console.Out.WriteLine ("Found time between two passages");
          calm = true;
        }
      }
    }

    /// <summary>
    /// Sums hours, minutes, seconds and milliseconds, e.g. 1 min 2.5 s gives 62500.
    /// </summary>
    public static int GetNbMilliSeconds (TimeSpan t) {
      return t.Milliseconds +
             t.Seconds * 1000 +
             t.Minutes * 1000 * 60 +
             t.Hours * 1000 * 60 * 60;
    }
  }
}
