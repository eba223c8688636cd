/*
 * Names a source tag and a target tag, plus a CopyAllProperties flag that defaults to false when
 * unset; the class only stores these values.
 */
using System;

namespace WebAppServerApi.Models
{
  using System;
  public class SVTagCopyModel
  {
    private string tagToCopy;
    private string tagToPaste;
    private Boolean copyAllProperties;

    public string TagToCopy
    {
      get{return tagToCopy;}
      set{tagToCopy = value;}
    }
    
    public string TagToPaste
    {
      get{return tagToPaste;}
      set{tagToPaste = value;}
    }
    
    public Boolean CopyAllProperties
    {
      get{return copyAllProperties;}
      set{copyAllProperties = value;}
    }
  }
}
