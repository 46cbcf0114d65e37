// Stand-in for the Phidget21 .NET library and the Phidget boards it drives, neither of which is
// here. Only the members that the beans call. The boards' activity is played from the file named
// by the environment variable PHIDGETS_SCRIPT, one line each, about 100 ms apart, on a
// background thread:
//   attach <type> <serial>    (type: PhidgetInterfaceKit, PhidgetRFID)
//   detach <serial>
//   sensor <serial> <index> <value>
//   tag <serial> <tag>
//   taglost <serial> <tag>
using System;
using System.Collections;
using System.IO;
using System.Threading;
using Phidgets.Events;

namespace Phidgets.Events
{
    public delegate void AttachEventHandler(object sender, AttachEventArgs e);
    public delegate void DetachEventHandler(object sender, DetachEventArgs e);
    public delegate void SensorChangeEventHandler(object sender, SensorChangeEventArgs e);
    public delegate void TagEventHandler(object sender, TagEventArgs e);

    public class AttachEventArgs : EventArgs
    {
        public AttachEventArgs(Phidget device) { Device = device; }
        public Phidget Device { get; private set; }
    }

    public class DetachEventArgs : EventArgs
    {
        public DetachEventArgs(Phidget device) { Device = device; }
        public Phidget Device { get; private set; }
    }

    public class SensorChangeEventArgs : EventArgs
    {
        public SensorChangeEventArgs(int index, int value) { Index = index; Value = value; }
        public int Index { get; private set; }
        public int Value { get; private set; }
    }

    public class TagEventArgs : EventArgs
    {
        public TagEventArgs(string tag) { Tag = tag; }
        public string Tag { get; private set; }
    }
}

namespace Phidgets
{
    public class Phidget
    {
        public int SerialNumber { get; internal set; }
        public string Type { get; internal set; }

        /// <summary>
        /// Unbinds this object from its board: it raises nothing more.
        /// </summary>
        public void close()
        {
            lock (Boards.sync)
            {
                Boards.opened.Remove(this);
            }
        }
    }

    public class Manager
    {
        public event AttachEventHandler Attach;
        public event DetachEventHandler Detach;

        /// <summary>
        /// Reports the boards already attached, then each later attach and detach; starts the
        /// script when it is not being played.
        /// </summary>
        public void open()
        {
            lock (Boards.sync)
            {
                Boards.managers.Add(this);
                foreach (Phidget board in Boards.attached.ToArray())
                    FireAttach(board);
                Boards.Play();
            }
        }

        public void close()
        {
            lock (Boards.sync)
            {
                Boards.managers.Remove(this);
            }
        }

        internal void FireAttach(Phidget board)
        {
            if (Attach != null)
                Attach(this, new AttachEventArgs(Boards.Copy(board)));
        }

        internal void FireDetach(Phidget board)
        {
            if (Detach != null)
                Detach(this, new DetachEventArgs(Boards.Copy(board)));
        }
    }

    public class InterfaceKit : Phidget
    {
        public event SensorChangeEventHandler SensorChange;

        /// <summary>
        /// Binds to the board of that serial number.
        /// </summary>
        public void open(int serial)
        {
            lock (Boards.sync)
            {
                SerialNumber = serial;
                Type = "PhidgetInterfaceKit";
                Boards.opened.Add(this);
            }
        }

        internal void FireSensorChange(int index, int value)
        {
            if (SensorChange != null)
                SensorChange(this, new SensorChangeEventArgs(index, value));
        }
    }

    public class RFID : Phidget
    {
        public event TagEventHandler Tag;
        public event TagEventHandler TagLost;
        public event AttachEventHandler Attach;

        public bool LED { get; set; }
        public bool Antenna { get; set; }

        /// <summary>
        /// Binds to an attached reader that no other RFID holds, or else to the next one to
        /// attach.
        /// </summary>
        public void open()
        {
            lock (Boards.sync)
            {
                Boards.opened.Add(this);
                foreach (Phidget board in Boards.attached)
                    TryBind(board);
            }
        }

        /// <summary>
        /// Binds to the board when this RFID is not bound yet and the board is a reader that no
        /// other RFID holds.
        /// </summary>
        internal void TryBind(Phidget board)
        {
            if (SerialNumber != 0 || board.Type != "PhidgetRFID")
                return;
            foreach (Phidget p in Boards.opened)
            {
                if (p is RFID && p.SerialNumber == board.SerialNumber)
                    return;
            }
            SerialNumber = board.SerialNumber;
            Type = board.Type;
            if (Attach != null)
                Attach(this, new AttachEventArgs(this));
        }

        internal void FireTag(bool lost, string tag)
        {
            TagEventHandler handler = lost ? TagLost : Tag;
            if (Antenna && handler != null)
                handler(this, new TagEventArgs(tag));
        }
    }

    /// <summary>
    /// The boards: those attached, the objects bound to them and the script that drives them.
    /// </summary>
    internal static class Boards
    {
        internal static readonly object sync = new object();
        internal static ArrayList attached = new ArrayList();
        internal static ArrayList managers = new ArrayList();
        internal static ArrayList opened = new ArrayList();
        static bool playing;

        internal static Phidget Copy(Phidget board)
        {
            Phidget device = new Phidget();
            device.SerialNumber = board.SerialNumber;
            device.Type = board.Type;
            return device;
        }

        /// <summary>
        /// Starts playing PHIDGETS_SCRIPT from its beginning, unless it is being played; called
        /// under the lock.
        /// </summary>
        internal static void Play()
        {
            string file = Environment.GetEnvironmentVariable("PHIDGETS_SCRIPT");
            if (playing || file == null || !File.Exists(file))
                return;
            string[] lines = File.ReadAllLines(file);
            playing = lines.Length > 0;
            Thread t = new Thread(delegate ()
            {
                for (int i = 0; i < lines.Length; i++)
                {
                    Thread.Sleep(100);
                    lock (sync)
                    {
                        Do(lines[i].Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries));
                        playing = i < lines.Length - 1;
                    }
                }
            });
            t.IsBackground = true;
            t.Start();
        }

        static void Attach(string type, int serial)
        {
            Phidget board = new Phidget();
            board.Type = type;
            board.SerialNumber = serial;
            attached.Add(board);
            foreach (Manager m in managers.ToArray())
                m.FireAttach(board);
            foreach (Phidget p in opened.ToArray())
            {
                if (p is RFID)
                    ((RFID)p).TryBind(board);
            }
        }

        static void Do(string[] w)
        {
            if (w.Length < 2)
                return;
            int serial = Convert.ToInt32(w[w[0] == "attach" ? 2 : 1]);
            Phidget board = null;
            foreach (Phidget b in attached)
            {
                if (b.SerialNumber == serial)
                    board = b;
            }

            if (w[0] == "attach")
            {
                if (board == null)
                    Attach(w[1], serial);
                return;
            }
            // a board that is not attached sends nothing
            if (board == null)
                return;

            if (w[0] == "detach")
            {
                attached.Remove(board);
                foreach (Manager m in managers.ToArray())
                    m.FireDetach(board);
            }
            else if (w[0] == "sensor")
            {
                foreach (Phidget p in opened.ToArray())
                {
                    if (p is InterfaceKit && p.SerialNumber == serial)
                        ((InterfaceKit)p).FireSensorChange(Convert.ToInt32(w[2]), Convert.ToInt32(w[3]));
                }
            }
            else if (w[0] == "tag" || w[0] == "taglost")
            {
                foreach (Phidget p in opened.ToArray())
                {
                    if (p is RFID && p.SerialNumber == serial)
                        ((RFID)p).FireTag(w[0] == "taglost", w[2]);
                }
            }
        }
    }
}
