using System.Threading;

namespace WComp.Beans
{
  /// <summary>
  /// Summary description for Stop.
  /// </summary>

  [BeanAttribute]
	public class Stop
	{
		public Stop()
		{

		}

		/// <summary>
		/// Starts a worker that raises strEvent with a fixed message after two seconds, on the
		/// worker thread, while the caller stays blocked for fifteen seconds.
		/// </summary>
		public void StopApp()
		{
			Thread t = new Thread(new ThreadStart(work));
			t.Start();

			Thread.Sleep(15000); // attendre 15 s
		}

		void work()
		{
			Thread.Sleep(2000);
			if (strEvent != null)
				strEvent("hello world!");
		}


		public event strDeleg strEvent;
		public delegate void strDeleg(string str);


	}
}
