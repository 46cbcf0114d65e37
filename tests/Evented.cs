/*
 * Tests the EventedDrawable side of beans. A method call raises MethodEvent with the bean's id,
 * method name and arguments before its own effect. A bean draws on a black canvas, either from an
 * icon file or as a white box with its name. IconBean and PlainBean add nothing of their own;
 * their full type names decide which icon file is looked up.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Context.Eval;
using WComp.Beans;
using WComp.EventedBeans;
using Xunit;

public class IconBean : EventedDrawable
{
}

public class PlainBean : EventedDrawable
{
}

/// <summary>
/// 005_EventedBeans: the method events and the drawing on a designer's canvas.
/// </summary>
public class EventedTests
{
	[Fact]
	public void CallingAPublicMethodRaisesMethodEventFirst()
	{
		Integer bean = new Integer();
		List<string> log = new List<string>();
		bean.setApplicationInfos(7, null);
		bean.MethodEvent += delegate(object sender, MethodUpdateEventArgs args)
		{
			Assert.Same(bean, sender);
			log.Add(args.ID + " " + args.Method + "(" + string.Join(",", args.Args) + ")");
		};
		bean.Coord += delegate(bool b) { log.Add("Coord " + b); };
		bean.ref_CI = 5;
		bean.SetPosition(1, 2);
		bean.FireMethodEvent("Fired", new string[0]);
		bean.eval_CI(5);
		// Neither the ref_CI setter nor SetPosition appears in the log; only FireMethodEvent and
		// eval_CI are reported, each with the id 7 given through setApplicationInfos.
		Assert.Equal(new[] { "7 Fired()", "7 eval_CI(5)", "Coord True" }, log);
	}

	[Fact]
	public void ABeanDrawsItsIconFromIconsBesideItsDll()
	{
		string icons = Path.Combine(Path.GetDirectoryName(typeof(IconBean).Assembly.Location), "icons");
		string file = Path.Combine(icons, typeof(IconBean).FullName + ".png");
		Directory.CreateDirectory(icons);
		using (Bitmap icon = new Bitmap(64, 64))
		{
			using (Graphics g = Graphics.FromImage(icon))
				g.Clear(Color.Red);
			icon.Save(file, System.Drawing.Imaging.ImageFormat.Png);
		}
		IconBean bean;
		try
		{
			bean = new IconBean();
		}
		finally
		{
			// The file is removed right after construction, so the bean must have loaded its icon
			// in the constructor.
			File.Delete(file);
		}
		Assert.Equal(32, bean.Width);
		Assert.Equal(32, bean.Height);
		using (Bitmap canvas = Draw(bean))
		{
			// The 64-pixel icon is shown at 32 by 32 from (10, 10), so (26, 26) lies inside it and
			// (60, 60) is bare canvas.
			Assert.Equal(Color.Red.ToArgb(), canvas.GetPixel(26, 26).ToArgb());
			Assert.Equal(Color.Black.ToArgb(), canvas.GetPixel(60, 60).ToArgb());
		}
	}

	[Fact]
	public void ABeanWithoutIconDrawsAWhiteBoxAndItsName()
	{
		PlainBean bean = null;
		string errors = BasicBeansTests.ErrorOutput(delegate { bean = new PlainBean(); });
		Assert.Equal("", errors);
		using (Bitmap canvas = Draw(bean))
		{
			Assert.Equal(Color.White.ToArgb(), canvas.GetPixel(85, 45).ToArgb());
			int ink = 0;
			for (int x = 38; x < 84; x++)
				for (int y = 16; y < 44; y++)
					if (canvas.GetPixel(x, y).GetBrightness() < 0.5)
						ink++;
			Assert.True(ink > 10);
		}
		Assert.True(bean.IsInside(10, 10));
		Assert.True(bean.IsInside(90, 50));
		// Drawn at (10, 10), the box reaches x = 90, so 90 still counts as inside and 91 does not.
		Assert.False(bean.IsInside(91, 50));
	}

	/// <summary>
	/// Draws the bean at (10, 10) through IDrawable on a black canvas.
	/// </summary>
	static Bitmap Draw(IDrawable bean)
	{
		Bitmap canvas = new Bitmap(120, 80);
		using (Graphics g = Graphics.FromImage(canvas))
		{
			g.Clear(Color.Black);
			bean.SetPosition(10, 10);
			bean.Drawing(g);
		}
		return canvas;
	}
}
