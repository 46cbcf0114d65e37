/*
 * Exposes two battery figures read from WMI's Win32_Battery class through the shared WMI
 * singleton. Each getter queries on every call, converts the text result to an int, raises its
 * matching event with that value if anyone subscribed, then returns it. Handlers therefore run
 * synchronously on the caller's thread before the getter returns. Nothing is cached or polled, so
 * events fire only when a getter is called.
 */
using System;
using WComp.EventedBeans;
using WComp.Beans;

namespace WComp.Sensors
{
	[BeanAttribute(Category="Sensors")]
	public class Battery : EventedDrawable 
	{	
        #region Events

        #region EstimatedRunTime
        public delegate void EstimatedRuntimeEventHandler(int val);

        private EstimatedRuntimeEventHandler EstimatedRunTime_;

        public event EstimatedRuntimeEventHandler EstimatedRunTime
        {
            add
            {
                // Subscribing and unsubscribing lock on the instance so concurrent changes to the
                // handler list are not lost; the TimeToFullCharge event does the same.
                lock (this)
                {
                    this.EstimatedRunTime_ += value;
                }
            }
            remove
            {
                lock (this)
                {
                    this.EstimatedRunTime_ -= value;
                }
            }
        }


        public int getEstimatedRunTime()
        {
            // With no battery, or an empty property, execQuery yields "0", so this reads 0 instead
            // of throwing.
            int estimatedruntime =
                Convert.ToInt32(WMI.GetInstance().execQuery("Win32_Battery", "EstimatedRunTime"));

            //Fire event
            if (EstimatedRunTime_ != null)
            {
                EstimatedRunTime_(estimatedruntime);
            }

            return estimatedruntime;
        }
        #endregion

        #region TimeToFullCharge

        public delegate void TimeToFullChargeEventHandler(int val);

        private TimeToFullChargeEventHandler TimeToFullCharge_;

        public event TimeToFullChargeEventHandler TimeToFullCharge
        {
            add
            {
                lock (this)
                {
                    this.TimeToFullCharge_ += value;
                }
            }
            remove
            {
                lock (this)
                {
                    this.TimeToFullCharge_ -= value;
                }
            }
        }

        public int getTimeToFullCharge()
        {
            int timetofullcharge =
                Convert.ToInt32(WMI.GetInstance().execQuery("Win32_Battery", "TimeToFullCharge"));

            //Fire event
            if (TimeToFullCharge_ != null)
            {
                TimeToFullCharge_(timetofullcharge);
            }

            return timetofullcharge;
        }

        #endregion

        #endregion


    }
}
