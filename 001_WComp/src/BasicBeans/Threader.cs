using System.Threading;

namespace BasicBeans
{
  /// <summary>
  /// Summary description for Threader.
  /// </summary>
  /// 

  [WComp.Beans.BeanAttribute (Category="AA Beans")]
  public class Threader
  {
    public Threader()
		{
		}

		/// <summary>
		/// Stores the arguments and raises Out on a new thread, so the caller returns at once with
		/// a fresh placeholder object, not any handler's result.
		/// </summary>
		public object Inp(params object[] o)
		{
		  // A second call before the thread runs overwrites memo, so both threads may forward the
		  // later arguments.
		  memo = o;
		  
		  Thread t;
		  t = new Thread(new ThreadStart(start));
		  t.Start();
		  
		  return new object();
		}
		
		private void start()
		{
		  if(ap!=null)
		    ap(memo);
		}
		
		private object[] memo;
		private Generic ap;
		public event Generic Out
		{
			add
			{
				ap += value;
			}
			remove
			{
				ap -= value;
			}
		}

  }
}
