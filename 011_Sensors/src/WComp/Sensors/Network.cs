/*
 * Reports network adapter speed from WMI's Win32_NetworkAdapter class: GetCurrentSpeed queries on
 * each call, raises CurrentSpeed synchronously if subscribed, and returns the value.
 */
using System;
using WComp.EventedBeans;
using WComp.Beans;

namespace WComp.Sensors
{
    [BeanAttribute(Category="Sensors")]
	public class Network : EventedDrawable 
	{	
		public Network()
		{
		}

        #region CurrentSpeed

        public delegate void SpeedEventHandler(long val);

        private SpeedEventHandler SpeedNetwork;

        public event SpeedEventHandler CurrentSpeed
        {
            add
            {
                lock (this)
                {
                    this.SpeedNetwork += value;
                }
            }
            remove
            {
                lock (this)
                {
                    this.SpeedNetwork -= value;
                }
            }
        }
		
		
		public long GetCurrentSpeed()
		{			
			// Adapters whose Speed is empty add nothing to the text that execQuery builds; if none
			// has a value, or no adapter exists, the result is 0.
			long speed = Convert.ToInt64(
				WMI.GetInstance().execQuery("Win32_NetworkAdapter", "Speed"));
			
            //Fire event
            if (SpeedNetwork != null)
            {
                SpeedNetwork(speed);
            }

            return speed;
		}
		
        #endregion

	}
}
