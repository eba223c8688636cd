/*
 * Groups a document name, a tag name, a type string and three integer dimensions as plain get/set
 * properties with no checks.
 */
using System;

namespace WebAppServerApi.Models
{
  using System;
  public class ManipulateRuntimeModel
  {
    private string docName;
    private string tagName;
    private string type;
    /// <summary>
    /// The three dimensions default to zero when not set, and negative values pass through
    /// unchanged because no sign or range check is made.
    /// </summary>
    private Int32 dim1;
    private Int32 dim2;
    private Int32 dim3;

    public string DocName
    {
      get{return docName;}
      set{docName = value;}
    }
    
    public string TagName
    {
      get{return tagName;}
      set{tagName = value;}
    }
    
    public string Type
    {
      get{return type;}
      set{type = value;}
    }
    
    public Int32 Dim1
    {
      get{return dim1;}
      set{dim1 = value;}
    }
    
    public Int32 Dim2
    {
      get{return dim2;}
      set{dim2 = value;}
    }
    
    public Int32 Dim3
    {
      get{return dim3;}
      set{dim3 = value;}
    }
  }
}
