using System;
using WComp.EventedBeans;
using WComp.Beans;

namespace Context.Eval
{
	///<summary>Evaluates a <c>string</c> and fires a boolean result.</summary>
	[Bean(Category="Context")]
	public class String : EventedDrawable
	{
		/// <summary>
		/// Only "=" and "!=" are accepted here.
		/// </summary>
		private string oper;
		private bool inverted;
		private string ref_val;

		public String()
		{
			oper = "=";
		}
		
		///<summary>Value to compare input to.</summary>
		public string ref_CI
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
		///<summary>Operand. \[= !=\]</summary>
		public string Oper
		{
			get { return oper; }
			set 
			{
				if (value != "=" && value != "!=")
					return;
				oper=value;
			}
		}

		///<summary>Performs evaluation. Fires <see cref="Coord"/>.</summary>
		public void eval_CI(string inp)
		{
			bool to_send;
			// This is an ordinal, case-sensitive comparison. Two nulls are equal, so with no
			// reference set, a null input matches "=".
			if (oper == "=")
				to_send = (inp == ref_val);
			else if (oper == "!=")
				to_send = (inp != ref_val);
			else
				to_send = false;
			// Inversion applies after the operator result.
			if (inverted)
				to_send = !to_send;
			FireCoord(to_send);
		}

		///<summary>Fires when evaluation is completed.</summary>
		public event BoolValueEventHandler Coord;
		///<summary>Fires event <see cref="Coord"/>.</summary>
		private void FireCoord(bool to_send)
		{
			// With no subscribers the result is dropped.
			if (Coord != null)
				Coord(to_send);
		}
	}
}
