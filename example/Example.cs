/*
 * Builds the chain in code, value by value. The emitter's 42 goes to Integer, which tests 42 > 10
 * and passes the boolean to IfThenElse. Its 1 or 0 becomes the formatter's text, and the list box
 * appends that text.
 */
using System;
using System.Windows.Forms;
using WComp.BasicBeans;
using WComp.Beans;

namespace Example
{
	/// <summary>
	/// A bean container's part, as its generated code does it: Up starts the timer, each tick
	/// adds a line computed through the chain, Down stops it, Enter clears the list.
	/// </summary>
	public class ExampleForm : Form
	{
		private WComp.BasicBeans.Timer timer1;
		private PrimitiveValueEmitter primitiveValueEmitter1;
		private Context.Eval.Integer integer1;
		private IfThenElse ifThenElse1;
		private ValueFormatter valueFormatter1;
		private StringListBox stringListBox1;
		private ButtonEvents buttonEvents1;

		public ExampleForm()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			timer1 = new WComp.BasicBeans.Timer();
			primitiveValueEmitter1 = new PrimitiveValueEmitter();
			integer1 = new Context.Eval.Integer();
			ifThenElse1 = new IfThenElse();
			valueFormatter1 = new ValueFormatter();
			stringListBox1 = new StringListBox();
			buttonEvents1 = new ButtonEvents();

			timer1.Period = 1000;
			primitiveValueEmitter1.IntValue = 42;
			integer1.Oper = ">";
			integer1.ref_CI = 10;
			ifThenElse1.ThenValue = 1;
			ifThenElse1.ElseValue = 0;
			valueFormatter1.ValueFormat = "42 > 10 gives {0}";
			stringListBox1.Dock = DockStyle.Fill;
			stringListBox1.AddItems(new string[] { "Up: start", "Down: stop", "Enter: clear" });

			timer1.TimerTick += new WComp.BasicBeans.Timer.GoHandler(primitiveValueEmitter1.FireValueEvent);
			primitiveValueEmitter1.EmitIntValue += new IntValueEventHandler(integer1.eval_CI);
			integer1.Coord += new Context.Eval.BoolValueEventHandler(ifThenElse1.SetLevel);
			ifThenElse1.IntThenValEmitted += new IntValueEventHandler(valueFormatter1.Format);
			ifThenElse1.IntElseValEmitted += new IntValueEventHandler(valueFormatter1.Format);
			valueFormatter1.StringValueChanged += new StringValueEventHandler(stringListBox1.AddItem);
			buttonEvents1.UpArrow += new EventHandler(buttonEvents1_UpArrow);
			buttonEvents1.DownArrow += new EventHandler(buttonEvents1_DownArrow);
			buttonEvents1.EnterButton += new EventHandler(buttonEvents1_EnterButton);

			Text = "WComp example";
			KeyPreview = true;
			Controls.Add(stringListBox1);
			Controls.Add(buttonEvents1);
		}

		private void buttonEvents1_UpArrow(object sender, EventArgs e)
		{
			timer1.Start();
		}

		private void buttonEvents1_DownArrow(object sender, EventArgs e)
		{
			timer1.Stop();
		}

		private void buttonEvents1_EnterButton(object sender, EventArgs e)
		{
			stringListBox1.Clear();
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			// Only the beans that implement IThreadCreator have a thread to end; the others are
			// passed over before the form closes.
			foreach (object bean in new object[] { timer1, primitiveValueEmitter1, integer1, ifThenElse1, valueFormatter1 })
			{
				if (bean is IThreadCreator)
					((IThreadCreator)bean).Stop();
			}
			base.OnFormClosed(e);
		}

		/// <summary>
		/// Windows Forms needs a single-threaded apartment on its UI thread.
		/// </summary>
		[STAThread]
		public static void Main()
		{
			Application.Run(new ExampleForm());
		}
	}
}
