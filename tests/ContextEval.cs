/*
 * Tests each Context.Eval evaluator by collecting the booleans it raises through Coord and
 * comparing the whole list at the end.
 */
using System.Collections.Generic;
using Context.Eval;
using Xunit;

/// <summary>
/// 002_ContextEval: each evaluator raises Coord with the result of its comparison.
/// </summary>
public class ContextEvalTests
{
	[Fact]
	public void IntegerComparesWithItsOperatorRangeAndInversion()
	{
		Integer i = new Integer();
		List<bool> got = new List<bool>();
		i.Coord += new BoolValueEventHandler(got.Add);
		i.ref_CI = 5;
		i.eval_CI(5);
		i.Oper = "!=";
		i.eval_CI(5);
		i.Oper = "<";
		i.eval_CI(4);
		i.Oper = ">";
		i.eval_CI(4);
		i.Oper = "..";
		i.Min = 2;
		i.Max = 4;
		i.eval_CI(4);
		i.eval_CI(5);
		i.Oper = "~";
		i.Inverted = true;
		i.eval_CI(5);
		Assert.Equal("..", i.Oper);
		// With reference 5, the default operator gives true for 5, != on 5 gives false, 4 < 5
		// gives true and 4 > 5 gives false. The range 2..4 includes 4 but not 5. "~" is refused so
		// the range stays, and inversion turns 5's false into true.
		Assert.Equal(new[] { true, false, true, false, true, false, true }, got);
	}

	[Fact]
	public void DoubleTakesCommaOrDotAndSkipsUnparsableText()
	{
		Double d = new Double();
		List<bool> got = new List<bool>();
		d.Coord += new BoolValueEventHandler(got.Add);
		d.ref_CI = 1;
		d.Oper = ">";
		string errors = BasicBeansTests.ErrorOutput(delegate
		{
			d.eval_CI("1,5");
			d.eval_CI("0.5");
			d.eval_CI("abc");
			d.eval_CI(2.0);
		});
		// "1,5" and "0.5" both parse, giving 1.5 > 1 true and 0.5 > 1 false. "abc" raises nothing
		// and writes an error, and 2.0 gives true.
		Assert.Equal(new[] { true, false, true }, got);
		Assert.StartsWith("Could not parse input in Context.Double: ", errors);
	}

	[Fact]
	public void IntIntAndRealRealCompareBothInputs()
	{
		IntInt ii = new IntInt();
		RealReal rr = new RealReal();
		List<bool> got = new List<bool>();
		ii.Coord += new BoolValueEventHandler(got.Add);
		rr.Coord += new BoolValueEventHandler(got.Add);
		ii.ref_CI1 = 3;
		ii.ref_CI2 = 5;
		rr.ref_CI1 = 0.5;
		rr.ref_CI2 = 1.5;
		ii.eval_CI(3, 5);
		ii.eval_CI(3, 6);
		rr.eval_CI(0.5, 1.5);
		rr.Inverted = true;
		rr.eval_CI(0.5, 1.5);
		Assert.Equal(new[] { true, false, true, false }, got);
	}

	[Fact]
	public void StringComparesEqualOrNotEqual()
	{
		String s = new String();
		List<bool> got = new List<bool>();
		s.Coord += new BoolValueEventHandler(got.Add);
		s.ref_CI = "on";
		s.eval_CI("on");
		s.eval_CI("On");
		s.Oper = "!=";
		s.eval_CI("On");
		// The comparison is case-sensitive: "On" does not equal "on".
		Assert.Equal(new[] { true, false, true }, got);
	}
}
