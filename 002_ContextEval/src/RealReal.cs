using WComp.EventedBeans;
using WComp.Beans;
namespace Context.Eval
{
	///<summary>Evaluates two <c>double</c> incoming value and fires a boolean result.</summary>
	[Bean(Category="Context")]
	public class RealReal : EventedDrawable
	{
		/// <summary>
		/// Nothing shown here assigns this field except the constructor, so it stays "=".
		/// </summary>
		private string oper;
		private bool inverted;
		private double ref_val1;
		private double ref_val2;

		public RealReal()
		{
			oper = "=";
		}
		
		///<summary>First value for comparison.</summary>
		public double ref_CI1
		{
			get { return ref_val1; }
			set { ref_val1=value; }
		}
		///<summary>Second value for comparison.</summary>
		public double ref_CI2
		{
			get { return ref_val2; }
			set { ref_val2=value; }
		}
		///<summary>Inverts output if set to true</summary>
		public bool Inverted
		{
			get { return inverted; }
			set { inverted=value; }
		}

		///<summary>Performs evaluation. Fires <see cref="Coord"/>.</summary>
		public void eval_CI(double inp1, double inp2)
		{
			bool to_send;
			// This uses exact double equality, so values that differ only by rounding do not
			// match.
			if (oper == "=")
				to_send = (inp1 == ref_val1 && inp2 == ref_val2);
			else if (oper == "!=")
				to_send = (inp1 != ref_val1 && inp2 != ref_val2);
			else
				to_send = false;
			// Inversion applies after the operator result, including the fallback.
			if (inverted)
				to_send = !to_send;
			FireCoord(to_send);
		}

		///<summary>Fires when evaluation is completed.</summary>
		public event BoolValueEventHandler Coord;
		///<summary>Fires event <see cref="Coord"/>.</summary>
		private void FireCoord(bool to_send)
		{
			if (Coord != null)
				Coord(to_send);
		}
	}
}
