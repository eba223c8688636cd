/*
 * Data holder for a tag request: each property reads and writes its own private field with no
 * checks or conversion. The array properties keep the assigned array reference rather than a copy.
 */
namespace WebAppServerApi.Models;

public class TagModel
{
    private string _tagName;
    private string _member;
    private string _properties;
    private string _property;
    private string _value;
    private byte _propertyIndex;
    private string[] _tagsName;
    private string[] _propertiesArray;
    private string[] _keys;
    private string _pageGuid;
    private string _docName;
    private string _screenPath;


    public string tagName { get => _tagName; set => _tagName = value; }

    public string member { get => _member; set => _member = value; }

    public string properties { get => _properties; set => _properties = value; }

    public string property { get => _property; set => _property = value; }

    public string value { get => _value; set => _value = value; }

    /// <summary>
    /// Stored as a byte, so only indexes from 0 to 255 fit here.
    /// </summary>
    public byte PropertyIndex { get => _propertyIndex; set => _propertyIndex = value; }

    public string[] tagsName { get => _tagsName; set => _tagsName = value; }

    public string[] propertiesArray { get => _propertiesArray; set => _propertiesArray = value; }

    public string[] keys { get => _keys; set => _keys = value; }

    public string pageGuid { get => _pageGuid; set => _pageGuid = value; }

    public string docName { get => _docName; set => _docName = value; }

    public string screenPath { get => _screenPath; set => _screenPath = value; }
}
