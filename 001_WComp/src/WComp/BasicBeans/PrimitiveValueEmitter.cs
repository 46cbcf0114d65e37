/*
 * Holds one value for each primitive type plus a string and an object, set through properties, and
 * broadcasts them only when FireValueEvent is called. The setters store values without raising
 * anything, so several values can be configured first and then emitted together. The DefaultValue
 * attributes match the zero or null that the fields start with.
 */
using System.ComponentModel;

namespace WComp.BasicBeans
{
	/// <summary>
	/// Summary description for PrimitiveValueEmitter.
	/// </summary>
	/// 

	[WComp.Beans.BeanAttribute]
	public class PrimitiveValueEmitter
	{
		public PrimitiveValueEmitter()
		{
		}

		public event BoolValueEventHandler EmitBoolValue;
		public event ByteValueEventHandler EmitByteValue;
		public event ShortValueEventHandler EmitShortValue;
		public event IntValueEventHandler EmitIntValue;
		public event LongValueEventHandler EmitLongValue;
		public event FloatValueEventHandler EmitFloatValue;
		public event DoubleValueEventHandler EmitDoubleValue;
		public event StringValueEventHandler EmitStringValue;
		public event ObjectValueEventHandler EmitObjectValue;

		[DefaultValue(false)]
		public bool BoolValue { get { return boolValue; } set { boolValue = value; } }
		bool boolValue;

		[DefaultValue((byte)0)]
		public byte ByteValue { get { return byteValue; } set { byteValue = value; } }
		byte byteValue;

		[DefaultValue((short)0)]
		public short ShortValue { get { return shortValue; } set { shortValue = value; } }
		short shortValue;

		[DefaultValue(0)]
		public int IntValue { get { return intValue; } set { intValue = value; } }
		int intValue;

		[DefaultValue(0L)]
		public long LongValue { get { return longValue; } set { longValue = value; } }
		long longValue;

		[DefaultValue(0.0)]
		public double DoubleValue { get { return doubleValue; } set { doubleValue = value; } }
		double doubleValue;

		[DefaultValue(0f)]
		public float FloatValue { get { return floatValue; } set { floatValue = value; } }
		float floatValue;

		[DefaultValue((string)null)]
		public string StringValue { get { return stringValue; } set { stringValue = value; } }
		string stringValue;

		[DefaultValue((string)null)]
		public object ObjectValue { get { return objectValue; } set { objectValue = value; } }
		object objectValue;

		/// <summary>
		/// Raises each subscribed event in a fixed order, bool through double, then string and
		/// object. The string event is skipped while StringValue is null, but the object event is
		/// raised even for a null value. With no subscribers the call does nothing.
		/// </summary>
		public void FireValueEvent()
		{
			if (EmitBoolValue != null) EmitBoolValue(boolValue);
			if (EmitByteValue != null) EmitByteValue(byteValue);
			if (EmitShortValue !=null) EmitShortValue(shortValue);
			if (EmitIntValue != null) EmitIntValue(intValue);
			if (EmitLongValue != null) EmitLongValue(longValue);
			if (EmitFloatValue != null) EmitFloatValue(floatValue);
			if (EmitDoubleValue != null) EmitDoubleValue(doubleValue);
			if (EmitStringValue!=null && stringValue!=null) EmitStringValue(stringValue);
			if (EmitObjectValue!=null) EmitObjectValue(objectValue);
		}
	}
}
