/*
 * Tests the two form controls. ButtonEvents raises its events for keys pressed on the form that
 * contains it, and StringListBox appends and clears text items.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using WComp.BasicBeans;
using Xunit;

/// <summary>
/// 004_BasicBeans: the controls on a container's form (run under a display, xvfb-run).
/// </summary>
public class FormsTests
{
	class KeyForm : Form
	{
		/// <summary>
		/// Exposes the protected OnKeyDown so a key press can be simulated without real input.
		/// </summary>
		public void Press(Keys key)
		{
			OnKeyDown(new KeyEventArgs(key));
		}
	}

	[Fact]
	public void ButtonEventsRaisesTheArrowAndEnterKeysOfItsParentForm()
	{
		using (KeyForm form = new KeyForm())
		{
			ButtonEvents buttons = new ButtonEvents();
			List<string> log = new List<string>();
			buttons.UpArrow += delegate { log.Add("up"); };
			buttons.DownArrow += delegate { log.Add("down"); };
			buttons.LeftArrow += delegate { log.Add("left"); };
			buttons.RightArrow += delegate { log.Add("right"); };
			buttons.EnterButton += delegate { log.Add("enter"); };
			form.Controls.Add(buttons);
			foreach (Keys key in new[] { Keys.Up, Keys.A, Keys.Down, Keys.Left, Keys.Right, Keys.Return })
				form.Press(key);
			// Keys.A raises nothing, and each other key raises its own event once, in press order.
			Assert.Equal(new[] { "up", "down", "left", "right", "enter" }, log);
		}
	}

	[Fact]
	public void StringListBoxAddsAndClearsItems()
	{
		using (StringListBox list = new StringListBox())
		{
			list.AddItem("a");
			list.AddItems(new[] { "b", "c" });
			// AddItems appends after the existing item and keeps the order given.
			Assert.Equal(new[] { "a", "b", "c" }, list.Items.Cast<string>());
			list.Clear();
			Assert.Empty(list.Items);
		}
	}
}
