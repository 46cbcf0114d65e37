using WComp.EventedBeans;
using WComp.Beans;

namespace Context.Eval
{
	///<summary> Evaluates an <c>int</c> incoming value and fires a boolean result.</summary>
	[Bean(Category="Context")]
	public class Integer : EventedDrawable
	{
		/// <summary>
		/// Holds one of "=", "!=", "..", "&gt;" or "&lt;"; the Oper setter rejects anything else,
		/// so the final else in eval_CI only runs if this field is changed directly.
		/// </summary>
		private string oper;
		private bool inverted;
		private int ref_val;
		/// <summary>
		/// Min and Max are used only by the ".." operator; ref_val is ignored there.
		/// </summary>
		private int min;
		private int max;

		public Integer()
		{
			oper = "=";
			// Default range 0..100 inclusive, so 0 and 100 both evaluate true.
			min=0;
			max=100;
		}
		
		///<summary>Value to compare to</summary>
		public int ref_CI
		{
			get { return ref_val; }
			set { ref_val=value; }
		}

		///<summary>Inverts output if set to true</summary>
		public bool Inverted
		{
			get { return inverted; }
			set { inverted=value; }
		}
		///<summary>Operand. 
		///\[= != .. > <\]Values are:
		/// <list type="bullet">
		/// <item><c>=</c> - equal</item>
		/// <item><c>!=</c> - not equal</item>
		/// <item><c>&lt;</c> - less than</item>
		/// <item><c>&gt;</c> - greater than</item>
		/// <item><c>..</c> - range - equal or lesser than Max but equal or greater than Min</item>
		/// </list>
		/// </summary>
		public string Oper
		{
			get { return oper; }
			set 
			{
				// Unknown operators are silently ignored and the previous operator stays in
				// effect.
				if (value != "=" && value != "!=" && value!=".." && value != ">" && value != "<")
					return;
				oper=value;
			}
		}

		///<summary>Minimum value for range comparison.</summary>
		public int Min
		{
			get { return min; }
			set { min=value; }
		}

		///<summary>Maximum value for range comparison.</summary>
		public int Max
		{
			get { return max; }
			set { max=value; }
		}

		///<summary>Performs evaluation. Fires <see cref="Coord"/>.</summary>
		public void eval_CI(int inp)
		{
			bool to_send;
			// Range bounds are inclusive. If Min is greater than Max, ".." is always false before
			// inversion.
			if (oper == "=")
				to_send = (inp == ref_val);
			else if (oper == "!=")
				to_send = (inp != ref_val);
			else if (oper == "..")
				to_send = (inp >= min && inp <= max);
			else if (oper == ">")
				to_send = (inp > ref_val);
			else if (oper == "<")
				to_send = (inp < ref_val);
			else
				to_send = false;
			// Inversion is applied after every operator, including the fallback false.
			if (inverted)
				to_send = !to_send;
			FireCoord(to_send);
		}

		///<summary>Fires when evaluation is completed.</summary>
		public event BoolValueEventHandler Coord;
		///<summary>Fires event <see cref="Coord"/>.</summary>
		private void FireCoord(bool to_send)
		{
			// With no subscribers the result is dropped and nothing is raised.
			if (Coord != null)
				Coord(to_send);
		}
	}
}
