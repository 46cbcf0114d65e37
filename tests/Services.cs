/*
 * Exercises the service beans: presence timers over badge sightings, passage and direction
 * counters, a text-to-speech launcher and a SMIL writer. Where events may come from another
 * thread, the handlers lock the list they fill and the test polls it with WaitFor. Beans that are
 * started with Init are stopped with UnInit or Stop in finally blocks, so a failed assertion
 * leaves no timer running.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using WComp.Services;
using Xunit;
using Badges = WComp.Services.MultiBadges;

/// <summary>
/// The services: 006 MultiBadges, 007 TextToSpeech, 009 Presence, 010 MotionCount and
/// MotionDirection, 012 ToSMIL.
/// </summary>
public class ServicesTests
{
	/// <summary>
	/// Seconds since the Unix epoch, the value the presence test gives to LastSeen as a sighting.
	/// </summary>
	static int Now()
	{
		return (int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
	}

	/// <summary>
	/// Waits up to the timeout for the condition.
	/// </summary>
	internal static bool WaitFor(Func<bool> condition, int timeout)
	{
		// Polls every 20 ms and returns true as soon as the condition holds, or false once more
		// than timeout ms have passed; the condition is always checked at least once, so an
		// already true condition returns at once.
		Stopwatch clock = Stopwatch.StartNew();
		while (!condition())
		{
			if (clock.ElapsedMilliseconds > timeout)
				return false;
			Thread.Sleep(20);
		}
		return true;
	}

	[Fact]
	public void MultiBadgesIsPresentWhileABadgeWasSeenWithinInterval()
	{
		Badges badges = new Badges();
		List<bool> present = new List<bool>();
		badges.Present += delegate(bool b) { lock (present) present.Add(b); };
		badges.Interval = 1;
		badges.Init();
		try
		{
			Assert.True(WaitFor(delegate { lock (present) return present.Count > 0; }, 3000));
			// With no badge seen yet, the first report is false.
			Assert.False(present[0]);
			badges.set_LastSeen(3);
			Assert.True(WaitFor(delegate { lock (present) return present.Contains(true); }, 2000));
			// After badge 3 is seen, pos is 1 and idByTime[0] holds its id; once it expires, pos
			// falls back to 0.
			Assert.Equal(1, badges.pos);
			Assert.Equal(3, badges.idByTime[0]);
			Assert.True(WaitFor(delegate { lock (present) return present[present.Count - 1] == false; }, 5000));
			Assert.Equal(0, badges.pos);
		}
		finally
		{
			badges.UnInit();
		}
	}

	[Fact]
	public void MultiBadgesRaisesTheResourcesOfThePresentBadgesInArrivalOrder()
	{
		// The circuit lists badges, each with an identifiant and data items of a type and a value.
		string circuit = Path.GetTempFileName();
		File.WriteAllText(circuit, "<circuit><liste_balises>" + Balise(5, "img", "five.jpg") +
			Balise(3, "img", "three.jpg", "text", "three.txt") + "</liste_balises></circuit>");
		Badges badges = new Badges();
		badges.XMLFile = circuit;
		badges.Interval = 1;
		List<string> log = new List<string>();
		badges.ress += delegate(string[] r) { lock (log) log.Add(string.Join(" ", r)); };
		// Two slots in arrival order, with -1 for an empty one, as in "ids 3 -1".
		badges.id_by_time += delegate(int[] id_time) { lock (log) log.Add("ids " + id_time[0] + " " + id_time[1]); };
		// True only when every given line was logged at some point; the order between them is not
		// checked.
		Func<string[], bool> logged = delegate(string[] lines) { lock (log) return Array.TrueForAll(lines, log.Contains); };
		badges.Init();
		try
		{
			badges.set_LastSeen(3);
			Assert.True(WaitFor(delegate { return logged(new[] { "img three.jpg text three.txt", "ids 3 -1" }); }, 2000));
			// tmp holds the same flattened type/value pairs that ress raised.
			Assert.Equal(new[] { "img", "three.jpg", "text", "three.txt" }, badges.tmp);
			badges.set_LastSeen(5);
			// Badge 5 arrives after 3, so its item comes after 3's items.
			Assert.True(WaitFor(delegate { return logged(new[] { "img three.jpg text three.txt img five.jpg", "ids 3 5" }); }, 2000));
			// only 5 is seen from now on: 3 leaves
			Assert.True(WaitFor(delegate { badges.set_LastSeen(5); return logged(new[] { "img five.jpg", "ids 5 -1" }); }, 5000));
		}
		finally
		{
			badges.UnInit();
			File.Delete(circuit);
		}
	}

	/// <summary>
	/// pairs is read two at a time as type then text, so it needs an even length.
	/// </summary>
	static string Balise(int id, params string[] pairs)
	{
		string items = "";
		for (int i = 0; i < pairs.Length; i += 2)
			items += "<item type='" + pairs[i] + "'>" + pairs[i + 1] + "</item>";
		return "<balise><identifiant>" + id + "</identifiant><counter>0</counter><titre>t</titre>" +
			"<priorite>1</priorite><via_cgi>0</via_cgi><data>" + items + "</data></balise>";
	}

	[Fact]
	public void TextToSpeechHandsTheTextToEspeakAsOneArgumentAndReturnsAtOnce()
	{
		// A fake espeak-ng in a fresh directory placed first on PATH.
		string bin = Path.Combine(Path.GetTempPath(), "espeak-" + Guid.NewGuid());
		string heard = Path.Combine(bin, "heard");
		Directory.CreateDirectory(bin);
		string espeak = Path.Combine(bin, "espeak-ng");
		// After a one-second sleep, the script writes its argument count and its first argument;
		// "1|..." shows that the whole text arrived as one argument, with the quotes, backslash
		// and $HOME unexpanded.
		File.WriteAllText(espeak, "#!/bin/sh\nsleep 1\nprintf '%s|%s' \"$#\" \"$1\" > '" + heard + "'\n");
		// chmod and the ":" PATH separator tie this test to a Unix system.
		Process.Start("chmod", "+x " + espeak).WaitForExit();
		string path = Environment.GetEnvironmentVariable("PATH");
		Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
		try
		{
			Stopwatch clock = Stopwatch.StartNew();
			new TextToSpeech().Speak("say \"hi\", it's \\ $HOME");
			// The script sleeps one second, so returning within 800 ms shows that Speak does not
			// wait for the process.
			Assert.InRange(clock.ElapsedMilliseconds, 0, 800);
			// The shell creates the file before printf writes to it, so the test waits until it is
			// also non-empty.
			Assert.True(WaitFor(delegate { return File.Exists(heard) && File.ReadAllText(heard) != ""; }, 5000));
			Assert.Equal("1|say \"hi\", it's \\ $HOME", File.ReadAllText(heard));
		}
		finally
		{
			// PATH is process-wide and is restored even on failure.
			Environment.SetEnvironmentVariable("PATH", path);
			Directory.Delete(bin, true);
		}
	}

	[Fact]
	public void PresenceRaisesPresentOnASightingAndAbsentAfterInterval()
	{
		Presence presence = new Presence();
		List<bool> present = new List<bool>();
		presence.Present += delegate(bool b) { lock (present) present.Add(b); };
		presence.Interval = 2;
		// a container sets the properties before it calls Init
		presence.LastSeen = 0;
		presence.Init();
		try
		{
			// A sighting at the current time gives true within a second, then false once the
			// two-second interval passes with no new sighting.
			presence.LastSeen = Now();
			Assert.True(WaitFor(delegate { lock (present) return present.Count == 1; }, 1000));
			Assert.True(present[0]);
			Assert.True(WaitFor(delegate { lock (present) return present.Count == 2; }, 4000));
			Assert.False(present[1]);
		}
		finally
		{
			presence.UnInit();
		}
	}

	[Fact]
	public void MotionCountCountsAPassageAfterACalmTime()
	{
		MotionCount count = new MotionCount();
		List<int> passages = new List<int>();
		count.NbPassages += delegate(int n) { passages.Add(n); };
		try
		{
			// Measures come as strings or ints; these five, including the unparsable "abc", yield
			// a single passage.
			count.IncomingMeasure("700");
			count.IncomingMeasure(520);
			count.IncomingMeasure("abc");
			Thread.Sleep(600);
			count.IncomingMeasure(800);
			// The handler is called before IncomingMeasure returns, so no wait is needed.
			Assert.Equal(new[] { 1 }, passages);
			Thread.Sleep(2000);
			// After two calm seconds, the next measure counts as a new passage.
			count.IncomingMeasure("469");
			Assert.Equal(new[] { 1, 2 }, passages);
			// a measure after Stop starts counting again
			count.Stop();
			count.IncomingMeasure(800);
			Thread.Sleep(2000);
			count.IncomingMeasure(800);
			Assert.Equal(new[] { 1, 2, 3 }, passages);
		}
		finally
		{
			count.Stop();
		}
	}

	[Fact]
	public void MotionDirectionCountsPersonsByTheOrderOfItsSensors()
	{
		MotionDirection direction = new MotionDirection();
		List<int> persons = new List<int>();
		direction.NbPersonsEvent += delegate(int n) { persons.Add(n); };
		// Trace: interior then exterior adds one (1, then 2), exterior then interior removes one
		// (1), and FireEventAgain repeats the count (1).
		direction.InputInterior();
		direction.InputExterior();
		direction.InputInterior();
		direction.InputExterior();
		direction.InputExterior();
		direction.InputInterior();
		direction.FireEventAgain();
		// a second sensor later than 1500 ms starts a new passage
		direction.InputInterior();
		Thread.Sleep(1600);
		direction.InputExterior();
		// The lone interior measure is dropped, and exterior then interior gives 0.
		direction.InputInterior();
		Assert.Equal(new[] { 1, 2, 1, 1, 0 }, persons);
	}

	[Fact]
	public void ToSMILWritesTheMenuAndOnePagePerPair()
	{
		// The trailing "/" is kept because the expected paths are file_path with the file name
		// appended.
		string dir = Path.Combine(Path.GetTempPath(), "smil-" + Guid.NewGuid()) + "/";
		Directory.CreateDirectory(dir);
		ToSMIL smil = new ToSMIL();
		smil.file_path = dir;
		string changed = null;
		smil.FileChanged += delegate(string f) { changed = f; };
		// Two type/file pairs give two menu links and the pages pres0.smi and pres2.smi, named by
		// the index of each pair's type.
		smil.createSMIL(new[] { "img", "a.jpg", "text", "b.txt" });
		Assert.Equal(dir + "pres.smi", changed);

		XmlDocument main = new XmlDocument();
		main.Load(dir + "pres.smi");
		XmlNodeList links = main.SelectNodes("/smil/body/par/a");
		Assert.Equal(2, links.Count);
		Assert.Equal("file:///" + dir + "pres2.smi", links[1].Attributes["href"].Value);
		// The link shows a data URI of the pair's index and type: "2 text", with the space
		// encoded.
		Assert.Equal("data:,2%20text", links[1].FirstChild.Attributes["src"].Value);
		Assert.Equal("menu_region1", links[1].FirstChild.Attributes["region"].Value);

		XmlDocument page = new XmlDocument();
		page.Load(dir + "pres2.smi");
		Assert.Equal("b.txt", page.SelectSingleNode("/smil/body/par/text[@region='main_region']/@src").Value);
		// Exactly three files are written: the menu and one page per pair.
		Assert.Equal(new[] { "pres.smi", "pres0.smi", "pres2.smi" }, Directory.GetFiles(dir).Select(Path.GetFileName).OrderBy(f => f));
		Directory.Delete(dir, true);
	}
}
