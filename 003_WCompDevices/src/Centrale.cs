/*
 * Exposes a native library's run, pitch, yaw and roll entry points as a WComp bean. Init starts
 * run on a background thread. Each Get method reads one value through its native call and hands it
 * to the subscribers of the matching event, skipping the call when nobody is subscribed. Main
 * shows the call order: Init, subscribe, wait, then read.
 */
using System;
using System.Threading;
using System.Runtime.InteropServices;

using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

using WComp.Beans;
using WComp.EventedBeans;

namespace WComp.Devices
{
	/// <summary>
	/// UPnP Inport
	/// </summary>
	[BeanAttribute(Category = "Devices")]
	public class Centrale : EventedDrawable
	{
		
		[DllImport("UPnPSample.dll", EntryPoint = "run")]
		private static extern void run();
		[DllImport("UPnPSample.dll", EntryPoint = "pitch")]
		private static extern int pitch();
		[DllImport("UPnPSample.dll", EntryPoint = "yaw")]
		private static extern int yaw();
		[DllImport("UPnPSample.dll", EntryPoint = "roll")]
		private static extern int roll();
		

		// Init Run Function
		protected static void InitRun()
		{

			run();
		}
		
		// Init
		public void Init()
		{
			Console.WriteLine("Hello World!");
			Thread t = new  Thread(new ThreadStart(InitRun));
			// The thread is not joined, so Init returns while run() continues.
			t.Start() ;
		}
		
		public delegate void IntValueD(int val);
		private IntValueD myPitch, myYaw, myRoll;

		public event IntValueD Pitch
		{	
			add
			{
				lock(this)
				{
					myPitch+=value;
				}
			}

			remove
			{
				lock(this)
				{
					myPitch-=value;
				}
			}
		}	
		
		public event IntValueD Yaw
		{	
			add
			{
				lock(this)
				{
					myYaw+=value;
				}
			}

			remove
			{
				lock(this)
				{
					myYaw-=value;
				}
			}
		}

		public event IntValueD Roll
		{	
			add
			{
				lock(this)
				{
					myRoll+=value;
				}
			}

			remove
			{
				lock(this)
				{
					myRoll-=value;
				}
			}
		}

		public void GetPitch()
		{
			// The native pitch() is called only when a handler is attached.
			if (myPitch!=null) 
			{
				myPitch(pitch());
			}
		}
		public void GetYaw()
		{
			if (myYaw!=null) 
			{
				myYaw(yaw());
			}
		}
		public void GetRoll()
		{
			if (myRoll!=null) 
			{
				myRoll(roll());
			}
		}


		public Centrale()
		{
		}

		public static void Main(string[] args)
		{
			Centrale c = new Centrale ();

			c.Init();

			// Main sits inside the class, so it can add to the private delegate directly instead
			// of going through the Yaw event and its lock.
			c.myYaw+=new IntValueD(Show);

			// This delay means yaw is read only after run has had two seconds on its thread.
			System.Threading.Thread.Sleep(2000);
			c.GetYaw();
		}

		public static void Show(int a) 
		{
			Console.WriteLine("data="+a);
		}


	}
}
