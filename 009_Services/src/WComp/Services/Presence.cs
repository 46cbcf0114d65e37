/*
 * A background thread wakes each second, or early when LastSeen is set, records Unix-epoch seconds
 * as Now, and raises Present only when the gap since LastSeen crosses Interval, so each change
 * fires once. UnInit expects Init to have started the thread.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;

using WComp.Beans;
using WComp.EventedBeans;

namespace WComp.Services {
	[BeanAttribute(Category = "Services")]
	public class Presence: EventedDrawable {
		private Thread t;
		private bool run;
		private bool present;
		/// <summary>
		/// Unix-epoch seconds, the same scale Now uses.
		/// </summary>
		private int last_seen;
		private int interval;
		private int now;
		private BoolValueEventHandler onPresentEvent;

		public Presence() {
			last_seen = 0;
			// Seconds without a sighting before the state turns absent.
			interval = 30;
			present = false;
		}

		public void Init() {
			run = true;
			t = new Thread(new ThreadStart(checkPresent));
			t.Start();
		}

		public void UnInit() {
			// Clearing run and interrupting ends the loop within one pass, so Join does not wait
			// out the sleep.
			run = false;
			t.Interrupt();
			t.Join();
		}

		public int LastSeen {
			get { return last_seen; }
			// Interrupting cuts the one-second sleep short so the new sighting is checked at once.
			// Before Init there is no checker yet; it reads the value when it starts.
			set { last_seen = value; if (t != null) t.Interrupt(); } 
		}

		public int Interval {
			get { return interval; }
			set { interval=value; }
		}

		public int Now {
			get { return now; }
		}

		public bool IsPresent {
			get { return present; }
		}

		private void checkPresent() {
			while (run && Thread.CurrentThread.IsAlive) {
				try {
					Thread.Sleep(1000);
				}
				catch (ThreadInterruptedException) {}
				TimeSpan ts = DateTime.UtcNow - new DateTime(1970,1,1);
				now = (int)ts.TotalSeconds;
				// With last_seen 100 and interval 30, now 129 counts as present and now 130 as
				// absent.
				if (present && (now-last_seen)>=interval) {
					FirePresentEvent(false);
					present = false;
				}
				else if (!present && (now-last_seen)<interval) {
					FirePresentEvent(true);
					present = true;
				}
			}
		}

		public delegate void BoolValueEventHandler(bool b);
	
		public event BoolValueEventHandler Present {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { onPresentEvent += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { onPresentEvent -= value; }
		}

		protected void FirePresentEvent(bool b) {
			// Handlers run on the checker thread.
			if (onPresentEvent != null) onPresentEvent(b);
		}
	}
}
