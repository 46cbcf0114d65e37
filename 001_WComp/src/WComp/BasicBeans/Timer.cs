using System.Threading;
using System.ComponentModel;

namespace WComp.BasicBeans
{
	/// <summary>
	/// Summary description for Timer.
	/// </summary>
	/// 
	[WComp.Beans.BeanAttribute]
	public class Timer : WComp.Beans.IThreadCreator
	{
		public Timer()
		{
			started = false;
			sleepTime = 100;
		}

		~Timer()
		{
			if(started)
			{
				started =false;
				// Join blocks the finalizer until the loop sees started false, which takes up to
				// one period.
				t.Join();
			}
		}

		public delegate void GoHandler();

		void ThreadLoop()
		{
			while( started )
			{
				// The period is a pause between ticks, not a fixed rate, so handler run time adds
				// to it.
				Thread.Sleep( sleepTime );
				_Go();
			}
		}

        [DefaultValue(100)]
		public int Period
		{
			get
			{
				return sleepTime;
			}
			set
			{
				sleepTime = value;
			}
		}
		
		public void Start()
		{
			if( !started )
			{
				started = true;
				// Ticks are raised on this worker thread, not the caller's.
				t = new Thread(new ThreadStart( ThreadLoop ));
				t.Start();
			}
		}

		/// <summary>
		/// Waits for the loop thread to end, so a tick already in progress completes first. Called
		/// from a tick handler, on the loop thread itself, it only ends the loop.
		/// </summary>
		public void Stop()
		{
			if( started )
			{
				started = false;
				if( Thread.CurrentThread != t )
					t.Join();
			}
		}
		
		public event GoHandler TimerTick;

		protected void _Go()
		{
			if (TimerTick!=null)
				TimerTick();
		}

		int sleepTime;
		Thread t;
		volatile bool started;
	}
}
