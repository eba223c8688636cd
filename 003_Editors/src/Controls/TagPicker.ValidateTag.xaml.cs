/*
 * Checks a tag label typed into the picker and returns true when it is acceptable; otherwise it
 * sets ErrorMessage and returns false. The label is first brought to an "@"-prefixed search text
 * and checked for syntax. It is then passed through several enumerators: a vector enumerator
 * yields the main tag, a general enumerator resolves its type, and a vector-general or screen
 * enumerator checks the rest. Which one runs depends on AdressesITag, IsMTV and the type stored in
 * ScreenTagsDictionary. PrepareForLoad is shared state: ErrorHelpers can change it by reference,
 * and it decides whether the final screen-tag check runs.
 */
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;
using WPFHelpers;

namespace Editors.Controls
{
    public partial class TagPicker : UserControl, IDataErrorInfo, INotifyPropertyChanged
    {
        #region Private Methods
        private bool ValidateTag(string label)
        {
            string searchText, tagType, mainTag;
            string baseKey, memberRoot, decimalGroup, memberPath;
            bool isValid;
            bool isScreenTag;
            ITypeString typeString;
            TagManager manager;
            VectorTagEnumerator vectorEnumerator;
            GeneralTagEnumerator generalEnumerator;
            VectorGeneralTagEnumerator vectorGeneralEnumerator;
            GeneralTagEnumerator memberEnumerator;
            ScreenTagEnumerator screenEnumerator;

            // A control that is not loaded yet reports every label as valid, unless
            // ValidateBeforeLoaded or IsPasting forces validation.
            if (!ValidateBeforeLoaded && !WPFHelpers.MockHelper.Mock.GetElementIsLoaded(this) && !IsPasting)
                return true;

            // Null or empty labels pass, which also keeps the Substring call below from running on
            // an empty string.
            if (string.IsNullOrEmpty(label))
                return true;

            // A label that starts with "@" or contains "#" counts as already prefixed: searchText
            // keeps the full text and label drops its first character, so "#Motor.Speed" gives
            // label "Motor.Speed".
            if (label.Substring(0, 1) == "@" || label.IndexOf('#') != -1)
            {
                searchText = label;
                label = label.Substring(1);
                isScreenTag = false;

                // Only labels containing '#' must name a screen tag. A key matches the whole label
                // or the part before the first '.' or '[', so "Motor[2]" matches key "Motor".
                if (searchText.Contains('#') && ScreenTagsDictionary != null)
                {
                    foreach (KeyValuePair<string, string> entry in ScreenTagsDictionary)
                    {
                        if (entry.Key == label
                            || (label.Contains(".") && label.Split('.')[0] == entry.Key)
                            || (label.Contains("[") && label.Split('[')[0] == entry.Key))
                        {
                            isScreenTag = true;
                            AcceptsScreenTag = true;
                            break;
                        }
                    }

                    if (!isScreenTag)
                    {
                        // The error message names the active view together with the missing screen
                        // tag.
                        string activeView = WPFHelpers.WPFHelper.GetActiveView();
                        WPFHelpers.WPFHelper.GetActiveViewPath();
                        ErrorMessage = string.Format(ConfigSuite.Internationalization.StringTable.GraphicDoesNotHaveScreenTag, activeView, label);
                        return false;
                    }
                }
            }
            else
            {
                // Unprefixed labels get "@" so the enumerators below always see the same form.
                searchText = "@" + label;
            }

            // The label passes if it is either a valid picker tag name (indexes allowed per
            // AcceptTagIndex) or a valid tag expression.
            if (!Kernel.Tag.TagManager.IsValidTagPickerTagName(label, AcceptTagIndex) && !ValidateTagExpression(label))
            {
                ErrorMessage = ConfigSuite.Internationalization.StringTable.tpErrorSintax;
                return false;
            }

            // PrepareForLoad starts true, and the branches below may clear it to skip the closing
            // screen-tag check.
            PrepareForLoad = true;
            isValid = false;

            // This enumerator always works on "@" plus the stripped label and supplies the main
            // tag; if it yields nothing, the label is rejected as a syntax error.
            vectorEnumerator = new VectorTagEnumerator("@" + label, ScreenTagsDictionary);
            vectorEnumerator.ValidateDynamicTagIndex = AdressesITag;
            vectorEnumerator.AllowTagInIndex = AcceptTagIndex;
            if (!vectorEnumerator.MoveNext())
            {
                ErrorMessage = label + ConfigSuite.Internationalization.StringTable.tpErrorSintax;
                return false;
            }

            mainTag = vectorEnumerator.Current.MainTag;
            // FirstOrDefault on a missing key gives a null Value, while a missing dictionary gives
            // "". The branches below treat null (unknown main tag) and "" (no dictionary)
            // differently.
            tagType = ScreenTagsDictionary != null
                ? ScreenTagsDictionary.FirstOrDefault(entry => entry.Key == mainTag).Value
                : "";

            generalEnumerator = new GeneralTagEnumerator(searchText, ScreenTagsDictionary);
            typeString = null;
            // typeString stays null when nothing is enumerated or FindTag finds no type, and then
            // the data-type and member checks below are skipped.
            if (generalEnumerator.MoveNext())
                typeString = generalEnumerator.FindTag(generalEnumerator.Current, true);

            // User-defined types listed in TagManager.UDTList are refused when AcceptsDataType is
            // off.
            if (!AcceptsDataType && typeString != null && TagManager.UDTList.Contains(typeString.StringType))
            {
                ErrorMessage = label + ConfigSuite.Internationalization.StringTable.tpErrorDataType;
                isValid = false;
                generalEnumerator.Dispose();
                return isValid;
            }

            if (tagType == "Generic" && !AcceptsGenericTag)
            {
                ErrorMessage = string.Format(ConfigSuite.Internationalization.StringTable.TagException_DoNotAcepptGeneric, label);
                isValid = false;
                generalEnumerator.Dispose();
                return isValid;
            }

            if (!AdressesITag)
            {
                PrepareForLoad = ValidateScreenTags;
                if (!IsMTV)
                {
                    // In the non-MTV path, the result comes from ErrorHelpers alone, and
                    // PrepareForLoad is cleared afterwards so the final screen check does not run.
                    vectorGeneralEnumerator = new VectorGeneralTagEnumerator(searchText, ScreenTagsDictionary);
                    vectorGeneralEnumerator.AcceptsDynamicVector = AcceptsDynamicVector;
                    vectorGeneralEnumerator.AllowTagInIndex = AcceptTagIndex;
                    if (vectorGeneralEnumerator.MoveNext())
                    {
                        isValid = ErrorHelpers(vectorGeneralEnumerator.Current.ErrorCode, ref PrepareForLoad, label);
                        PrepareForLoad = false;
                    }
                    else
                    {
                        ErrorMessage = ConfigSuite.Internationalization.StringTable.tpErrorSintax;
                        isValid = false;
                    }
                    vectorGeneralEnumerator.Dispose();
                }
                else
                {
                    // In the MTV path, a valid vector-general result is followed by a general
                    // enumerator check, and that second ErrorHelpers result replaces the first.
                    vectorGeneralEnumerator = new VectorGeneralTagEnumerator(searchText, ScreenTagsDictionary);
                    if (vectorGeneralEnumerator.MoveNext())
                        isValid = ErrorHelpers(vectorGeneralEnumerator.Current.ErrorCode, ref PrepareForLoad, label);

                    if (vectorGeneralEnumerator.Current != null && vectorGeneralEnumerator.Current.IsValid)
                    {
                        memberEnumerator = new GeneralTagEnumerator(searchText, ScreenTagsDictionary);
                        if (memberEnumerator.MoveNext())
                            isValid = ErrorHelpers(memberEnumerator.Current.ErrorCode, ref PrepareForLoad, label);
                        memberEnumerator.Dispose();
                    }
                    vectorGeneralEnumerator.Dispose();
                }
            }
            else if (tagType == null)
            {
                // A main tag that is not in the dictionary is judged by the vector enumerator's
                // error code. An exception is a UDT-typed label that TagManager.GetITag cannot
                // resolve, which is reported as a member error.
                PrepareForLoad = false;
                if (TagManager.GetITag(label) == null && typeString != null && TagManager.UDTList.Contains(typeString.StringType))
                {
                    ErrorMessage = label + ConfigSuite.Internationalization.StringTable.tpErrorMember;
                    return false;
                }
                return ErrorHelpers(vectorEnumerator.Current.ErrorCode, ref PrepareForLoad, label);
            }
            else if (tagType != "" && tagType != "Generic")
            {
                PrepareForLoad = ValidateScreenTags;
                // Basic types fall through to the closing check. Other types need the form base
                // key, decimal group, '.', then at least one member character. For example, base
                // "Motor" with an empty group and label "Motor.Speed": index 5 is '.', and the
                // member path is "Speed".
                if (tagType != "Boolean" && tagType != "DateTime" && tagType != "Float"
                    && tagType != "Integer" && tagType != "String")
                {
                    baseKey = ScreenTagsDictionary != null
                        ? ScreenTagsDictionary.FirstOrDefault(entry => entry.Key == mainTag).Key
                        : "";

                    memberRoot = "";
                    if (label.Contains('.'))
                        memberRoot = label.Substring(0, label.IndexOf('.'));

                    decimalGroup = HasDecimalGroup(memberRoot);
                    if (label.Length < baseKey.Length + decimalGroup.Length + 2
                        || label[baseKey.Length + decimalGroup.Length] != '.')
                    {
                        ErrorMessage = label + " - " + ConfigSuite.Internationalization.StringTable.tpErrorSintax;
                        return false;
                    }

                    memberPath = label.Substring(baseKey.Length + decimalGroup.Length + 1);
                    // The manager for the tag type looks up the member path, and a tag named
                    // "Invalid Tag" means the member does not exist.
                    manager = TagManager.GetManager(tagType, true);
                    if (manager == null)
                    {
                        ErrorMessage = label + " - " + ConfigSuite.Internationalization.StringTable.tpErrorSintax;
                        return false;
                    }

                    if (manager.GetTag(memberPath, false).Name.ValueString == "Invalid Tag")
                    {
                        ErrorMessage = label + " - " + ConfigSuite.Internationalization.StringTable.tpErrorSintax;
                        return false;
                    }
                    return true;
                }
            }

            // The screen check runs only when ValidateScreenTags is set and no branch cleared
            // PrepareForLoad. Every '@' becomes '#' and a leading "##" is cut to one, so
            // "@Motor.Speed" becomes "#Motor.Speed".
            if (ValidateScreenTags && PrepareForLoad)
            {
                if (searchText.Contains('@'))
                {
                    searchText = searchText.Replace('@', '#');
                    if (searchText.StartsWith("##"))
                        searchText = searchText.Substring(1);
                }

                screenEnumerator = new ScreenTagEnumerator(searchText);
                if (screenEnumerator.MoveNext())
                {
                    if (screenEnumerator.Current.IsValid(ScreenTagsDictionary))
                    {
                        ErrorMessage = "";
                        isValid = true;
                    }
                    else
                    {
                        // An invalid screen tag leaves ErrorMessage as it was before.
                        isValid = false;
                    }
                }
                else
                {
                    ErrorMessage = label + ConfigSuite.Internationalization.StringTable.tpErrorSintax;
                    isValid = false;
                }
                screenEnumerator.Dispose();
            }

            // isValid stays false unless a branch set it. For example, an ITag label of type
            // Integer returns false when ValidateScreenTags is off.
            generalEnumerator.Dispose();
            return isValid;
        }
        #endregion
    }
}
