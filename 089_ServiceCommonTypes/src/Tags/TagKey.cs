/*
 * Builds a tag identity from a name and a one-byte property index. The static helpers strip any
 * manager path and spaces and uppercase the name. ToString writes the "NAME;index" form that the
 * single-string constructor parses back.
 */
using System;
using System.ServiceModel;

namespace ServiceCommonTypes.Tags
{
  /// <summary>
  /// Extension of the tag key
  /// </summary>
  public class TagKey : IEquatable<TagKey>
  {
    public TagKey(string propertyName)
    {
      if (propertyName.Contains(";"))
      {
        // Example: "MGR\Pump 1;2" becomes "PUMP1;2", giving Name "PUMP1" and PropertyIndex 2; the
        // text after the semicolon must parse as a byte, 0 to 255.
        propertyName = FormatTagName(propertyName);
        var arr = propertyName.ToUpper().Split(';');
        Name = arr[0];
        arr[0] = null;
        byte bIndex;
        if (arr[1] != null)
          bIndex = byte.Parse(arr[1]);
        else
          bIndex = 0;
        PropertyIndex = bIndex;
        arr[1] = null;
        propertyName = null;
        return;
      }
      Name = FormatTagName(propertyName);
      PropertyIndex = 0;
    }

    public TagKey(string name, byte index)
    {
      Name = FormatTagName(name);
      PropertyIndex = index;
    }

    public static string FormatTagName(string name)
    {
      string tmpName = FormatTagNameNormalCase(name);

      // When cleanup leaves nothing, as with "MGR\" whose last segment is empty, the original
      // string is returned unchanged and not uppercased.
      return string.IsNullOrEmpty(tmpName) ? name : tmpName.ToUpper();
    }

    public static string FormatTagNameNormalCase(string name)
    {
      if (string.IsNullOrEmpty(name))
        return name;
      //Remove the managername from the name if there.
      if (name.Contains("\\"))
      {
        string[] arr = name.Split('\\');
        name = arr[arr.Length - 1];
      }
      if (name.Contains("/"))
      {
        string[] arr = name.Split('/');
        name = arr[arr.Length - 1];
      }
      //remove spaces as they are not allowed in a tagname
      return name.Replace(" ", "");
    }

    /// <summary>
    /// Same path stripping as FormatTagNameNormalCase, but spaces and case are kept.
    /// </summary>
    public static string RemoveManagerName(string name)
    {
      if (string.IsNullOrEmpty(name))
        return name;
      //Remove the managername from the name if there.
      if (name.Contains("\\"))
      {
        string[] arr = name.Split('\\');
        name = arr[arr.Length - 1];
      }
      if (name.Contains("/"))
      {
        string[] arr = name.Split('/');
        name = arr[arr.Length - 1];
      }
      return name;
    }

    public string Name { get; private set; }
    public byte PropertyIndex { get; private set; }

    public override string ToString()
    {
      // Inverse of the single-string constructor: Name "PUMP1" with index 2 gives "PUMP1;2".
      return Name + ";" + PropertyIndex.ToString();
    }

    public override int GetHashCode()
    {
      return Name.GetHashCode() + PropertyIndex;
    }

    //implements IEquatable<TagKey>
    public bool Equals(TagKey other)
    {
      if (this.Name.Equals(other.Name, StringComparison.CurrentCultureIgnoreCase))
        return this.PropertyIndex == other.PropertyIndex;
      return false;
    }
  }
}
