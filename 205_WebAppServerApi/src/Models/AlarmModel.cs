/*
 * Holds the settings of one alarm as plain fields. Each field sits behind a get/set property that
 * stores and returns the value unchanged, with no validation. Unset fields keep their defaults:
 * null for the strings and zero for the numbers.
 */
using System;

namespace WebAppServerApi.Models
{
  using System;
  public class AlarmModel
  {
    private string tag;
    private string message;
    private Int32 priority;
    private Double limit;
    private Double variance;
    /// <summary>
    /// TimeToLevelUp and Time are whole numbers, while Limit, Variance and Deadband are doubles; no
    /// unit or range is enforced here.
    /// </summary>
    private Int32 timeToLevelUp;
    private Int32 time;
    private Double deadband;

    public string Tag
    {
      get{return tag;}
      set{tag = value;}
    }
    
    public string Message
    {
      get{return message;}
      set{message = value;}
    }
    
    public Int32 Priority
    {
      get{return priority;}
      set{priority = value;}
    }
    
    public Double Limit
    {
      get{return limit;}
      set{limit = value;}
    }
    
    public Double Variance
    {
      get{return variance;}
      set{variance = value;}
    }
    
    public Int32 TimeToLevelUp
    {
      get{return timeToLevelUp;}
      set{timeToLevelUp = value;}
    }
    
    public Int32 Time
    {
      get{return time;}
      set{time = value;}
    }
    
    public Double Deadband
    {
      get{return deadband;}
      set{deadband = value;}
    }
  }
}
