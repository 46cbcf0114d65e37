/*
 * Reports memory figures from WMI: free physical memory and free paging file space from
 * Win32_OperatingSystem, and installed capacity from Win32_PhysicalMemory. Each getter queries on
 * every call, raises its event synchronously if subscribed, and returns the value; the event
 * accessors lock on the instance to serialize subscription changes.
 */
using System;
using WComp.EventedBeans;
using WComp.Beans;

namespace WComp.Sensors
{
	[BeanAttribute(Category="Sensors")]
	public class Memory : EventedDrawable 
	{	
        #region Events

        #region FreeMemory

        public delegate void FreeMemoryEventHandler(long val);

        private FreeMemoryEventHandler FreeMemory_;

        public event FreeMemoryEventHandler FreeMemory
        {
            add
            {
                lock (this)
                {
                    this.FreeMemory_ += value;
                }
            }
            remove
            {
                lock (this)
                {
                    this.FreeMemory_ -= value;
                }
            }
        }

        public long getFreeMemory()
        {
            // WMI gives FreePhysicalMemory in kilobytes while getTotalMemory returns bytes, so a
            // ratio needs the free figure multiplied by 1024 first; for example, 4194304 KB free
            // is 4294967296 bytes.
            long freememory = Convert.ToInt64(
                WMI.GetInstance().execQuery("Win32_OperatingSystem", "FreePhysicalMemory"));

            //Fire event
            if (FreeMemory_ != null)
            {
                FreeMemory_(freememory);
            }

            return freememory;
        }
        #endregion

        #region TotalMemory

        public delegate void TotalMemoryEventHandler(long val);

        /// <summary>
        /// Backing delegate for the TotalMemory event, null until a handler is added.
        /// </summary>
        private TotalMemoryEventHandler TotalMemory_;

        public event TotalMemoryEventHandler TotalMemory
        {
            add
            {
                lock (this)
                {
                    this.TotalMemory_ += value;
                }
            }
            remove
            {
                lock (this)
                {
                    this.TotalMemory_ -= value;
                }
            }
        }

        /// <summary>
        /// Capacity exists per module, so the capacities of all modules are added.
        /// </summary>
        public long getTotalMemory()
        {
            // Modules of 4294967296 and 8589934592 bytes sum to 12884901888, which is why the
            // result is a long rather than an int.
            long totalmemory =
                WMI.GetInstance().execQuerySum("Win32_PhysicalMemory", "Capacity");

            //Fire event
            if (TotalMemory_ != null)
            {
                TotalMemory_(totalmemory);
            }

            return totalmemory;
        }
        #endregion

        #region MaxFreeMemory

        public delegate void MaxFreeMemoryEventHandler(long val);

        private MaxFreeMemoryEventHandler MaxFreeMemory_;

        public event MaxFreeMemoryEventHandler MaxFreeMemory
        {
            add
            {
                lock (this)
                {
                    this.MaxFreeMemory_ += value;
                }
            }
            remove
            {
                lock (this)
                {
                    this.MaxFreeMemory_ -= value;
                }
            }
        }
        
        public long getMaxFreeMemory()
        {
            // Reads FreeSpaceInPagingFiles, so despite the MaxFreeMemory name this is the free
            // space in the paging files, in kilobytes like getFreeMemory.
            long maxfreememory =
                Convert.ToInt64(WMI.GetInstance().execQuery("Win32_OperatingSystem", "FreeSpaceInPagingFiles"));
            
            //Fire event
            if (MaxFreeMemory_ != null)
            {
                MaxFreeMemory_(maxfreememory);
            }

            return maxfreememory;
        }
        #endregion

        #endregion
    }
}
