/*
 * Delegate signatures for the value events of the basic beans: one single-argument handler for
 * each primitive type, string and object, plus a variadic delegate that returns an object.
 */
using System;

namespace WComp.BasicBeans
{

  public delegate void BoolValueEventHandler (bool val);
  public delegate void ByteValueEventHandler (byte val);
  public delegate void DoubleValueEventHandler (double val);
  public delegate void FloatValueEventHandler (float val);
  public delegate object GenericDelegate(params Object[] o); 
  public delegate void IntValueEventHandler (int val);
  public delegate void LongValueEventHandler (long val);
  public delegate void ObjectValueEventHandler (object val);
  public delegate void ShortValueEventHandler (short val);
  public delegate void StringValueEventHandler (string val);

}
