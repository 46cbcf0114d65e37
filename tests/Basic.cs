using System.Threading;
using WComp.BasicBeans;
using Timer = WComp.BasicBeans.Timer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class BasicBeansTests
{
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
		Assert.InRange(seen, 3, 11);
		Assert.Equal(seen, ticks);
	}
}
