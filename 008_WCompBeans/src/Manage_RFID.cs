/*
 * Watches for Phidget RFID readers and turns their tag reads into NewTag events that carry the tag
 * string. The constructor opens a Manager whose Attach callback creates, wires and opens an RFID
 * object for each reader. Its Detach callback closes the device and drops the matching entries
 * from the list. A tag read lights the reader's LED and a lost tag clears it. The finalizer closes
 * each listed reader and then the manager.
 */
using System;
using System.Collections.Generic;

using System.Collections;
using Phidgets;
using Phidgets.Events;

namespace WComp.Beans
{
    [Bean("Phidgets")]
    public class Manage_RFID : WComp.EventedBeans.EventedDrawable
    {
        public delegate void TagHandler(string tag);
        public event TagHandler NewTag;

        /// <summary>
        /// Holds the RFID objects created on attach; only the Detach handler and the finalizer
        /// remove or close them.
        /// </summary>
        ArrayList interfacekits = new ArrayList();
        Manager manager;

        public Manage_RFID()
        {
            manager = new Manager();
            manager.Attach += new Phidgets.Events.AttachEventHandler(manager_Attach);
            manager.Detach += new Phidgets.Events.DetachEventHandler(manager_Detach);
            manager.open();
        }

        ~Manage_RFID()
        {
            foreach (RFID p in interfacekits)
            {
                p.close();
            }
            interfacekits.Clear();
            manager.close();
        }

        void manager_Detach(object sender, DetachEventArgs e)
        {
            // Two passes are used because removing entries while enumerating the same ArrayList
            // would throw.
            ArrayList toRemove = new ArrayList();
            e.Device.close();

            foreach (RFID p in interfacekits)
            {
                if (e.Device.SerialNumber == p.SerialNumber)
                    toRemove.Add(p);
            }
            foreach (RFID p in toRemove)
            {

                interfacekits.Remove(p);
            }
        }

        void manager_Attach(object sender, Phidgets.Events.AttachEventArgs e)
        {
            if (e.Device.Type.Equals("PhidgetRFID"))
            {
                RFID p = new RFID();
                p.Tag += new TagEventHandler(rfid_Tag);
                p.TagLost += new TagEventHandler(rfid_TagLost);
                // The handlers are attached before open() so that the reader's own Attach event,
                // which switches the antenna on, is not missed. open() is called without a serial
                // number.
                p.Attach += new Phidgets.Events.AttachEventHandler(rfid_Attach);
                p.open();
                interfacekits.Add(p);
            }
        }

        void rfid_Tag(object sender, TagEventArgs e)
        {
            ((RFID)sender).LED = true;
            if (NewTag != null)
            {
                NewTag(e.Tag);
            }
        }

        void rfid_TagLost(object sender, TagEventArgs e)
        {
            ((RFID)sender).LED = false;
            if (NewTag != null)
            {
                // An empty string tells subscribers that the tag has left the reader.
                NewTag("");
            }
        }

        void rfid_Attach(object sender, Phidgets.Events.AttachEventArgs e)
        {
            ((RFID)e.Device).Antenna = true;
        }
    }
}
