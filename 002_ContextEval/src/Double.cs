using System;
using WComp.EventedBeans;
using WComp.Beans;
namespace Context.Eval
{
	///<summary> Evaluates a <c>double</c> incoming value and fires a boolean result.</summary>
	[Bean(Category="Context")]
	public class Double : EventedDrawable
	{
		private string oper;
		private bool inverted;
		private double ref_val;
		
		public Double()
		{
			oper = "=";
		}

		///<summary>Value to compare to</summary>
		public int ref_CI
		{
			// The getter truncates toward zero with the int cast, so a stored 2.7 reads back as 2.
			// Setting it accepts only whole numbers.
			get { return (int)ref_val; }
			set { ref_val=value; }
		}

		///<summary>Inverts output if set to true</summary>
		public bool Inverted
		{
			get { return inverted; }
			set { inverted=value; }
		}
		///<summary>Operand. 
		///\[= != > <\]Values are:
		/// <list type="bullet">
		/// <item><c>=</c> - equal</item>
		/// <item><c>!=</c> - not equal</item>
		/// <item><c>&lt;</c> - less than</item>
		/// <item><c>&gt;</c> - greater than</item>
		/// </list>
		/// </summary>
		public string Oper
		{
			get { return oper; }
			set 
			{
				// Unknown operators are silently ignored. ".." is not accepted by this class.
				if (value != "=" && value != "!=" && value != ">" && value != "<")
					return;
				oper=value;
			}
		}

		///<summary>Performs evaluation. Fires <see cref="Coord"/>.</summary>
		public void eval_CI(string inp)
		{
			double d_inp;
			try
			{
				// Both ',' and '.' are mapped to the current culture's decimal separator, so "1,5"
				// and "1.5" both parse as 1.5. This also means a group separator is read as a
				// decimal point.
				inp=inp.Replace(",", System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator);
				inp=inp.Replace(".", System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator);
				// This parses with the current culture.
				d_inp = double.Parse(inp);
			}
			catch (Exception ex)
			{
				Console.Error.WriteLine("Could not parse input in Context.Double: "+ex.Message);
				return;
			}
			this.eval_CI(d_inp);
		}
		///<summary>Performs evaluation. Fires <see cref="Coord"/>.</summary>
		public void eval_CI(double inp)
		{
			bool to_send;
			// Comparison against ref_val is exact, with no tolerance.
			if (oper == "=")
				to_send = (inp == ref_val);
			else if (oper == "!=")
				to_send = (inp != ref_val);
			else if (oper == ">")
				to_send = (inp > ref_val);
			else if (oper == "<")
				to_send = (inp < ref_val);
			else
				to_send = false;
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
