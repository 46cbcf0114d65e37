/*
 * Holds one sensor reading and republishes it as ValeurChanged. Readings arrive through newValue,
 * which keeps only those whose index equals Sensor_indice and whose serial equals Phidget_serial,
 * or any serial when Phidget_serial is 0. Accepted values pass through the Valeur setter, which
 * raises the event.
 */
using WComp.Beans;
using WComp.EventedBeans;

namespace WComp.Beans
{
    [Bean("Phidgets")]
    public class Generic : WComp.EventedBeans.EventedDrawable
    {
        public delegate void IntValueEventHandler(int val);

        public event IntValueEventHandler ValeurChanged;

        void FireIntEvent(int i)
        {
            if (ValeurChanged != null)
            {
                ValeurChanged(i);
            }
        }

        /// <summary>
        /// The parameters match the signature of Manage_IK's ValeurChanged. Example: with
        /// Sensor_indice 2 and Phidget_serial 0, the call (512, 2, 12345) sets Valeur to 512, while
        /// (512, 3, 12345) is ignored.
        /// </summary>
        public void newValue(int val, int index, int serial)
        {
            if (index == sensor_indice)
            {
                if (serial == phidget_serial || phidget_serial == 0)
                {
                    Valeur = val;
                }
            }
        }

        private int phidget_serial;

        public int Phidget_serial
        {
            get { return phidget_serial; }
            set { phidget_serial = value; }
        }

        private int sensor_indice;

        public int Sensor_indice
        {
            get { return sensor_indice; }
            set { sensor_indice = value; }
        }

        private int valeur;

        public int Valeur
        {
            get { return valeur; }
            set
            {
                valeur = value;
                // Fires on every assignment, even when the value has not changed.
                FireIntEvent(valeur);
            }
        }


        public Generic()
        {
        }

        ~Generic()
        {
        }
    }
}
