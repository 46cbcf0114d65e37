/*
 * Watches for Phidget InterfaceKit boards and forwards their sensor readings as ValeurChanged
 * events that carry the value, the input index and the board serial. The constructor opens a
 * Manager whose Attach and Detach callbacks keep the interfacekits list in step with the connected
 * boards. Phidget_serial filters both which boards are opened and which readings are forwarded; 0
 * accepts all of them. The finalizer closes every listed kit and then the manager.
 */
using System;
using System.Collections.Generic;

using System.Collections;
using Phidgets;
using Phidgets.Events;

namespace WComp.Beans
{
    [Bean("Phidgets")]
    public class Manage_IK : WComp.EventedBeans.EventedDrawable
    {
        public delegate void IntValueEventHandler(int val, int index, int serial);

        public event IntValueEventHandler ValeurChanged;

        void FireIntEvent(int val, int index, int serial)
        {
            if (ValeurChanged != null)
            {
                ValeurChanged(val, index, serial);
            }
        }

        ArrayList interfacekits = new ArrayList();

        Manager manager;
        /// <summary>
        /// A value of 0 means no filter. It is read when a board attaches and again on each
        /// reading, so a later change can narrow forwarding but does not open boards that were
        /// skipped earlier.
        /// </summary>
        private int phidget_serial;

        public int Phidget_serial
        {
            get { return phidget_serial; }
            set { phidget_serial = value; }
        }

        public Manage_IK()
        {
            manager = new Manager();
            manager.Attach += new Phidgets.Events.AttachEventHandler(manager_Attach);
            manager.Detach += new Phidgets.Events.DetachEventHandler(manager_Detach);
            manager.open();
        }

        ~Manage_IK()
        {
            foreach (InterfaceKit p in interfacekits)
            {
                p.close();
            }
            interfacekits.Clear();
            manager.close();
        }

        void manager_Detach(object sender, DetachEventArgs e)
        {
            // Matches are collected first and removed in a second pass, because removing from an
            // ArrayList while enumerating it makes the enumerator throw.
            ArrayList toRemove = new ArrayList();
            e.Device.close();

            foreach (InterfaceKit p in interfacekits)
            {
                if (e.Device.SerialNumber == p.SerialNumber)
                    toRemove.Add(p);
            }
            foreach (InterfaceKit p in toRemove)
            {
                
                interfacekits.Remove(p);
            }
        }

        void manager_Attach(object sender, Phidgets.Events.AttachEventArgs e)
        {
            if (e.Device.Type.Equals("PhidgetInterfaceKit"))
            {
                InterfaceKit p = new InterfaceKit();
                p.SensorChange += new SensorChangeEventHandler(p_SensorChanged);
                // A kit whose serial fails the filter is still added to the list, but it is not
                // opened.
                if (phidget_serial == 0 || e.Device.SerialNumber == phidget_serial)
                {
                    p.open(e.Device.SerialNumber);
                }
                interfacekits.Add(p);
            }
        }

        void p_SensorChanged(object sender, Phidgets.Events.SensorChangeEventArgs e)
        {
            // Example: with Phidget_serial 12345, a reading from board 12345 is forwarded and a
            // reading from board 67890 is dropped.
            if (phidget_serial == 0 || ((Phidget)sender).SerialNumber == phidget_serial)
            {
                FireIntEvent(e.Value, e.Index, ((Phidget)sender).SerialNumber);
            }
        }
    }
}
