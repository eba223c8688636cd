/*
 * Two POST endpoints on the tag controller. One takes parallel arrays of tag names, property lists
 * and group keys, and returns JSON that maps each key to "tagName;propertyIndex" strings built by
 * GetPropertiesFromTag. The other loads a ".gra" file from the graphics folder and returns the
 * Name text of the first item under its ScreenTags element. Before loading, IsInsideFolder
 * confirms that the built file path resolves under the graphics folder.
 */
using Kernel;
using Kernel.Helpers;
using Microsoft.AspNetCore.Mvc;
using System.Xml.Linq;
using WebAppServerApi.Helpers;
using WebAppServerApi.Models;

namespace WebAppServerApi.Controllers
{
    public partial class TagController : ControllerBase
    {
        private string[] GetPropertiesFromTag(string tagName,string properties)
        {
            string?[] regReslutList = JsonHelper.ConvertToStringArray(properties);

            // The name is formatted and its first character dropped, and only that remainder is
            // used for the runtime lookup.
            tagName = Kernel.Tag.TagManager.FormatName(tagName).Substring(1);

            Kernel.Tag.ITypeString? iTag = Kernel.Tag.TagManager.GetRuntimeTagFromTagName(tagName);

            string[]? res = null;
            string? ActGroopName;
            string?[] results;
            int resultsIndex = 0;
            int groopIndex=0;
            string? property;

            // The result array is sized before the tag check, but a non-ITag result returns null,
            // which GetTagsNamesFromMember skips.
            res = new string[regReslutList.Length];

            if (iTag is not Kernel.Tag.ITag)
            {
                return null;
            }

            // The prefix comes from the runtime tag's own Name value, not from the tagName string
            // passed in.
            ActGroopName = ((Kernel.Tag.ITag)iTag).Name.ValueString;

            resultsIndex=0;
            results = regReslutList;
            foreach (string? reg in results)
            {
                // Property names are uppercased before the index lookup.
                property = reg.ToUpper();
                groopIndex = ((Kernel.Tag.ITag)iTag).GetPropertyIndex(property);
                // For a tag named T1 whose property index comes back as 2, the entry is "T1;2",
                // one entry per requested property in input order.
                res[resultsIndex]= ActGroopName +";"+ groopIndex;
                resultsIndex++;
            }
            return res;
        }

        [HttpPost("getTagsNamesFromMember")]
        public string GetTagsNamesFromMember([FromBody] TagModel model)
        {
            string[]? resultList = null;
            string[] tagsNames;
            string[] properties;
            string[] propertyGroop;
            tagsNames = model.tagsName;
            properties = model.propertiesArray;
            propertyGroop = model.keys;

            var dict = new Dictionary<string, List<string>>();

            // The three arrays are read by the same index, so mismatched lengths return an empty
            // JSON object.
            if (tagsNames.Length != properties.Length) return JsonHelper.ConvertToJsonString(dict);
            if (tagsNames.Length != propertyGroop.Length) return JsonHelper.ConvertToJsonString(dict);

            for (int i = 0; i < tagsNames.Length; i++)
            {
                var groopId = propertyGroop[i];
                resultList = GetPropertiesFromTag(tagsNames[i], properties[i]);
                if (resultList is not null)
                {
                    // A repeated group key gets the new entries appended after the earlier ones,
                    // not replaced.
                    if (dict.ContainsKey(groopId))
                        dict[groopId].AddRange(resultList.ToList());
                    else
                        dict.Add(groopId, resultList.ToList());
                }
            }
            return JsonHelper.ConvertToJsonString(dict);
        }

        /// <summary>
        /// Return first screen tag from screen
        /// </summary>
        [HttpPost("getScrenTagDefault")]
        public string? GetScrenTagDefault([FromBody] TagModel model)
        {
            string? docName;
            string? strRes=null;

            docName = model.docName;

            if (string.IsNullOrEmpty(docName))
            {
                return null;
            }

            string filePath;
            filePath = Path.Combine(Paths.GraphicsPath, docName);
            // The ".gra" extension is added here, so docName is passed without it.
            filePath = filePath.Replace('\\', '/') + ".gra";
            // A docName such as "../x" that resolves outside the graphics folder returns null
            // before any file is read.
            if (!IsInsideFolder(Paths.GraphicsPath, filePath))
            {
                return null;
            }
            XDocument? screenXml;
            screenXml = XDocument.Load(filePath);
            if (screenXml == null)
                return null;
            // SingleOrDefault throws if the root has more than one ScreenTags child.
            XElement? screenXmlTag = screenXml?.Root?.Elements()
                .Where(e => e.Name.LocalName == "ScreenTags")
                .SingleOrDefault();
            if (screenXmlTag == null)

            {
                return null;
            }
            else
            {
                // Descendants searches at any depth under ScreenTags, so Items need not be a
                // direct child.
                XElement? itemsElement = screenXmlTag?.Descendants()
                    .Where(e => e.Name.LocalName == "Items")
                    .SingleOrDefault();
                if (itemsElement == null)
                {
                    return null;
                }
                else
                {
                    // In document order, the first descendant is the first child element of Items.
                    XElement? firstObjectElement = itemsElement?.Descendants()
                        .ElementAtOrDefault(0);
                    if (firstObjectElement == null)
                    {
                        return null;
                    }
                    else
                    {
                        XElement? screenTag=firstObjectElement?.Descendants()
                            .Where(e => e.Name.LocalName == "Name")
                            .SingleOrDefault();
                        if (screenTag == null)
                        {
                            return null;
                        }
                        else
                        {
                            strRes = screenTag?.Value;
                        }
                    }
                }

            }
            return strRes;
        }

        /// <summary>
        /// Returns true only when the full form of path starts with the full form of folder. An
        /// empty folder means the current directory.
        /// </summary>
        internal static bool IsInsideFolder(string? folder, string path)
        {
            string root = string.IsNullOrEmpty(folder) ? "." : folder.Replace('\\', '/');
            // The trailing separator stops a sibling such as "/gfx2" from matching the root
            // "/gfx". The ordinal comparison is case-sensitive.
            root = Path.TrimEndingDirectorySeparator(Path.GetFullPath(root)) + Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(root, StringComparison.Ordinal);
        }
    }
}
