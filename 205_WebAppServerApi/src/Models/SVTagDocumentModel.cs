/*
 * Wraps a single tag name string, which is null until set and never validated.
 */
namespace WebAppServerApi.Models
{
  public class SVTagDocumentModel
  {
    private string tagName;

    public string TagName
    {
      get{return tagName;}
      set{tagName = value;}
    }
  }
}
