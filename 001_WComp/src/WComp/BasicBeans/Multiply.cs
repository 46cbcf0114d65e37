/*
 * Multiplies pairs of numbers of one type and emits the product. Each type has a value property
 * and a multiplier property. Setting either one recomputes value times multiplier from the stored
 * pair and raises that type's event. The string pair also parses its text input and raises both
 * the double and the string events. Multipliers start at zero, so every product is 0 until its
 * multiplier is set.
 */
using System;
using System.Globalization;

namespace WComp.BasicBeans
{
  /// <summary>
  /// Summary description for Multiply.
  /// </summary>
  /// 

  [WComp.Beans.BeanAttribute]
  public class Multiply
  {
		public Multiply()
		{
		}
		
        public event DoubleValueEventHandler EmitDoubleValue;
        public event StringValueEventHandler EmitStringValue;
        public event IntValueEventHandler EmitIntValue;
        public event ByteValueEventHandler EmitByteValue;
        public event ShortValueEventHandler EmitShortValue;
        public event FloatValueEventHandler EmitFloatValue;
        
		public double DoubleVal
		{
		  get { return double_val; }
		  set { double_val = value; FireDoubleValue(double_val*double_mult);}
		}

		public double DoubleMult
		{
		  get { return double_mult; }
		  set { double_mult = value; FireDoubleValue(double_val*double_mult);}
		}
		
		public string StringVal
		{
		  get { return ""+string_val; }
		  // The input may use '.' as its decimal point: it is swapped for the current culture's
		  // separator before parsing, so "2.5" becomes "2,5" under a comma culture. Text that
		  // still cannot be parsed throws before any event fires.
		  set 
		  {
		    NumberFormatInfo Info = NumberFormatInfo.CurrentInfo;
		    string s = value.Replace(".",Info.NumberDecimalSeparator);
		    string_val = double.Parse(s);
		    FireDoubleValue(string_val*string_mult);
		    FireStringValue(""+(string_val*string_mult));
		  }
		}

		public double StringMult
		{
		  get { return string_mult; }
		  set 
		  { 
		    string_mult = value; 
		    FireDoubleValue(string_val*string_mult);
		    FireStringValue(""+(string_val*string_mult));
		  }
		}
		
		public int IntVal
		{
		  get { return int_val; }
		  set 
		  {
		    int_val = value;
		    FireIntValue(int_val*int_mult);
        }
		}

		public int IntMult
		{
		  get { return int_mult; }
		  set { int_mult = value; FireIntValue(int_val*int_mult);}
		}

		public byte ByteVal
		{
		  get { return byte_val; }
		  set
		  {
		    byte_val = value;
		    // The product is computed as an int and cast back to byte, so in an unchecked context
		    // 20 * 20 = 400 is emitted as 144.
		    FireByteValue((byte)(byte_val*byte_mult));
		  }
		}

		public byte ByteMult
		{
		  get { return byte_mult; }
		  set { byte_mult = value; FireByteValue((byte)(byte_val*byte_mult));}
		}
		
		public short ShortVal
		{
		  get { return short_val; }
		  set 
		  {
		    short_val = value;
		    // Same narrowing as the byte pair: 300 * 200 = 60000 is emitted as -5536 in an
		    // unchecked context.
		    FireShortValue((short)(short_val*short_mult));
		  }
		}

		public short ShortMult
		{
		  get { return short_mult; }
		  set 
		  {
		    short_mult = value;
		    FireShortValue((short)(short_val*short_mult));
		  }
		}

		public float FloatVal
		{
		  get { return float_val; }
		  set 
		  {
		    float_val = value;
		    FireFloatValue(float_val*float_mult);
		  }
		}

		public float FloatMult
		{
		  get { return float_mult; }
		  set 
		  {
		    float_mult = value;
		    FireFloatValue(float_val*float_mult);
		  }
		}


       private void FireDoubleValue (double v)
		{
		    if(EmitDoubleValue!=null)
		      EmitDoubleValue(v);
		}
		
       private void FireStringValue (string v)
		{
		    if(EmitStringValue!=null)
		      EmitStringValue(v);
		}

       private void FireIntValue (int v)
		{
		    if(EmitIntValue!=null)
		      EmitIntValue(v);
		}
		
       private void FireByteValue (byte v)
		{
		    if(EmitByteValue!=null)
		      EmitByteValue(v);
		}
		
       private void FireShortValue (short v)
		{
		    if(EmitShortValue!=null)
		      EmitShortValue(v);
		}
		
       private void FireFloatValue (float v)
		{
		    if(EmitFloatValue!=null)
		      EmitFloatValue(v);
		}
		
		double double_mult;
		double double_val;
		double string_mult;
		double string_val;
		int int_mult;
		int int_val;
		byte byte_mult;
		byte byte_val;
		short short_mult;
		short short_val;
		float float_mult;
		float float_val;
	}
}
