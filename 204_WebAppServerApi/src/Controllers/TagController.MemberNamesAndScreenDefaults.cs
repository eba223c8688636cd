/*
 * Serves two POST endpoints. The first pairs each caller key with a tag name and a JSON list of
 * property names. It resolves each tag through the runtime tag registry and returns a JSON object
 * mapping keys to "tagName;propertyIndex" strings. The second loads a graphics document from the
 * graphics folder and returns the key of its first screen tag. Each call creates its own editor
 * and dictionary, so requests share no state.
 */
using Kernel.Tag;

using Graphics;

using Microsoft.AspNetCore.Mvc;

using WebAppServerApi.Helpers;
using WebAppServerApi.Models;

namespace WebAppServerApi.Controllers;

public partial class TagController : ControllerBase
{
    [HttpPost("getTagsNamesFromMember")]
    public string GetTagsNamesFromMember([FromBody] TagModel model)
    {
        string[] names = model.tagsName;
        string[] keys = model.keys;
        string[] propertiesName = model.propertiesArray;

        Dictionary<string, List<string>> jsonObject = new();
        // All three arrays must be the same length; otherwise no pair is processed and an empty
        // JSON object is returned.
        if (names.Length == propertiesName.Length && names.Length == keys.Length)
        {
            for (int i = 0; i < names.Length; i++)
            {
                string key = keys[i];
                string[] values = GetTagPropertyIndexes(names[i], propertiesName[i]);
                if (values != null)
                {
                    // Repeated keys merge, so two tags sent under key "a" yield one list holding
                    // both tags' entries.
                    if (jsonObject.ContainsKey(key))
                    {
                        jsonObject[key].AddRange(values.ToList());
                    }
                    else
                    {
                        jsonObject.Add(key, values.ToList());
                    }
                }

            }
        }
        return JsonHelper.ConvertToJsonString(jsonObject);



    }
    private string[] GetTagPropertyIndexes(string tagName, string properties)
    {
        string[] result = null;
        ITypeString runtimeTag = null;
        string[] propertyNames = JsonHelper.ConvertToStringArray(properties);
        tagName = TagManager.FormatName(tagName)[1..];
        runtimeTag = TagManager.GetRuntimeTagFromTagName(tagName);
        // A null result, whether the tag is unknown or not an ITag, makes the caller skip this
        // entry.
        if (runtimeTag != null)
        {
            if (runtimeTag is ITag tag)
            {
                string name = tag.Name.ValueString;
                result = new string[propertyNames.Length];
                for (int index = 0; index < propertyNames.Length; index++)
                {
                    // Names are upper-cased before lookup, so "value" and "VALUE" give the same
                    // index; an entry reads like "Tank1;3".
                    int propertyIndex = tag.GetPropertyIndex(propertyNames[index].ToUpper());
                    result[index] = name + ";" + propertyIndex;
                }
            }
        }

        return result;
    }

    [HttpPost("getScrenTagDefault")]
    public string GetScrenTagDefault([FromBody] TagModel model)
    {

        string doc = model.docName;


        if (string.IsNullOrEmpty(doc))
        {
            return null;
        }

        string defaultScreenValue = null;
        string path = Path.Combine(Kernel.Helpers.Paths.GraphicsPath, doc);

        GEditor editor = new();
        GDocument page = editor.CreateDocument(path) as GDocument;

        if (page != null)
        {

            string pageName;
            // A doc holding a slash is compared with the full document name, backslashes turned
            // into slashes; otherwise with the bare page name.
            if (doc.Contains('/'))
            {
                pageName = page.FullNameDocument.Replace("\\", '/'.ToString());
            }
            else
            {
                pageName = page.Name;
            }

            // On a mismatch the result stays null.
            if (pageName == doc)
            {
                // On an empty dictionary this yields the default pair, whose key is null, so null
                // is returned.
                var SelectedScreen = page.ScreenTags.Dic.ElementAtOrDefault(0);
                defaultScreenValue = SelectedScreen.Key;
            }

            return defaultScreenValue;
        }
        else
        {
            return null;
        }

    }


}
