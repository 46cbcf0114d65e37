/*
 * Turns arrow and Enter key presses on the parent control into five separate events, from a hidden
 * 20x20 panel. Each time the panel's parent changes, the KeyDown handler is unhooked from the old
 * parent and hooked to the new one. Each KeyDown is mapped to at most one event.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using WComp.Beans;


namespace WComp.BasicBeans
{
	/// <summary>
	/// A invisible panel, only for easier way to use up/down/left/right/enter button events
	/// </summary>
	[Bean]
	public class ButtonEvents : Panel
	{
		public event System.EventHandler UpArrow;
		public event System.EventHandler DownArrow;
		public event System.EventHandler LeftArrow;
		public event System.EventHandler RightArrow;
		public event System.EventHandler EnterButton;


		public ButtonEvents()
		{
			ParentChanged += new System.EventHandler(ButtonEvents_ParentChanged);
			this.Visible = false;
			this.Size = new System.Drawing.Size(20,20);
		}


		/// <summary>
		/// Remembers which control holds the KeyDown handler, so it can be removed when the panel
		/// moves.
		/// </summary>
		private Control hookedParent;

		private void ButtonEvents_ParentChanged(object sender, System.EventArgs e)
		{
			// The hook moves with the panel: the former parent's handler is removed first.
			if (hookedParent != null)
				hookedParent.KeyDown -= new System.Windows.Forms.KeyEventHandler(Parent_KeyDown);
			hookedParent = Parent;
			if (Parent != null)
			{
				Parent.KeyDown += new System.Windows.Forms.KeyEventHandler(Parent_KeyDown);					
			}
		}


		private void Parent_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Any key other than the five listed leaves this null, so no event is raised.
			EventHandler eh = null;
			switch (e.KeyCode)
			{
				case Keys.Up:
					eh = UpArrow;
					break;

				case Keys.Down:
					eh = DownArrow;
					break;

				case Keys.Left:
					eh = LeftArrow;
					break;

				case Keys.Right:
					eh = RightArrow;
					break;

				case Keys.Return:
					eh = EnterButton;
					break;
			}
			if (eh != null)
			{
				// The panel is passed as sender, not the parent control that received the key.
				eh(this, new EventArgs());
			}
		}
	}
}
