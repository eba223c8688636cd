/*
 * Resolves a client-supplied tag name to a runtime tag through TagManager and returns text about
 * it: a semicolon-separated name/property/index triple, a property name for an index, tag names,
 * values, or the last segment of the tag's path. Most endpoints format the name with
 * TagManager.FormatName, drop its first character, look the tag up, and return an empty string
 * when nothing is found. Name and value rendering is handed to TagHelper; the controller only
 * picks the tag and the member to pass along.
 */
using System; using System.Collections.Generic; using System.Linq; using Kernel.Tag; using Microsoft.AspNetCore.Mvc; using WebAppServerApi.Helpers; using WebAppServerApi.Models;

namespace WebAppServerApi.Controllers;

public partial class TagController : ControllerBase
{
    /// <summary>
    /// Returns "name;property;index". An ITag with no matching property yields something like
    /// "PUMP1;VALUE;0", and any exception yields "".
    /// </summary>
    [HttpGet("getTagPropertyInfo/{tagName}")]
    public string GetTagPropertyInfo(string tagName)
    {
        string ret = "";
        string tagTruncName = "";
        string tagPropertyName = "";
        int tagPropInd = 0;
        
        try 
        {

            string runtTagName = TagManager.FormatName(tagName);

            if (runtTagName.StartsWith('@'))
                runtTagName = runtTagName.Substring(1);

            tagPropertyName = "VALUE";

            ITypeString? t = TagManager.GetRuntimeTagFromTagName(runtTagName);

            // If the full name does not resolve to a real tag, the part before the last dot is
            // tried, so "TANK.LEVEL" falls back to tag "TANK" with LEVEL as the property. A name
            // with no dot makes Substring throw, and the catch turns that into "".
            if (t is null || TagManager.IsDummyTag(t))
                t = TagManager.GetRuntimeTagFromTagName(tagName.Substring(0, tagName.LastIndexOf('.')).ToUpper());

            if (t is not null && !TagManager.IsDummyTag(t))
            {
                string propertyName = tagName.Substring(tagName.LastIndexOf('.') + 1).ToUpper();

                // A leading underscore is dropped.
                if (propertyName.StartsWith('_'))
                    propertyName = propertyName.Substring(1);

                if (t is ITag)
                {
                    tagTruncName = ((ITag)t).Name.ValueString;

                    // A name ending in ".Value" addresses the tag's own value, so that suffix is
                    // trimmed from the reported name and the property stays VALUE.
                    if (runtTagName.EndsWith(".Value"))
                    {
                        if (tagTruncName.LastIndexOf(".Value") >= 0)
                            tagTruncName = tagTruncName.Substring(0, tagTruncName.LastIndexOf(".Value"));
                    }
                    else if (tagName.Contains('.'))
                    {
                        // The first PropArrayNames entry whose property name equals the suffix
                        // ends the search. Its index is recorded only when the parent path also
                        // resolves to a non-dummy tag; otherwise VALUE and 0 remain.
                        foreach(byte tagPropInd2 in Enum.GetValues(typeof(PropArrayNames)))
                        {
                            if (((ITag)t).GetPropertyName(tagPropInd2) == propertyName)
                            {
                                ITag? parentTag = TagManager.GetRuntimeTagFromTagName(tagName.Substring(0, tagName.LastIndexOf('.'))) as ITag;

                                if (parentTag != null && !TagManager.IsDummyTag(parentTag))
                                {
                                    tagPropertyName = propertyName;
                                    tagPropInd = tagPropInd2;
                                }
                                break;
                            }
                        }
                    }
                }
                else if (t is DynamicVector)
                {
                    // Vectors and other non-ITag objects report the suffix as the property with
                    // index 1, while a TagManager keeps VALUE and 0.
                    tagTruncName = TagManager.GetVectorFullName((DynamicVector)t).ToUpper();
                    tagPropertyName = propertyName;
                    tagPropInd = 1;
                }
                else if (t is TagManager)
                {
                    tagTruncName = ((TagManager)t).Name.ToUpper();
                }
                else
                {
                    tagPropertyName = propertyName;
                    tagPropInd = 1;
                }
            }

            // Only the segment after the last slash is kept, so "A/B/C" gives "C".
            if (tagTruncName.Contains('/'))
              tagTruncName = tagTruncName.Substring(tagTruncName.LastIndexOf('/') + 1);

            ret = tagTruncName + ";" + tagPropertyName + ";" + ((byte) tagPropInd).ToString();

            return ret;
        }
        catch
        {
          ret = "";  
        }
     
      return ret;
    }
    
    [HttpPost("getTagPropertyName")]
    public string GetTagPropertyName([FromBody] TagModel model)
    {
        // Substring(1) drops the first character without checking it, unlike GetTagPropertyInfo,
        // which removes it only when it is '@'.
        string tagTruncName = TagManager.FormatName(model.tagName).Substring(1);
        ITypeString? t = TagManager.GetRuntimeTagFromTagName(tagTruncName);
        
        if (t is null)
          return "";
        
        // Only ITag objects expose indexed property names here; every other type gives "".
        if (t is ITag)
          return ((ITag) t).GetPropertyName(model.PropertyIndex);

        return "";

    }
    
    [HttpPost("getTagNames")]
    public string GetTagNames([FromBody] TagModel model)
    {
        return GetTagNamesByName(model.tagName);
    }

    private string GetTagNamesByName(string tagName)
    {
        string tagTruncName = TagManager.FormatName(tagName).Substring(1);
        ITypeString? t = TagManager.GetRuntimeTagFromTagName(tagTruncName);

        // A failed lookup passes null straight to TagHelper.GetTagNames, with no empty-string
        // shortcut as in the other endpoints.
        return TagHelper.GetTagNames(t);
    }

    [HttpPost("getTagValues")]
    public string GetTagValues([FromBody] TagModel model)
    {
    	string runtTagName = model.tagName;

        // An empty or null name returns "" before FormatName and Substring(1) run on it.
        if (string.IsNullOrEmpty(runtTagName))
          return "";

    	string tagTruncName = TagManager.FormatName(runtTagName).Substring(1);
    	
        ITypeString? t = TagManager.GetRuntimeTagFromTagName(tagTruncName);

        if (t is null)
          return "";
       
        return TagHelper.GetValuesFromTag(t, model.member);
    }    

    [HttpPost("getTagFullName")]
    public string GetTagFullName([FromBody] TagModel model)
    {
    	string tagName = TagManager.FormatName(model.tagName).Substring(1);
    	string ret = "";

        ITypeString? tTest = TagManager.GetRuntimeTagFromTagName(tagName);
          
        if (tTest is null)
          return "";

        // The enumerator gets the name with '@' put back in front, and only its first entry is
        // used.
        VectorGeneralTagEnumerator iEntries = new VectorGeneralTagEnumerator("@" + tagName, null);
          
        if (iEntries.MoveNext())
        {
          KeyValuePair<EnumTagStringErrors, string> errorCode = iEntries.Current.ErrorCode;

          if (errorCode.Key == EnumTagStringErrors.NoError)
          {
            // Only the last path segment is returned: Parent "A\B" and TagName "T" give "A/B/T",
            // which then becomes "T".
            ret = iEntries.Current.Parent.Replace("\\", "/") + "/" + iEntries.Current.TagName;

            if (ret.Contains('/'))
                ret = ret.Split('/')[ret.Split('/').Length - 1];

            // The enumerator is disposed on both the success path and the fall-through path.
            iEntries.Dispose();
            return ret;
          }
        }

        iEntries.Dispose();
        
        return "";
    }
    
    [HttpPost("getTagNamesFromMember1")]
    public string GetTagNamesFromMember1([FromBody] TagModel model)
    {
    	string tagName = model.tagName;
    	string tagMember = model.member;

    	ITypeString? t;

    	if (string.IsNullOrEmpty(tagName))
    		return "";

    	tagName = TagManager.FormatName(tagName);
    	tagName = tagName.Substring(1);

        t = TagManager.GetRuntimeTagFromTagName(tagName);
        
        if (t is null)
            return "";

        // The member string is passed unchanged to TagHelper.GetNameFromTag, after the same prefix
        // handling as GetTagValues.
        return TagHelper.GetNameFromTag(t, tagMember);

    }
    
    [HttpPost("getTagNamesFromMember")]
    public string[] GetTagPropertiesIndexes([FromBody] TagModel model)
    {
    	string tagName = model.tagName;
    	string properties = model.properties;

    	// The raw name and properties string are passed on without FormatName or a null check.
    	return GetPropertiesFromTag(tagName, properties);

    }


}
