using System;
using System.Reflection;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Activation;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Remoting.Contexts;
using WComp.Beans;

namespace WComp.EventedBeans
{
	/// <summary>
	/// Arguments structure for the MethodUpdate.	
	/// </summary>
	public class MethodUpdateEventArgs : EventArgs
	{
		private int id;
		private String method;
		private String[] args;
		/// <summary>
		/// Constructor of the MethodUpdate.	
		/// </summary>
		/// <param name="id">Arguments structure for User Interface.</param>
		/// <param name="method">The method is to be called.</param>
		/// <param name="args">The argument string values.</param>
		public MethodUpdateEventArgs(int id, String method, String[] args)
		{
			this.id = id;
			this.method = method;
			this.args = args;
		}
		
		public int ID
		{
			get { return id; }
		}
		
		public String Method
		{
			get { return method; }
		}
		
		public String[] Args
		{
			get { return args; }
		}
	}
    /// <summary>
    /// MethodUpdate delegate is responsible for handling
    /// the update events fired when Evented methods are executed.
    /// </summary>
    /// <param name="sender">Who sent the event.</param>
    /// <param name="args">MethodUpdate EventArgs</param>
    public delegate void MethodUpdate(Object sender, MethodUpdateEventArgs args);
	
	/// <summary>
	/// Actual EventedDrawable.
	/// </summary>
	[Evented]
	public class EventedDrawable : ContextBoundObject, IDrawable
	{
		/// <summary>
		/// Evented method call.
		/// </summary>
		public const string METHOD_EVENT = "MethodEvent";
		/// <summary>
		/// Called when any evented method is called.	
		/// </summary>
		public event MethodUpdate MethodEvent;
		private SolidBrush whiteBrush = new SolidBrush(System.Drawing.Color.White);
		private const int INTER = 3;
		private int left;
		private int top;
        private int width = 80;
        private int height = 40;
		private Pen pen;
        private Color borderColor = Color.Gray;
		private Bitmap bmp, defaultBmp;
		private string label;
		/// <summary> Id of the drawable. </summary>
        protected int id;

        /// <summary>
        /// Sets informations the drawable might need later.
        /// </summary>
        /// <param name="id">The new Id.</param>
        /// <param name="appliInfos">The applications informations.</param>
		public virtual void setApplicationInfos(object id, object appliInfos)
        {
            // The id is unboxed straight to int, so any other boxed type throws
            // InvalidCastException.
            this.id = (int)id;
        }

		/// <summary>
		/// Position of the left side of the bean.
		/// </summary>
		[CategoryAttribute("Appearance")]
		public int Left
		{
			get { return left; }
			set { left = value; }
		}
		
		/// <summary>
		/// Position of the top side of the bean.	
		/// </summary>
		[CategoryAttribute("Appearance")]
		public int Top
		{
			get { return top; }
			set { top = value; }
		}
		
		/// <summary>
		/// Width of the bean.
		/// </summary>
		[CategoryAttribute("Appearance")]
		public int Width
		{
			get { return width; }
			set { width = value; }
		}
		
		/// <summary>
		/// Height of the bean.	
		/// </summary>
		[CategoryAttribute("Appearance")]
		public int Height
		{
			get { return height; }
			set { height = value; }
		}
		
		/// <summary>
		/// Border color of the bean.	
		/// </summary>
		[CategoryAttribute("Appearance")]
		public Color BorderColor
		{
			get { return borderColor; }
			// Setting the color replaces the pen, disposing the old one, so the next Drawing call
			// uses the new border color.
			set { borderColor = value; pen.Dispose(); pen = new Pen(borderColor); }
		}
		
		/// <summary>
		/// Builder of this bean.	
		/// </summary>
		public EventedDrawable()
		{
			// GetCallingAssembly is the assembly that called this constructor, so icons are looked
			// up in an "icons" folder beside that dll rather than beside this one.
			string path = System.Reflection.Assembly.GetCallingAssembly().Location;
			string dirPath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(path), "icons") + System.IO.Path.DirectorySeparatorChar;
			string filePath = "";
			label = this.GetType().FullName;
			
			pen = new Pen(borderColor);
			
			// setIcon throws when the png is missing, and that exception moves the search on to
			// the next candidate; only when both pngs fail does the embedded bitmap get used.
			try
			{
				// try with a png file named like the bean
				filePath = dirPath + label + ".png";
				setIcon(filePath);
			}
			catch
			{
				try
				{
					// try with a png file named like the dll
					filePath = dirPath + System.IO.Path.GetFileNameWithoutExtension(path) + ".png";
					setIcon(filePath);
				}
				catch
				{
					try
					{
						defaultBmp = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("WComp.EventedBeans.Coffee.bmp"));
					}
					catch(ArgumentException)
					{
						System.Console.Error.WriteLine("Could not load default Bitmap in resource: 'WComp.EventedBeans.Coffee.bmp'");
					}
				}
			}
		}
		
		/// <summary>
		/// Sets new icon for the bean.	
		/// </summary>
		/// <param name="s">Path to the new .png file.</param>
		private void setIcon(string s)
		{
			if(s != null)
			{
				bmp = new Bitmap(s);
				// Integer division happens before the float conversion, so 80/32 gives 2 and 40/32
				// gives 1, and the larger ratio of 2 halves the icon: a 64x64 png becomes 32x32.
				float ratioWidth = width/32;
				float ratioHeight = height/32;
				float ratio = ratioWidth>ratioHeight?ratioWidth:ratioHeight;
				// A ratio below 1 would enlarge the icon, so the bean never grows past the png's
				// own size, and a zero width or height does not lead to a division by zero.
				if(ratio < 1)
					ratio = 1;
				width = (int)(bmp.Width / ratio);
				height = (int)(bmp.Height / ratio);
			}
		}
		/// <summary>
		/// Draws the bean on the Canvas.
		/// </summary>
		/// <param name="g">The Graphics object bean needs to be drawed.</param>
		public void Drawing(Graphics g)
		{
			g.DrawRectangle(pen, left, top, width, height);
			
			if(bmp != null)
			{
				// The image is inset by one pixel on every side so it does not cover the border
				// drawn just above.
				g.DrawImage(bmp, left+1, top+1, width-2, height-2);
			}
			else
			{
				int w = 0;
				g.FillRectangle(whiteBrush, left+1, top+1, width-2, height-2);
				if(defaultBmp != null)
				{
					g.DrawImage(defaultBmp, left + 6, top + 6);
					w = defaultBmp.Width;
				}
				
				if(label != null)
				{
					// The label starts 12 pixels past the default bitmap (6 of margin on each side
					// of it) and is given the room that is left, keeping 6 pixels of margin on the
					// right.
					Rectangle r = new Rectangle(left+w+12, top+6, width-w-18, height-12);
					using (Font font = new Font(FontFamily.GenericSansSerif, 8))
						g.DrawString(label, font, Brushes.Black, r);
				}
			}
		}
		
		/// <summary>
		/// If we click on this bean.
		/// </summary>
		/// <param name="x">X position of the click.</param>
		/// <param name="y">Y position of the click.</param>
		/// <returns>In the rectangle or not.</returns>
		public bool IsInside(int x, int y)
		{
			// The edges count as inside, which matches DrawRectangle, whose outline takes up
			// width+1 by height+1 pixels.
			return x>=left && x<=left+width && y>=top && y<=top+height;
		}

        /// <summary>
        /// Sets the position.
        /// </summary>
        /// <param name="left">The new left side position.</param>
        /// <param name="top">The new top side position.</param>
		public void SetPosition(int left, int top)
		{
			this.left = left;
			this.top = top;
		}

		/// <summary>
		/// When a method just called is Evented, we need to fire
		/// the method update event.
		/// </summary>
		/// <param name="method">The Method name.</param>
		/// <param name="args">The method arguments.</param>
		public void FireMethodEvent(String method, String[] args)
		{
			// With no subscribers the call is dropped, and no event arguments are built.
			if(MethodEvent != null)
				MethodEvent(this, new MethodUpdateEventArgs(id, method, args));
		}
	}
	
	/// <summary>
	/// This Attribute is mark classes as follow :
	/// All methods of an EventedDrawable must send
	/// an 'Method' event using the FireMethodEvent
	/// when executed.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class EventedAttribute : ContextAttribute
	{
		public EventedAttribute() : base("Evented") { }

		public override void GetPropertiesForNewContext(IConstructionCallMessage ccm)
		{
			// Every instance gets its own EventedProperty, which puts an EventedAspect in front of
			// its method calls.
			ccm.ContextProperties.Add(new EventedProperty());
		}
	}
	
	/// <summary>
	/// Creates the EventedAspect.
	/// </summary>
	public class EventedProperty : IContextProperty, IContributeObjectSink
	{
		/// <summary>
		/// Creates the EventedAspect.	
		/// </summary>
		/// <param name="o">EventedDrawable of which we monitor the method call.</param>
		/// <param name="next">Next mesage sink.</param>
		/// <returns>EventedAspect</returns>
		public IMessageSink GetObjectSink(MarshalByRefObject o, IMessageSink next)
		{
			return new EventedAspect(o, next);
		}
		public void Freeze(Context c)
		{
		}

		public bool IsNewContextOK(Context c)
		{
			return true;
		}
		public string Name
		{
			get { return "unused"; }
		}
	}

	/// <summary>
	/// Class that fires events or not 
	/// in the 'before' and 'after' methods, whether method execution in Evented or not.
	/// </summary>
	internal class EventedAspect : IMessageSink
	{		
		private IMessageSink m_next;
		private EventedDrawable m_o;
		
		/// <summary>
		/// Creates the EventedAspect.	
		/// </summary>
		/// <param name="o">EventedDrawable concerned with this aspect.</param>
		/// <param name="next">Next sink.</param>
		internal EventedAspect(MarshalByRefObject o, IMessageSink next)
		{
			m_o = (EventedDrawable) o;
			m_next = next;
		}
		
		/// <summary>
		/// Next sink, where the method call will be redirected
		/// by the context.	
		/// </summary>
		public IMessageSink NextSink
		{
			get {return m_next;}
		}
		
		/// <summary>
		/// redirection, which is to be fired before and after
		/// the method execution.
		/// </summary>
		/// <param name="msg">Message about method to execute.</param>
		/// <returns>An IMessage.</returns>
		public IMessage SyncProcessMessage(IMessage msg)
		{
			// The event is raised before the real method runs, so handlers see the arguments even
			// when the method then throws.
			Preprocess(msg);
			IMessage ret = m_next.SyncProcessMessage(msg);
			Postprocess(msg);
			return ret;
		}

		/// <summary>
		/// Not implemented.	
		/// </summary>
		/// <param name="msg">dummy</param>
		/// <param name="replySink">dummy</param>
		/// <returns>dummy</returns>
		public IMessageCtrl AsyncProcessMessage(IMessage msg, IMessageSink replySink)
		{
			// Only synchronous calls go through this sink; an asynchronous call through the proxy
			// throws.
			throw new InvalidOperationException();
		}

		/// <summary>
		/// Overriding of 'Preprocess' to pass arg info
		/// to the EventedDrawable.	
		/// </summary>
		/// <param name="msg">IMessage msg.</param>
		private void Preprocess(IMessage msg)
		{
			if(! (msg is IMethodMessage))
				return;
			
			IMethodMessage mmsg = msg as IMethodMessage;
			
			// Type.GetType takes the assembly-qualified TypeName, so calls declared on the base
			// types can be told apart by the short name.
			Type t = Type.GetType(mmsg.TypeName);
			
			// Calls to methods declared on the base class, its interface or Object raise no event;
			// otherwise FireMethodEvent, called through the proxy, would come back into this sink.
			if(t.Name == "Object" || t.Name == "IDrawable" || t.Name == "EventedDrawable")
				return;
			
			// Property accessors and event add/remove are special names, so only ordinary public
			// instance methods are reported.
			if(mmsg.MethodBase == null || !mmsg.MethodBase.IsPublic ||
			   mmsg.MethodBase.IsConstructor || mmsg.MethodBase.IsStatic ||
			   mmsg.MethodBase.IsSpecialName)
				return;
			
			var args = new String[mmsg.ArgCount];
			
			for (int i = 0; i < mmsg.ArgCount; i++)
			{
				// Null arguments stay null instead of raising a NullReferenceException; all others
				// are turned into text through ToString.
				args[i] = mmsg.Args[i] == null ? null : mmsg.Args[i].ToString();
			}
			
			m_o.FireMethodEvent(mmsg.MethodName, args);
		}

		/// <summary>
		/// Overriding of 'Postprocess'.	
		/// </summary>
        /// <param name="msg">IMessage msg.</param>
		private void Postprocess(IMessage msg) { }
	}
}
