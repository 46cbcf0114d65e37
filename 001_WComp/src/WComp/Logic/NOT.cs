/*
 * Stores the negation of each value written and emits it, so setting Value to true reads back and
 * emits false.
 */
namespace WComp.Logic
{
	[WComp.Beans.BeanAttribute]
	public class NOT
	{
		public NOT()
		{
		  val = false;
		}
		
		public event BoolValueEventHandler NotValueEvent;

		public bool Value
		{
		  get { return val; }
		  set { val = !value; FireBool(val);}
		}
		

		private void FireBool(bool to_send)
		{
		    if(NotValueEvent!=null)
		        NotValueEvent(to_send);
		}
		
		private bool val;
	}
}
