/*
 * Answers HTTP lookups that turn a tag name from the client into names, property names and values
 * of runtime tags, each handled by a separate action on this controller part. Most actions first
 * normalize the name with TagManager.FormatName, drop its first character, and resolve it with
 * TagManager.GetRuntimeTagFromTagName. The rest of the work is handed to TagHelper or a tag
 * enumerator, or done inline. Lookups that find nothing usually give an empty string rather than
 * an error status.
 */
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Primitives;
using Kernel.Tag;
using GrpcService;
using ServiceCommonTypes;
using GrpcEnums = GrpcService.GrpcEnums;
using Editors;
using WebAppServerApi.Models;
using WebAppServerApi.Helpers;

namespace WebAppServerApi.Controllers
{
    [ApiController]
    [Route("[controller]")]
    public partial class TagController : ControllerBase
    {

        /// <summary>
        /// Returns "name;property;index" for a name such as "TANK1.HI". When nothing resolves, name
        /// stays empty and the defaults give ";VALUE;0". Any exception, including Substring(0, -1)
        /// on a name without '.' when the first lookup fails, yields "".
        /// </summary>
        [HttpGet("getTagPropertyInfo/{tagName}")]
        public string GetTagPropertyInfo(string tagName)
        {
            try
            {
                string d = TagManager.FormatName(tagName);
                if (d.StartsWith('@'))
                    d = d.Substring(1);

                string name = "";
                string pName = "VALUE";
                int pIndex = 0;

                ITypeString? t = null;
                string attr = null;
                ITag? vectorTag = null;

                // If the full name does not resolve to a real tag, the part before the last '.' is
                // tried instead, uppercased, so "TANK1.HI" falls back to "TANK1".
                t = TagManager.GetRuntimeTagFromTagName(d);
                if (t == null || TagManager.IsDummyTag(t))
                    t = TagManager.GetRuntimeTagFromTagName(tagName.Substring(0, tagName.LastIndexOf('.')).ToUpper());

                if (t != null && !TagManager.IsDummyTag(t))
                {
                    attr = tagName.Substring(tagName.LastIndexOf('.') + 1).ToUpper();
                    // A leading underscore is dropped, so "_HI" becomes "HI".
                    if (attr.StartsWith('_'))
                        attr = attr.Substring(1);

                    if (t is ITag)
                    {
                        name = (t as ITag).Name.ValueString;

                        // A name ending in ".Value" keeps the defaults VALUE and 0, and ".Value"
                        // is cut from the reported name.
                        if (d.EndsWith(".Value"))
                        {
                            int valueIndex = name.LastIndexOf(".Value");
                            if (valueIndex >= 0)
                                name = name.Substring(0, valueIndex);
                        }
                        else if (tagName.Contains('.'))
                        {
                            // Each PropArrayNames value is tried as a byte index until the tag's
                            // property name at that index equals attr. Only the first match is
                            // used, and the loop stops even if the owning tag is missing.
                            Array names = Enum.GetValues(typeof(PropArrayNames));
                            foreach (byte item in names)
                            {
                                if ((t as ITag).GetPropertyName(item) == attr)
                                {
                                    // The property info is only set when the part before the last
                                    // '.' resolves to a tag that is not a dummy.
                                    vectorTag = TagManager.GetRuntimeTagFromTagName(tagName.Substring(0, tagName.LastIndexOf('.'))) as ITag;
                                    if (vectorTag != null & !TagManager.IsDummyTag((ITypeString)vectorTag))
                                    {
                                        pName = attr;
                                        pIndex = item;
                                    }
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Tags that are not ITag always report index 1 and the uppercased suffix
                        // as property name.
                        if (t is DynamicVector)
                        {
                            name = TagManager.GetVectorFullName(t as DynamicVector).ToUpper();
                        }
                        else if (t is TagManager)
                        {
                            name = (t as TagManager).Name.ToUpper();
                        }

                        pName = attr;
                        pIndex = 1;
                    }
                }

                // Only the segment after the last '/' is kept. For "A/B/C" this gives "C".
                if (name.Contains('/'))
                {
                    name = name.Substring(name.LastIndexOf('/') + 1);
                }

                var props = $"{name};{pName};{pIndex}";

                return props;
            }
            catch
            {
                return "";
            }

        }




        [HttpPost("getTagPropertyName")]
        public string GetTagPropertyName([FromBody] TagModel model)
        {

            // Unlike GetTagPropertyInfo, the first character of the formatted name is dropped
            // without checking that it is '@'.
            string tagName = TagManager.FormatName(model.tagName).Substring(1);
            var tag = TagManager.GetRuntimeTagFromTagName(tagName);
            if (tag is ITag)
            {

                // Gives the name of the property at the requested index, or "" when the name is
                // not an ITag.
                var pName = (tag as ITag)?.GetPropertyName((int)model.PropertyIndex);

                return pName;
            }
            return "";
        }




        [HttpPost("getTagNames")]
        public string GetTagNames([FromBody] TagModel model)
        {
            string newName = model.tagName;
            // The local function reads newName from the enclosing method. The tag is passed to
            // TagHelper even when the lookup gives null.
            return getFromTag();

            string getFromTag()
            {
                string tagName = TagManager.FormatName(newName).Substring(1);
                var tag = TagManager.GetRuntimeTagFromTagName(tagName);

                return TagHelper.GetTagNames(tag);

            }
        }

        [HttpPost("getTagValues")]
        public string GetTagValues([FromBody] TagModel model)
        {

            string newName = model.tagName;
            return getFromTag();

            string getFromTag()
            {


                // Null or empty names, and names that do not resolve, both give "".
                if (string.IsNullOrEmpty(newName))
                {
                    return "";
                }

                string tagName = TagManager.FormatName(newName).Substring(1);
                var tag = TagManager.GetRuntimeTagFromTagName(tagName);

                if (tag == null)
                    return "";

                return TagHelper.GetValuesFromTag(tag, model.member);

            }


        }




        [HttpPost("getTagFullName")]
        public string GetTagFullName([FromBody] TagModel model)
        {
            string tagName = model.tagName;
            string fullName = "";

            tagName = TagManager.FormatName(tagName).Substring(1);
            var tag = TagManager.GetRuntimeTagFromTagName(tagName);

            if (tag == null)
                return "";

            // "@" is put back in front because the enumerator is given the full tag string. Only
            // its first entry is read.
            TagEnumerator en = new VectorGeneralTagEnumerator("@" + tagName, null);
            if (en.MoveNext())
            {
                KeyValuePair<EnumTagStringErrors, string> er = en.Current.ErrorCode;
                if (er.Key == EnumTagStringErrors.OK)
                {
                    // Backslashes in the parent path become '/', so parent "A\B" and tag "T" give
                    // "A/B/T".
                    string parent = en.Current.Parent.Replace("\\", "/");
                    fullName = parent + "/" + en.Current.TagName;
                }
            }
            en.Dispose();


            // Only the last path segment is returned, so "A/B/T" becomes "T". An empty enumerator
            // or an error code gives "".
            if (fullName.Contains('/'))
            {
                var split = fullName.Split('/');
                fullName = split[split.Length - 1];
            }



            return fullName;

        }


        [HttpPost("getTagNamesFromMember1")]
        public string GetTagNamesFromMember1([FromBody] TagModel model)
        {
            string newName = model.tagName;

            if (string.IsNullOrEmpty(newName))
                return "";

            // Same checks as GetTagValues, but TagHelper.GetNameFromTag gives the name for
            // model.member.
            string tagName = TagManager.FormatName(newName).Substring(1);
            var tag = TagManager.GetRuntimeTagFromTagName(tagName);

            if (tag == null)
                return "";

            return TagHelper.GetNameFromTag(tag, model.member);
        }



        [HttpPost("getTagNamesFromMember")]
        public string[] GetTagPropertiesIndexes([FromBody] TagModel model)
        {
            // Served at route getTagNamesFromMember. The tag name and property list go to the
            // two-argument overload, and its array is returned unchanged.
            var res = GetTagPropertiesIndexes(model.tagName, model.properties);

            return res;
        }
    }
}
