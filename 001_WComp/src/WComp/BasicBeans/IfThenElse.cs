/*
 * Routes a boolean level to one of two branches: SetLevel(true) raises the then events and
 * SetLevel(false) the else events, and each branch emits its own configured integer, which starts
 * at 10.
 */
using System;

namespace WComp.BasicBeans
{
	/// <summary>
	/// Summary description for IfThenElse.
	/// </summary>
	/// 
	
	[WComp.Beans.BeanAttribute]
	public class IfThenElse
	{
		public IfThenElse()
		{
		  then_val = 10;
		  else_val = 10;
		}

		public event IntValueEventHandler IntThenValEmitted;
		public event IntValueEventHandler IntElseValEmitted;
		public event EventHandler ThenEvent;
		public event EventHandler ElseEvent;
		
		public int ThenValue
		{
		  get { return then_val; }
		  set { then_val = value; }
		}
		
		public int ElseValue
		{
		  get { return else_val; }
		  set { else_val = value; }
		}
		

		/// <summary>
		/// In each branch the plain EventArgs event fires before the integer event, e.g.
		/// SetLevel(false) with ElseValue 3 raises ElseEvent, then IntElseValEmitted(3).
		/// </summary>
		public void SetLevel(bool lvl)
		{
		  if(lvl)
		  {
		    FireThenEvent();
		    FireIntThenEvent(then_val);
		  }
		  else
		  {
		    FireElseEvent();
		    FireIntElseEvent(else_val);
		  }
		}
		
		
    private void FireThenEvent()
		{
		 if(ThenEvent!=null)
		   ThenEvent(this, new EventArgs());
		}
		
		private void FireElseEvent()
		{
		 if(ElseEvent!=null)
		   ElseEvent(this, new EventArgs());
		}

		private void FireIntThenEvent (int i)
		{
		    if(IntThenValEmitted!=null)
		      IntThenValEmitted(i);
		}
		
		private void FireIntElseEvent (int i)
		{
		    if(IntElseValEmitted!=null)
		      IntElseValEmitted(i);
		}
    
		int then_val;
		int else_val;
	}
}
