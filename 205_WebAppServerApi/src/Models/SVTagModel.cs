/*
 * Bundles a tag name, one property key with an array of values, and two flags, all stored exactly
 * as given.
 */
using System;

namespace WebAppServerApi.Models
{
  using System;
  public class SVTagModel
  {
    private string tagName;
    private string propKey;
    private string[] propValues;
    /// <summary>
    /// Both flags default to false, so omitting them has the same effect as setting them false.
    /// </summary>
    private Boolean satisfies;
    private Boolean excludeMembers;

    public string TagName
    {
      get{return tagName;}
      set{tagName = value;}
    }
    
    public string PropKey
    {
      get{return propKey;}
      set{propKey = value;}
    }
    
    public string[] PropValues
    {
      get{return propValues;}
      set{propValues = value;}
    }
    
    public Boolean Satisfies
    {
      get{return satisfies;}
      set{satisfies = value;}
    }
    
    public Boolean ExcludeMembers
    {
      get{return excludeMembers;}
      set{excludeMembers = value;}
    }
  }
}
