/*
 * Compares numeric text against a threshold and tracks the running min and max. Every change of
 * value, threshold or direction re-checks the state. While inverted (the default), a value at or
 * below the threshold counts as reached; otherwise a value at or above it does. A reached value is
 * forwarded as text each time, while the reached events fire only on transitions.
 */
using System;
using System.Globalization;

namespace WComp.BasicBeans
{
  [WComp.Beans.BeanAttribute]
  public class Threshold
  {
    public Threshold()
    {
      // Starting with the extremes reversed lets the first value become both min and max.
      max_val = Double.MinValue;
      min_val = Double.MaxValue;
      inverted = true;
      seuil = 6;
    }
    
    public event StringValueEventHandler CeilledValue ;
    public event EventHandler ThresholdReached ;    
    public event BoolValueEventHandler ThresholdReachedBool ;    
    public event BoolValueEventHandler IsReachedBoolean ;    

    
    public string Value
    {
      get { return val; }
      set 
      { 
	NumberFormatInfo Info = NumberFormatInfo.CurrentInfo;
	val = value.Replace(".",Info.NumberDecimalSeparator);
	double_val = Double.Parse(val);
	if(double_val>max_val)
	  max_val = double_val;
	if(double_val<min_val)
	  min_val = double_val;
	
	checkEvents();
      }
    }
    
    public double ThresholdValue
    {
      get { return seuil; }
      set
      {
	seuil = value;
	checkEvents();
      } 
    }
    
    public bool Inverted
    {
      get { return inverted; }
      set
      {
	inverted = value; 
	checkEvents();
      }
    }
    
    public double Min
    {
      get { return min_val; }
      set { min_val = value; }
    }

    public double Max
    {
      get { return max_val; }
      set { max_val = value; }
    }

    public double getDoubleValue()
    {
      return double_val;
    }
    
    public bool Reached
    {
      get { return reached; }
    }
    
    public bool IsReached()
    {
      if(IsReachedBoolean!=null)
	IsReachedBoolean(reached);
      return reached; 
      
    }

    /// <summary>
    /// Does nothing until Value has been set once. With the defaults (threshold 6, inverted), Value
    /// "4" emits CeilledValue and, on the first hit, ThresholdReached then
    /// ThresholdReachedBool(true). A later "7" emits ThresholdReachedBool(false) only because
    /// reached was true.
    /// </summary>
    private void checkEvents()
    {
      if (val!=null)
      {
	if(inverted && double_val<=seuil)
	{
	  FireValue();
	}
	else if(!inverted && double_val>=seuil)
	{
	  FireValue();
	}
	else
	{ 
	  if(reached == true)
	    FireThresholdReachedBool(false);
	  reached = false;
	}
      }
    }
    
    private void FireValue()
    {
	if (CeilledValue!=null)
	  CeilledValue(val);

	if (reached == false)
	{
	  FireThresholdReached();
	  reached = true;
	  FireThresholdReachedBool(reached);
	}
    }
    
    private void FireThresholdReached()
    {
      if (ThresholdReached!=null)
	ThresholdReached(this, new EventArgs());
    }
    
    private void FireThresholdReachedBool(bool b)
    {
      if (ThresholdReachedBool !=null)
	ThresholdReachedBool(b);
    }

    
    double seuil;
    double min_val;
    double max_val;
    double double_val;
    string val;
    bool inverted;
    bool reached;
  }
}
