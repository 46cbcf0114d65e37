/*
 * Writes two lines of readings to a temporary file named by UPNPSAMPLE_DATA. It then checks that,
 * after Init and a wait, Centrale's getters raise Pitch, Yaw and Roll with the second line's
 * values.
 */
using System;
using System.IO;
using System.Threading;
using WComp.Devices;
using Xunit;

/// <summary>
/// 003_WCompDevices: Centrale over the stand-in of the sensor central's library.
/// </summary>
public class DevicesTests
{
	[Fact]
	public void CentraleRaisesTheLastReadings()
	{
		string data = Path.GetTempFileName();
		File.WriteAllText(data, "1 2 3\n-10 20 30\n");
		Environment.SetEnvironmentVariable("UPNPSAMPLE_DATA", data);
		Centrale c = new Centrale();
		int[] got = new int[3];
		c.Pitch += delegate(int v) { got[0] = v; };
		c.Yaw += delegate(int v) { got[1] = v; };
		c.Roll += delegate(int v) { got[2] = v; };
		c.Init();
		Thread.Sleep(600);
		c.GetPitch();
		c.GetYaw();
		c.GetRoll();
		Assert.Equal(new[] { -10, 20, 30 }, got);
		File.Delete(data);
	}
}
