/*
 * Checks the text typed into the tag-name box and exposes the box and the picker's options to
 * callers. ValidateName runs the checks in order: first as a tag name, then as a screen tag, then
 * as a literal constant of the expected Type. A valid name is stored and NameTag change is raised,
 * then the _nameValidated callback runs. For an invalid name, ValidateName either keeps the text
 * and flags an error, lets OnCanCreateNewTag take over, or clears the name and puts focus back in
 * the box.
 */
using ConfigSuite.Internationalization;
using Kernel;
using Kernel.Helpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using Kernel.Tag;
using System.Windows.Controls.Primitives;
using WPFHelpers.Controls;
namespace Editors.Controls
{
    public partial class TagPicker : UserControl, IDataErrorInfo, INotifyPropertyChanged
    {
        private void ValidateName(string value)
        {
            bool isValidTag = IsValidTagName(value);
            // Constants are only checked once the tag-name check has failed, so a text that is
            // both a valid tag and a valid constant is treated as a tag.
            if (!isValidTag && _acceptsConstants)
            {
                isValidTag = IsValidConstant(value);
            }

            if (isValidTag)
            {
                _nameTagInvalid = false;
                TPHasError = false;
                _nameTag = value;
                if (TPNameTag != _nameTag)
                {
                    TPNameTag = _nameTag;
                }

                OnPropertyChanged("NameTag");
                _nameValidated?.Invoke();
                return;
            }

            // An error that is not one of the tag or path errors marks the field invalid but keeps
            // the previous _nameTag and TPNameTag.
            if (!_nameTagError.Contains(StringTable.tpErrorTag) && !_nameTagError.Contains(StringTable.tpErrorPath))
            {
                _nameTagInvalid = true;
                TPHasError = true;
                return;
            }

            // The error text is cleared only when it is exactly one of these two messages; a
            // longer message that merely contains one is kept.
            if (_nameTagError.Equals(StringTable.tpErrorTag) || _nameTagError.Equals(StringTable.tpErrorPath))
            {
                _nameTagError = "";
            }

            // When OnCanCreateNewTag returns true, the error flags and the typed name are left
            // unchanged.
            if (OnCanCreateNewTag())
            {
                return;
            }

            _nameTagInvalid = true;
            TPHasError = true;
            // A rejected name is cleared and pushed to TPNameTag so the bound value does not keep
            // an invalid tag.
            _nameTag = "";
            if (TPNameTag != _nameTag)
            {
                TPNameTag = _nameTag;
            }

            OnPropertyChanged("NameTag");
            ptbTagName.Focus();
        }

        private bool IsValidTagName(string value)
        {
            // If the control's Tag property holds true, every name is accepted and _nameTagError
            // keeps whatever it held before.
            if (Tag is bool isAccepted && isAccepted)
            {
                return true;
            }

            _nameTagError = ViewerTagManager.IsValidTag(value, Type, AdressesITag, AcceptTagIndex, AcceptsScreenTag, AcceptsDynamicVector);
            bool isValid = string.IsNullOrEmpty(_nameTagError);
            if (!_acceptsScreenTag || string.IsNullOrEmpty(_nameTagError))
            {
                return isValid;
            }

            // The text is put in screen-tag form before the second check: "@Pump" becomes "#Pump",
            // "@@Pump" becomes "##Pump" and then "#Pump", and "Pump" becomes "#Pump".
            string screenTag = value;
            if (screenTag.Contains('@'))
            {
                screenTag = screenTag.Replace('@', '#');
                if (screenTag.StartsWith("##"))
                {
                    screenTag = screenTag.Substring(1);
                }
            }
            else if (!screenTag.Contains('#'))
            {
                screenTag = "#" + screenTag;
            }

            ScreenTagEnumerator enumerator = new ScreenTagEnumerator(screenTag);
            // Only the first element the enumerator yields is checked against _tagsDictionary.
            if (!enumerator.MoveNext())
            {
                _nameTagError = StringTable.tpErrorSintax;
                isValid = false;
            }
            else if (enumerator.Current.IsValid(_tagsDictionary))
            {
                _nameTagError = "";
                isValid = true;
            }
            else
            {
                // When the screen-tag check fails, the error from ViewerTagManager is kept.
                isValid = false;
            }

            enumerator.Dispose();
            return isValid;
        }

        private bool IsValidConstant(string value)
        {
            switch (Type)
            {
                // An empty Type accepts any text as a constant.
                case "":
                    return true;

                case "Boolean":
                // The Nullable`1 type name is checked as a boolean, so only text that
                // bool.TryParse accepts, such as "true" or "False", passes.
                case "Nullable`1":
                    return bool.TryParse(value, out _);

                case "Double":
                case "Single":
                    // Single values are also parsed as double, using the float format from
                    // Constants.
                    return double.TryParse(value, System.Globalization.NumberStyles.AllowLeadingWhite | System.Globalization.NumberStyles.AllowTrailingWhite | System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowThousands | System.Globalization.NumberStyles.AllowExponent, Constants.CurrentFloatFormat, out var _);

                // Each integer width is parsed with its own type, so the value must fit that type.
                case "Int16":
                    return short.TryParse(value, out short _);
                case "Int32":
                    return int.TryParse(value, out int _);
                case "Int64":
                    return long.TryParse(value, out long _);
                case "UInt16":
                    return ushort.TryParse(value, out ushort _);
                case "UInt32":
                    return uint.TryParse(value, out uint _);
                case "UInt64":
                    return ulong.TryParse(value, out ulong _);

                case "DateTime":
                    return DateTime.TryParse(value, out var _);

                case "String":
                case "Object":
                    // String and Object constants must start and end with a double quote, for
                    // example "\"abc\"".
                    return value.StartsWith("\"") && value.EndsWith("\"");

                default:
                    return false;
            }
        }
        public int CaretIndex
        {
            get => ptbTagName.CaretIndex;
            set => ptbTagName.CaretIndex = value;
        }
        public PhiTextBox GetTextObj() => ptbTagName;
        public string GetText() => ptbTagName.Text;
        public bool GetFocus() => ptbTagName.Focus();
        public void SelectAllText() => ptbTagName.SelectAll();
        public void SetText(int pos, string theString) => ptbTagName.ForceFirstChar(pos, theString);
        /// <summary>
        /// This returns false instead of throwing when the text box has not been created yet.
        /// </summary>
        public bool IsTextboxFocused => ptbTagName?.IsFocused ?? false;

        public HashSet<string> TagsTypeFilter
        {
            get => _tagsTypeFilter;

            // Setting the filter directly does not update TagsExcludedTypesString.
            set => _tagsTypeFilter = value;

        }

        public string TagsExcludedTypesString
        {
            get => _tagsExcludedTypesString;
            set
            {
                _tagsExcludedTypesString = value;
                // Only the whole string is trimmed before splitting, so "A, B" gives the entries
                // "A" and " B". Repeated names collapse into one entry, and a null value throws
                // here.
                _tagsTypeFilter = new(value.Trim().Split(','));
            }
        }

        public bool WasValidated
        {
            get => _wasValidated;
            set
            {
                // While NameTag is empty, WasValidated stays false whatever value is assigned.
                if (NameTag == "")
                {
                    _wasValidated = false;
                    return;
                }

                _wasValidated = value;
            }
        }

        public bool AcceptsScreenTag
        {
            get => _acceptsScreenTag;
            // This is a plain field, not a dependency property, so it cannot be bound and raises
            // no change notice. IsValidTagName reads it to decide whether to try the screen-tag
            // form.
            set => _acceptsScreenTag = value;
        }

        public bool AcceptsGenericTag
        {
            get => _acceptsGenericTag;
            set => _acceptsGenericTag = value;
        }

        public bool AcceptsDataType
        {
            get => (bool)GetValue(AcceptsDataTypeProperty);
            set => SetValue(AcceptsDataTypeProperty, value);
        }

        public bool AdressesITag
        {
            get => (bool)GetValue(AdressesITagProperty);
            // This value is passed to ViewerTagManager.IsValidTag when a tag name is checked.
            set => SetValue(AdressesITagProperty, value);
        }
    }
}
