/*
 * Turns any primitive or object input into text with a composite format string and emits it; every
 * overload boxes its argument and shares one formatting path.
 */
using System;
using System.ComponentModel;

namespace WComp.BasicBeans
{
	[WComp.Beans.BeanAttribute]
	public class ValueFormatter
	{
		public ValueFormatter()
		{

		}

		public event StringValueEventHandler StringValueChanged;

		[DefaultValue("{0}")]
		public string ValueFormat
		{
			get { return format; }
			set { format = value; }
		}

		string format = "{0}";

		public void Format(bool val) { FireStringValueChanged(val); }
		public void Format(byte val) { FireStringValueChanged(val); }
		public void Format(short val) { FireStringValueChanged(val); }
		public void Format(int val) { FireStringValueChanged(val); }
		public void Format(long val) { FireStringValueChanged(val); }
		public void Format(float val) { FireStringValueChanged(val); }
		public void Format(double val) { FireStringValueChanged(val); }
		public void Format(object val) { FireStringValueChanged(val); }

		private void FireStringValueChanged(object obj)
		{
			// Formatting happens only when someone listens, e.g. format "{0:F2}" turns 3.14159
			// into "3.14" with the current culture's decimal separator.
			if (StringValueChanged != null)
				StringValueChanged(String.Format(format, obj));
		}
	}
}
