using System;
using System.Collections.Generic;
using System.IO;
using WComp.Beans;
using Xunit;

/// <summary>
/// 008_WCompBeans: the Phidget beans over board activity played from PHIDGETS_SCRIPT.
/// </summary>
public class PhidgetsTests
{
	/// <summary>
	/// Writes the script and names it in PHIDGETS_SCRIPT; the next manager to open plays it. Each
	/// test waits for the event of its script's last line, so that the next test's script is
	/// played.
	/// </summary>
	static void Script(params string[] lines)
	{
		string file = Path.Combine(Path.GetTempPath(), "phidgets-" + Guid.NewGuid());
		File.WriteAllLines(file, lines);
		Environment.SetEnvironmentVariable("PHIDGETS_SCRIPT", file);
	}

	[Fact]
	public void ManageIKRelaysTheSensorsOfAttachedKits()
	{
		Script("attach PhidgetInterfaceKit 101", "attach PhidgetInterfaceKit 102", "attach PhidgetRFID 103",
			"sensor 101 0 500", "sensor 102 3 7", "detach 101", "sensor 101 0 1", "sensor 102 1 8");
		Manage_IK ik = new Manage_IK();
		List<string> log = new List<string>();
		ik.ValeurChanged += delegate(int val, int index, int serial) { lock (log) log.Add(val + " " + index + " " + serial); };
		Assert.True(ServicesTests.WaitFor(delegate { lock (log) return log.Count == 3; }, 3000));
		Assert.Equal(new[] { "500 0 101", "7 3 102", "8 1 102" }, log);
	}

	[Fact]
	public void ManageIKWithASerialKeepsOneBoardAndGenericOneSensor()
	{
		Script("attach PhidgetInterfaceKit 201", "attach PhidgetInterfaceKit 202", "sensor 201 1 10",
			"sensor 202 1 20", "sensor 202 2 30", "sensor 202 1 40");
		Manage_IK ik = new Manage_IK();
		ik.Phidget_serial = 202;
		Generic generic = new Generic();
		generic.Sensor_indice = 1;
		List<int> log = new List<int>();
		ik.ValeurChanged += new Manage_IK.IntValueEventHandler(generic.newValue);
		generic.ValeurChanged += delegate(int val) { lock (log) log.Add(val); };
		Assert.True(ServicesTests.WaitFor(delegate { lock (log) return log.Count == 2; }, 3000));
		Assert.Equal(new[] { 20, 40 }, log);

		// Generic alone: another board is passed on while Phidget_serial is 0
		generic.newValue(50, 1, 7);
		generic.Phidget_serial = 202;
		generic.newValue(60, 1, 7);
		generic.newValue(70, 2, 202);
		Assert.Equal(new[] { 20, 40, 50 }, log);
	}

	[Fact]
	public void ManageRFIDRaisesTagsReadAndLost()
	{
		Script("attach PhidgetRFID 301", "tag 302 99", "tag 301 0102abcdef", "taglost 301 0102abcdef");
		Manage_RFID rfid = new Manage_RFID();
		List<string> log = new List<string>();
		rfid.NewTag += delegate(string tag) { lock (log) log.Add(tag); };
		Assert.True(ServicesTests.WaitFor(delegate { lock (log) return log.Count == 2; }, 3000));
		Assert.Equal(new[] { "0102abcdef", "" }, log);
	}
}
