/*
 * Reports processor figures from WMI's Win32_Processor class, with one event and one getter per
 * figure. Every getter follows the same path: query through the WMI singleton, convert the text,
 * raise the matching event synchronously if it has subscribers, and return the value. Numeric
 * figures go through execQueryMean, so machines with several processors get one averaged number,
 * while the text figures go through execQuery. Each event's add and remove accessors lock on the
 * instance, so changing subscriptions from several threads does not drop handlers.
 */
using System;
using WComp.EventedBeans;
using WComp.Beans;

namespace WComp.Sensors
{
    [BeanAttribute(Category = "Sensors")]
	public class CPU : EventedDrawable 
	{	
		/// <summary>
		/// Nothing to set up here: the WMI connection is made lazily by the first GetInstance call
		/// from any sensor.
		/// </summary>
		public CPU()
		{
		}

        #region Events

        #region CurrentVoltage

        /// <summary>
        /// Handlers receive volts as a double, after the division by ten in getCurrentVoltage.
        /// </summary>
        public delegate void CurrentVoltageEventHandler(double val);

        private CurrentVoltageEventHandler CurrentVoltage_;

        public event CurrentVoltageEventHandler CurrentVoltage
        {
            add
            {
                // Locking on this serializes updates to the private delegate; every other event in
                // the class uses the same pattern.
                lock (this)
                {
                    this.CurrentVoltage_ += value;
                }
            }
            remove
            {
                lock (this)
                {
                    this.CurrentVoltage_ -= value;
                }
            }
        }

        /// <summary>
        /// The raw WMI value is divided by ten before it is returned or sent to handlers, so a raw
        /// 12 becomes 1.2. When several processors are reported, the mean of their values is
        /// taken, so 12 and 14 give 1.3; the other numeric figures below do the same.
        /// </summary>
        public double getCurrentVoltage()
        {
            double currentvoltage =
                WMI.GetInstance().execQueryMean("Win32_Processor", "CurrentVoltage") / 10.0;
            
            //Fire event
            if (CurrentVoltage_ != null)
            {
                // Handlers receive the already scaled value, the same one the caller gets back.
                CurrentVoltage_(currentvoltage);
            }

            return currentvoltage;

        }
		
        #endregion

        #region Description

        /// <summary>
        /// Handlers receive the raw text, including "0" when WMI has no value.
        /// </summary>
        public delegate void DescriptionEventHandler(string val);

        private DescriptionEventHandler Description_;

        public event DescriptionEventHandler Description
        {
            add
            {
                lock (this)
                {
                    this.Description_ += value;
                }
            }
            remove
            {
                lock (this)
                {
                    this.Description_ -= value;
                }
            }
        }

        public string getDescription()
        {
            // With no processor, or an empty Description, execQuery returns the string "0" rather
            // than an empty string, so "0" here means no value.
            string description =
                WMI.GetInstance().execQuery("Win32_Processor", "Description");
 
            //Fire event
            if (Description_ != null)
            {
                Description_(description);
            }

            return description;
        }
		
        #endregion
		
        #region MaxClockSpeed

        public delegate void MaxClockSpeedEventHandler(int val);

        /// <summary>
        /// MaxClockSpeed_ stays null until a handler is added, which is what the null test in
        /// getMaxClockSpeed checks.
        /// </summary>
        private MaxClockSpeedEventHandler MaxClockSpeed_;

        public event MaxClockSpeedEventHandler MaxClockSpeed
        {
            add
            {
                lock (this)
                {
                    this.MaxClockSpeed_ += value;
                }
            }
            remove
            {
                lock (this)
                {
                    this.MaxClockSpeed_ -= value;
                }
            }
        }
		
		public int getMaxClockSpeed()
		{
			// The mean is a double, and Convert.ToInt32 rounds it to the nearest integer, with
			// halves going to the even neighbour: 2400 and 2401 average to 2400.5, which becomes
			// 2400.
			int maxclockspeed = Convert.ToInt32(
				WMI.GetInstance().execQueryMean("Win32_Processor", "MaxClockSpeed"));

            //Fire event
            if (MaxClockSpeed_ != null)
            {
                MaxClockSpeed_(maxclockspeed);
            }

            return maxclockspeed;
		}
		
        #endregion

        #region CurrentClockSpeed

        public delegate void CurrentClockSpeedEventHandler(int val);

        private CurrentClockSpeedEventHandler CurrentClockSpeed_;

        public event CurrentClockSpeedEventHandler CurrentClockSpeed
        {
            add
            {
                lock (this)
                {
                    this.CurrentClockSpeed_ += value;
                }
            }
            remove
            {
                lock (this)
                {
                    this.CurrentClockSpeed_ -= value;
                }
            }
        }

		public int getCurrentClockSpeed()
		{
			// Rounded the same way as MaxClockSpeed; the value is a fresh snapshot on each call,
			// so two calls a moment apart can differ.
			int currentclockspeed = Convert.ToInt32(
				WMI.GetInstance().execQueryMean("Win32_Processor", "CurrentClockSpeed"));
            //Fire event
            if (CurrentClockSpeed_ != null)
            {
                CurrentClockSpeed_(currentclockspeed);
            }

            return currentclockspeed;
		}
		
        #endregion

        #region LoadPercentage

        public delegate void LoadPercentageEventHandler(int val);

        private LoadPercentageEventHandler LoadPercentage_;

        public event LoadPercentageEventHandler LoadPercentage
        {
            add
            {
                lock (this)
                {
                    this.LoadPercentage_ += value;
                }
            }
            remove
            {
                lock (this)
                {
                    this.LoadPercentage_ -= value;
                }
            }
        }
        
        /// <summary>
        /// Load is read fresh on each call. An empty property also reads as 0, as execQueryMean
        /// leaves it out.
        /// </summary>
        public int getLoadPercentage()
		{
			int loadpercentage = Convert.ToInt32(
				WMI.GetInstance().execQueryMean("Win32_Processor", "LoadPercentage"));
            //Fire event
            if (LoadPercentage_ != null)
            {
                LoadPercentage_(loadpercentage);
            }

            return loadpercentage;
		}
		
        #endregion

        #region Status

        public delegate void StatusCPUEventHandler(string val);

        /// <summary>
        /// Backing delegate for the Status event; the field and the event have different names, so
        /// code raising the event must use StatusCPU.
        /// </summary>
        private StatusCPUEventHandler StatusCPU;

        public event StatusCPUEventHandler Status
        {
            add
            {
                lock (this)
                {
                    this.StatusCPU += value;
                }
            }
            remove
            {
                lock (this)
                {
                    this.StatusCPU -= value;
                }
            }
        }

        public string getStatus()
        {
            // Like Description, an empty or missing status comes back as "0".
            string status =
                WMI.GetInstance().execQuery("Win32_Processor", "Status");
            //Fire event
            if (StatusCPU != null)
            {
                StatusCPU(status);
            }

            return status;
   
        }
		
        #endregion        
		
        #region Name

        public delegate void NameCPUEventHandler(string val);

        /// <summary>
        /// Backing delegate for the Name event, raised by getName.
        /// </summary>
        private NameCPUEventHandler NameCPU;

        public event NameCPUEventHandler Name
        {
            add
            {
                lock (this)
                {
                    this.NameCPU += value;
                }
            }
            remove
            {
                lock (this)
                {
                    this.NameCPU -= value;
                }
            }
        }

        public string getName()
        {
            // Read fresh on every call; no processor or an empty value gives "0".
            string name =
                WMI.GetInstance().execQuery("Win32_Processor", "Name");
            //Fire event
            if (NameCPU != null)
            {
                NameCPU(name);
            }

            return name;

        }
		
        #endregion
		
        #endregion

   	}
}
