using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;

namespace Kernel.Tag
{
    /// <summary>
    /// Implements a screen tag item.
    /// </summary>
    /// <remarks>
    /// Screen tag items are used in runtime to access member instances in the generalized database.
    /// A screen tag item consists of a list of members and indexes.
    /// </remarks>
    public class ScreenTagItem : IDisposable
    {
        #region public

        /// <summary>
        /// Allows access for helper objects to the item members.
        /// </summary>
        /// <remarks>Will be used e.g. by GetAttributes/GetIndexes to read member definitions.</remarks>
        public List<object> ListParams
        {
            get
            {
                return _listParams;
            }
        }
        
        public ScreenTagItem()
        {
            _indexes = new string[0];
            _indexPositions = new int[0];
            _listParams = new List<object>();
            _propertyNames = new List<string>();
        }

        /// <summary>
        /// Creates a screen tag item from the TagItem xml configuration. 
        /// </summary>
        /// <param name="screenTag">The tag item value from the config.</param>
        /// <param name="screenTagType">The kernel type without indexes.</param>
        /// <param name="isRbsFact">True if the tag item references a fact.</param>
        public ScreenTagItem(string screenTag, string screenTagType, bool isRbsFact) :
            this(screenTag, 0, screenTagType, isRbsFact)
        {

        }

        public ScreenTagItem(string screenTag, int pos, string screenTagType, bool isRbsFact)
        {
            _indexes = new string[0];
            _indexPositions = new int[0];
            _listParams = new List<object>();
            _propertyNames = new List<string>();
            _screenTag = screenTag;
            m_iPos = pos;
            _isRbsFact = isRbsFact;
        }

        /// <summary>
        /// Creates a member by specification and index position.
        /// </summary>
        public ScreenTagItem CreateMember(string tag, int pos, string screenTagType)
        {
            return new ScreenTagItem(tag, pos, screenTagType, _isRbsFact);
        }

        #region properties

        /// <summary>
        /// Returns the leading tag as given in the TagItem xml configuration.
        /// </summary>
        public string ScreenTag
        {
            get
            {
                return _screenTag;
            }
        }

        /// <summary>
        /// Returns the entered screen tag specification.
        /// </summary>
        public string OriginalCall
        {
            get
            {
                return _originalCall;
            }
        }

        /// <summary>
        /// Returns the conversion of OrginalCall to run time code.
        /// </summary>
        public string ReplaceCall
        {
            get
            {
                return _replaceCall;
            }
        }

        public string SubscribeCall
        {
            get
            {
                return _subscribeCall;
            }
        }

        #endregion

        /// <summary>
        /// Sets the MemberCall property.
        /// </summary>
        /// <remarks>
        /// Saves the given call string combined with the screen tag string
        /// in the OriginalCall property. If the call string consists of periods 
        /// only, the _error property will be set.
        /// </remarks>        
        public string MemberCall
        {
            set
            {
                if (!String.IsNullOrEmpty(value))
                {
                    string callString = value;

                    // A call made only of periods, such as "..", counts as an invalid member. The
                    // call is still stored and the calls are still built.
                    if (String.IsNullOrEmpty(callString.Replace('.'.ToString(), "")))
                    {
                        _error = new KeyValuePair<EnumTagStringErrors, string>(EnumTagStringErrors.InvalidMember, _screenTag);
                    }
                }
                // OriginalCall is always the screen tag followed by the member call. A null or
                // empty value leaves only the screen tag.
                _originalCall = _screenTag + value;
                BuildCalls();
            }
        }

        /// <summary>
        /// Returns true if the first token has an entry in the given dictionary.
        /// </summary>
        /// <param name="dic">The dictionary to check.</param>
        /// <returns>True if dic contains the first token.</returns>
        /// <remarks>
        /// All Tag items added through the configuration (TagDictionary.xml) are added to the
        /// serialized dictionary. E.g. for a ScreenTagItem #LIF.`GetName` the dictionary must 
        /// contain the entry GetName for the given name to be detected as TagItem. 
        /// Ignore case since TagItems are case insensitive.
        /// </remarks>
        public bool IsValid(Dictionary<string, string> dic)
        {
            if (dic == null)
            {
                return false;
            }

            string call = this.OriginalCall;
            // The key is reduced to the leading token: for "LIF.`GetName`" the '#' is added, then
            // everything from the first '.' and then from the first '[' is cut, giving "#LIF". The
            // lookup then uses "LIF".
            if (call.StartsWith('#'.ToString()) == false)
            {
                call = "#" + call;
            }
            if (call.Contains("."))
            {
                call = call.Split('.')[0];
            }
            if (call.Contains('['.ToString()))
            {
                call = call.Split('[')[0];
            }

            // fast check, original call should be unique
            if (dic != null && dic.ContainsKey(call.Substring(1)))
            {
                return true;
            }

            // check if ignore case makes it unique
            foreach (string key in dic.Keys)
            {
                if (key.ToUpper().Equals(call.Substring(1).ToUpper()))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Splits the call string into call members specifications.
        /// </summary>
        /// <param name="tagName">The screen tag specification.</param>
        /// <param name="tag">The root member of the screen tag.</param>
        /// <remarks>
        /// Checks the type of the component (vector, TagManager or tag). Parallel the rules 
        /// for array indexing and property expressions are validated.
        /// In case of error the processing stops and the error is stored.
        /// A following member of a structured component is split into its own screen tag item.
        /// </remarks>
        public void Split(string tagName, ITypeString tag)
        {
            int dotPos, bracketPos, closePos, propPos, i;
            string indexString, propName, memberCall;
            object component;
            ITypeString childComponent;

            //the following cases exist in validation (withou the leading #:
            //FT1.`NAME`
            //FT1.`SMTH`.['INDEX'].`VALUE`
            //FT1.GetProp(9).GetValue(ABC)
            //FT1.`XXX`.GetProp(8).SetValue(2, 1)

            AddList();

            if (tagName.StartsWith('#'.ToString()))
            {
                tagName = tagName.Remove(0, 1);
            }

            // The error is reset on every Split call, so an earlier failure on the same item does
            // not stick. Every later failure returns at once and leaves the first error recorded.
            _error = new KeyValuePair<EnumTagStringErrors, string>(EnumTagStringErrors.NoError, "");

            // init separation of call string
            dotPos = tagName.IndexOf('.');

            // detect member name
            if (dotPos > 0)
            {
                // if not complete tag name => split
                _mainTag = tagName.Substring(0, dotPos);
            }
            else
            {
                _mainTag = tagName;
            }

            // check for square bracket as array indexer
            bracketPos = _mainTag.IndexOf('[');
            // A bracket at position 0 is not treated as an indexer, so a tag name must come before
            // '['.
            if (bracketPos > 0)
            {
                closePos = _mainTag.LastIndexOf(']');
                // A missing ']' gives -1 from LastIndexOf, which is always below bracketPos, so an
                // unclosed bracket is reported here and the substring below never gets a negative
                // length.
                if (closePos < bracketPos)
                {
                    _error = new KeyValuePair<EnumTagStringErrors, string>(EnumTagStringErrors.InvalidIndex, _mainTag);
                    return;
                }

                bracketPos++;
                // Index text lies between the brackets: for "FT[1,2]" bracketPos becomes 3 and
                // closePos is 6, so the substring is "1,2" and splits into "1" and "2".
                indexString = _mainTag.Substring(bracketPos, closePos - bracketPos);
                _indexes = indexString.Split(',');

                // index properties to extract indexes
                _indexPositions = new int[_indexes.Length];
                // Each position is the start of an index inside the main tag, and each following
                // one is offset by the previous index length plus one for the comma. For
                // "FT[1,22,3]" the positions are 3, 5 and 8.
                _indexPositions[0] = bracketPos;

                for (i = 1; i < _indexes.Length; i++)
                {
                    _indexPositions[i] = _indexPositions[i - 1] +
                        _indexes[i - 1].Length + 1;
                }

                // bracketPos was advanced past the '[', so the cut one character earlier leaves
                // only the name before the bracket, e.g. "FT".
                _mainTag = _mainTag.Substring(0, bracketPos - 1);
            }

            propPos = -1;
            propName = "";
            if (dotPos > 0)
            {
                component = tag;
                propName = tagName.Substring(dotPos + 1).ToUpper();

                // A non-UDT component, or a trailing name property such as _NAME, keeps the rest
                // of the string as a property of this tag. The remaining branches descend into
                // structured members only.
                if (!TagManager.IsUDT(component) || _propertyNames.Contains(propName))
                {
                    propPos = dotPos;
                }
                else if (component is AbstractVector)
                {
                    if (!ValidateArray(component as ITypeString))
                    {
                        _error = new KeyValuePair<EnumTagStringErrors, string>(EnumTagStringErrors.InvalidIndex, _mainTag);
                        return;
                    }

                    // if object is vector => take the member of the sample
                    memberCall = tagName.Substring(dotPos + 1);
                    // A vector holds its element type in the sample, so the member is looked up in
                    // the sample's TagManager. This cast throws when the sample is not a
                    // TagManager.
                    childComponent = ((TagManager)((AbstractVector)component).getSample()).Get(GetMemberName(memberCall)) as ITypeString;
                    SplitMember(memberCall, childComponent);
                    return;
                }
                else if (component is TagManager && Indexes.Length == 0)
                {
                    memberCall = tagName.Substring(dotPos + 1);
                    childComponent = ((TagManager)component).Get(GetMemberName(memberCall)) as ITypeString;
                    SplitMember(memberCall, childComponent);
                    return;
                }
            }

            if (tag == null)
            {
                _error = new KeyValuePair<EnumTagStringErrors, string>(EnumTagStringErrors.InvalidTag, _mainTag);
                return;
            }

            if (tag is AbstractVector)
            {
                // A name property such as FT._NAME may stand on a vector without matching indexes;
                // any other access needs as many indexes as the vector has dimensions.
                if (!ValidateArray(tag) && !_propertyNames.Contains(propName))
                {
                    _error = new KeyValuePair<EnumTagStringErrors, string>(EnumTagStringErrors.InvalidIndex, _mainTag);
                    return;
                }

                try
                {
                    // if object is vector => take sample
                    tag = ((AbstractVector)tag).getSample();
                }
                catch
                {
                    _error = new KeyValuePair<EnumTagStringErrors, string>(EnumTagStringErrors.InvalidIndex, _mainTag);
                    return;
                }
            }
            else if (_indexes.Length != 0)
            {
                _error = new KeyValuePair<EnumTagStringErrors, string>(EnumTagStringErrors.InvalidIndex, _mainTag);
                return;
            }

            // Only ITag and TagManager pass; any other component ends with InvalidMember before
            // the property is resolved.
            if (!ValidateItem(tag))
            {
                _error = new KeyValuePair<EnumTagStringErrors, string>(EnumTagStringErrors.InvalidMember, _mainTag);
                return;
            }

            if (tag is ITag)
            {
                FillProp(tag, propPos, tagName);
                return;
            }

            if (tag is TagManager)
            {
                return;
            }

            // This is reached only when the component passed ValidateItem but is neither an ITag
            // nor a TagManager.
            _error = new KeyValuePair<EnumTagStringErrors, string>(EnumTagStringErrors.MissingMember, _mainTag);
        }

        /// <summary>
        /// Returns the name of the first member in a member call string.
        /// </summary>
        private static string GetMemberName(string memberCall)
        {
            string memberName = memberCall;
            if (memberName.Contains("."))
            {
                memberName = memberName.Split('.')[0];
            }
            if (memberName.Contains('['.ToString()))
            {
                memberName = memberName.Split('[')[0];
            }
            return memberName;
        }

        /// <summary>
        /// Splits the member call of a structured component into its own screen tag item 
        /// and takes over its result.
        /// </summary>
        private void SplitMember(string memberCall, ITypeString childComponent)
        {
            // The dummy check runs before the null check, so it receives whatever the lookup cast
            // gave, including null.
            if (TagManager.IsDummyTag(childComponent))
            {
                _error = new KeyValuePair<EnumTagStringErrors, string>(EnumTagStringErrors.InvalidMember, memberCall);
                return;
            }

            if (childComponent != null)
            {
                _member = CreateMember("#" + memberCall, 0, childComponent.StringType);
                _member.Split("#" + memberCall, childComponent);
            }

            // When childComponent is null, _member keeps any earlier value and is read here as it
            // stands.
            if (!_member.IsMemberValid)
            {
                _error = _member.ErrorCode;
                return;
            }

            // A property resolved in the nested member is lifted up, so BuildCalls on this item
            // sees it through _prop and _propIndex.
            if (_member._prop != null)
            {
                _prop = _member._prop;
                _propIndex = _member._propIndex;
            }
        }

        /// <summary>
        /// Resolves the property given after the property position.
        /// </summary>
        /// <param name="tag">The tag that holds the property.</param>
        /// <param name="propPos">The position of the period before the property name, or -1.</param>
        /// <param name="tagName">The screen tag specification.</param>
        /// <remarks>
        /// The name properties _Name, _NameWithoutIndexes and _ParentName are always valid.
        /// </remarks>
        protected void FillProp(ITypeString tag, int propPos, string tagName)
        {
            String propName;
            if (propPos < 0)
            {
                return;
            }

            // The property index lookup is tried first; only when it is negative are the three
            // built-in name properties accepted. Any other name sets InvalidProperty.
            _propIndex = ((ITag)tag).GetPropertyIndex(tagName.Substring(propPos + 1));

            if (_propIndex >= 0)
            {
                _prop = ((ITag)tag).GetProperty(_propIndex);
                return;
            }

            propName = tagName.Substring(propPos + 1);

            // The comparison ignores case, so "_name" and "_NAME" are both accepted.
            if (propName.ToUpper().Equals("_Name".ToUpper()))
            {
                return;
            }
            if (propName.ToUpper().Equals("_NameWithoutIndexes".ToUpper()))
            {
                return;
            }
            if (propName.ToUpper().Equals("_ParentName".ToUpper()))
            {
                return;
            }

            _error = new KeyValuePair<EnumTagStringErrors, string>(EnumTagStringErrors.InvalidProperty, _mainTag);
        }

        /// <summary>
        /// Detects if a member token is an element of the correct type.
        /// </summary>
        /// <param name="tag">The token to check for type.</param>
        /// <returns>True if valid item, else false.</returns>
        /// <remarks>Only TagManager instances and ITags are valid members.</remarks> 
        protected bool ValidateItem(ITypeString tag)
        {
            if (tag is ITag || tag is TagManager)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Detects if the indexes fit a member that is an array or vector.
        /// </summary>
        /// <param name="tag">The field or vector component to check.</param>
        /// <returns>False if the component is missing or the vector dimension does not match the index count, else true.</returns>
        /// <remarks>
        /// For array like handling (or) also vectors must have explicit index values. 
        /// Example: FT[1,2,3].GetName or FT[2].GetName
        /// </remarks>
        protected bool ValidateArray(ITypeString tag)
        {
            if (tag == null)
            {
                return false;
            }
            if (tag is Vector1Dim)
            {
                if (_indexes.Length != 1)
                {
                    return false;
                }
            }
            if (tag is Vector2Dim)
            {
                if (_indexes.Length != 2)
                {
                    return false;
                }
            }
            if (tag is Vector3Dim)
            {
                if (_indexes.Length != 3)
                {
                    return false;
                }
            }
            return true;
        }

        #region more properties

        /// <summary>
        /// Returns true if the member call construction worked, else false.
        /// </summary>
        public bool IsMemberValid
        {
            get
            {
                return (_error.Key == EnumTagStringErrors.NoError);
            }
        }

        /// <summary>
        /// Returns the error code of the member call construction.
        /// </summary>
        public KeyValuePair<EnumTagStringErrors, string> ErrorCode
        {
            get
            {
                return _error;
            }
        }

        /// <summary>
        /// Returns the index list for the current item.
        /// </summary>
        public string[] Indexes
        {
            get
            {
                if (IsMemberValid)
                {
                    return _indexes;
                }
                return new string[0];
            }
        }

        #endregion

        /// <summary>
        /// Builds the replace call and the subscribe call from the screen tag and the item members.
        /// </summary>
        private void BuildCalls()
        {
            string propertyName = null;
            string tagName, upperName, indexList;
            int pos;
            StringBuilder builder;
            bool isOpen;
            bool isValueCall = true;
            ScreenTagItem.ScreenTagMember member;

            builder = new StringBuilder();

            // skip leading '#'
            pos = 0;
            // Any number of leading '#' characters is skipped, so "##FT" and "#FT" build the same
            // call.
            while (pos < _screenTag.Length && _screenTag[pos] == '#')
            {
                pos++;
            }
            tagName = _screenTag.Substring(pos);

            if (_isRbsFact)
            {
                builder.Append(String.Format("TagManager.ConvertRbsFact(facts, \"{0}", tagName));
                // A fact without members is closed right away. With members, the quote stays open
                // until the last member closes it in the loop.
                if (_listParams.Count == 0)
                {
                    builder.Append("\")");
                }
            }
            else
            {
                builder.Append(tagName);
            }

            isOpen = false;
            foreach (object param in _listParams)
            {
                if (param is ScreenTagItem.ScreenTagMember)
                {
                    member = (ScreenTagItem.ScreenTagMember)param;

                    // Member positions are found with IndexOf, which matches by reference; each
                    // ListParams entry is its own object, so the position is unique.
                    if (_listParams.IndexOf(param) == _listParams.Count - 1)
                    {
                        // A resolved property on the last member ends the build early. The
                        // subscribe call passes the property index, e.g.
                        // "FT.GetMember(\".A\").GetSubscribedProperty(2)".
                        if (_prop != null && _propIndex > -1)
                        {
                            if (isOpen || _isRbsFact)
                            {
                                builder.Append("\")");
                                isOpen = false;
                            }
                            _replaceCall = builder.ToString();
                            // A last member named VALUE in any case reads the value directly and
                            // does not go through GetProp.
                            if (member.MemberName.ToUpper() == "VALUE")
                            {
                                _replaceCall += ".Value";
                            }
                            else
                            {
                                _replaceCall = String.Format("{0}.GetProp({1}).{2}", _replaceCall, _propIndex, "Value");
                            }
                            _subscribeCall = String.Format("{0}.{1}({2})", builder.ToString(), "GetSubscribedProperty", _propIndex);
                            return;
                        }

                        upperName = member.MemberName.ToUpper();
                        // A trailing name property is not added to the member path. It is appended
                        // after the path is closed, and it also turns off the ".Value" suffix.
                        if (upperName == "_NAME" || upperName == "_NAMEWITHOUTINDEXES" || upperName == "_PARENTNAME")
                        {
                            isValueCall = false;
                            propertyName = upperName;
                            if (_isRbsFact)
                            {
                                builder.Append("\")");
                            }
                        }
                        else if (_isRbsFact)
                        {
                            builder.Append(String.Format(".{0}\")", member.MemberName));
                        }
                        else
                        {
                            if (!isOpen)
                            {
                                builder.Append(".GetMember(\"");
                                isOpen = true;
                            }
                            builder.Append(String.Format(".{0}", member.MemberName));
                        }

                        if (isOpen)
                        {
                            builder.Append("\")");
                            isOpen = false;
                        }
                    }
                    else if (_isRbsFact)
                    {
                        builder.Append(String.Format(".{0}", member.MemberName));
                    }
                    else if (_listParams.IndexOf(param) == 0)
                    {
                        builder.Append(String.Format(".GetMember(\".{0}", member.MemberName));
                        isOpen = true;
                    }
                    else
                    {
                        builder.Append(String.Format(".{0}", member.MemberName));
                    }
                }
                else if (param is ScreenTagItem.ScreenTagIndex)
                {
                    // Indexes are joined as string concatenation in the generated code: indexes i
                    // and j give "[\"+i+\",\"+j+\"]", so the index expressions are evaluated at
                    // runtime.
                    indexList = String.Join("+\",\"+", ((ScreenTagItem.ScreenTagIndex)param).IndexesAsString);
                    if (_listParams.IndexOf(param) == 0)
                    {
                        builder.Append(String.Format(".GetMember(\"[\"+{0}+\"]", indexList));
                        isOpen = true;
                    }
                    else
                    {
                        builder.Append(String.Format("[\"+{0}+\"]", indexList));
                    }
                }
            }

            if (isOpen)
            {
                builder.Append("\")");
            }

            _replaceCall = builder.ToString();

            // For facts the subscribe call is the bare built call, without ".Value" or
            // GetSubscribedProperty.
            if (_isRbsFact)
            {
                _subscribeCall = builder.ToString();
                return;
            }

            if (isValueCall)
            {
                _replaceCall += ".Value";
            }
            else if (propertyName == "_NAME")
            {
                _replaceCall += String.Format(".{0}", "_Name");
            }
            else if (propertyName == "_NAMEWITHOUTINDEXES")
            {
                _replaceCall += String.Format(".{0}", "_NameWithoutIndexes");
            }
            else if (propertyName == "_PARENTNAME")
            {
                _replaceCall += String.Format(".{0}", "_ParentName");
            }

            _subscribeCall = builder.ToString() + ".GetSubscribedProperty()";
        }

        /// <summary>
        /// Removes a trailing property or accessor call from a runtime call string.
        /// </summary>
        public static string NormalizeRuntimeCall(string screenTagCall)
        {
            // Only the first matching suffix is handled, and Replace removes every occurrence of
            // that text, not only the trailing one. The suffix test also ignores the period, so a
            // name that merely ends in "Value" is tested too.
            if (screenTagCall.EndsWith("_Name"))
            {
                return screenTagCall.Replace("._Name", "");
            }

            if (screenTagCall.EndsWith("_NAME"))
            {
                return screenTagCall.Replace("._NAME", "");
            }

            if (screenTagCall.EndsWith("_NameWithoutIndexes"))
            {
                return screenTagCall.Replace("._NameWithoutIndexes", "");
            }

            if (screenTagCall.EndsWith("_NAMEWITHOUTINDEXES"))
            {
                return screenTagCall.Replace("._NAMEWITHOUTINDEXES", "");
            }

            if (screenTagCall.EndsWith("_ParentName"))
            {
                return screenTagCall.Replace("._ParentName", "");
            }

            if (screenTagCall.EndsWith("_PARENTNAME"))
            {
                return screenTagCall.Replace("._PARENTNAME", "");
            }

            if (screenTagCall.EndsWith("Value"))
            {
                return screenTagCall.Replace(".Value", "");
            }

            if (screenTagCall.EndsWith("VALUE"))
            {
                return screenTagCall.Replace(".VALUE", ""); 
            }

            if (screenTagCall.EndsWith("GetIndex"))
            {
                return screenTagCall.Replace(".GetIndex", "");
            }

            if (screenTagCall.EndsWith("GetSubscribedProperty"))
            {
                return screenTagCall.Replace(".GetSubscribedProperty", "");
            }

            if (screenTagCall.EndsWith("GetMember"))
            {
                return screenTagCall.Replace(".GetMember", "");
            }
            return screenTagCall;
        }
        #endregion

        #region private

        #region methods

        /// <summary>
        /// Resolves a screen tag item call with a given peer dictionary.
        /// </summary>
        /// <param name="screenVar">The probably already changed GDB aka peer dictionary.</param>
        /// <remarks>To support screen navigation a TagManager may be already in proper position
        /// aka contains the GDB entry point for the screen tag expression. Example fact FT[3].
        /// </remarks>
        public object GetScreenTagValue(ScriptTagWrapper screenVar)
        {
            ScriptTagWrapper component;
            object lastToken = null;
            string currentToken;
            if (screenVar == null)
            {
                return null;
            }
            component = screenVar;

            foreach (object member in this._listParams)
            {
                if (member is ScreenTagItem.ScreenTagMember)
                {
                    // Name properties are matched here by exact case ("_Name"), while BuildCalls
                    // compares them in upper case. A last member written as "_NAME" is therefore
                    // looked up as a member here.
                    if (this._listParams.IndexOf(member) == this._listParams.Count - 1)
                    {
                        currentToken = ((ScreenTagItem.ScreenTagMember)member).MemberName;

                        if (currentToken == "_Name")
                        {
                            lastToken = component._Name;
                        }
                        else
                        {
                            if (currentToken == "_NameWithoutIndexes")
                            {
                                lastToken = component._NameWithoutIndexes;
                            }
                            else
                            {
                                if (currentToken == "_ParentName")
                                {
                                    lastToken = component._ParentName;
                                }
                                else
                                {
                                    component = component.GetMember("." + ((ScreenTagItem.ScreenTagMember)member).MemberName);
                                }
                            }
                        }
                    }
                    else
                    {
                        component = component.GetMember("." + ((ScreenTagItem.ScreenTagMember)member).MemberName);
                    }
                    continue;
                }
                if (member is ScreenTagItem.ScreenTagIndex)
                {
                    // Non-numeric indexes become 0 in IndexesAsInt, so a symbolic index resolves
                    // to element 0 here.
                    component = component.GetIndex(((ScreenTagItem.ScreenTagIndex)member).IndexesAsInt);
                }
            }
            // With no name property resolved, the value of the last component reached is returned.
            if (lastToken == null)
            {
                lastToken = component.Value;
            }
            if (!(lastToken is string)) return lastToken;
            // A string holding a backslash is reduced to its text after the last '/'. Without a
            // backslash this happens only when there are at least two '/', e.g. "a/b/c" gives "c"
            // while "a/b" stays unchanged.
            if (((string)lastToken).Contains(@"\"))
            {
                string[] parts = ((string)lastToken).Split('/');
                lastToken = parts[parts.Length - 1];
            }
            else
            {
                if (((string)lastToken).Split('/').Length > 2)
                {
                    string[] parts = ((string)lastToken).Split('/');
                    lastToken = parts[parts.Length - 1];
                }
            }
            return lastToken;
        }

        public virtual void Dispose()
        {
            // The finalizer is suppressed before cleanup. Clean-up runs only once, guarded by
            // _disposed.
            GC.SuppressFinalize(this);
            Dispose(true);   
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed == false)
            {
                if (disposing)
                {
                    _mainTag = null;
                    _indexes = null;
                    _originalCall = null;
                    _replaceCall = null;
                    _screenTag = null;
                    _subscribeCall = null;

                    #region Dispose members
                    // The nested member item is owned by this item and is disposed with it.
                    if (_member != null)
                    {
                        _member.Dispose();
                        _member = null;
                    }
                    #endregion

                    #region Clear members
                    if (_propertyNames != null)
                    {
                        _propertyNames.Clear();
                        _propertyNames = null;
                    }
                    #endregion

                    #region Clear indexPos
                    _indexPositions = null;
                    #endregion

                    #region Clear prop
                    _prop = null;
                    #endregion
                    
                    #region Clear components
                    if (_listParams != null)
                    {
                        _listParams.Clear();
                        _listParams = null;
                    }
                    #endregion
                    _disposed = true;
                }
            }
        }
        #endregion methods

        #region members

        protected string _mainTag;
        private bool _isRbsFact;
        private string _originalCall;
        private string _replaceCall;
        private string _screenTag;
        private string _subscribeCall;

        /// <summary>
        /// The index values given in square brackets after the main tag.
        /// </summary>
        protected string[] _indexes;

        /// <summary>
        /// Start positions of the indexes within the main tag.
        /// </summary>
        protected int[] _indexPositions;

        /// <summary>
        /// The item created for the member call following the main tag.
        /// </summary>
        protected ScreenTagItem _member;

        protected int _propIndex;
        protected ITagProperty _prop;
        protected KeyValuePair<EnumTagStringErrors, string> _error;

        private List<object> _listParams;
        private List<string> _propertyNames;
        protected int m_iPos;
        protected bool _disposed;
        #endregion
#region classes

        /// <summary>
        /// Holds a single screen tag element as member name.
        /// </summary>
        public class ScreenTagMember : IDisposable
        {
            #region members

            private System.Text.StringBuilder _memberName;
            protected bool _disposed;
            #endregion members

            #region constructors

            public ScreenTagMember()
            {
                _memberName = new System.Text.StringBuilder();
            }
            #endregion constructors

            #region public

            public void AppendToMemberName(char chMember)
            {
                _memberName.Append(chMember);
            }

            #region properties

            public string MemberName
            {
                get
                {
                    return _memberName.ToString();
                }
            }
            #endregion properties

            public virtual void Dispose()
            {
                GC.SuppressFinalize(this);
                Dispose(true);
            }
            #endregion public

            #region protected

            protected virtual void Dispose(bool disposing)
            {
                if (_disposed == false)
                {
                    if (disposing)
                    {
                        if (_memberName != null)
                        {
                            _memberName.Clear();
                            _memberName = null;
                        }
                        _disposed = true;
                    }
                }
            }
            #endregion protected
        }

        /// <summary>
        /// Holds a single screen tag index - e.g [12, 15].
        /// </summary>
        public class ScreenTagIndex : IDisposable
        {
            #region members

            private System.Text.StringBuilder _indexBuffer;
            private List<string> _indexList;
            protected bool _disposed;
            #endregion members

            #region constructors

            public ScreenTagIndex()
            {
                _indexBuffer = new System.Text.StringBuilder();
                _indexList = new List<string>();
            }
            #endregion constructors

            #region public

            public void AppendToIndexBuffer(char chIndex)
            {
                _indexBuffer.Append(chIndex);
            }

            public void FinishIndexBuffer()
            {
                // The entry is trimmed first, so the tab and space checks below only see what is
                // left after trimming.
                _indexList.Add(_indexBuffer.ToString().Trim());
                if (_indexList[_indexList.Count - 1].EndsWith("\t"))
                {
                    _indexList[_indexList.Count - 1] = _indexList[_indexList.Count - 1].Substring(0, _indexList[_indexList.Count - 1].Length - 1);
                }
                else
                {
                    if (_indexList[_indexList.Count - 1].EndsWith(" "))
                    {
                        _indexList[_indexList.Count - 1] = _indexList[_indexList.Count - 1].Substring(0, _indexList[_indexList.Count - 1].Length - 1);
                    }
                }
                _indexBuffer.Remove(0, _indexBuffer.Length);
            }

            /// <summary>
            /// Gets an array of index names.
            /// </summary>
            public string[] Indexes
            {
                get
                {
                    // Reading Indexes finishes a pending buffer, so the last index typed is
                    // included without an explicit finish.
                    if (_indexBuffer.Length > 0)
                    {
                        FinishIndexBuffer();
                    }
                    return _indexList.ToArray();
                }
            }

            public string[] IndexesAsString
            {
                get
                {
                    return Indexes;
                }
            }

            /// <summary>
            /// This reads _indexList directly and does not finish a pending buffer; read Indexes
            /// first, or the last index is left out.
            /// </summary>
            public int[] IndexesAsInt
            {
                get
                {
                    return _indexList.ConvertAll<int>((index) =>
                                  {
                                      try
                                      {
                                          // An index that does not parse becomes 0 instead of
                                          // throwing.
                                          return Int32.Parse(index);
                                      }
                                      catch
                                      {
                                          return 0;
                                      }
                                  }
                            ).ToArray();
                }
            }

            public virtual void Dispose()
            {
                GC.SuppressFinalize(this);
                Dispose(true);
            }
            #endregion public

            #region protected

            protected virtual void Dispose(bool disposing)
            {
                if (_disposed == false)
                {
                    if (disposing)
                    {
                        if (_indexBuffer != null)
                        {
                            _indexBuffer.Clear();
                            _indexBuffer = null;
                        }
                        if (_indexList != null)
                        {
                            _indexList.Clear();
                            _indexList = null;
                        }
                        _disposed = true;
                    }
                }
            }
            #endregion protected
        }

        /// <summary>
        /// Adds an index argument to the index list.
        /// </summary>
        /// <param name="chIndex">The index argument to add.</param>
        /// <remarks>
        /// Starts a new index entry if the last list item is no index. Otherwise the current 
        /// index value is finished and the character starts the next index value.
        /// </remarks>
        public void AddIndex(char chIndex)
        {
            ScreenTagIndex index;

            // A new index group starts only when the last entry is not an index. Otherwise the
            // character ends the current value and starts the next one in the same group, like a
            // comma.
            index = ListParams.LastOrDefault() as ScreenTagIndex;

            if (index == null)
            {
                index = new ScreenTagIndex();
                index.AppendToIndexBuffer(chIndex);
                ListParams.Add(index);

                return;
            }

            index.FinishIndexBuffer();
            index.AppendToIndexBuffer(chIndex);
        }

        /// <summary>
        /// Adds a character to the member string that is contained in the last member object in the ListParams list.
        /// </summary>
        public void AppendMember(char chMember)
        {
            ScreenTagItem.ScreenTagMember lastMember;

            // Characters arriving before any member exists are dropped.
            lastMember = ListParams.LastOrDefault() as ScreenTagItem.ScreenTagMember;
            if (lastMember == null)
            {
                return;
            }
            lastMember.AppendToMemberName(chMember);
        }

        /// <summary>
        /// Fills the list of known name properties.
        /// </summary>
        public void AddList()
        {
            // The names are added only once, so repeated Split calls on one item do not duplicate
            // them.
            if (_propertyNames.Count == 0)
            {
                _propertyNames.Add("_NAME");
                _propertyNames.Add("_PARENTNAME");
                _propertyNames.Add("_NAMEWITHOUTINDEXES");
            }
        }

        public void AppendIndex(char chIndex)
        {
            ScreenTagItem.ScreenTagIndex index;
            index = ListParams.LastOrDefault() as ScreenTagItem.ScreenTagIndex;
            if (index == null)
            {
                return;
            }
            index.AppendToIndexBuffer(chIndex);
        }

        public void AddMember(char chMember)
        {
            ScreenTagItem.ScreenTagMember member;
            member = new ScreenTagMember();
            ListParams.Add(member);
            member.AppendToMemberName(chMember);
        }

        #endregion classes

        #endregion
    }
}
