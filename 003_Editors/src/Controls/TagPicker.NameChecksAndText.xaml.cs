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
        /// <summary>
        /// Acceptance order: tag name first, then (only when constants are allowed) a literal of
        /// the expected type. On success the stored name is replaced and listeners are notified; on
        /// failure the stored name is cleared and focus returns to the box.
        /// </summary>
        private void ValidateName(string value)
        {
            bool isValidTag = IsValidTagName(value);
            if (!isValidTag && AkkPFBJt8c6)
            {
                isValidTag = IsValidConstant(value);
            }

            if (isValidTag)
            {
                gNVPFkBeF5m = false;
                TPHasError = false;
                QWvPFr84QIZ = value;
                if (TPNameTag != QWvPFr84QIZ)
                {
                    TPNameTag = QWvPFr84QIZ;
                }

                NZfPFZvXfrd("NameTag");
                q7kPF2kOhsf?.Invoke();
                return;
            }

            // Errors other than "unknown tag" or "bad path" are hard errors: the stored name is
            // left unchanged and no create-tag offer is made.
            if (!lTKPFXWHmlH.Contains(StringTable.tpErrorTag) && !lTKPFXWHmlH.Contains(StringTable.tpErrorPath))
            {
                gNVPFkBeF5m = true;
                TPHasError = true;
                return;
            }

            // The tag-not-found messages are blanked so that an accepted create-tag offer leaves
            // no stale error text behind.
            if (lTKPFXWHmlH.Equals(StringTable.tpErrorTag) || lTKPFXWHmlH.Equals(StringTable.tpErrorPath))
            {
                lTKPFXWHmlH = "";
            }

            // When a new tag can be created the error flags stay as they are and the name is not
            // cleared.
            if (OnCanCreateNewTag())
            {
                return;
            }

            gNVPFkBeF5m = true;
            TPHasError = true;
            QWvPFr84QIZ = "";
            if (TPNameTag != QWvPFr84QIZ)
            {
                TPNameTag = QWvPFr84QIZ;
            }

            NZfPFZvXfrd("NameTag");
            ptbTagName.Focus();
        }

        private bool IsValidTagName(string value)
        {
            // A boolean true in Tag bypasses every check, so any text is accepted.
            if (Tag is bool isAccepted && isAccepted)
            {
                return true;
            }

            lTKPFXWHmlH = ViewerTagManager.IsValidTag(value, Type, AdressesITag, AcceptTagIndex, AcceptsScreenTag, AcceptsDynamicVector);
            bool isValid = string.IsNullOrEmpty(lTKPFXWHmlH);
            // The screen-tag syntax is tried only when screen tags are accepted and the project
            // check has already failed.
            if (!PAFPFSO9CaD || string.IsNullOrEmpty(lTKPFXWHmlH))
            {
                return isValid;
            }

            // Normalizes to '#' form, e.g. "@x" becomes "#x", "@@x" becomes "#x", and "x" becomes
            // "#x".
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
            if (!enumerator.MoveNext())
            {
                // An empty enumeration means the text held no parsable screen tag.
                lTKPFXWHmlH = StringTable.tpErrorSintax;
                isValid = false;
            }
            else if (enumerator.Current.IsValid(rkmPFzq7HwM))
            {
                // A valid screen tag clears the earlier project-tag error.
                lTKPFXWHmlH = "";
                isValid = true;
            }
            else
            {
                isValid = false;
            }

            enumerator.Dispose();
            return isValid;
        }

        private bool IsValidConstant(string value)
        {
            switch (Type)
            {
                // An empty Type means no type is expected, so any constant passes.
                case "":
                    return true;

                case "Boolean":
                // Nullable is checked as a boolean, so this assumes it wraps bool.
                case "Nullable`1":
                    return bool.TryParse(value, out _);

                case "Double":
                case "Single":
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
                    // Text constants must be quoted; a single "\"" also passes because it both
                    // starts and ends with a quote.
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
        public bool IsTextboxFocused => ptbTagName?.IsFocused ?? false;

        public HashSet<string> TagsTypeFilter
        {
            get => GVRPFg109GO;

            set => GVRPFg109GO = value;

        }

        public string TagsExcludedTypesString
        {
            get => aRcPcti7vZS;
            set
            {
                aRcPcti7vZS = value;
                // Whitespace is trimmed only at the ends of the whole string, so "a, b" yields "a"
                // and " b".
                GVRPFg109GO = new(value.Trim().Split(','));
            }
        }

        public bool WasValidated
        {
            get => y8EPFsxA5Ji;
            set
            {
                // An empty name can never count as validated, whatever value is assigned.
                if (NameTag == "")
                {
                    y8EPFsxA5Ji = false;
                    return;
                }

                y8EPFsxA5Ji = value;
            }
        }

        public bool AcceptsScreenTag
        {
            get => PAFPFSO9CaD;
            set => PAFPFSO9CaD = value;
        }

        public bool AcceptsGenericTag
        {
            get => GEAPF6WnepA;
            set => GEAPF6WnepA = value;
        }

        public bool AcceptsDataType
        {
            get => (bool)GetValue(AcceptsDataTypeProperty);
            set => SetValue(AcceptsDataTypeProperty, value);
        }

        public bool AdressesITag
        {
            get => (bool)GetValue(AdressesITagProperty);
            set => SetValue(AdressesITagProperty, value);
        }
    }
}
