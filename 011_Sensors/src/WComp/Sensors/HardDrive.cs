/*
 * Reports disk figures from WMI: the physical disk's name, total size and partition count from
 * Win32_DiskDrive, and the free space and size of one logical drive from Win32_LogicalDisk. The
 * logical drive is chosen by the LogicalDrive property, "C:" by default, and read at each query,
 * so setting it affects only later calls. Each getter queries through the WMI singleton, raises
 * its event synchronously when subscribed, then returns the value; the event accessors lock on the
 * instance.
 */
using System;
using WComp.EventedBeans;
using WComp.Beans;

namespace WComp.Sensors
{
    [BeanAttribute(Category = "Sensors")]
	public class HardDrive : EventedDrawable 
	{
        #region events variables

        #region Name

        public delegate void NameEventHandler(string val);

        private NameEventHandler NameHardDrive;

        public event NameEventHandler Name
        {
            add
            {
                lock (this)
                {
                    this.NameHardDrive += value;
                }
            }
            remove
            {
                lock (this)
                {
                    this.NameHardDrive -= value;
                }
            }
        }
        #endregion
        #region TotalSizeHD

        public delegate void SizeTotalEventHandler(long val);

        /// <summary>
        /// Backing delegate for TotalSizeHD; the field and event names differ, as with the other
        /// events here.
        /// </summary>
        private SizeTotalEventHandler TotalSize;

        public event SizeTotalEventHandler TotalSizeHD
        {
            add
            {
                lock (this)
                {
                    this.TotalSize += value;
                }
            }
            remove
            {
                lock (this)
                {
                    this.TotalSize -= value;
                }
            }
        }
        #endregion
        #region NumberOfPartitions

        public delegate void NumberOfPartitionsEventHandler(int val);

        private NumberOfPartitionsEventHandler NumberPartitions;

        public event NumberOfPartitionsEventHandler NumberOfPartitions
        {
            add
            {
                lock (this)
                {
                    this.NumberPartitions += value;
                }
            }
            remove
            {
                lock (this)
                {
                    this.NumberPartitions -= value;
                }
            }
        }
        #endregion
        #region FreeSpaceLogical
        public delegate void FreeSpaceEventHandler(long val);

        private FreeSpaceEventHandler FreeSpaceL;

        public event FreeSpaceEventHandler FreeSpaceLogical
        {
            add
            {
                lock (this)
                {
                    this.FreeSpaceL += value;
                }
            }
            remove
            {
                lock (this)
                {
                    this.FreeSpaceL -= value;
                }
            }
        }
        #endregion
        #region LogicalSize

        public delegate void SizeEventHandler(long val);

        private SizeEventHandler LogicalSizeEvent;

        public event SizeEventHandler LogicalSize
        {
            add
            {
                lock (this)
                {
                    this.LogicalSizeEvent += value;
                }
            }
            remove
            {
                lock (this)
                {
                    this.LogicalSizeEvent -= value;
                }
            }
        }
        #endregion
        #endregion
        /// <summary>
        /// Device ID of the logical drive, placed inside the WQL filter by the two logical disk
        /// getters after escaping.
        /// </summary>
        private string logical_drive;

        public HardDrive()
        {
            logical_drive = "C:";
        }
        /// <summary>
        /// Setting this changes which drive the next free space or size call reads; a drive that
        /// does not exist matches no row and reads as 0.
        /// </summary>
        public String LogicalDrive
        {
            get
            {
                return logical_drive; 
            }
            set
            {
                logical_drive = value;
            }
        }
       
        #region fonctions methods
        
        public string getNameHardDrive()
        {
            // No disk, or an empty caption, yields "0".
            string name = WMI.GetInstance().execQuery("Win32_DiskDrive", "Caption");

            //Fire event
            if (NameHardDrive != null)
            {
                NameHardDrive(name);
            }

            return name;
        }

        /// <summary>
        /// When several disks exist, their sizes are added.
        /// </summary>
        public long getTotalSizeHardDrive()
        {
            long totalsize =
                WMI.GetInstance().execQuerySum("Win32_DiskDrive", "Size");

            //Fire event
            if (TotalSize != null)
            {
                TotalSize(totalsize);
            }

            return totalsize;
        }

        public int getNumberOfPartitions()
        {
            // Partition counts of all disks are summed, so disks with 2 and 3 partitions give 5,
            // which is then narrowed to int.
            int numberofpartitions = Convert.ToInt32(
                WMI.GetInstance().execQuerySum("Win32_DiskDrive", "Partitions"));

            //Fire event
            if (NumberPartitions != null)
            {
                NumberPartitions(numberofpartitions);
            }

            return numberofpartitions;
        }

        public long getFreeSpaceLogicalDisk()
        {
            // The WHERE clause rides in the class name argument because execQueryArray prefixes
            // "SELECT * FROM "; with the default drive the query becomes SELECT * FROM
            // Win32_LogicalDisk Where DeviceID='C:'. escapeString doubles backslashes and escapes
            // quotes so the value stays inside the literal, and it turns null into an empty ID
            // that matches nothing and reads 0.
            long freespace = Convert.ToInt64(
                WMI.GetInstance().execQuery("Win32_LogicalDisk Where DeviceID='" + WMI.escapeString(logical_drive) + "'", "FreeSpace"));

			//Fire event
			if (FreeSpaceL != null)
			{
				FreeSpaceL(freespace);
			}

            return freespace;
        }

        public long getSizeLogicalDisk()
        {
            // Uses the same filter as getFreeSpaceLogicalDisk but reads Size; the two values come
            // from separate queries, so free space and size are not taken at one instant.
            long size = Convert.ToInt64(
                WMI.GetInstance().execQuery("Win32_LogicalDisk Where DeviceID='" + WMI.escapeString(logical_drive) + "'", "Size"));

			//Fire event
			if (LogicalSizeEvent != null)
			{
				LogicalSizeEvent(size);
			}

            return size;
        }
        #endregion
    }
}
