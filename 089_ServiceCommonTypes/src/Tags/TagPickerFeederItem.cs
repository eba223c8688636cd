/*
 * Carries a tag's name, type and document as one serializable item for the Tag Picker. The
 * DataMember attributes sit on the private fields, so the data contract serializer writes those
 * fields under the listed names in Order 1 to 3. The parameterless constructor leaves all three
 * null.
 */
using System;
using System.Runtime.Serialization;

namespace ServiceCommonTypes.Tags
{
  //! Object used for both directions in the Tag Picker.
  [Serializable]
  [DataContract(Name = "TagPickerFeederItem", Namespace = "ServiceCommonTypes.Tags")]
  public class TagPickerFeederItem
  {
    [DataMember(Name = "Name", Order = 1)]
    private string m_sName;
    [DataMember(Name = "Type", Order = 2)]
    private string m_sType;
    [DataMember(Name = "Document", Order = 3)]
    private string m_sDocument;

    public TagPickerFeederItem()
    {
    }

    public TagPickerFeederItem(string name, string type, string document)
    {
      m_sName = name;
      m_sType = type;
      m_sDocument = document;
    }

    public string Name { get { return m_sName; } set { m_sName = value; } }
    public string Type { get { return m_sType; } set { m_sType = value; } }
    public string Document { get { return m_sDocument; } set { m_sDocument = value; } }
  }
}
