/*
 * Writes a fake WMI repository file, one instance per line as a class name followed by
 * pipe-separated Property=Value pairs, names it in WMI_REPOSITORY and checks the sensor beans and
 * the WMI query against it. xUnit builds a new instance for each test, so each test gets its own
 * file, and Dispose deletes it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using WComp.Sensors;
using Xunit;

/// <summary>
/// 011_Sensors: each sensor bean over a WMI repository file.
/// </summary>
public class SensorsTests : IDisposable
{
	string repository = Path.GetTempFileName();

	public SensorsTests()
	{
		// The lowercase class name on the D: line is still matched: the drive bean reads 200 for
		// it and execQuery("Win32_LogicalDisk") joins it with C:. The first process name holds a
		// quote and a backslash, which must come back unchanged.
		File.WriteAllLines(repository, new[]
		{
			"Win32_Processor|Name=Test CPU @ 2GHz|CurrentVoltage=12",
			"Win32_Processor|CurrentVoltage=14",
			"Win32_PhysicalMemory|Capacity=4294967296",
			"Win32_PhysicalMemory|Capacity=4294967296",
			"Win32_DiskDrive|Size=1000204886016|Partitions=2",
			"Win32_DiskDrive|Size=2000398934016|Partitions=1",
			"Win32_OperatingSystem|FreePhysicalMemory=123456",
			"Win32_LogicalDisk|DeviceID=C:|FreeSpace=100",
			"win32_logicaldisk|DeviceID=D:|FreeSpace=200",
			"Win32_NetworkAdapter|Speed=1000",
			"Win32_Battery|EstimatedRunTime=90",
			"Win32_VideoController|CurrentHorizontalResolution=1280",
			"Win32_Process|Name=it's \\ here.exe|ProcessId=42|Priority=8",
			"Win32_Process|Name=init|ProcessId=1|Priority=4",
		});
		// The variable is process-wide and is set before any bean or WMI instance is created in
		// the tests.
		Environment.SetEnvironmentVariable("WMI_REPOSITORY", repository);
	}

	public void Dispose()
	{
		File.Delete(repository);
	}

	[Fact]
	public void EachSensorReturnsItsPropertyAndRaisesItsEvent()
	{
		List<object> raised = new List<object>();
		CPU cpu = new CPU();
		cpu.Name += delegate(string v) { raised.Add(v); };
		Memory memory = new Memory();
		memory.FreeMemory += delegate(long v) { raised.Add(v); };
		HardDrive drive = new HardDrive();
		// Written as "d:" while the repository holds "D:", yet 200 is expected.
		drive.LogicalDrive = "d:";
		drive.FreeSpaceLogical += delegate(long v) { raised.Add(v); };
		Network network = new Network();
		network.CurrentSpeed += delegate(long v) { raised.Add(v); };
		Battery battery = new Battery();
		battery.EstimatedRunTime += delegate(int v) { raised.Add(v); };
		VideoCard video = new VideoCard();
		video.HorizontalResolution += delegate(int v) { raised.Add(v); };
		WComp.Sensors.Process process = new WComp.Sensors.Process();
		process.ProcessID += delegate(int v) { raised.Add(v); };
		process.AllNames += delegate(string[] v) { raised.Add(string.Join(",", v)); };
		process.AllPIDs += delegate(int[] v) { raised.Add(v.Length); };

		// Each getter is called once, in this order.
		object[] returned =
		{
			cpu.getName(), memory.getFreeMemory(), drive.getFreeSpaceLogicalDisk(), network.GetCurrentSpeed(),
			battery.getEstimatedRunTime(), video.GetCurrentHorizontalResolution(),
			process.getPIDofProcess("it's \\ here.exe"), string.Join(",", process.getAllNames()), process.getAllPID().Length,
		};
		object[] expected = { "Test CPU @ 2GHz", 123456L, 200L, 1000L, 90, 1280, 42, "it's \\ here.exe,init", 2 };
		Assert.Equal(expected, returned);
		// The handlers fill raised in the same order as the calls, so each getter raises its event
		// with the value it returns before returning.
		Assert.Equal(expected, raised.ToArray());
		Assert.Equal(new[] { 42, 1 }, process.getAllPID());
		// two processors, memory modules and disks: the processors' figure is their mean, the others add up
		object[] figures = { cpu.getCurrentVoltage(), memory.getTotalMemory(), drive.getTotalSizeHardDrive(), drive.getNumberOfPartitions() };
		// Voltage: (12 + 14) / 2 = 13, expected as 1.3. Memory: 2 × 4294967296 = 8589934592. Size:
		// 1000204886016 + 2000398934016 = 3000603820032. Partitions: 2 + 1 = 3.
		Assert.Equal(new object[] { 1.3, 8589934592L, 3000603820032L, 3 }, figures);
	}

	[Fact]
	public void ExecQueryJoinsTheValuesOfAllInstancesAndNoneGivesZero()
	{
		WMI wmi = WMI.GetInstance();
		// The values are concatenated with no separator: "100" then "200".
		Assert.Equal("100200", wmi.execQuery("Win32_LogicalDisk", "FreeSpace"));
		// A Where clause that matches no instance yields "0", as does an unknown property.
		Assert.Equal("0", wmi.execQuery("Win32_LogicalDisk Where DeviceID='E:'", "FreeSpace"));
		Assert.Equal("0", wmi.execQuery("Win32_LogicalDisk", "NoSuchProperty"));
		// LoadPercentage is absent from the repository, so the CPU bean reports 0.
		Assert.Equal("0", new CPU().getLoadPercentage().ToString());
	}
}
