using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Common;

using ConfigSuite;
using Kernel.Tag;
using ConfigSuite.ProjectSettings;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;
using Kernel.Helpers;
using System.Text.RegularExpressions;
using Kernel;
using ConfigSuite.Internationalization;
using Kernel.Messages;
using TagsGroupEditor.Util;
using AlarmsEditor.Util;
using System.IO;
using HistoryEditor.Utils;
using EventsEditor.Utils;

namespace ZentaDex.Libs
{
    [PhiSystemLibrary]
    /// <summary>
    /// PHI library class containing all PHI Functions related with managing Tags.
    /// </summary>
    public abstract class SVTags
    {
        /// <summary>
        /// Adds a Dynamic Tag to a given vector, if that engenders the need for that vector to become dynamic.
        /// </summary>
        /// <param name="tagName">a string containing the Vector-like name of the Tag
		/// to which this Dynamic Tag needs to be added.</param>
        /// <param name="property">the name of the property to be set on the new Tag.
        /// <remarks>
        /// The valid properties are those prefixed with "Def" viewable within 
        /// the Add Dynamic Tag Popup.
        /// </remarks>
        /// </param>
        /// <param name="value">the default value of the property for the Dynamic Tag.</param>
        /// <returns>1 if the Dynamic Tag is successfully added, 0 -2 otherwise.</returns>
        [PhiFunctionComments(
        "int AddDynamicTag(string tagName, string property, object value)", 
        "ZentaDex_PHITag_AddDynamicTag1")]
        public static int AddDynamicTag(string tagName, string property, object value)
        {
            // This wraps the single property in a dictionary so that every overload goes through
            // the same AddToDynamicVector path.
            var dictionary = new Dictionary<string, object> { { property, value } };
            return AddToDynamicVector(tagName, dictionary);
        }

        /// <summary>
        /// This is the script-facing variant. Each value is turned into a ScriptVar through its
        /// string form, so typed values become text. For example, 25 becomes "25". A null
        /// properties dictionary adds an element with no properties.
        /// </summary>
        public static int AddDynamicTagUserFunction(string tagName, Dictionary<string, object> properties)
        {
            Dictionary<string, object> scriptProperties = new Dictionary<string, object>();
            int result = -1;
            try
            {
                if (properties != null)
                {
                    foreach (var item in properties)
                    {
                        // A null value throws here. The catch below then logs the error, but the
                        // properties converted before the failure are still used.
                        scriptProperties.Add(item.Key, (ScriptVar)item.Value.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.FunctionLibrary, ex);
            }
            finally
            {
                // This runs in finally, so the element is added even after a conversion error,
                // with whatever properties were converted up to that point. The local dictionary
                // is cleared only after the call returns.
                result = AddToDynamicVector(tagName, scriptProperties);
                scriptProperties.Clear();
                scriptProperties = null;          
            }
            return result;
        }

        /// <summary>
        /// Adds a Dynamic Tag to a given vector, if that engenders the need for that vector to become dynamic.
        /// </summary>
        /// <param name="tagName">a string containing the Vector-like name of the Tag
		/// to which this Dynamic Tag needs to be added.</param>
        /// <param name="properties">the new Tag's properties;
        /// should be the name of a property, along with the actual default value for the Dynamic Tag.
        /// <remarks>
        /// The valid properties are those prefixed with "Def" viewable within 
        /// the Add Dynamic Tag Popup.
        /// </remarks>
        /// </param>
        /// <param name="canPauseUnpause">a bitflag determining whether it is allowed to
        /// avoid redundant refreshes when the Viewer is being stopped or paused.</param>
        /// <param name="canSaveManager">a bitflag determining whether or not to fire FireTagChangedEvent for the Tag.</param>
        /// <returns>1 if the Dynamic Tag is successfully added, 0 -2 otherwise.</returns>
        [PhiFunctionComments(
        "int AddDynamicTag(string tagName, Dictionary<string, object> properties)", 
        "ZentaDex_PHITag_AddDynamicTag2")]
        public static int AddDynamicTag(string tagName, Dictionary<string, object> properties, bool canPauseUnpause = true, bool canSaveManager = true)
        {
            return AddToDynamicVector(tagName, properties, canPauseUnpause, canSaveManager);
        }

        /// <summary>
        /// Adds a Dynamic Tag to a given vector, if that engenders the need for that vector to become dynamic.
        /// </summary>
        /// <param name="tagName">a string containing the Vector-like name of the Tag
		/// to which this Dynamic Tag needs to be added.</param>
        /// <param name="canPauseUnpause">a bitflag determining whether it is allowed to
        /// avoid redundant refreshes when the Viewer is being stopped or paused.</param>
        /// <param name="canSaveManager">a bitflag determining whether or not to fire FireTagChangedEvent for the Tag.</param>
        /// <returns>1 if the Dynamic Tag is successfully added, 0 -2 otherwise.</returns>
        [PhiFunctionComments(
        "int AddDynamicTag(string tagName)", 
        "ZentaDex_PHITag_AddDynamicTag3")]
        public static int AddDynamicTag(string tagName, bool canPauseUnpause = true, bool canSaveManager = true)
        {
            // An empty dictionary adds an element that carries only the vector's defaults.
            var dictionary = new Dictionary<string, object>();
            return AddToDynamicVector(tagName, dictionary, canPauseUnpause, canSaveManager);
        }

        /// <summary>
        /// Clears the collection of elements of a Dynamic Tag's Vector.
        /// </summary>
        /// <param name="tagName">a string containing the Vector-like name of the Tag
		/// whose collection of elements needs to be cleared.</param>
        [PhiFunctionComments(
        "void ClearDynamicTag(string tagName)", 
        "ZentaDex_PHITag_ClearDynamicTag")]
        public static void ClearDynamicTag(string tagName)
        {
            // Both sides are called with the same leading false and true flags. The editor call
            // takes one more true.
            if (ViewerTagManager.IsRunning)
                ViewerTagManager.ClearDynamicVector(tagName, false, true);
            else
                TagManager.ClearDynamicVector(tagName, false, true, true);
        }


        /// <summary>
        /// Removes a Dynamic Tag, if that engenders the need for its Vector to stop being dynamic.
        /// </summary>
        /// <param name="tagName">a string containing the Vector-like name of the Tag
        /// from which this Dynamic Tag needs to be removed.</param>
        /// <param name="index">the position of the Tag to be removed from the Vector.</param>
        [PhiFunctionComments(
        "void RemoveDynamicTag(string tagName, int index)",
        "ZentaDex_PHITag_RemoveDynamicTag2")]
        public static void RemoveDynamicTag(string tagName, int index)
        {
            // The index is passed through unchecked, so range handling is left to the manager
            // being called.
            if (ViewerTagManager.IsRunning)
                ViewerTagManager.RemoveTagFromDynamicVector(tagName, index, false, true);
            else
                TagManager.RemoveTagFromDynamicVector(tagName, index, false, true, true, true);
        }

        /// <summary>
        /// Checks how many Dynamic Tags are circuited within a given Vector,
        /// in case of a Runtime-side scenario return the number of elements of the Vector otherwise.
        /// </summary>
        /// <param name="tagName">a string containing the Vector-like name of the Tag
        /// whose number of Tags needs to be checked.</param>
        /// <returns>a number corresponding to the number of Dynamic Tags contained by the given Vector.
        /// </returns>
        [PhiFunctionComments(
        "int DynamicLength(string tagName)",
        "ZentaDex_PHITag_DynamicLength")]
        public static int DynamicLength(string tagName)
        {
            // The editor counts dynamic elements, while the viewer returns the vector's element
            // count. The two can differ for the same tag.
            return ViewerTagManager.IsRunning ?
                ViewerTagManager.DynamicLength(tagName) : TagManager.DynamicLength(tagName);
        }

        /// <summary>
        /// Change one or more properties of the Tag and saves the changes in Editor side.
        /// </summary>
        /// <param name="properties">Properties to change. 
        /// Key: property to be changed.
        /// Value: the name of the property and the new value.</param>
        /// <example>
        /// {<code>
        ///   Dictionary<string, object> properties = new Dictionary<string, object>();
        ///   properties.Add("DefDescription", "Key: property to be changed. Value: the name of the property and the new value.");
        ///   properties.Add("DefDeadBand", 10);
        ///   properties.Add("DefArraySize", 25);
        ///   SVTags.ChangeTagPropertyUserFunction(properties);
        /// </code>}
        /// </example>
        [PhiFunctionComments(
        "void ChangeTagPropertyUserFunction(Dictionary<string, object> properties)", 
        "ZentaDex_PHITag_ChangeTagPropertyUserFunction2")]
        public static void ChangeTagPropertyUserFunction(Dictionary<string, object> properties)
        {
            // Any exception from either manager is logged and swallowed, so the script continues
            // without knowing whether the change was applied.
            try
            {
                if (ViewerTagManager.IsRunning)
                    ViewerTagManager.ChangeTagProperty(properties);
                else
                    TagManager.ChangeTagProperty(properties);
            }
            catch (Exception ex)
            {
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.FunctionLibrary, ex);
            }
        }

        /// <summary>
        /// Changes the specified property of the Tag.
        /// </summary>
        /// <param name="propertyName">Name of the Tag Property to be changed.</param>
        /// <param name="value">the new property's value.</param>
        [PhiFunctionComments(
        "void ChangeTagProperty(string propertyName, object value)", 
        "ZentaDex_PHITag_ChangeTagProperty2")]
        public static void ChangeTagProperty(string propertyName, ScriptVar value)
        {
            // The value is always sent as its string form, whichever side handles it.
            if (ViewerTagManager.IsRunning)
                ViewerTagManager.ChangeTagProperty(propertyName, value.ToString());
            else
                TagManager.ChangeTagProperty(propertyName, value.ToString());
        }

        /// <summary>
        /// Copies and Pastes all Data Types from one Tag to another 
        /// </summary>
        /// <param name="tagToCopy">the Tag name of the element to copy data from.</param>
        /// <param name="tagToPaste">the Tag name of the element to paste data to.</param>
        [PhiFunctionComments(
            "void CopyDataTypes(string tagToCopy, string tagToPaste)",
            "ZentaDex_PHITag_Copy")]
        public static void CopyDataTypes(string tagToCopy, string tagToPaste)
        {
            // The first overload passes false for CopyAllProperties, so only the properties that
            // differ in data type or vector size are copied. The result codes 1 and 2 each log a
            // different error message. Any other value, including 0, is treated as success and
            // logs nothing.
            int result = 0;
            if (ViewerTagManager.IsRunning)
            {
                result = ViewerTagManager.CopyDataTypes(tagToCopy, tagToPaste, false);
            }
            else
            {
                result = TagManager.CopyDataTypes(tagToCopy, tagToPaste, false);
            }
            if (result == 1)
            {
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.FunctionLibrary,
                        string.Format(StringTable.SVTags_CopyTypeError2,
                        tagToCopy, tagToPaste));
            }
            else if (result == 2)
            {
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.FunctionLibrary,
                        string.Format(StringTable.SVTags_CopyTypeError,
                        tagToCopy, tagToPaste));
            }
        }

        /// <summary>
        /// Copies and Pastes all Data Types from one Tag to another 
        /// </summary>
        /// <param name="tagToCopy">the Tag name of the element to copy data from.</param>
        /// <param name="tagToPaste">the Tag name of the element to paste data to.</param>
        /// <param name="CopyAllProperties">To indicate if the user wants to paste all Tag properties to the new Tags,
        /// or only the ones having different data types or vector sizes living between their corresponding
        /// Tags to copy and paste.</param>
        [PhiFunctionComments(
            "void CopyDataTypes(string tagToCopy, string tagToPaste, bool CopyAllProperties)", 
            "ZentaDex_PHITag_Copy2")]
        public static void CopyDataTypes(string tagToCopy, string tagToPaste, bool CopyAllProperties)
        {
            int result = 0;
            if (ViewerTagManager.IsRunning)
                result = ViewerTagManager.CopyDataTypes(tagToCopy, tagToPaste, CopyAllProperties);
            else
                result = TagManager.CopyDataTypes(tagToCopy, tagToPaste, CopyAllProperties);

            // The codes mean the same as in the other overload. The message selected for 1 is
            // SVTags_CopyTypeError2, and the one for 2 is SVTags_CopyTypeError.
            if (result == 1)
            {
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.FunctionLibrary,
                        String.Format(StringTable.SVTags_CopyTypeError2,
                        tagToCopy, tagToPaste));
            }
            else if (result == 2)
            {
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.FunctionLibrary,
                        String.Format(StringTable.SVTags_CopyTypeError,
                        tagToCopy, tagToPaste));
            }
        }

        /// <summary>
        /// Adds a Dynamic Tag to a given vector, if that engenders the need for that vector to become dynamic.
        /// </summary>
        /// <param name="tagName">a string containing the Vector-like name of the Tag
		/// to which this Dynamic Tag needs to be added.</param>
        /// <param name="properties">the new Tag's properties;
        /// should be the name of a property, along with the actual default value for the Dynamic Tag.
        /// <remarks>
        /// The valid properties are those prefixed with "Def" viewable within 
        /// the Add Dynamic Tag Popup.
        /// </remarks>
        /// </param>
        /// <param name="canPauseUnpause">a bitflag determining whether it is allowed to
        /// avoid redundant refreshes when the Viewer is being stopped or paused.</param>
        /// <param name="canSaveManager">a bitflag determining whether or not to fire FireTagChangedEvent for the Tag.</param>
        /// <returns>1 if the Dynamic Tag is successfully added, 0 -2 otherwise.</returns>
        private static int AddToDynamicVector(object tagName, Dictionary<string, object> properties, bool canPauseUnpause = true, bool canSaveManager = true)
        {
            // In the viewer, -2 is the result that gets logged before it is returned. Other
            // non-success values are returned without a log entry. The editor call passes two
            // fixed false flags and a trailing true around the caller's two flags, and returns its
            // result unchanged.
            if (ViewerTagManager.IsRunning)
            {
                // tagName is taken as an object but cast to string here, so a non-string argument
                // throws InvalidCastException.
                int result = ViewerTagManager.AddTagToDynamicVector((string)tagName, properties, canPauseUnpause, canSaveManager);
                if (result == -2)
                    Logger.Log(MessageSeverity.Error, StringTable.RENRIVANFunctionLibrary_PHIDBConnection_QueryConnectionError);
                return result;
            }
            return TagManager.AddTagToDynamicVector((string)tagName, properties, false, false, canPauseUnpause, canSaveManager, true);
        }
        /// <summary>
        /// Get the value of the specified Tag.
        /// </summary>
        /// <param name="tagName">Name of the Tag</param>
        /// <returns>object containing the value of the Tag.</returns>
        [PhiFunctionComments(
        "object GetValue(string tagName)", 
        "ZentaDex_PHITag_GetValue")]
        public static object GetValue(string tagName)
        {
            object result;
            ITag rTTag;
            if (ViewerTagManager.IsRunning)
            {
                // If the name contains '@' anywhere, only its first character is removed before
                // the lookup. The name is therefore expected to carry '@' as a prefix, as in
                // "@Temp", which is looked up as "Temp". Only the viewer path strips it. The
                // editor path looks the name up as given.
                if (tagName.Contains('@'))
                    result = ViewerTagManager.GetTagProperty(tagName.Substring(1), 0, false);
                else
                    result = ViewerTagManager.GetTagProperty(tagName, 0, false);
                // When the viewer returns something other than a TagProperty, such as an unknown
                // tag, the result is null, the same as when nothing is found.
                if (result != null)
                {
                    if (result is TagProperty)
                        return ((TagProperty)result).Value;
                }
                return null;
            }

            // The editor path reads the runtime tag's value directly. A name that does not resolve
            // to an ITag yields null.
            rTTag = TagManager.GetRuntimeTagFromTagName(tagName) as ITag;
             
            if (rTTag != null)
                return rTTag.Value.Value;
            return null;
        }


        /// <summary>
        /// Gets the Tags which are satisfy the filter
        /// </summary>
        /// <param name="filters">Dictionary containing the filters</param>
        /// <param name="satisfies">specifies if the tags must satisfy 
        /// the filter or be the opposite</param>
        /// <returns>List containing the Tags which are going to be satisfied</returns>
        [PhiFunctionComments(
            "List<string> Filter(Dictionary<string, List<string>> filters, bool satisfies)", 
            "ZentaDex_PHITag_Filter")]
        public static List<string> Filter(Dictionary<string, List<string>> filters, bool satisfies)
        {
            return Filter(string.Empty, filters, satisfies);
        }

        /// <summary>
        /// Gets the Tags which are satisfy the filter
        /// </summary>
        /// <param name="docName">specifies the document to search, if empty all documents are searched</param>
        /// <param name="filters">Dictionary containing the filters</param>
        /// <param name="satisfies">specifies if the tags must satisfy 
        /// the filter or be the opposite</param>
        /// <returns>List containing the Tags which are going to be satisfied</returns>
        [PhiFunctionComments(
            "List<string> Filter(string docName, Dictionary<string, List<string>> filters, bool satisfies)", 
            "ZentaDex_PHITag_Filter1")]
        public static List<string> Filter(string docName, Dictionary<string, List<string>> filters, bool satisfies)
        {
            return Filter(docName, filters, satisfies, false);
        }

        /// <summary>
        /// Gets the Tags which are satisfy the filter
        /// </summary>
        /// <param name="filters">Dictionary containing the filters</param>
        /// <param name="satisfies">specifies if the tags must satisfy 
        /// the filter or be the opposite</param>
        /// <param name="excludeMembers">specifies if members of vector tags will be excluded 
        /// from results or if only members of vector tags will be considered for the results</param>
        /// <returns>List containing the Tags which are going to be satisfied</returns>
        [PhiFunctionComments(
            "List<string> Filter(Dictionary<string, List<string>> filters, bool satisfies, bool excludeMembers)", 
            "ZentaDex_PHITag_Filter2")]
        public static List<string> Filter(Dictionary<string, List<string>> filters, bool satisfies, bool excludeMembers)
        {
            return Filter(string.Empty, filters, satisfies, excludeMembers);
        }

        /// <summary>
        /// Gets the Tags which are satisfy the filter
        /// </summary>
        /// <param name="docName">specifies the document to search, if empty all documents are searched</param>
        /// <param name="filters">Dictionary containing the filters</param>
        /// <param name="satisfies">specifies if the tags must satisfy 
        /// the filter or be the opposite</param>
        /// <param name="excludeMembers">specifies if members of vector tags will be excluded 
        /// from results or if only members of vector tags will be considered for the results</param>
        /// <returns>List containing the Tags which are going to be satisfied</returns>
        [PhiFunctionComments(
            "List<string> Filter(string docName, Dictionary<string, List<string>> filters, bool satisfies, bool excludeMembers)", 
            "ZentaDex_PHITag_Filter3")]
        public static List<string> Filter(string docName, Dictionary<string, List<string>> filters, bool satisfies,
            bool excludeMembers)
        {
            // The viewer does its own filtering, so the key check and the sorting below apply only
            // to the editor path.
            if (ViewerTagManager.IsRunning)
                return ViewerTagManager.Filter(docName, filters, satisfies, excludeMembers);

            // Unknown keys are only logged at this point. Filtering still runs, and the private
            // Filter then rejects every tag for such a key, so the result is empty.
            FilterValidate(filters);

            var result = new List<string>();
            foreach (KeyValuePair<string, TagManager> item in TagManager.Managers)
            {
                // An empty or null docName searches every manager. Otherwise only the manager
                // whose Name equals docName exactly is searched.
                if (!String.IsNullOrEmpty(docName) && item.Value.Name != docName)
                    continue;
                Filter(filters, satisfies, item.Value, ref result, excludeMembers);
            }
            // Duplicates are removed because several managers or vector members can share an
            // atomic name. The list is then sorted by the default string order, which makes
            // results stable between calls.
            return result.Distinct().OrderBy(oTag => oTag).ToList();
        }

        /// <summary>
        /// This only reports keys outside NAME, VALUE, TYPE and DESCRIPTION, compared without
        /// regard to case. It never throws and never changes the filters. The listing it builds
        /// reads "'NAME', 'VALUE', 'TYPE', 'DESCRIPTION'" and is inserted into the logged message.
        /// </summary>
        private static void FilterValidate(Dictionary<string, List<string>> filters)
        {
            //validate filter param
            var validFilters = new List<string> { "NAME", "VALUE", "TYPE", "DESCRIPTION" };
            string validFiltersText = string.Empty;
            foreach (var f in validFilters)
            {
                if (validFiltersText.Length > 0) validFiltersText += ", ";
                validFiltersText += $"'{f}'";
            }

            foreach (var filter in filters)
            {
                var filterKey = filter.Key.ToUpper();
                if (!validFilters.Contains(filterKey))
                {
                    var message = string.Format(StringTable.SVTagsFilter_InvalidParam, filter.Key, validFiltersText);
                    RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.FunctionLibrary, message);
                }
            }
        }


        /// <summary>
        /// Checks one attribute value against a list of patterns and returns true on the first
        /// pattern that matches. A null value never matches, even against "*". The value is cast to
        /// string, so only string attributes can be passed. The third argument enables the
        /// substring test only when it is false. Every caller in this class passes its satisfies
        /// flag in that position.
        /// </summary>
        private static bool Validate(object AtomicValue, List<string> values, bool excludeMembers)
        {
            bool result = false;
            if (AtomicValue != null)
                foreach (string val in values)
                {
                    //match all case
                    if (val == "*")
                    {
                        result = true;
                        break;
                    }
                    //match equality (case insensitive)
                    if (((string)AtomicValue).ToUpper() == val.ToUpper())
                    {
                        result = true;
                        break;
                    }

                    //superficial validation
                    if (!excludeMembers && ((string)AtomicValue).ToUpper().Contains(val.ToUpper()))
                    {
                        result = true;
                        break;
                    }

                    //advanced validation
                    string regexMatch = Regex.Escape(val.ToUpper()).Replace("\\*", "(\\S*)");
                    Regex rx = new Regex(regexMatch);
                    if (rx.IsMatch(((string)AtomicValue).ToUpper()))
                    {
                        //match starting wildcard
                        if (val.StartsWith("*"))
                        {
                            //match ending wildcard
                            if (val.EndsWith("*"))
                            {
                                result = true;
                                break;
                            }
                            //match ending equality
                            if (((string)AtomicValue).ToUpper().EndsWith(val.Split("*").Last().ToUpper()))
                            {
                                result = true;
                                break;
                            }
                        }
                        else if (((string)AtomicValue).ToUpper().StartsWith(val.Split("*").First().ToUpper()))
                        {
                            //match ending wildcard
                            if (val.EndsWith("*"))
                            {
                                result = true;
                                break;
                            }
                            //match ending equality
                            if (((string)AtomicValue).ToUpper().EndsWith(val.Split("*").Last().ToUpper()))
                            {
                                result = true;
                                break;
                            }
                        }
                    }
                }
            return result;
        }

        /// <summary>
        /// This walks a tag, a vector or a tag manager recursively and appends to results the
        /// atomic names that pass every filter. All filters are ANDed, and the loop stops at the
        /// first one that fails. The same name can be added more than once, so the public caller
        /// removes duplicates. A null results list is replaced with a new one, which is why it is
        /// passed by ref.
        /// </summary>
        private static void Filter(Dictionary<string, List<string>> filters, bool satisfies,
            object tag, ref List<string> results, bool excludeMembers)
        {
            if (results == null)
                results = new List<string>();
            if (tag is ITag)
            {
                // Only the last '/'-separated segment of the full name is used, both for NAME
                // matching and in the result. For example, "Area/Line1/Temp" is reported as
                // "Temp".
                string AtomicName = ((ITag)tag).Name.ValueString.Split('/').Last();
                bool match = true;
                foreach (KeyValuePair<string, List<string>> f in filters)
                {
                    if (!match)
                        break;
                    switch (f.Key.ToUpper())
                    {
                        case "NAME":
                            if (!Validate(AtomicName, f.Value, satisfies))
                                match = false;
                            break;
                        case "VALUE":
                            if (!Validate(((ITag)tag).Value.ValueString, f.Value, satisfies))
                                match = false;
                            break;
                        case "TYPE":
                            // The tag is cast to ITypeString here, so any tag that reaches this
                            // case must implement that interface.
                            if (!Validate(((ITypeString)tag).StringType, f.Value, satisfies))
                                match = false;
                            break;
                        case "DESCRIPTION":
                            if (!Validate(((ITag)tag).Description.ValueString, f.Value, satisfies))
                                match = false;
                            break;
                        // Any key other than the four known ones makes the tag fail. A single
                        // unknown filter key therefore empties the result.
                        default:
                            match = false;
                            break;
                    }
                }
                if (match)
                    results.Add(AtomicName);
            }
            else if (tag is AbstractVector)
            {
                // When excludeMembers is true, the vector is matched as a single item and its
                // members are not visited. Only NAME and TYPE apply to a vector, so a VALUE or
                // DESCRIPTION filter rejects it.
                if (excludeMembers)
                {
                    bool match = true;
                    foreach (KeyValuePair<string, List<string>> f in filters)
                    {
                        if (!match)
                            break;
                        switch (f.Key.ToUpper())
                        {
                            case "NAME":
                                if (!Validate(((AbstractVector)tag).AtomicName, f.Value, satisfies))
                                    match = false;
                                break;
                            case "TYPE":
                                if (!Validate(((AbstractVector)tag).StringType, f.Value, satisfies))
                                    match = false;
                                break;
                            default:
                                match = false;
                                break;
                        }
                    }
                    if (match)
                        results.Add(((AbstractVector)tag).AtomicName);
                }
                else
                {
                    ((AbstractVector)tag).Reset();
                    while (((AbstractVector)tag).MoveNext())
                    {
                        var currentTag = ((AbstractVector)tag).Current;
                        Filter(filters, satisfies, currentTag, ref results, excludeMembers);
                    }
                }

            }
            else if (tag is TagManager)
            {
                // A manager that has a parent is a nested one. With excludeMembers it is matched
                // as one item, like a vector, using NAME and TYPE only. A top-level manager, or
                // any manager when excludeMembers is false, is always descended into.
                if (((AbstractTypeString)tag).GetParent() != null && excludeMembers)
                {
                    bool match = true;
                    foreach (KeyValuePair<string, List<string>> f in filters)
                    {
                        if (!match)
                            break;
                        switch (f.Key.ToUpper())
                        {
                            case "NAME":
                                if (!Validate(((AbstractTypeString)tag).AtomicName, f.Value, satisfies))
                                    match = false;
                                break;
                            case "TYPE":
                                if (!Validate(((AbstractTypeString)tag).StringType, f.Value, satisfies))
                                    match = false;
                                break;
                            default:
                                match = false;
                                break;
                        }
                    }
                    if (match)
                        results.Add(((AbstractTypeString)tag).AtomicName);
                }
                else
                {
                    IList<object> managerTags = ((TagManager)tag).Tags;
                    for (int i = 0; i < managerTags.Count; i++)
                    {
                        // A child that does not implement ITypeString arrives here as null. It
                        // then matches none of the branches and is skipped without adding
                        // anything.
                        ITypeString childTag = managerTags[i] as ITypeString;
                        Filter(filters, satisfies, childTag, ref results, excludeMembers);
                    }
                }
            }
        }

        /// <summary>
        /// Tells the running project to start simulation for the corresponding tag regardless of its reference state
        /// </summary>
        /// <param name="tagName">Tag name for which to start simulation</param>
        [PhiFunctionComments(
        "void StartTagSimulation(string tagName)", 
        "ZentaDex_PHITag_StartTagSimulation")]
        public static void StartTagSimulation(string tagName)
        {
            if (ViewerTagManager.IsRunning)
                ViewerTagManager.StartStopTagSimulation(tagName, true);
            else
                TagManager.StartStopTagSimulation(tagName, true);
        }

        /// <summary>
        /// Tells the running project to stop simulation for the corresponding tag regardless of its reference state
        /// </summary>
        /// <param name="tagName">Tag name for which to stop simulation</param>
        [PhiFunctionComments(
        "void StopTagSimulation(string tagName)", 
        "ZentaDex_PHITag_StopTagSimulation")]
        public static void StopTagSimulation(string tagName)
        {
            if (ViewerTagManager.IsRunning)
                ViewerTagManager.StartStopTagSimulation(tagName, false);
            else
                TagManager.StartStopTagSimulation(tagName, false);
        }

        /// <summary>
        /// Remove tag communication and subscriptions
        /// </summary>
        /// <param name="tagName">Tag name to be removed from communications and subscriptions</param>
        [PhiFunctionComments(
        "void RemoveTagCommunication(string tagName)", 
        "ZentaDex_PHITag_RemoveTagCommunication")]
        public static void RemoveTagCommunication(string tagName)
        {
            if (ViewerTagManager.IsRunning)
                ViewerTagManager.RemoveTagCommunication(tagName);
            else
                TagManager.RemoveTagCommunication(tagName);
        }

        /// <summary>
        /// Creates a new tag manager document
        /// </summary>
        /// <param name="docName">Document name</param>
        /// <returns>bool indicating whether or not the operation succeeded</returns>
        [PhiFunctionComments(
        "bool Create(string docName)", 
        "ZentaDex_PHITag_Create")]
        public static bool Create(string docName)
        {
            // The editor call passes a fixed true flag that the viewer call does not take.
            if (ViewerTagManager.IsRunning)
                return ViewerTagManager.Create(docName);
            else
                return TagManager.Create(docName, true);
        }

        /// <summary>
        /// Creates a new Tag
        /// </summary>
        /// <param name="docName">Document name</param>
        /// <param name="tagName">Name for the new tag</param>
        /// <param name="type">Tag Type</param>
        /// <returns>bool indicating whether or not the operation succeeded</returns>
        [PhiFunctionComments(
        "bool CreateTag(string docName, string tagName, string type)", 
        "ZentaDex_PHITag_CreateTag")]
        public static bool CreateTag(string docName, string tagName, string type)
        {
            if (ViewerTagManager.IsRunning)
            {
                return ViewerTagManager.CreateTag(docName, tagName, type);
            }
            return TagManager.CreateTag(docName, tagName, type);
        }

        /// <summary>
        /// Creates a new Tag array
        /// </summary>
        /// <param name="docName">Document name</param>
        /// <param name="tagName">Name for the new tag</param>
        /// <param name="type">Tag Type</param>
        /// <param name="dim1">Size of the new tag</param>
        /// <param name="dim2">Size of the second dimension of the new tag</param>
        /// <param name="dim3">Size of the third dimension of the new tag</param>
        /// <returns>bool indicating whether or not the operation succeeded</returns>
        [PhiFunctionComments(
        "bool CreateArray(string docName, string tagName, string type, int dim1, int dim2, int dim3)", 
        "ZentaDex_PHITag_CreateArray")]
        public static bool CreateArray(string docName, string tagName, string type, int dim1, int dim2, int dim3)
        {
            if (ViewerTagManager.IsRunning)
            {
                return ViewerTagManager.CreateArray(docName, tagName, type, dim1, dim2, dim3);
            }
            return TagManager.CreateArray(docName, tagName, type, dim1, dim2, dim3);
        }

        /// <summary>
        /// Creates a new Tag at a specified index
        /// </summary>
        /// <param name="docName">Document name</param>
        /// <param name="tagName">Tag name</param>
        /// <param name="type">Tag type</param>
        /// <returns>bool indicating whether or not the operation succeeded</returns>
        [PhiFunctionComments(
        "bool CreateDynamicTag(string docName, string tagName, string type)", 
        "ZentaDex_PHITag_CreateDynamicTag")]
        public static bool CreateDynamicTag(string docName, string tagName, string type)
        {
            if (ViewerTagManager.IsRunning)
            {
                return ViewerTagManager.CreateDynamicTag(docName, tagName, type);
            }
            return TagManager.CreateDynamicTag(docName, tagName, type);
        }

        /// <summary>
        /// Deletes a tag
        /// </summary>
        /// <param name="tagName">Tag name</param>
        /// <returns>bool indicating whether or not the operation succeeded</returns>
        [PhiFunctionComments(
        "bool DeleteTag(string tagName)", 
        "ZentaDex_PHITag_DeleteTag")]
        public static bool DeleteTag(string tagName)
        {
            if (ViewerTagManager.IsRunning)
            {
                return ViewerTagManager.DeleteTag(tagName);
            }
            return TagManager.DeleteTag(tagName);
        }

        /// <summary>
        /// Gets a list containing the Sampling / Deadband configuration for a given tag
        /// </summary>
        /// <param name="tagName">Tag name</param>
        /// <returns>A list containing Sample and Deadband values</returns>
        [PhiFunctionComments(
        "List<string> GetHistoryInfo(string tagName)", 
        "ZentaDex_PHITag_GetHistoryInfo")]
        public static List<string> GetHistoryInfo(string tagName)
        {
            if (ViewerTagManager.IsRunning)
            {
                return ViewerTagManager.GetHistoryInfo(tagName);
            }
            // When the viewer is not running, history settings are read from the history editor
            // helpers rather than from TagManager.
            return HistoryUtil.GetHistoryInfo(tagName);
        }

        /// <summary>
        /// Gets a list containing the Alarm History configuration for a given tag
        /// </summary>
        /// <param name="tagName">Tag name</param>
        /// <returns>A list containing Alarm History values</returns>
        [PhiFunctionComments(
        "List<string> GetAlarmHistoryInfo(string tagName)", 
        "ZentaDex_PHITag_GetAlarmHistoryInfo")]
        public static List<string> GetAlarmHistoryInfo(string tagName)
        {
            if (ViewerTagManager.IsRunning)
            {
                return ViewerTagManager.GetAlarmHistoryInfo(tagName);
            }
            // When the viewer is not running, the alarm history configuration comes from the
            // alarms editor helpers.
            return AlarmsUtil.GetAlarmHistoryInfo(tagName);
        }

        /// <summary>
        /// Gets a list containing the Communication configuration for a given tag
        /// </summary>
        /// <param name="tagName">Tag name</param>
        /// <returns>A list containing Communication values</returns>
        [PhiFunctionComments(
        "List<string> GetCommunicationInfo(string tagName)", 
        "ZentaDex_PHITag_GetCommunicationInfo")]
        public static List<string> GetCommunicationInfo(string tagName)
        {
            if (ViewerTagManager.IsRunning)
            {
                return ViewerTagManager.GetCommunicationInfo(tagName);
            }
            return TagManager.GetCommunicationInfo(tagName);
        }

        /// <summary>
        /// Gets a list containing the Alarms configuration for a given tag
        /// </summary>
        /// <param name="tagName">Tag name</param>
        /// <returns>A list containing Alarms values</returns>
        [PhiFunctionComments(
        "List<string> GetAlarmInfo(string tagName)", 
        "ZentaDex_PHITag_GetAlarmInfo")]
        public static List<string> GetAlarmInfo(string tagName)
        {
            if (ViewerTagManager.IsRunning)
            {
                return ViewerTagManager.GetAlarmInfo(tagName);
            }
            return TagManager.GetAlarmInfo(tagName);
        }

        /// <summary>
        /// Gets a list containing the list of Triggers for a given tag
        /// </summary>
        /// <param name="tagName">Tag name</param>
        /// <returns>A list containing the names of triggers configured for the specified tag</returns>
        [PhiFunctionComments(
        "List<string> GetTriggersInfo(string tagName)", 
        "ZentaDex_PHITag_GetTriggersInfo")]
        public static List<string> GetTriggersInfo(string tagName)
        {
            if (ViewerTagManager.IsRunning)
            {
                return ViewerTagManager.GetTriggersInfo(tagName);
            }
            // When the viewer is not running, trigger names are read from the events editor
            // helpers.
            return EventsUtil.GetTriggersInfo(tagName);
        }

        /// <summary>
        /// Gets a list containing the Simulation configuration for a given tag
        /// </summary>
        /// <param name="tagName">Tag name</param>
        /// <returns>A list containing Simulation values</returns>
        [PhiFunctionComments(
        "List<string> GetSimulationInfo(string tagName)", 
        "ZentaDex_PHITag_GetSimulationInfo")]
        public static List<string> GetSimulationInfo(string tagName)
        {
            if (ViewerTagManager.IsRunning)
            {
                return ViewerTagManager.GetSimulationInfo(tagName);
            }
            return TagManager.GetSimulationInfo(tagName);
        }

        /// <summary>
        /// Get a list of tags of the selected Tag Manager document
        /// </summary>
        /// <param name="docName">Tag File Name</param>
        /// <returns>List containing all the tags in the Tag manager document</returns>
        [PhiFunctionComments(
        "List<string> GetListOfTags(string docName)", 
        "ZentaDex_PHITag_GetListOfTags")]
        public static List<string> GetListOfTags(string docName)
        {
            if (ViewerTagManager.IsRunning)
            {
                return ViewerTagManager.GetListOfTags(docName);
            }
            return TagManager.GetListOfTags(docName);
        }

        /// <summary>
        /// Creates a new Tag Group
        /// </summary>
        /// <param name="groupName">new group name</param>
        /// <returns>true if the action is successful, false otherwise</returns>
        [PhiFunctionComments(
        "bool CreatesTagGroup(string groupName)", 
        "ZentaDex_CreateTagsGroup")]
        public static bool CreateTagsGroup(string groupName)
        {
            if (ViewerTagManager.IsRunning)
            {
                return ViewerTagManager.CreateTagsGroup(groupName);
            }
            // When the viewer is not running, group creation goes through the tag group editor
            // helpers.
            return TagsGroupUtil.CreateTagsGroup(groupName);
        }

        /// <summary>
        /// Deletes a Tag Group
        /// </summary>
        /// <param name="groupName">group name to be deleted</param>
        /// <returns>true if the action is successful, false otherwise</returns>
        [PhiFunctionComments(
        "bool DeleteTagsGroup(string groupName)", 
        "ZentaDex_DeleteTagsGroup")]
        public static bool DeleteTagsGroup(string groupName)
        {
            if (ViewerTagManager.IsRunning)
            {
                return ViewerTagManager.DeleteTagsGroup(groupName);
            }
            return TagsGroupUtil.DeleteTagsGroup(groupName);
        }

        /// <summary>
        /// Gets the tags from the group
        /// </summary>
        /// <param name="groupName">group name</param>
        /// <returns>a complete tag name list</returns>
        [PhiFunctionComments(
        "List<string> GetTagsFromGroup(string groupName)", 
        "ZentaDex_GetTagsFromGroup")]
        public static List<string> GetTagsFromGroup(string groupName)
        {
            // The editor lookup is called with false and the viewer lookup with true, so the two
            // sides are asked for the list in different modes.
            if (!ViewerTagManager.IsRunning)
            {
                return TagsGroupUtil.GetTagsFromGroup(groupName, false);
            }
            return ViewerTagManager.GetTagsFromGroup(groupName, true);
        }

        /// <summary>
        /// Adds a tag to a group
        /// </summary>
        /// <param name="groupName">Group name to add the tag</param>
        /// <param name="tagName">Tag name to be added</param>
        /// <returns>true if the action is successful, false otherwise</returns>
        [PhiFunctionComments(
        "bool AddTagsToGroup(string groupName, string tagName)", 
        "ZentaDex_AddTagsToGroup")]
        public static bool AddTagsToGroup(string groupName, string tagName)
        {
            // The single-name overloads wrap the name in a one-element list so that both sides go
            // through their list-based methods.
            List<string> tagsName = new List<string> { tagName };
            return AddTagsToGroup(groupName, tagsName);
        }

        /// <summary>
        /// Adds tags to a group
        /// </summary>
        /// <param name="groupName">Group name to add the tags</param>
        /// <param name="tagsName">Tag names list to be added</param>
        /// <returns>true if the action is successful, false otherwise</returns>
        [PhiFunctionComments(
        "bool AddTagsToGroup(string groupName, List<string> tagsName)", 
        "ZentaDex_AddTagsToGroup1")]
        public static bool AddTagsToGroup(string groupName, List<string> tagsName)
        {
            if (ViewerTagManager.IsRunning)
            {
                return ViewerTagManager.AddTagsToGroup(groupName, tagsName);
            }
            return TagsGroupUtil.AddTagsToGroup(groupName, tagsName);
        }

        /// <summary>
        /// Removes a tag from a group
        /// </summary>
        /// <param name="groupName">Group name to remove the tag</param>
        /// <param name="tagName">Tag name to be removed</param>
        /// <returns>true if the action is successful, false otherwise</returns>
        [PhiFunctionComments(
        "bool RemoveTagsFromGroup(string groupName, string tagName)", 
        "ZentaDex_RemoveTagsFromGroup")]
        public static bool RemoveTagsFromGroup(string groupName, string tagName)
        {
            // Same wrapping as in AddTagsToGroup: one name becomes a one-element list for the
            // list-based removal.
            List<string> tagsName = new List<string> { tagName };
            return RemoveTagsFromGroup(groupName, tagsName);
        }

        /// <summary>
        /// Removes tags from a group
        /// </summary>
        /// <param name="groupName">Group name to remove the tag</param>
        /// <param name="tagsName">Tag names list to be removed</param>
        /// <returns>true if the action is successful, false otherwise</returns>
        [PhiFunctionComments(
        "bool RemoveTagsFromGroup(string groupName, List<string> tagsName)", 
        "ZentaDex_RemoveTagsFromGroup1")]
        public static bool RemoveTagsFromGroup(string groupName, List<string> tagsName)
        {
            if (ViewerTagManager.IsRunning)
            {
                return ViewerTagManager.RemoveTagsFromGroup(groupName, tagsName);
            }
            return TagsGroupUtil.RemoveTagsFromGroup(groupName, tagsName);
        }

        #region Alarms

        /// <summary>
        /// Gets the Alarm configuration of a document
        /// </summary>
        /// <param name="docName">document name</param>
        /// <returns>Alarm tables</returns>
        [PhiFunctionComments(
        "List<string> GetAlarmConfig(string tagName)", 
        "ZentaDex_SVTag_GetAlarmConfig")]
        public static List<string> GetAlarmConfig(string docName)
        {
            if (ViewerTagManager.IsRunning)
            {
                return ViewerTagManager.GetAlarmConfig(docName);
            }
            // When the viewer is not running, the document's alarm tables are read through the
            // alarms editor helpers.
            return AlarmsUtil.GetAlarmConfig(docName);
        }

        /// <summary>
        /// Sets the Alarm configuration of a document
        /// </summary>
        /// <param name="docName">document name</param>
        /// <param name="saveType">Used to identify the event that originated the save a new element or just an edit</param>
        /// <param name="connItem">Alarms connection document item</param>
        /// <returns>true whether the operation is successful</returns>
        [PhiFunctionComments(
        "bool SetAlarmConfig(string docName, int saveType, string connItem)", 
        "ZentaDex_SVTag_SetAlarmConfig")]
        public static bool SetAlarmConfig(string docName, int saveType, string connItem)
        {
            if (ViewerTagManager.IsRunning)
            {
                return ViewerTagManager.SetAlarmConfig(docName, saveType, connItem);
            }
            // saveType and connItem are passed unchanged to whichever side handles the call.
            return AlarmsUtil.SetAlarmConfig(docName, saveType, connItem);
        }

        /// <summary>
        /// Gets the Save Hist configuration of a tag
        /// </summary>
        /// <param name="tagName">tag name</param>
        /// <returns>Tag file and number of days to keep the historization </returns>
        [PhiFunctionComments(
        "List<string> GetSaveHist(string tagName)", 
        "ZentaDex_SVTag_GetSaveHist")]
        public static List<string> GetSaveHist(string tagName)
        {
            if (ViewerTagManager.IsRunning)
            {
                return ViewerTagManager.GetSaveHist(tagName);
            }
            // The editor lookup is called with a fixed true flag that the viewer call does not
            // take.
            return AlarmsUtil.GetSaveHist(tagName, true);
        }

        /// <summary>
        /// Sets the Save Hist configuration of a tag
        /// </summary>
        /// <param name="tagName">tag name</param>
        /// <param name="saveAlarmHist">true to save history, false otherwise</param>
        /// <param name="daysToKeep">number of days to cache the history (values supported 7, 30, 90, 365 or 0)</param>
        /// <returns>true whether the operation is successful</returns>
        [PhiFunctionComments(
        "bool SetSaveHist(string tagName, bool saveAlarmHist, int daysToKeep)", 
        "ZentaDex_SVTag_SetSaveHist")]
        public static bool SetSaveHist(string tagName, bool saveAlarmHist, int daysToKeep)
        {
            if (ViewerTagManager.IsRunning)
            {
                return ViewerTagManager.SetSaveHist(tagName, saveAlarmHist, daysToKeep);
            }
            // The editor call takes a fourth argument, passed here as null. The viewer call has no
            // such argument.
            return AlarmsUtil.SetSaveHist(tagName, saveAlarmHist, daysToKeep, null);
        }

        #endregion       

        #region TagsGroup

        /// <summary>
        /// Gets the Notifications of a Group
        /// </summary>
        /// <param name="groupName">the group name to be found</param>
        /// <returns>a list of dictionaries with the values</returns>
        [PhiFunctionComments(
        "List<Dictionary<string, string>> GetNotificationInfo(string tagGroupName)", 
        "ZentaDex_SVTag_GetNotificationInfo")]
        public static List<Dictionary<string, string>> GetNotificationInfo(string groupName)
        {
            // On the editor side the notifications are read as a list of dictionaries built from
            // the group configuration. In the viewer they come straight from the running project.
            if (!ViewerTagManager.IsRunning)
            {
                return TagsGroupUtil.GetNotificationInfoAsDictionaryList(groupName);
            }
            return ViewerTagManager.GetNotificationInfo(groupName);
        }

        /// <summary>
        /// Gets the Notification of a Group filtered by notification alias
        /// </summary>
        /// <param name="groupName">the group name</param>
        /// <param name="notificationAlias">the notification name to be found</param>
        /// <returns>a dictionary with the values</returns>
        [PhiFunctionComments(
        "Dictionary<string, string> GetNotificationInfo(string tagGroupName, string notificationAlias)", 
        "ZentaDex_SVTag_GetNotificationInfo1")]
        public static Dictionary<string, string> GetNotificationInfo(string groupName, string notificationAlias)
        {
            if (!ViewerTagManager.IsRunning)
            {
                return TagsGroupUtil.GetNotificationInfoAsDictionary(groupName, notificationAlias);
            }
            return ViewerTagManager.GetNotificationInfo(groupName, notificationAlias);
        }

        /// <summary>
        /// Creates a Notification into a Group
        /// </summary>
        /// <param name="groupName">the group name</param>
        /// <param name="alias">the notification alias</param>
        /// <param name="properties">Notification properties</param>
        /// <returns>0 if success, -3 if the group doesn't exists, -2 if the alias name is null or empty, -1 if the alias name already exists, otherwise -2</returns>
        [PhiFunctionComments(
        "int CreateNotification(string groupName, string alias, Dictionary<string, string> properties)", 
        "ZentaDex_SVTag_CreateNotification")]
        public static int CreateNotification(string groupName, string alias, Dictionary<string, string> properties)
        {
            // Return codes come from whichever side handles the call. The documented values are 0
            // for success and negative values for a missing group, an empty alias or a duplicate
            // alias.
            if (!ViewerTagManager.IsRunning)
            {
                return TagsGroupUtil.CreateNotification(groupName, alias, properties);
            }
            return ViewerTagManager.CreateNotification(groupName, alias, properties);
        }

        /// <summary>
        /// Deletes a Notification from a Group
        /// </summary>
        /// <param name="groupName">the group name</param>
        /// <param name="alias">the notification alias</param>
        /// <returns>0 if success, -1 if the alias name doesn't exist, otherwise -2</returns>
        [PhiFunctionComments(
        "int DeleteNotification(string groupName, string alias)", 
        "ZentaDex_SVTag_DeleteNotification")]
        public static int DeleteNotification(string groupName, string alias)
        {
            // Return codes follow the documented scheme: 0 for success, -1 for an unknown alias,
            // and -2 for other failures.
            if (ViewerTagManager.IsRunning)
            {
                return ViewerTagManager.DeleteNotification(groupName, alias);
            }
            return TagsGroupUtil.DeleteNotification(groupName, alias);
        }

        #endregion

        #region Binary

        /// <summary>
        /// Gets the state of a bit in a 32-bit unsigned integer flag
        /// </summary>
        /// <param name="operand">32-bit unsigned integer flag</param>
        /// <param name="bitPosition">Desired signal bit position (0 - 31)</param>
        /// <returns>true if the selected bit is set</returns>
        [PhiFunctionComments(
        "bool GetBit(uint operand, int bitPosition)", 
        "ZentaDex_SVTags_GetBit1")]
        public static bool GetBit(uint operand, int bitPosition)
        {
            ulong op1 = operand;
            // The shift is done on an int, and C# uses only the low five bits of the count, so a
            // bitPosition of 32 behaves like 0 and 33 like 1. At position 31, 1 << 31 is
            // int.MinValue, and casting it to ulong sign-extends it to 0xFFFFFFFF80000000. Because
            // op1 comes from a uint, its upper 32 bits are always zero, so the AND still isolates
            // bit 31. For example, GetBit(0x80000000u, 31) gives 0x80000000, which is greater than
            // 0, so the result is true.
            ulong op2 = (ulong)(1 << bitPosition);
            ulong result = op1 & op2;
            return result > 0;
        }

        /// <summary>
        /// Gets the state of a bit in a 32-bit signed integer flag
        /// </summary>
        /// <param name="operand">32-bit signed integer flag</param>
        /// <param name="bitPosition">Desired signal bit position (0 - 31)</param>
        /// <returns>true if the selected bit is set</returns>
        [PhiFunctionComments(
        "bool GetBit(int operand, int bitPosition)", 
        "ZentaDex_SVTags_GetBit2")]
        public static bool GetBit(int operand, int bitPosition)
        {
            // The shift count is masked to 0-31, so a bitPosition of 32 tests bit 0. At position
            // 31 the mask is int.MinValue, so the test is != 0 rather than > 0. For example,
            // GetBit(-1, 31) ANDs to int.MinValue, which is negative but still counts as set.
            int result = operand & (1 << bitPosition);
            return result != 0;
        }

        /// <summary>
        /// Sets or clears the state of a bit in a 32-bit unsigned integer flag
        /// </summary>
        /// <param name="operand">32-bit unsigned integer flag</param>
        /// <param name="bitValue">New Value</param>
        /// <param name="bitPosition">desired signal bit position (0 - 31)</param>
        /// <returns>32-bit unsigned integer flag modified</returns>
        [PhiFunctionComments(
        "uint SetBit(uint operand, bool bitValue, int bitPosition)", 
        "ZentaDex_SVTags_SetBit1")]
        public static uint SetBit(uint operand, bool bitValue, int bitPosition)
        {
            // The mask is built as an int and then cast, so bit 31 gives 0x80000000u, and
            // positions outside 0-31 wrap through the five-bit shift mask. For example, SetBit(0u,
            // true, 3) returns 8, and SetBit(0xFFu, false, 0) returns 0xFE.
            if (bitValue)
                operand |= (uint)(1 << bitPosition);
            else
                operand &= (uint)~(1 << bitPosition);
            return operand;
        }

        /// <summary>
        /// Sets or clears the state of a bit in a 32-bit signed integer flag
        /// </summary>
        /// <param name="operand">32-bit signed integer flag</param>
        /// <param name="bitValue">New Value</param>
        /// <param name="bitPosition">desired signal bit position (0 - 31)</param>
        /// <returns>32-bit signed integer flag modified</returns>
        [PhiFunctionComments(
        "int SetBit(int operand, bool bitValue, int bitPosition)", 
        "ZentaDex_SVTags_SetBit2")]
        public static int SetBit(int operand, bool bitValue, int bitPosition)
        {
            // Setting bit 31 makes the result negative. For example, SetBit(0, true, 31) returns
            // int.MinValue, and SetBit(-1, false, 31) returns int.MaxValue. The shift count wraps
            // modulo 32 as in the other overloads.
            if (bitValue)
                operand |= (1 << bitPosition);
            else
                operand &= ~(1 << bitPosition);
            return operand;
        }

        #endregion
    }
}
