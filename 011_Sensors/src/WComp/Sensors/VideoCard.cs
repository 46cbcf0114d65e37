/*
 * Reports the display adapter and its current mode from WMI's Win32_VideoController class: memory,
 * name, colour count, colour depth, resolution and refresh rate. Each getter runs its own query
 * through the WMI singleton on every call, raises its event synchronously when subscribed, and
 * returns the value. The event accessors lock on the instance so concurrent subscribe and
 * unsubscribe calls do not lose handlers. No controller, or an empty property, reads as 0 or "0".
 */
using System;
using WComp.EventedBeans;
using WComp.Beans;

namespace WComp.Sensors
{
    [BeanAttribute(Category = "Sensors")]
	public class VideoCard : EventedDrawable 
	{
        #region Events
        #region AdapterRam

        public delegate void AdapterRamEventHandler(long val);

        /// <summary>
        /// Backing delegate for the AdapterRam event; it is null until a handler is added, which
        /// the null test before raising checks.
        /// </summary>
        private AdapterRamEventHandler AdapterRamEvent;

        public event AdapterRamEventHandler AdapterRam
        {
            add
            {
                // Subscription changes lock on the instance; the other events in the class use the
                // same pattern.
                lock (this)
                {
                    this.AdapterRamEvent += value;
                }
            }
            remove
            {
                lock (this)
                {
                    this.AdapterRamEvent -= value;
                }
            }
        }

        public long GetAdapterRam()
        {
            // WMI reports AdapterRAM as an unsigned 32-bit number, up to 4294967295, which would
            // overflow an int but fits a long.
            long adapterram =
                Convert.ToInt64(WMI.GetInstance().execQuery("Win32_VideoController", "AdapterRam"));
            
            //Fire event
            if (AdapterRamEvent != null)
            {
                // Handlers run on the caller's thread before the value is returned; an exception
                // in a handler stops the getter from returning.
                AdapterRamEvent(adapterram);
            }

            return adapterram;
        }
        #endregion

        #region Name

        public delegate void NameEventHandler(string val);

        /// <summary>
        /// Backing delegate for the Name event; VideoCard defines its own NameEventHandler,
        /// separate from the one in HardDrive.
        /// </summary>
        private NameEventHandler NameEvent;

        public event NameEventHandler Name
        {
            add
            {
                lock (this)
                {
                    this.NameEvent += value;
                }
            }
            remove
            {
                lock (this)
                {
                    this.NameEvent -= value;
                }
            }
        }

        public string GetName()
        {
            // The controller name comes back as text; with no controller it is the string "0".
            string name = WMI.GetInstance().execQuery("Win32_VideoController", "Name");

            //Fire event
            if (NameEvent != null)
            {
                NameEvent(name);
            }

            return name;
        }
        #endregion
        
        #region NumberOfColors

        public delegate void CurrentNumberOfColorsEventHandler(long val);

        /// <summary>
        /// Backing delegate for the NumberOfColors event, whose handlers take a long.
        /// </summary>
        private CurrentNumberOfColorsEventHandler CurrentNumberOfColorsEvent;

        public event CurrentNumberOfColorsEventHandler NumberOfColors
        {
            add
            {
                lock (this)
                {
                    this.CurrentNumberOfColorsEvent += value;
                }
            }
            remove
            {
                lock (this)
                {
                    this.CurrentNumberOfColorsEvent -= value;
                }
            }
        }

        public long GetCurrentNumberOfColors()
        {
            // At 32 bits per pixel the count is 4294967296, above int's maximum of 2147483647, so
            // it is read as a long.
            long currentnumberofcolors =
                Convert.ToInt64(WMI.GetInstance().execQuery("Win32_VideoController", "CurrentNumberOfColors"));
            
            //Fire event
            if (CurrentNumberOfColorsEvent != null)
            {
                CurrentNumberOfColorsEvent(currentnumberofcolors);
            }

            return currentnumberofcolors;
        }
        #endregion
        
        #region BitsPerPixel

        public delegate void CurrentBitsPerPixelEventHandler(int val);

        /// <summary>
        /// Backing delegate for the BitsPerPixel event; its handlers take an int.
        /// </summary>
        private CurrentBitsPerPixelEventHandler CurrentBitsPerPixelEvent;

        public event CurrentBitsPerPixelEventHandler BitsPerPixel
        {
            add
            {
                lock (this)
                {
                    this.CurrentBitsPerPixelEvent += value;
                }
            }
            remove
            {
                lock (this)
                {
                    this.CurrentBitsPerPixelEvent -= value;
                }
            }
        }

        public int GetCurrentBitsPerPixel()
        {
            // Colour depth in bits, read fresh on each call; an empty value reads 0.
            int currentbitsperpixel =
                Convert.ToInt32(WMI.GetInstance().execQuery("Win32_VideoController", "CurrentBitsPerPixel"));
            
            //Fire event
            if (CurrentBitsPerPixelEvent != null)
            {
                CurrentBitsPerPixelEvent(currentbitsperpixel);
            }

            return currentbitsperpixel;
        }
        #endregion
        
        #region HorizontalResolution

        public delegate void CurrentHorizontalResolutionEventHandler(int val);

        /// <summary>
        /// Backing delegate for the HorizontalResolution event, raised by
        /// GetCurrentHorizontalResolution.
        /// </summary>
        private CurrentHorizontalResolutionEventHandler CurrentHorizontalResolutionEvent;

        public event CurrentHorizontalResolutionEventHandler HorizontalResolution
        {
            add
            {
                lock (this)
                {
                    this.CurrentHorizontalResolutionEvent += value;
                }
            }
            remove
            {
                lock (this)
                {
                    this.CurrentHorizontalResolutionEvent -= value;
                }
            }
        }

        public int GetCurrentHorizontalResolution()
        {
            // Width and height come from separate queries, so a mode change between
            // GetCurrentHorizontalResolution and GetCurrentVerticalResolution can pair values from
            // two modes.
            int currenthorizontalresolution =
                Convert.ToInt32(WMI.GetInstance().execQuery("Win32_VideoController", "CurrentHorizontalResolution"));
            
            //Fire event
            if (CurrentHorizontalResolutionEvent != null)
            {
                // Handlers get the width alone; pairing it with a height is left to them.
                CurrentHorizontalResolutionEvent(currenthorizontalresolution);
            }

            return currenthorizontalresolution;
        }
        
        #endregion

        #region VerticalResolution

        public delegate void CurrentVerticalResolutionEventHandler(int val);

        /// <summary>
        /// Backing delegate for the VerticalResolution event, raised by
        /// GetCurrentVerticalResolution.
        /// </summary>
        private CurrentVerticalResolutionEventHandler CurrentVerticalResolutionEvent;

        public event CurrentVerticalResolutionEventHandler VerticalResolution
        {
            add
            {
                lock (this)
                {
                    this.CurrentVerticalResolutionEvent += value;
                }
            }
            remove
            {
                lock (this)
                {
                    this.CurrentVerticalResolutionEvent -= value;
                }
            }
        }
        
        public int GetCurrentVerticalResolution()
        {
            // Height of the current mode; at 1920 by 1080 this returns 1080 and the horizontal
            // getter returns 1920.
            int currentverticalresolution =
                Convert.ToInt32(WMI.GetInstance().execQuery("Win32_VideoController", "CurrentVerticalResolution"));
           
            //Fire event
            if (CurrentVerticalResolutionEvent != null)
            {
                CurrentVerticalResolutionEvent(currentverticalresolution);
            }

            return currentverticalresolution;
        }
        #endregion
        
        #region RefreshRate

        public delegate void CurrentRefreshRateEventHandler(int val);

        /// <summary>
        /// Backing delegate for the RefreshRate event.
        /// </summary>
        private CurrentRefreshRateEventHandler CurrentRefreshRateEvent;

        public event CurrentRefreshRateEventHandler RefreshRate
        {
            add
            {
                lock (this)
                {
                    this.CurrentRefreshRateEvent += value;
                }
            }
            remove
            {
                lock (this)
                {
                    this.CurrentRefreshRateEvent -= value;
                }
            }
        }

        public int GetCurrentRefreshRate()
        {
            // Refresh rate as an int, read fresh on each call; an empty value reads 0.
            int currentrefreshrate =
                Convert.ToInt32(WMI.GetInstance().execQuery("Win32_VideoController", "CurrentRefreshRate"));
            
            //Fire event
            if (CurrentRefreshRateEvent != null)
            {
                CurrentRefreshRateEvent(currentrefreshrate);
            }

            return currentrefreshrate;
        }
        #endregion
        #endregion
    }
}
