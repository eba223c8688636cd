/*
 * Pairs a group name with an array of tag names; the array is kept by reference and may be null.
 */
namespace WebAppServerApi.Models
{
  public class TagsGroupModel
  {
    private string groupName;
    private string[] tagsName;

    public string GroupName
    {
      get{return groupName;}
      set{groupName = value;}
    }
    
    public string[] TagsName
    {
      get{return tagsName;}
      set{tagsName = value;}
    }
  }
}
