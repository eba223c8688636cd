/*
 * Holds the TagPicker's option properties and its validation logic. Simple flags live in backing
 * fields, and a blocked-document list is also handed to the ptbTagName box. TreatTagStringOutput
 * turns one tag-parse result into the message kept in _Error and a dynamic-vector flag. The
 * IDataErrorInfo indexer then returns that message for the NameTag column and tints the text box.
 * Because the indexer only reads _Error, it reports whatever message the last write to _Error left
 * there. checkBracket extracts the first balanced bracket group from a name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using WPFHelpers.Controls;
using System.Text.RegularExpressions;
using WPFHelpers;
using Kernel.Tag;
using System.Windows.Markup;
using ConfigSuite.Internationalization;

namespace Editors.Controls
{
    /// <summary>
    /// Interaction logic for TagPicker.xaml
    /// </summary>
    public partial class TagPicker : UserControl, IDataErrorInfo, INotifyPropertyChanged
    {
        #region Public Properties

        public bool AcceptsDynamicVector 
        { 
            get
            {
                return _acceptsDynamicVector;
            }
            set
            {
                _acceptsDynamicVector = value;
            }
        }

        public bool AcceptsConstants
        {
            get
            {
                return _acceptsConstants;
            }
            set
            {
                _acceptsConstants = value;
            }
        }

        public bool ValidateBeforeLoaded
        {
            get
            {
                return _validateBeforeLoaded;
            }
            set 
            {
                _validateBeforeLoaded = value;
            }
        }

        public bool IsMTV
        {
            get
            {
                return _isMTV;
            }
            set
            {
                _isMTV = value;
            }
        }

        public List<string> BlockedTagDocuments
        {
            get
            {
                return _blockedTagDocuments;
            }
            set
            {
                // A null list is ignored, so the previous list stays in force. A non-null list is
                // shared as the same object with ptbTagName, so later changes to it are seen by
                // both.
                if (value != null)
                {
                    _blockedTagDocuments = value;
                    ptbTagName.BlockedTagDocuments = value;
                }
            }
        }

        public Dictionary<string,string> ScreenTagsDictionary
        {
            get
            {
                return _tagsDictionary;
            }
            set
            {
                _tagsDictionary = value;
                // After the dictionary is replaced, NameTag is reassigned from TPNameTag whenever
                // the two differ, bringing it back in line with the new lookup.
                if (NameTag != TPNameTag)
                    NameTag = TPNameTag;
            }
        }

        // These dependancy properties are needed because this control can be used in a DataTemplate
        // In these circumstances the "this" reference used in normal properties refers to a UI object and not the TagPicker UI component,
        //  and is invalid for setting values on the TagPicker component
        #region Dependency Properties
        public bool AcceptReservedWords
        {
            get
            {
                // Reads and writes go through the static Get/Set accessors with this control as
                // the target, so the value is stored per instance in the property system rather
                // than in a field.
                return GetAcceptReservedWords(this);
            }
            set
            {
                SetAcceptReservedWords(this, value);
            }
        }

        #endregion Dependency Properties
        #endregion 

        #region public TagPicker
        [Browsable(false)]
        public string Error
        {
            // Whole-object errors are never reported; only the per-column indexer below returns a
            // message.
            get { return null; }
        }

        public string this[string columnName]
        {
            get
            {
                string result = null;
                // Only the NameTag column is validated; any other column name gets null, meaning
                // no error.
                if ((columnName == "NameTag"))
                {
                    // The _acceptReservedWords field decides the outcome here. When it is set, the
                    // stored _Error text is returned, which may be empty, and the box is shaded
                    // MistyRose. Otherwise the result stays null and the box is reset to white.
                    if (_acceptReservedWords)
                    {
                        result = _Error;
                        if (ptbTagName != null)
                        {
                            if (ptbTagName.TextBox != null)
                            {
                                ptbTagName.TextBox.Background = Brushes.MistyRose;
                                ptbTagName.TextBox.Foreground = Brushes.Black;
                            }
                        }
                    }
                    else if (ptbTagName != null)
                    {
                        if (ptbTagName.TextBox != null)
                        {
                            ptbTagName.TextBox.Background = Brushes.White;
                            ptbTagName.TextBox.Foreground = Brushes.Black;
                        }
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Returns true only for NoError. Every other known error kind writes a message to _Error,
        /// built from the offending text plus a localized suffix, and returns false. Unknown kinds
        /// leave _Error untouched. isDynamicVector is changed only in the InvalidTag and NoError
        /// branches.
        /// </summary>
        private bool TreatTagStringOutput(KeyValuePair<EnumTagStringErrors, string> pair, ref bool isDynamicVector, string savedTagName)
        {
            bool result = false;
            switch (pair.Key)
            {
                case Kernel.Tag.EnumTagStringErrors.InvalidIndex:
                    {
                        _Error = pair.Value + StringTable.tpErrorIndex;
                        break;
                    }
                case Kernel.Tag.EnumTagStringErrors.InvalidMember:
                    {
                        _Error = pair.Value + StringTable.tpErrorMember;
                        break;
                    }
                case Kernel.Tag.EnumTagStringErrors.InvalidPath:
                    {
                        _Error = pair.Value + StringTable.tpErrorPath;
                        break;
                    }
                case Kernel.Tag.EnumTagStringErrors.InvalidProperty:
                    {
                        _Error = pair.Value + StringTable.tpErrorProperty;
                        break;
                    }
                case Kernel.Tag.EnumTagStringErrors.InvalidTag:
                    {
                        // If the parser flagged a part that differs from the whole saved name, the
                        // whole name is reported with the path message and isDynamicVector is left
                        // as it was. Example: saved "A.B" with flagged value "B" gives "A.B" plus
                        // the path suffix.
                        if (pair.Value != savedTagName && pair.Value != "")
                        {
                            _Error = savedTagName + StringTable.tpErrorPath;
                            break;
                        }
                        _Error = pair.Value + StringTable.tpErrorTag;
                        isDynamicVector = true;//Foi detectada uma variável dinâmica, a priori tem que ser um vetor
                        break;
                    }

                case Kernel.Tag.EnumTagStringErrors.InvalidDynamicVector:
                    {
                        _Error = pair.Value + StringTable.tpErrorDynamicVector;
                        break;
                    }
                case Kernel.Tag.EnumTagStringErrors.NoError:
                    {
                        _Error = "";
                        //não é uma variável dinâmica/indexada
                        isDynamicVector = false;
                        result = true;
                        break;
                    }
                default:
                    {
                        result = false;
                        break;
                    }
            }
            return result;
        }

        /// <summary>
        /// Finds the first bracket group whose brackets balance and returns it including the
        /// brackets. An unmatched group gives "". Example: "a[b[1]]c" counts j=1 at index 1 and j=2
        /// at index 3, then back to j=1 at 5 and j=0 at 6. Substring(1, 6) then returns "[b[1]]".
        /// </summary>
        private string checkBracket(string name)
        {
            int i;
            int j;
            // One pattern matches both '[' and ']', so the loop sees them in text order and can
            // keep a depth count in j.
            System.Collections.IEnumerator matchlist = new Regex("[\\[\\]]").Matches(name).GetEnumerator();
            i = 0;
            j = 0;
            try
            {
                while (matchlist.MoveNext())
                {
                    Match m = (Match)matchlist.Current;
                    if (m.Value == "[")
                    {
                        j++;
                        // i holds the start of the group and is only written while it is still 0.
                        if (i == 0)
                        {
                            i = m.Index;
                        }
                    }
                    if (m.Value == "]")
                    {
                        j--;
                        // Depth back to zero means the bracket that opened the group has just been
                        // closed.
                        if (j == 0)
                        {
                            return name.Substring(i, m.Index - i + 1);
                        }
                    }
                }
            }
            finally
            {
                // The enumerator is disposed only if it implements IDisposable, including on the
                // early return inside the loop.
                IDisposable disposable = matchlist as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            
            return "";
       }


        #endregion

    }
}
