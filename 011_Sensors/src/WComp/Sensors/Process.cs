/*
 * Reports processes from WMI's Win32_Process class in two ways. The getAll methods return one
 * array entry per running process, converting the text values from execQueryArray. The other
 * getters take a process name, filter Win32_Process by it through a WHERE clause placed after the
 * class name, and read one property. Every getter queries afresh, raises its matching event
 * synchronously when subscribed, and returns the same value; the event accessors lock on the
 * instance to serialize subscription changes.
 */
using System;
using System.Collections;
using WComp.EventedBeans;
using WComp.Beans;


namespace WComp.Sensors
{
	[BeanAttribute(Category="Sensors")]
	public class Process : EventedDrawable 
	{	
        #region

        #region AllNames
        public delegate void AllNameEventHandler(string[] val);

        /// <summary>
        /// Backing delegate for the AllNames event; handlers receive the same array the caller
        /// gets, so changes made by one are seen by the other.
        /// </summary>
        private AllNameEventHandler All_Names;

        public event AllNameEventHandler AllNames
        {
            add
            {
                // Locking on this serializes changes to All_Names; every event in the class
                // follows this pattern.
                lock (this)
                {
                    this.All_Names += value;
                }
            }
            remove
            {
                lock (this)
                {
                    this.All_Names -= value;
                }
            }
        }

        /// <summary>
        /// The name of every process, in the order WMI enumerates them.
        /// </summary>
        public string[] getAllNames()
        {
            ArrayList myArrayList = WMI.GetInstance().execQueryArray("Win32_Process", "Name");
            if (myArrayList == null)
            {
                return null;
            }
            // ToArray with typeof(string) builds a typed string array from the list's entries; an
            // empty list gives an empty array, and handlers are still called with it.
            string[] allNames = (string[])myArrayList.ToArray(typeof(string));

            //Fire event
            if (All_Names != null)
            {
                All_Names(allNames);
            }

            return allNames;
        }
        #endregion

        #region AllPIDs

        /// <summary>
        /// Handlers receive the PIDs as an int array, built fresh by each getAllPID call.
        /// </summary>
        public delegate void AllProcessIDEventHandler(int[] val);

        private AllProcessIDEventHandler All_PIDs;

        public event AllProcessIDEventHandler AllPIDs
        {
            add
            {
                lock (this)
                {
                    this.All_PIDs += value;
                }
            }
            remove
            {
                lock (this)
                {
                    this.All_PIDs -= value;
                }
            }
        }

        public int[] getAllPID()
        {
            // This is a separate query from getAllNames, so positions in the two arrays match only
            // if no process starts or ends between the calls.
            ArrayList myArrayList = WMI.GetInstance().execQueryArray("Win32_Process", "ProcessId");
            if (myArrayList == null)
            {
                return null;
            }
            // The array is sized to the list count, so there is one entry per process returned.
            int[] allprocessID = new Int32[myArrayList.Count];
            for (int i = 0; i < allprocessID.Length; i++)
            {
                // Each entry is already text; an empty entry would make Convert.ToInt32 throw a
                // FormatException, since "" is not a number.
                allprocessID[i] = Convert.ToInt32(myArrayList[i].ToString());
            }

            //Fire event
            if (All_PIDs != null)
            {
                All_PIDs(allprocessID);
            }

            return allprocessID;
        }
        #endregion
        
        #region AllPriorities
        public delegate void AllPriorityEventHandler(int[] val);

        private AllPriorityEventHandler All_Priorities;

        public event AllPriorityEventHandler AllPriorities
        {
            add
            {
                lock (this)
                {
                    this.All_Priorities += value;
                }
            }
            remove
            {
                lock (this)
                {
                    this.All_Priorities -= value;
                }
            }
        }
        
        public int[] getAllPriorities()
        {
            
            int[] allPriorities;
            // Priorities are read by their own query, so, like the PIDs, they line up with names
            // only while the process list is unchanged.
            ArrayList arrayListPriorities =
                WMI.GetInstance().execQueryArray("Win32_Process", "Priority");

            if (arrayListPriorities == null)
            {
                return null;
            }

            allPriorities = new Int32[arrayListPriorities.Count];

            for (int i = 0; i < allPriorities.Length; i++)
            {
                // Converted the same way as the PIDs; a list of 5 entries yields 5 ints in the
                // same order.
                allPriorities[i] = Convert.ToInt32(arrayListPriorities[i].ToString());
            }

            //Fire event
            if (All_Priorities != null)
            {
                All_Priorities(allPriorities);
            }

            return allPriorities;
        }
        #endregion

        #region MemoryUsedByProcess

        public delegate void MemoryUsedByProcessEventHandler(long val);

        /// <summary>
        /// Backing delegate for MemoryUsedByProcess; handlers get the working set size in bytes.
        /// </summary>
        private MemoryUsedByProcessEventHandler MemoryUsedByProcess_;

        public event MemoryUsedByProcessEventHandler MemoryUsedByProcess
        {
            add
            {
                lock (this)
                {
                    this.MemoryUsedByProcess_ += value;
                }
            }
            remove
            {
                lock (this)
                {
                    this.MemoryUsedByProcess_ -= value;
                }
            }
        }

        public long getMemoryUsedByProcess(string name)
        {
            // For the name notepad.exe the query becomes SELECT * FROM Win32_Process Where
            // Name='notepad.exe'; no match, or a null name, reads as 0. A quote in the name is
            // escaped as \' so it stays inside the literal. WorkingSetSize is in bytes, hence the
            // long.
            long memory = Convert.ToInt64(
               WMI.GetInstance().execQuery("Win32_Process Where Name='" + WMI.escapeString(name) + "'",
               "WorkingSetSize"));

            //Fire event
            if (MemoryUsedByProcess_ != null)
            {
                MemoryUsedByProcess_(memory);
            }

            return memory;
        }
        #endregion

        #region PriorityOfProcess
       
        public delegate void PriorityOfProcessEventHandler(int val);

        private PriorityOfProcessEventHandler PriorityOfProcess_;

        public event PriorityOfProcessEventHandler PriorityOfProcess
        {
            add
            {
                lock (this)
                {
                    this.PriorityOfProcess_ += value;
                }
            }
            remove
            {
                lock (this)
                {
                    this.PriorityOfProcess_ -= value;
                }
            }
        }

        public int getPriorityOfProcess(string name)
        {
            // Uses the same name filter as getMemoryUsedByProcess but reads Priority; a name
            // matching no process returns 0.
            int priority = Convert.ToInt32(
               WMI.GetInstance().execQuery("Win32_Process Where Name='" + WMI.escapeString(name) + "'",
               "Priority"));

            //Fire event
            if (PriorityOfProcess_ != null)
            {
                PriorityOfProcess_(priority);
            }

            return priority;
        }
        #endregion

        #region NbThreadOfProcess

        public delegate void NbThreadOfProcessEventHandler(int val);

        private NbThreadOfProcessEventHandler NbThreadOfProcess_;

        public event NbThreadOfProcessEventHandler NbThreadOfProcess
        {
            add
            {
                lock (this)
                {
                    this.NbThreadOfProcess_ += value;
                }
            }
            remove
            {
                lock (this)
                {
                    this.NbThreadOfProcess_ -= value;
                }
            }
        }

        public int getNbThreadOfProcess(string name)
        {
            // ThreadCount for the named process, read with the same filter; each call runs a fresh
            // query, so the count reflects the moment of the call.
            int nbthreads = Convert.ToInt32(
               WMI.GetInstance().execQuery("Win32_Process Where Name='" + WMI.escapeString(name) + "'",
               "ThreadCount"));

            //Fire event
            if (NbThreadOfProcess_ != null)
            {
                NbThreadOfProcess_(nbthreads);
            }

            return nbthreads;
        }
        #endregion

        #region ParentProcessID

        public delegate void ParentIDOfProcessEventHandler(int val);

        /// <summary>
        /// Backing delegate for the ParentProcessID event, raised by getPPIDOfProcess.
        /// </summary>
        private ParentIDOfProcessEventHandler ParentIDOfProcess;

        public event ParentIDOfProcessEventHandler ParentProcessID
        {
            add
            {
                lock (this)
                {
                    this.ParentIDOfProcess += value;
                }
            }
            remove
            {
                lock (this)
                {
                    this.ParentIDOfProcess -= value;
                }
            }
        }

        public int getPPIDOfProcess(string name)
        {
            // Reads ParentProcessId for the named process; with no match the result is 0.
            int ppid = Convert.ToInt32(
               WMI.GetInstance().execQuery("Win32_Process Where Name='" + WMI.escapeString(name) + "'",
               "ParentProcessId"));

            //Fire event
            if (ParentIDOfProcess != null)
            {
                ParentIDOfProcess(ppid);
            }

            return ppid;
        }
        #endregion

        #region ProcessID

        public delegate void ProcessIDEventHandler(int val);

        /// <summary>
        /// Backing delegate for the ProcessID event, raised by getPIDofProcess.
        /// </summary>
        private ProcessIDEventHandler ProcessIDOfProcess;

        public event ProcessIDEventHandler ProcessID
        {
            add
            {
                lock (this)
                {
                    this.ProcessIDOfProcess += value;
                }
            }
            remove
            {
                lock (this)
                {
                    this.ProcessIDOfProcess -= value;
                }
            }
        }
        
        /// <summary>
        /// Returns the process ID for the name; a name matching no process gives 0.
        /// </summary>
        public int getPIDofProcess(string name)
        {
            int processid = 
                Convert.ToInt32(WMI.GetInstance().execQuery("Win32_Process Where Name='" + WMI.escapeString(name) + "'",
                "ProcessId"));

            //Fire event
            if (ProcessIDOfProcess != null)
            {
                ProcessIDOfProcess(processid);
            }

            return processid;
        }
        #endregion

        #endregion
    }
}
