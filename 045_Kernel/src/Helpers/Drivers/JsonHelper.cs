/*
 * Finds driver JSON files in the driver configuration folder and reads their fields into
 * configuration items, flags and lookup lists. A document is found either by a
 * "Driver/<fileName>/" prefix of a document name (GetJsonDoc) or by a case-insensitive file name
 * (GetJsonDocByType). The parsing methods then read keys without regard to case through
 * getValueFromJValue and getValuesFromJArray. Most readers return a default such as null, false,
 * -1 or an empty list when a section is missing, rather than throwing. The static dependents
 * dictionary is built by UpdateDicItemsDependents and read by GetItemsDepedentValue, so it must be
 * built before any lookup.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Ports;
using System.Linq;
using ConfigSuite.ProjectSettings;
using Kernel.Messages;
using Newtonsoft.Json.Linq;

namespace Kernel.Helpers.Drivers
{
    /// <summary>
    /// Holds only static members; the dependents dictionary and the event are the only state, and
    /// both are shared by the whole process.
    /// </summary>
    public class JsonHelper
    {
        /// <summary>
        /// Keyed by driver name, then by a dependency value, and gives the item names whose
        /// semicolon-separated value lists contain that value; it stays null until
        /// UpdateDicItemsDependents first runs.
        /// </summary>
        public static Dictionary<string, Dictionary<string, List<string>>> dicItemsDependents;
        public static event PropertyChangedEventHandler PropertyChanged;
        private static void OnPropertyChanged(string propertyName = "")
        {
            // Copying the event to a local first means a handler removed after the null check
            // cannot turn the call into a null invocation; the sender is null because the event is
            // static.
            PropertyChangedEventHandler propertyChangedEventHandler = PropertyChanged;
            if (propertyChangedEventHandler != null)
            {
                propertyChangedEventHandler(null, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Returns true unless "showStatus" parses as false; a null document, a missing key, a JSON
        /// null, an unparseable text or any exception all give true. The value is parsed from its
        /// text form, so a JSON boolean (text "True") and a string "false" both work.
        /// </summary>
        public static bool CheckStatus(JObject jsonDoc)
        {
            try
            {
                var retValue = true;
                if (jsonDoc != null)
                {
                    var jValShowStatus = jsonDoc.GetValue("showStatus", StringComparison.CurrentCultureIgnoreCase) as JValue;
                    if (jValShowStatus?.Value != null)
                    {
                        if (bool.TryParse(jValShowStatus.Value.ToString(), out var res))
                        {
                            retValue = res;
                        }
                    }
                }
                return retValue;
            }
            catch
            {
                return true;
            }
        }

        /// <summary>
        /// Returns the first file, in Directory.GetFiles order, whose name without extension fits
        /// the pattern "Driver/&lt;name&gt;/". For example "Driver/Modbus/Settings" matches
        /// Modbus.json. The trailing slash stops a shorter file such as Mod.json from matching it.
        /// A null name, an unreadable file or invalid JSON is logged and gives null.
        /// </summary>
        public static JObject GetJsonDoc(string docName)
        {
            JObject jsonDocFinded = null;
            try
            {
                const string driverConfigDir = "Driver";
                var path = Paths.DriverConfigPath;
                if (Directory.Exists(path))
                {
                    var files = Directory.GetFiles(path, "*.json");
                    for (var i = 0; i < files.Length; i++)
                    {
                        var file = files[i];
                        var fileName = Path.GetFileNameWithoutExtension(file);
                        // Trim removes only outer whitespace, and StartsWith here is
                        // case-sensitive and culture-sensitive, so "driver/modbus/x" does not
                        // match Modbus.json.
                        if (!docName.Trim().StartsWith($"{driverConfigDir}/{fileName}/")) continue;
                        jsonDocFinded = JObject.Parse(File.ReadAllText(file));
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Log(
                    ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error,
                    ex);
            }

            return jsonDocFinded;
        }

        /// <summary>
        /// Matches the file name to the type ignoring case, so type "MODBUS" finds modbus.json; a
        /// missing folder or no match gives null, and parse or IO errors are logged.
        /// </summary>
        public static JObject GetJsonDocByType(string type)
        {
            JObject jsonDocFinded = null;
            try
            {
                var path = Paths.DriverConfigPath;
                if (Directory.Exists(path))
                {
                    var files = Directory.GetFiles(path, "*.json");
                    for (var i = 0; i < files.Length; i++)
                    {
                        var file = files[i];
                        var fileName = Path.GetFileNameWithoutExtension(file);
                        // A null type matches no file, so the loop runs out and null is returned.
                        if (type == null) continue;
                        if (fileName.ToUpper() != type.ToUpper()) continue;
                        jsonDocFinded = JObject.Parse(File.ReadAllText(file));
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Log(
                    ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error,
                    ex);
            }

            return jsonDocFinded;
        }

        /// <summary>
        /// Turns each entry of the "document" array into a ConfigurationItem, skipping entries that
        /// have no "name" key or whose "name" is not a plain value. Each entry must be a JSON
        /// object, because the cast below is unguarded and this method catches nothing. A missing
        /// or non-array "document", or a null document, gives an empty list.
        /// </summary>
        public static List<ConfigurationItem> GetDocProperties(JObject jsonDoc)
        {
            var items = new List<ConfigurationItem>();
            if (jsonDoc != null)
            {
                //documento
                var jArrayDocument = jsonDoc.GetValue("document", StringComparison.CurrentCultureIgnoreCase) as JArray;
                if (jArrayDocument != null)
                {
                    foreach (var jToken in jArrayDocument)
                    {
                        var jDocItem = (JObject)jToken;
                        var item = new ConfigurationItem();
                        item.Name = getValueFromJValue(jDocItem, "name");
                        if (item.Name == null) continue;
                        // Comm keeps its default unless the text parses as a boolean.
                        var commValue = getValueFromJValue(jDocItem, "comm");
                        if (commValue != null && bool.TryParse(commValue, out var isComm))
                        {
                            item.Comm = isComm;
                        }

                        item.Row = getValueFromJValue(jDocItem, "row");
                        item.MarginLeft = getValueFromJValue(jDocItem, "marginLeft");
                        item.MarginRight = getValueFromJValue(jDocItem, "marginRight");
                        item.Width = getValueFromJValue(jDocItem, "width");
                        // Both a missing width and an explicit JSON null (which getValueFromJValue
                        // turns into "") fall back to "100".
                        if (string.IsNullOrEmpty(item.Width))
                        {
                            item.Width = "100";
                        }

                        item.DefaultValue = getValueFromJValue(jDocItem, "default");
                        item.Label = getValueFromJValue(jDocItem, "label");
                        if (string.IsNullOrEmpty(item.Label))
                        {
                            item.Label = item.Name;
                        }

                        var component = getValueFromJValue(jDocItem, "component");
                        // Only a missing key yields "textbox": "component": null gives "" from
                        // getValueFromJValue, and "".ToLower() stays "".
                        item.Component = component?.ToLower() ?? "textbox";
                        item.Items = getValuesFromJArray(jDocItem, "items");
                        //visible dependecy
                        var jObjvisible = jDocItem.GetValue("visible", StringComparison.CurrentCultureIgnoreCase) as JObject;
                        if (jObjvisible != null)
                        {
                            var property = getValueFromJValue(jObjvisible, "property");
                            var values = new List<string>();
                            var value = getValueFromJValue(jObjvisible, "value");
                            if (value != null)
                            {
                                values.Add(value);
                            }
                            else
                            {
                                values = getValuesFromJArray(jObjvisible, "value");
                            }
                            if (!string.IsNullOrEmpty(property) && values.Count > 0)
                            {
                                item.VisibleDepedency = new KeyValuePair<string, List<string>>(property, values);
                            }
                        }

                        var isWorksheetTxt = getValueFromJValue(jDocItem, "isWorksheet");
                        // TryParse fails on null or any non-boolean text, so IsWorksheet is true
                        // only for a parseable true.
                        item.IsWorksheet = bool.TryParse(isWorksheetTxt, out var work) && work;

                        items.Add(item);
                    }
                }
            }

            return items;
        }

        // Flags of the driver manifest; a missing or unparseable flag is false.
        public static bool CheckTagIntegration(JObject jsonDoc) => CheckProperty(jsonDoc, "tagIntegration");
        public static bool CheckTagIntegrationOffline(JObject jsonDoc) => CheckProperty(jsonDoc, "tagIntegrationOffline");
        public static bool CheckReadWriteGrouped(JObject jsonDoc) => CheckProperty(jsonDoc, "isReadWriteGrouped");
        public static bool HideReadOnlyOnScreen(JObject jsonDoc) => CheckProperty(jsonDoc, "hideReadOnlyOnScreen");

        /// <summary>
        /// Parses the named key as CheckStatus does, but the default is false and there is no
        /// exception handling.
        /// </summary>
        public static bool CheckProperty(JObject jsonDoc, string property)
        {
            if (jsonDoc != null)
            {
                var jValue = jsonDoc.GetValue(property, StringComparison.CurrentCultureIgnoreCase) as JValue;
                if (jValue?.Value != null)
                {
                    if (bool.TryParse(jValue.Value.ToString(), out var res))
                    {
                        return res;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Reads {"useStructure":{"isEnabled":..., "property":...}}. Comparing the upper-cased text
        /// with "TRUE" accepts a JSON true (text "True") and a string "true". PropertyName becomes
        /// "" when it is missing.
        /// </summary>
        public static (bool IsEnabled, string PropertyName) CheckStructureInfo(JObject jsonDoc)
        {
            if (jsonDoc == null)
                return (false, "");

            var jObjectUseStructure = jsonDoc.GetValue("useStructure", StringComparison.CurrentCultureIgnoreCase) as JObject;

            if (jObjectUseStructure != null)
            {
                var useStructure = getValueFromJValue(jObjectUseStructure, "isEnabled");
                var useStructureValue = getValueFromJValue(jObjectUseStructure, "property");
                return (useStructure != null && useStructure.ToUpper() == "TRUE", useStructureValue ?? "");
            }

            return (false, "");
        }

        /// <summary>
        /// Gives null when no document matches the name, because GetReadWriteProperties returns
        /// null for a null document.
        /// </summary>
        public static ConfigurationItem GetReadProperties(string docName)
        {
            var readJsonDoc = GetJsonDoc(docName);
            var retValue = GetReadWriteProperties(true, readJsonDoc);

            return retValue;
        }

        /// <summary>
        /// For any non-null document this returns a new item, even when the "read" or "write"
        /// section is absent, so callers get default Show and Label values in that case. Show
        /// changes only when the text parses as a boolean. Errors are logged and give null.
        /// </summary>
        public static ConfigurationItem GetReadWriteProperties(bool isRead, JObject jsonDoc)
        {
            try
            {
                string showTxt;
                string label;
                bool show;
                JObject jObject;
                string readWrite;

                ConfigurationItem retValue = null;

                if (jsonDoc != null)
                {
                    retValue = new ConfigurationItem();
                    readWrite = isRead ? "read" : "write";
                    jObject = jsonDoc.GetValue(readWrite, StringComparison.CurrentCultureIgnoreCase) as JObject;
                    if (jObject != null)
                    {
                        //visible
                        showTxt = getValueFromJValue(jObject, "show");
                        if (bool.TryParse(showTxt, out show))
                        {
                            retValue.Show = show;
                        }

                        //label
                        label = getValueFromJValue(jObject, "label");
                        if (label != null)
                        {
                            retValue.Label = label;
                        }
                    }
                }
                return retValue;
            }
            catch (Exception ex)
            {
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, "JsonDoc Error: ", ex);
                return null;
            }
        }

        /// <summary>
        /// Lists the "name" of each "items" entry in file order, leaving out missing or empty
        /// names; each entry must be a JSON object.
        /// </summary>
        public static List<string> GetOrderOfItemsProperties(string docName)
        {
            var itemsList = new List<string>();
            var jsonDoc = GetJsonDoc(docName);

            if (jsonDoc != null)
            {
                var jArrayDocument = jsonDoc.GetValue("items", StringComparison.CurrentCultureIgnoreCase) as JArray;
                if (jArrayDocument != null)
                {
                    foreach (var jToken in jArrayDocument)
                    {
                        var jItem = (JObject)jToken;
                        var name = getValueFromJValue(jItem, "name");
                        if (!string.IsNullOrEmpty(name))
                        {
                            itemsList.Add(name);
                        }
                    }
                }
            }

            return itemsList;
        }

        /// <summary>
        /// Looks up the document by name and falls back to false when it is not found.
        /// </summary>
        public static bool NeedSubscribeItems(string docName)
        {
            return NeedSubscribeItems(GetJsonDoc(docName));
        }

        /// <summary>
        /// False for a null object, a missing key, unparseable text or any exception; the token's
        /// text form is parsed, so a JSON boolean and a string both work.
        /// </summary>
        public static bool NeedSubscribeItems(JObject jObject)
        {
            try
            {
                var valueTxt = jObject?.GetValue("subscribeItems", StringComparison.CurrentCultureIgnoreCase);
                if (valueTxt != null)
                {
                    if (bool.TryParse(valueTxt.ToString(), out var value))
                    {
                        return value;
                    }
                }

                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Needs {"autoRead":{"property":"p","values":[...]}} and returns ("p", values as text)
        /// with JSON nulls skipped. A missing section, property or array gives null. An array entry
        /// that is an object or array fails the JValue cast.
        /// </summary>
        public static Tuple<string, List<string>> GetAutoReadDictionary(JObject jObject)
        {
            if (jObject != null)
            {
                var jItem = jObject.GetValue("autoRead", StringComparison.CurrentCultureIgnoreCase) as JObject;
                if (jItem != null)
                {
                    var propertyValue = getValueFromJValue(jItem, "property");
                    if (propertyValue != null)
                    {
                        var jArrayValues = jItem.GetValue("values", StringComparison.CurrentCultureIgnoreCase) as JArray;
                        if (jArrayValues != null)
                        {
                            var valuesList = new List<string>();
                            foreach (var jToken in jArrayValues)
                            {
                                var jValue = (JValue)jToken;
                                if (jValue.Value != null)
                                {
                                    valuesList.Add(jValue.Value.ToString());
                                }
                            }

                            return new Tuple<string, List<string>>(propertyValue, valuesList);
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Gives the zero-based position of the first "items" entry whose "multiitems" is "multi"
        /// or "true" in any case, or -1 when there is none. i starts at -1 and is raised before the
        /// test, so for items [a, b{multiitems:"Multi"}] the result is 1.
        /// </summary>
        public static int GetMultiIndex(string docName)
        {
            var index = -1;
            var jsonDoc = GetJsonDoc(docName);

            if (jsonDoc != null)
            {
                var jArrayDocument = jsonDoc.GetValue("items", StringComparison.CurrentCultureIgnoreCase) as JArray;
                if (jArrayDocument != null)
                {
                    var i = -1;
                    foreach (var jToken in jArrayDocument)
                    {
                        var jObj = (JObject)jToken;
                        i++;
                        var multiItems = getValueFromJValue(jObj, "multiitems");
                        if (multiItems != null && (multiItems.ToLower() == "multi" || multiItems.ToLower() == "true"))
                        {
                            index = i;
                            break;
                        }
                    }
                }
            }

            return index;
        }

        /// <summary>
        /// Returns [column, values] or [column, values, disableValue] from an "isEnable" object, or
        /// null when there is no section, no column or no values. "values" is read as a single
        /// text, not as an array.
        /// </summary>
        public static string[] getIsEnableParams(JObject jObject)
        {
            string[] retValue = null;
            if (jObject != null)
            {
                var isEnable = jObject.GetValue("isEnable", StringComparison.CurrentCultureIgnoreCase) as JObject;
                if (isEnable != null)
                {
                    var disableValue = getValueFromJValue(isEnable, "disableValue");
                    var column = getValueFromJValue(isEnable, "column");
                    var values = getValueFromJValue(isEnable, "values");
                    if (column == null)
                        return retValue; //nao eh pra ter 'isEnable' sem 'column'
                    if (values == null)
                        return retValue; //nao eh pra ter 'isEnable' sem 'values'
                    // The array length tells callers whether a disable value is present;
                    // GetDisabledItems uses only the three-element form.
                    retValue = disableValue != null ? new string[3] : new string[2];
                    retValue[0] = column;
                    retValue[1] = values;
                    if (disableValue != null)
                    {
                        retValue[2] = getValueFromJValue(isEnable, "disableValue");
                    }

                    var index = 0;
                    // A numeric column is shifted by one, so "2" becomes "3"; text that is not a
                    // number is left unchanged.
                    if (int.TryParse(retValue[0], out index))
                    {
                        retValue[0] = (index + 1).ToString();
                    }
                }
            }
            return retValue;
        }

        /// <summary>
        /// Has three outcomes: null when the key is missing or holds an object or array, "" when it
        /// holds JSON null, and otherwise the value's text (a boolean true gives "True"). Keys
        /// match without regard to case, and jObj must not be null.
        /// </summary>
        public static string getValueFromJValue(JObject jObj, string key)
        {
            var jVal = jObj.GetValue(key, StringComparison.CurrentCultureIgnoreCase) as JValue;
            if (jVal?.Value != null)
            {
                return jVal.Value.ToString();
            }

            return jVal != null ? "" : null;
        }

        /// <summary>
        /// For an array, collects the text of each non-null scalar. When a dictionary is passed,
        /// object entries with both "content" and "selectedParent" are added to it as content →
        /// selectedParent, and Dictionary.Add throws on a repeated content. For a scalar, only the
        /// marker "#SERIAL PORT#" (in any case) gives a result: the system serial port names. Any
        /// other scalar or a missing key gives an empty list.
        /// </summary>
        public static List<string> getValuesFromJArray(JObject jObj, string key, Dictionary<string, string> dic = null)
        {
            var retValue = new List<string>();
            var value = jObj.GetValue(key, StringComparison.CurrentCultureIgnoreCase);
            if (value != null)
            {
                if (value is JArray)
                {
                    var jArray = value as JArray;
                    if (jArray != null)
                        foreach (var jToken in jArray)
                        {
                            var jVal = jToken as JValue;
                            if (jVal != null)
                            {
                                if (jVal.Value != null)
                                {
                                    retValue.Add(jVal.Value.ToString());
                                }
                            }
                            else
                            {
                                var jObject = jToken as JObject;
                                if (jObject != null && dic != null)
                                {
                                    var content = jObject.GetValue("content", StringComparison.CurrentCultureIgnoreCase);
                                    var komponent = jObject.GetValue("selectedParent", StringComparison.CurrentCultureIgnoreCase);
                                    if (content != null && komponent != null)
                                    {
                                        dic.Add(content.ToString(), komponent.ToString());
                                    }
                                }
                            }
                        }
                }
                else if (value is JValue)
                {
                    var jVal = ((JValue)value).Value;
                    if (jVal != null && jVal.ToString().ToUpper() == "#SERIAL PORT#")
                    {
                        try
                        {
                            var arrayPortNames = SerialPort.GetPortNames();
                            if (arrayPortNames != null)
                            {
                                retValue.AddRange(arrayPortNames.ToList());
                            }
                        }
                        catch (PlatformNotSupportedException plEx)
                        {
                            // When serial ports are not supported on the platform, the error is
                            // logged and the list stays empty.
                            RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Driver, "SERIAL PORT -- ", plEx);
                        }
                    }
                }
            }
            return retValue;
        }

        /// <summary>
        /// Maps each item name to its "default" text, which is null when the key is missing. A
        /// repeated name makes Dictionary.Add throw, and jsonDoc must not be null.
        /// </summary>
        public static Dictionary<string, string> GetItemsProperties(JObject jsonDoc)
        {
            var itemsList = new Dictionary<string, string>();
            var jArrayDocument = jsonDoc.GetValue("items", StringComparison.CurrentCultureIgnoreCase) as JArray;
            if (jArrayDocument != null)
            {
                foreach (var jToken in jArrayDocument)
                {
                    var jObj = (JObject)jToken;
                    var name = getValueFromJValue(jObj, "name");
                    if (!string.IsNullOrEmpty(name))
                    {
                        var defValue = getValueFromJValue(jObj, "default");
                        itemsList.Add(name, defValue);
                    }
                }
            }

            return itemsList;
        }

        public static List<TagsGridColumnDisabledValues> GetDisabledItems(JObject jsonDoc)
        {
            var itemsList = new List<TagsGridColumnDisabledValues>();
            var jArrayDocument = jsonDoc.GetValue("items", StringComparison.CurrentCultureIgnoreCase) as JArray;
            if (jArrayDocument != null)
            {
                // Positions count from 1 and advance for every entry, including skipped ones, so
                // the third item keeps position 3 even if the first two have no disable value.
                var i = 1;
                foreach (var jToken in jArrayDocument)
                {
                    var retValues = getIsEnableParams((JObject)jToken);
                    // Only three-element results, which have a disable value, become rows; they
                    // are passed as values, disable value, column, position.
                    if (retValues != null && retValues.Length > 2)
                    {
                        var item = new TagsGridColumnDisabledValues(retValues[1], retValues[2], retValues[0], i);
                        itemsList.Add(item);
                    }
                    i++;
                }
            }

            return itemsList;
        }

        /// <summary>
        /// Unlike the other readers, this lookup is case-sensitive, and it returns the raw value
        /// object (bool, long, string and so on) rather than text; an object or array value gives
        /// null.
        /// </summary>
        public static object GetValueFromJObject(JObject jsonDoc, string property)
        {
            if (jsonDoc != null && property != null)
            {
                var jValue = jsonDoc.GetValue(property) as JValue;
                if (jValue != null)
                {
                    return jValue.Value;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the stored list itself, so changes to it also change the dictionary. It gives
        /// null when the driver or the value is not present.
        /// </summary>
        public static List<string> GetItemsDepedentValue(string driverName, string value)
        {
            List<string> retValues = null;
            if (dicItemsDependents.ContainsKey(driverName))
            {
                if (dicItemsDependents[driverName].ContainsKey(value))
                {
                    retValues = dicItemsDependents[driverName][value];
                }
            }

            return retValues;
        }

        /// <summary>
        /// Turns item → "v1;v2" texts around into value → item names for one driver. For example
        /// {"A":"x;y","B":"y"} gives {"x":["A"],"y":["A","B"]}. Split keeps empty parts, so "x;"
        /// also adds an entry under "". Any earlier entry for the same driver is replaced.
        /// </summary>
        public static void UpdateDicItemsDependents(string name, Dictionary<string, string> dicJson)
        {
            if (dicItemsDependents == null)
            {
                dicItemsDependents = new Dictionary<string, Dictionary<string, List<string>>>();
            }

            var dicValues = new Dictionary<string, List<string>>();
            foreach (var pair in dicJson)
            {
                var values = pair.Value.Split(';');
                foreach (var value in values)
                {
                    var listKeys = new List<string>();
                    if (dicValues.ContainsKey(value))
                    {
                        listKeys = dicValues[value];
                    }

                    listKeys.Add(pair.Key);
                    dicValues[value] = listKeys;
                }
            }

            if (dicItemsDependents.ContainsKey(name))
            {
                dicItemsDependents.Remove(name);
            }

            dicItemsDependents.Add(name, dicValues);
        }

        public static List<string> GetAllDriversJson()
        {
            // Returns full file paths; a missing folder or any other error gives an empty list
            // instead of throwing.
            try { return Directory.GetFiles(Paths.DriverConfigPath, "*.json").ToList(); } catch { return new(); }
        }
    }
}
