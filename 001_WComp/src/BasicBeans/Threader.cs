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
		  // Each thread is handed its own call's arguments.
		  Thread t;
		  t = new Thread(new ParameterizedThreadStart(start));
		  t.Start(o);
		  
		  return new object();
		}
		
		private void start(object args)
		{
		  if(onOutEvent!=null)
		    onOutEvent((object[])args);
		}
		
		private Generic onOutEvent;
		public event Generic Out
		{
			add
			{
				onOutEvent += value;
			}
			remove
			{
				onOutEvent -= value;
			}
		}

  }
}
