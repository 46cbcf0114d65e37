/*
 * Combines up to six boolean inputs like AND, but emits true when any of the first nb_input stored
 * states is true.
 */
namespace WComp.Logic
{
	[WComp.Beans.BeanAttribute]
	public class OR
	{
		public OR()
		{
		  nb_in = 2;
		  states = new bool[10];
		}

		public event BoolValueEventHandler ComposedOR;

		public int nb_input
		{
		  get { return nb_in; }
		  set { nb_in = value; }
		}

		public void In1(bool inp)
		{
		  states[0]=inp;
		  CheckAndFireBool();
		}
		
		public void In2(bool inp)
		{
		  states[1]=inp;
		  CheckAndFireBool();
		}

		public void In3(bool inp)
		{
		  states[2]=inp;
		  CheckAndFireBool();
		}

		public void In4(bool inp)
		{
		  states[3]=inp;
		  CheckAndFireBool();
		}

		public void In5(bool inp)
		{
		  states[4]=inp;
		  CheckAndFireBool();
		}

		public void In6(bool inp)
		{
		  states[5]=inp;
		  CheckAndFireBool();
		}
		
		/// <summary>
		/// nb_input must stay between 0 and 10. With 0 the loop never runs and false is emitted,
		/// and an input past nb_input cannot change the result.
		/// </summary>
		private void CheckAndFireBool()
		{
		  bool result = false;
		  
		  for(int i=0; i<nb_in ; i++)
		  {
		    if(states[i])
		    {
		      result = true;
		      break;
		    }
		  }
		  
		  if(ComposedOR!=null)
		    ComposedOR(result);
		
		}
		
		private int nb_in;
		
		private bool[] states;
		
	}
}
