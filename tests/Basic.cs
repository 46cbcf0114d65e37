/*
 * Tests the basic beans, the Stop bean and the AND, OR and NOT gates, each by subscribing lists or
 * counters to a bean's events and then checking what was raised, in which order and with which
 * values. ErrorOutput captures standard error for the tests that read what a bean writes there,
 * and the other test classes use it too. These tests change process-wide state such as standard
 * error, the thread culture and environment variables, so the assembly turns parallel runs off.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using BasicBeans;
using WComp.BasicBeans;
using WComp.Logic;
using Xunit;
using Timer = WComp.BasicBeans.Timer;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// 001_WComp: the basic beans, Beans.Stop and the logic gates.
/// </summary>
public class BasicBeansTests
{
	/// <summary>
	/// Runs the action with standard error written into the returned text.
	/// </summary>
	internal static string ErrorOutput(Action action)
	{
		// Keeps the current writer so the finally block can put it back even when the action
		// throws.
		TextWriter old = Console.Error;
		StringWriter text = new StringWriter();
		Console.SetError(text);
		try
		{
			action();
		}
		finally
		{
			Console.SetError(old);
		}
		return text.ToString();
	}

	[Fact]
	public void ThreaderReturnsAtOnceAndRaisesOutOnAnotherThread()
	{
		Threader threader = new Threader();
		object[] got = null;
		int thread = 0;
		ManualResetEvent done = new ManualResetEvent(false);
		// The handler records the arguments and its own thread id, then signals so the test can
		// wait up to two seconds.
		threader.Out += delegate(object[] o) { got = o; thread = Thread.CurrentThread.ManagedThreadId; done.Set(); return null; };
		Assert.NotNull(threader.Inp(1, "a"));
		Assert.True(done.WaitOne(2000));
		Assert.Equal(new object[] { 1, "a" }, got);
		Assert.NotEqual(Thread.CurrentThread.ManagedThreadId, thread);

		// calls in a row: each thread forwards its own call's arguments
		List<int> seen = new List<int>();
		CountdownEvent all = new CountdownEvent(20);
		threader = new Threader();
		threader.Out += delegate(object[] o) { lock (seen) seen.Add((int)o[0]); all.Signal(); return null; };
		for (int i = 0; i < 20; i++)
			threader.Inp(i);
		Assert.True(all.Wait(2000));
		// The threads may finish in any order, so the values are sorted before being compared with
		// 0 to 19.
		seen.Sort();
		Assert.Equal(Enumerable.Range(0, 20), seen);
	}

	[Fact]
	public void IfThenElseRaisesTheBranchEventThenItsValue()
	{
		IfThenElse ite = new IfThenElse();
		ite.ThenValue = 3;
		ite.ElseValue = 4;
		List<string> log = new List<string>();
		ite.ThenEvent += delegate { log.Add("then"); };
		ite.ElseEvent += delegate { log.Add("else"); };
		ite.IntThenValEmitted += delegate(int v) { log.Add("then" + v); };
		ite.IntElseValEmitted += delegate(int v) { log.Add("else" + v); };
		ite.SetLevel(true);
		ite.SetLevel(false);
		// For each level the branch event comes before its value event, and only the chosen branch
		// raises anything.
		Assert.Equal(new[] { "then", "then3", "else", "else4" }, log);
	}

	[Fact]
	public void MultiplyEmitsTheProductOfEachType()
	{
		Multiply m = new Multiply();
		List<object> log = new List<object>();
		m.EmitDoubleValue += delegate(double v) { log.Add(v); };
		m.EmitIntValue += delegate(int v) { log.Add(v); };
		m.EmitByteValue += delegate(byte v) { log.Add(v); };
		m.EmitShortValue += delegate(short v) { log.Add(v); };
		m.EmitFloatValue += delegate(float v) { log.Add(v); };
		m.DoubleVal = 1.5;
		m.DoubleMult = 3;
		m.IntVal = 6;
		m.IntMult = 7;
		m.ByteMult = 20;
		m.ByteVal = 20;
		m.ShortMult = 300;
		m.ShortVal = 300;
		m.FloatVal = 2;
		m.FloatMult = 0.25f;
		// The test expects each setter to raise its type's event with value times multiplier, so
		// the first setter of each pair gives 0. Byte 20 × 20 = 400 wraps to 400 − 256 = 144, and
		// short 300 × 300 = 90000 wraps to 90000 − 65536 = 24464.
		Assert.Equal(new object[] { 0.0, 4.5, 0, 42, (byte)0, (byte)144, (short)0, (short)24464, 0f, 0.5f }, log);
	}

	[Fact]
	public void MultiplyStringValTakesADotInAnyCulture()
	{
		CultureInfo old = Thread.CurrentThread.CurrentCulture;
		// French culture writes decimals with a comma, so reading "2.5" with the current culture
		// would not give 2.5.
		Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-FR");
		try
		{
			Multiply m = new Multiply();
			List<object> log = new List<object>();
			// Set before subscribing, so the log holds only what setting StringVal raises: 2.5 × 2
			// as a double and as text.
			m.StringMult = 2;
			m.EmitDoubleValue += delegate(double v) { log.Add(v); };
			m.EmitStringValue += delegate(string v) { log.Add(v); };
			m.StringVal = "2.5";
			Assert.Equal(new object[] { 5.0, "5" }, log);
		}
		finally
		{
			Thread.CurrentThread.CurrentCulture = old;
		}
	}

	[Fact]
	public void PrimitiveValueEmitterEmitsEachStoredValueButANullString()
	{
		PrimitiveValueEmitter pve = new PrimitiveValueEmitter();
		pve.BoolValue = true;
		pve.IntValue = 7;
		pve.DoubleValue = 1.5;
		List<object> log = new List<object>();
		pve.EmitBoolValue += delegate(bool v) { log.Add(v); };
		pve.EmitIntValue += delegate(int v) { log.Add(v); };
		pve.EmitDoubleValue += delegate(double v) { log.Add(v); };
		pve.EmitStringValue += delegate(string v) { log.Add(v); };
		pve.EmitObjectValue += delegate(object v) { log.Add(v ?? "no object"); };
		pve.FireValueEvent();
		// With StringValue still null the string event is skipped, while the object event is
		// raised with null, logged as "no object".
		Assert.Equal(new object[] { true, 7, 1.5, "no object" }, log);
		log.Clear();
		pve.StringValue = "s";
		pve.FireValueEvent();
		Assert.Equal(new object[] { true, 7, 1.5, "s", "no object" }, log);
	}

	[Fact]
	public void StopWatchWritesTheElapsedTimeToStandardError()
	{
		StopWatch watch = new StopWatch();
		string text = ErrorOutput(delegate
		{
			watch.StartMeasure();
			Thread.Sleep(50);
			watch.StopMeasure();
			watch.StopMeasure();
		});
		// Only the first StopMeasure writes a line; the second must write nothing.
		string[] lines = text.Trim().Split('\n');
		Assert.Single(lines);
		Assert.StartsWith("EXECUTION TIME STOPWATCH_PVE: ", lines[0]);
		// The prefix is 30 characters long; the text up to the first tab must read as an integer
		// between 45 and 1000 after a 50 ms sleep.
		Assert.InRange(int.Parse(lines[0].Substring(30).Split('\t')[0]), 45, 1000);

		text = ErrorOutput(delegate { watch.StartMeasure(); watch.StartMeasure(); watch.StopMeasure(); });
		Assert.StartsWith("ERROR: START COUNT IS 2", text);
	}

	[Fact]
	public void ThresholdReportsEnteringAndLeavingAndFollowsMinMax()
	{
		Threshold t = new Threshold();
		t.Inverted = false;
		t.ThresholdValue = 10;
		List<string> log = new List<string>();
		t.CeilledValue += delegate(string v) { log.Add(v); };
		t.ThresholdReached += delegate { log.Add("reached"); };
		t.ThresholdReachedBool += delegate(bool b) { log.Add("reached " + b); };
		t.IsReachedBoolean += delegate(bool b) { log.Add("is " + b); };
		t.Value = "12";
		t.Value = "15";
		Assert.True(t.IsReached());
		t.Value = "3";
		t.Value = "4";
		Assert.False(t.IsReached());
		// Crossing above 10 raises the value text and both reached events with True, and staying
		// above gives the value and IsReachedBoolean True. Then 3 raises only ThresholdReachedBool
		// False, and 4 raises only IsReachedBoolean False.
		Assert.Equal(new[] { "12", "reached", "reached True", "15", "is True", "reached False", "is False" }, log);
		Assert.Equal(3, t.Min);
		Assert.Equal(15, t.Max);

		// inverted, the default: values at or below the threshold count
		t.Inverted = true;
		Assert.True(t.Reached);
	}

	[Fact]
	public void TimerTicksOnItsThreadUntilStopped()
	{
		Timer timer = new Timer();
		timer.Period = 20;
		int ticks = 0;
		timer.TimerTick += delegate { Interlocked.Increment(ref ticks); };
		timer.Start();
		Thread.Sleep(200);
		timer.Stop();
		int seen = ticks;
		Thread.Sleep(100);
		// A 20 ms period over 200 ms gives about ten ticks, and the range allows for scheduling
		// delays. The count must not move once Stop has returned.
		Assert.InRange(seen, 3, 11);
		Assert.Equal(seen, ticks);

		// a tick handler may stop its own timer
		ManualResetEvent stopped = new ManualResetEvent(false);
		// The counting handler stays subscribed; this one calls Stop from inside the tick, and the
		// test fails if that never completes within two seconds.
		timer.TimerTick += delegate { timer.Stop(); stopped.Set(); };
		timer.Start();
		Assert.True(stopped.WaitOne(2000));
	}

	[Fact]
	public void ValueFormatterFormatsTheValue()
	{
		ValueFormatter f = new ValueFormatter();
		List<string> log = new List<string>();
		f.StringValueChanged += delegate(string v) { log.Add(v); };
		f.ValueFormat = "v={0}";
		f.Format(5);
		f.Format("x");
		Assert.Equal(new[] { "v=5", "v=x" }, log);
	}

	[Fact]
	public void StopBlocks15SecondsAndRaisesHelloWorldAfter2()
	{
		WComp.Beans.Stop stop = new WComp.Beans.Stop();
		Stopwatch clock = Stopwatch.StartNew();
		long raisedAt = 0;
		string said = null;
		stop.strEvent += delegate(string s) { said = s; raisedAt = clock.ElapsedMilliseconds; };
		stop.StopApp();
		// StopApp returns only after about 15 seconds, yet the event arrives after about 2, so it
		// is raised while StopApp still blocks.
		Assert.InRange(clock.ElapsedMilliseconds, 15000, 16000);
		Assert.Equal("hello world!", said);
		Assert.InRange(raisedAt, 2000, 3000);
	}

	[Fact]
	public void LogicGatesCombineTheirFirstInputsOnEveryInput()
	{
		AND and = new AND();
		OR or = new OR();
		NOT not = new NOT();
		List<string> log = new List<string>();
		and.ComposedAND += delegate(bool b) { log.Add("and " + b); };
		or.ComposedOR += delegate(bool b) { log.Add("or " + b); };
		not.NotValueEvent += delegate(bool b) { log.Add("not " + b); };
		and.nb_input = 3;
		and.In1(true);
		and.In2(true);
		and.In3(true);
		and.In4(false);
		or.In3(true);
		or.In2(true);
		not.Value = true;
		// AND with nb_input 3 turns True once In1 to In3 are all true, and In4(false) leaves it
		// True because the fourth input is not counted. OR's In3 is likewise outside what it
		// combines here, so OR reports False until In2 is true.
		Assert.Equal(new[] { "and False", "and False", "and True", "and True", "or False", "or True", "not False" }, log);
	}
}
