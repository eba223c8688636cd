/*
 * Carries one tag reference plus optional property data as untyped objects, so callers must cast
 * Value and each PropValues entry themselves. The properties only store and return what they are
 * given.
 */
using System;
using System.Linq;

namespace WebAppServerApi.Models
{
  using System;
  /// <summary>
  /// Helps to manage tags from Kernel without having the exact type
  /// </summary>
  public class DynamicTagModel
  {
    private string tagName;
    private string property;
    private object tagValue;
    /// <summary>
    /// PropKeys and PropValues are separate arrays; nothing here checks that they are non-null or
    /// keeps their lengths equal.
    /// </summary>
    private string[] propKeys;
    private object[] propValues;
    /// <summary>
    /// Index defaults to zero when unset, so an omitted value can't be told apart from an explicit
    /// zero.
    /// </summary>
    private Int32 index;
    private string propertyName;

    public string TagName
    {
      get{return tagName;}
      set{tagName = value;}
    }
    
    public string Property
    {
      get{return property;}
      set{property = value;}
    }
    
    public object Value
    {
      get{return tagValue;}
      set{tagValue = value;}
    }
    
    public string[] PropKeys
    {
      get{return propKeys;}
      set{propKeys = value;}
    }
    
    public object[] PropValues
    {
      get{return propValues;}
      set{propValues = value;}
    }
    
    public Int32 Index
    {
      get{return index;}
      set{index = value;}
    }
    
    public string PropertyName
    {
      get{return propertyName;}
      set{propertyName = value;}
    }
  }
}
