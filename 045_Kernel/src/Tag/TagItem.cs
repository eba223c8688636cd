/*
 * Parses a tag reference that starts with '@' (optional folder path, tag name, bracketed indexes,
 * then a dotted member or property) and resolves it against TagManager folders. The constructor
 * strips any path up to the last '/' and calls Split. Split finds the main tag name and splits its
 * index text. It then picks the folder, looking one up when none was given. Finally it either
 * builds a nested TagItem for a member of a structured tag or selects a vector element and a
 * property. Every outcome is recorded in _error, and the guarded getters return empty or null
 * values unless it is NoError.
 */
using Kernel.Helpers;
using System;
using System.Collections.Generic;

namespace Kernel.Tag
{
    /// <summary>
    /// Holds the parse result for one tag string; a member part after a dot on a structured tag
    /// becomes a child TagItem in _member, so the results form a chain.
    /// </summary>
    public class TagItem : ITagItem, IDisposable
    {
        protected int _pos;
        protected string _tag;
        protected string _tagFull;
        protected string _tagName;
        protected int _tagIndex;
        protected string _mainTag;
        /// <summary>
        /// Index texts from the first bracket pair; _indexPositions holds, in parallel, the offset
        /// of each one inside the tag with its leading '@' removed. Both stay empty when there is
        /// no index.
        /// </summary>
        protected string[] _indexes = { };
        protected int[] _indexPositions = { };
        protected TagItem _member = null;
        protected int _propIndex;
        protected ITagProperty _prop;
        /// <summary>
        /// Error kind plus the main tag name at the time of failure; Split resets it to NoError
        /// first, and IsValid looks only at the key.
        /// </summary>
        protected KeyValuePair<EnumTagStringErrors, string> _error;
        protected TagManager _tm;
        protected string _path;
        protected string _parent;
        protected int _dictionaryVersion;
        protected bool _allowTagInIndex;
        protected bool _validateDynamicTagIndex;
        /// <summary>
        /// Only consulted when ValidateItem rejects the resolved item: false turns a DynamicVector
        /// into InvalidDynamicVector instead of InvalidMember.
        /// </summary>
        protected bool _acceptsDynamicVector = true;
        private Dictionary<string, string> _screenTagsDic = new Dictionary<string, string>();
        protected bool _disposed;

        /// <summary>
        /// Collects the position of every '[' in order, each search starting one past the previous
        /// hit; the test is &gt; 0, so a '[' at position 0 ends the scan without being recorded.
        /// </summary>
        private List<int> saveIndexes(string tag)
        {
            var count = 0;
            var indexes = new List<int>();
            while (tag.IndexOf('[', count) > 0)
            {
                indexes.Add(tag.IndexOf('[', count));
                count = indexes[indexes.Count - 1] + 1;
            }

            return indexes;
        }

        /// <summary>
        /// Maps each '[' position to its matching ']' (or -1 when none follows), allowing nesting:
        /// the first ']' after an opening bracket is passed over once for every later '[' that
        /// opens before it. For "A[B[1]]" the brackets at 1 and 3 map to 6 and 5.
        /// </summary>
        private Dictionary<int, int> getBracketsPosition(string tag)
        {
            var indexes = saveIndexes(tag);
            var brackets = new Dictionary<int, int>();

            foreach (var item in indexes)
            {
                brackets.Add(item, -1);
            }

            for (var i = 0; i < indexes.Count; i++)
            {
                var closeBracket = tag.IndexOf(']', indexes[i]);

                // The last '[' has no later openings, so its first ']' is the match.
                if (indexes.Count == (i + 1))
                {
                    brackets[indexes[i]] = closeBracket;
                }
                else
                {
                    var j = i;
                    // A later '[' before the current candidate means that ']' closes the inner
                    // bracket, so the next ']' is tried; for "A[1][2]" the ']' at 3 comes before
                    // the '[' at 4 and is kept.
                    while (indexes.Count > j + 1 && closeBracket > indexes[j + 1])
                    {
                        j++;
                        closeBracket = tag.IndexOf(']', closeBracket + 1);
                    }
                    brackets[indexes[i]] = closeBracket;
                }
            }

            return brackets;
        }

        /// <summary>
        /// Fills the parse fields from the path-free tag and stops at the first problem with _error
        /// set; the order matters because later steps read _mainTag, _indexes and _tm set by
        /// earlier ones.
        /// </summary>
        private void Split(string tag)
        {
            _error = new KeyValuePair<EnumTagStringErrors, string>(EnumTagStringErrors.NoError, "");

            if (tag == null || tag.IndexOf('@') != 0)
            {
                _error = new KeyValuePair<EnumTagStringErrors, string>(EnumTagStringErrors.InvalidTag, _mainTag);
                return;
            }

            // From here on every position counts from the character after '@'.
            tag = tag.Substring(1);

            var openBackets = getBracketsPosition(tag);
            // Only the first '[' is considered; its ']' comes from the map, and closeBracket stays
            // -1 when there is none.
            var openBracket = tag.IndexOf('[');
            var closeBracket = -1;

            if (openBracket > -1 && openBackets.ContainsKey(openBracket))
            {
                closeBracket = openBackets[openBracket];
            }

            openBackets.Clear();
            openBackets = null;

            var dotPosition = tag.IndexOf('.');

            // A dot inside the first index is skipped unless the index starts with '@' or '#', so
            // "A[1.5].X" ends at the dot at 6. When the index does start with one of those, the
            // dot stays inside the brackets and the else branch below takes the whole text as the
            // main tag.
            while (dotPosition > openBracket && dotPosition < closeBracket
                   && tag[openBracket + 1] != '@' && tag[openBracket + 1] != '#'
                   && dotPosition > -1 && tag.Length > dotPosition + 1)
            {
                dotPosition = tag.IndexOf('.', dotPosition + 1);
            }

            // A dot outside the first bracket pair splits off the main tag. For "A.B[1]" the dot
            // comes first, so the brackets belong to the member and are dropped here. With no
            // brackets both bounds are -1 and any dot above 0 qualifies.
            if (dotPosition > 0 && (dotPosition <= openBracket || dotPosition >= closeBracket))
            {
                _mainTag = tag.Substring(0, dotPosition);

                if (dotPosition < closeBracket)
                {
                    openBracket = -1;
                    closeBracket = -1;
                }
            }
            else
            {
                // No usable dot: dotPosition -1 tells the later steps that no member or property
                // follows.
                _mainTag = tag;
                dotPosition = -1;
            }

            // The index text is cut from _mainTag, which still carries the brackets. The offsets
            // assume a one-character separator, so "A[10,2]" gives offsets 2 and 5 if SplitIndexes
            // returns "10" and "2". Afterwards _mainTag keeps only the name before '['.
            if (openBracket > 0)
            {
                // A missing ']' leaves closeBracket at -1, below openBracket.
                if (closeBracket < openBracket)
                {
                    _error = new KeyValuePair<EnumTagStringErrors, string>(EnumTagStringErrors.InvalidIndex, _mainTag);
                    return;
                }

                openBracket++;
                string indexPart = _mainTag.Substring(openBracket, closeBracket - openBracket);
                _indexes = Kernel.Helpers.StringExtension.SplitIndexes(indexPart);
                _indexPositions = new int[_indexes.Length];
                _indexPositions[0] = openBracket;
                for (var i = 1; i < _indexes.Length; i++)
                {
                    _indexPositions[i] = _indexPositions[i - 1] + _indexes[i - 1].Length + 1;
                }

                _mainTag = _mainTag.Substring(0, openBracket - 1);
            }

            // Without a folder from the caller, each '/' from the right is tried as a folder path.
            // Failing that, the owner of the main tag in TagManager.TagsMap is used (matched
            // upper-cased), else the folder named by the empty string.
            if (_tm == null)
            {
                var slashPos = tag.Length;
                var lastSlash = slashPos;

                do
                {
                    lastSlash = slashPos;
                    slashPos = tag.LastIndexOf('/', slashPos - 1);

                    if (slashPos > 0)
                    {
                        _tm = TagManager.GetFolder(tag.Substring(0, slashPos));
                    }
                    else if (TagManager.TagsMap.ContainsKey(_mainTag.ToUpper()))
                    {
                        _tm = ((ITypeString)TagManager.TagsMap[_mainTag.ToUpper()]).GetParent();
                    }
                    else
                    {
                        _tm = TagManager.GetFolder("");
                    }
                }
                while (_tm == null && slashPos != -1);

                if (_tm == null)
                {
                    _error = new KeyValuePair<EnumTagStringErrors, string>(EnumTagStringErrors.InvalidTag, _mainTag);
                    return;
                }

                // lastSlash is the end of the text last tried, the full length on the first pass.
                // Tag is rebuilt from it only when no folder was supplied; otherwise it keeps the
                // constructor's string with its path.
                tag = tag.Substring(0, lastSlash);

                if (tag.Length > 2 && tag[tag.Length - 1] == '/')
                {
                    tag = tag.Substring(0, tag.Length - 1);
                }

                _tag = "@" + tag;

                if (slashPos > 0)
                {
                    _path = tag.Substring(0, slashPos);
                    tag = tag.Substring(slashPos + 1);
                    _mainTag = tag;
                }
                else
                {
                    _path = "";
                }
            }

            _parent = _tm.Name;
            _dictionaryVersion = _tm.Version;

            // An unknown name in a root folder (no Parent) is InvalidTag; inside a nested folder,
            // such as a structure's sample, it is InvalidMember.
            if (!_tm.Contains(_mainTag))
            {
                if (_tm.Parent == null)
                {
                    _error = new KeyValuePair<EnumTagStringErrors, string>(EnumTagStringErrors.InvalidTag, _mainTag);
                    return;
                }

                _error = new KeyValuePair<EnumTagStringErrors, string>(EnumTagStringErrors.InvalidMember, _mainTag);
                return;
            }

            _tagIndex = _tm.GetTagIndex(_mainTag);

            var propPos = -1;

            // A dot on a structured tag means the rest is a member, parsed as a new TagItem at
            // position 0 against the structure's folder, and the child's error is copied up. On a
            // plain tag the dot starts a property name instead.
            if (dotPosition > 0)
            {
                var item = _tm.Get(_mainTag);

                if (item == null)
                {
                    _error = new KeyValuePair<EnumTagStringErrors, string>(EnumTagStringErrors.InvalidTag, _mainTag);
                    return;
                }

                if (TagManager.IsUDT(item))
                {
                    if (item is AbstractVector)
                    {
                        if (!ValidateArray(item as ITypeString))
                        {
                            _error = new KeyValuePair<EnumTagStringErrors, string>(EnumTagStringErrors.InvalidIndex, _mainTag);
                            return;
                        }

                        // Members of any element resolve against the vector's single sample
                        // folder; on this path the indexes are only checked for count.
                        var sample = (TagManager)((AbstractVector)item).getSample();
                        dotPosition++;
                        _member = CreateMember("@" + tag.Substring(dotPosition), 0, sample, _screenTagsDic);

                        if (!_member.IsValid)
                        {
                            _error = _member.ErrorCode;
                        }
                        return;
                    }

                    // Reads the Indexes getter, which returns the real array only while _error is
                    // still NoError. A structured folder that has indexes falls through and is
                    // rejected below.
                    if (item is TagManager && Indexes.Length == 0)
                    {
                        var ptm = (TagManager)item;
                        dotPosition++;
                        _member = CreateMember("@" + tag.Substring(dotPosition), 0, ptm, _screenTagsDic);

                        if (!_member.IsValid)
                        {
                            _error = _member.ErrorCode;
                        }
                        return;
                    }
                }
                else
                {
                    propPos = dotPosition;
                }
            }

            var tmO = _tm.Get(_mainTag) as ITypeString;

            if (tmO == null)
            {
                _error = new KeyValuePair<EnumTagStringErrors, string>(EnumTagStringErrors.InvalidTag, _mainTag);
                return;
            }

            if (tmO is AbstractVector)
            {
                if (!ValidateArray(tmO))
                {
                    _error = new KeyValuePair<EnumTagStringErrors, string>(EnumTagStringErrors.InvalidIndex, _mainTag);
                    return;
                }

                // Each index is read with int.TryParse, so text that is not an integer counts as
                // 0. Any exception from a cast or the indexer becomes InvalidIndex.
                try
                {
                    int index1 = 0;
                    int index2 = 0;
                    int index3 = 0;

                    // A vector of none of the three fixed ranks passes ValidateArray with any
                    // index count and matches no case, so the vector itself goes on to
                    // ValidateItem.
                    switch (_indexes.Length)
                    {
                        case 1:
                            int.TryParse(Indexes[0], out index1);
                            tmO = ((Vector1Dim)tmO)[index1];
                            break;

                        case 2:
                            int.TryParse(Indexes[0], out index1);
                            int.TryParse(Indexes[1], out index2);
                            tmO = ((Vector2Dim)tmO)[index1, index2];
                            break;

                        case 3:
                            int.TryParse(Indexes[0], out index1);
                            int.TryParse(Indexes[1], out index2);
                            int.TryParse(Indexes[2], out index3);
                            tmO = ((Vector3Dim)tmO)[index1, index2, index3];
                            break;
                    }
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

            if (!ValidateItem(tmO))
            {
                if (!_acceptsDynamicVector && tmO is DynamicVector)
                {
                    _error = new KeyValuePair<EnumTagStringErrors, string>(EnumTagStringErrors.InvalidDynamicVector, _mainTag);
                    return;
                }

                _error = new KeyValuePair<EnumTagStringErrors, string>(EnumTagStringErrors.InvalidMember, _mainTag);
                return;
            }

            // Only an ITag gets a property; a TagManager result leaves _prop null and _propIndex
            // at 0.
            if (tmO is ITag)
            {
                FillProp(tmO, propPos, tag);
            }
        }

        /// <summary>
        /// Accepts a resolved item that is a tag or a folder; overrides change which items Split
        /// accepts.
        /// </summary>
        protected virtual bool ValidateItem(ITypeString tag)
        {
            if (tag is ITag)
                return true;
            return tag is TagManager;
        }

        /// <summary>
        /// The index count must equal the rank of a 1-, 2- or 3-dimensional vector; null fails and
        /// any other type passes.
        /// </summary>
        protected virtual bool ValidateArray(ITypeString tag)
        {
            if (tag == null)
                return false;

            if (tag is Vector1Dim && _indexes.Length != 1)
                return false;

            if (tag is Vector2Dim && _indexes.Length != 2)
                return false;

            if (tag is Vector3Dim && _indexes.Length != 3)
                return false;

            return true;
        }

        /// <summary>
        /// With no dot the tag's property 0 is used. Otherwise the text after the dot in Split's
        /// path-free tag is looked up by name, and an unknown name sets InvalidProperty and leaves
        /// _prop unset.
        /// </summary>
        protected virtual void FillProp(ITypeString tag, int propPos, string tagName)
        {
            if (propPos < 0)
            {
                _propIndex = 0;
            }
            else
            {
                _propIndex = ((ITag)tag).GetPropertyIndex(tagName.Substring(propPos + 1));
                if (_propIndex < 0)
                {
                    _error = new KeyValuePair<EnumTagStringErrors, string>(EnumTagStringErrors.InvalidProperty, _mainTag);
                    return;
                }
            }

            _prop = ((ITag)tag).GetProperty(_propIndex);
        }

        /// <summary>
        /// The constructor replaces the initial empty dictionary with the caller's, and
        /// CreateMember passes the same instance down, so a tag and its whole member chain share
        /// one dictionary.
        /// </summary>
        public Dictionary<string, string> ScreenTagsDic
        {
            get { return _screenTagsDic; }
            set { _screenTagsDic = value; }
        }

        public TagItem(string tag, int pos, TagManager td, bool allowTagInIndex, bool acceptsDynamicVector, bool validateDynamicTagIndex, Dictionary<string, string> screenTagsDic)
        {
            _pos = pos;
            _tag = tag;
            _tagFull = tag;
            _tagName = _tagFull.Remove(0, 1);

            if (_tagName.LastIndexOf('/') != -1)
            {
                _tagName = _tagName.Remove(0, _tagName.LastIndexOf('/') + 1);
                // Removes from index 1 through the last '/', keeping the leading '@'.
                tag = tag.Remove(1, tag.LastIndexOf('/'));
            }

            _tm = td;
            _allowTagInIndex = allowTagInIndex;
            _acceptsDynamicVector = acceptsDynamicVector;
            _validateDynamicTagIndex = validateDynamicTagIndex;
            _screenTagsDic = screenTagsDic; 
            Split(tag);
        }
        
        /// <summary>
        /// Defaults: tags allowed in indexes, dynamic vectors rejected, dynamic tag index
        /// validation off.
        /// </summary>
        public TagItem(string tag, int pos, TagManager td, Dictionary<string, string> screenTagsDic) : this(tag, pos, td, true, false, false, screenTagsDic)
        {

        }

        /// <summary>
        /// Same as the full constructor with dynamic vectors accepted.
        /// </summary>
        public TagItem(string tag, int pos, TagManager td, bool allowTagInIndex, bool validateDynamicTagIndex, Dictionary<string, string> screenTagsDic) : this(tag, pos,
            td, allowTagInIndex, true, validateDynamicTagIndex, screenTagsDic)
        {

        }

        /// <summary>
        /// With no folder, Split looks one up from the tag itself.
        /// </summary>
        public TagItem(string tag, int pos, Dictionary<string, string> screenTagsDic) : this(tag, pos, null, screenTagsDic)
        {
        }

        /// <summary>
        /// Split builds every member through this method, so an override sets the type of the whole
        /// member chain.
        /// </summary>
        public virtual TagItem CreateMember(string tag, int pos, TagManager tm, Dictionary<string, string> screenTagsDic)
        {
            return new TagItem(tag, pos, tm, screenTagsDic);
        }

        public string Tag
        {
            get
            {
                return _tag;
            }
        }

        public string TagName
        {
            get { return _tagName; }
        }

        public string TagFull
        {
            get { return _tagFull; }
        }

        public int TagIndex
        {
            get { return _tagIndex; }
        }

        public int DictionaryVersion
        {
            get
            {
                return _dictionaryVersion;
            }
        }

        public int Position
        {
            get
            {
                return _pos;
            }
        }

        /// <summary>
        /// These guarded getters return empty, null or -1 once an error is set, while Tag,
        /// TagIndex, DictionaryVersion and Position are returned as they stand.
        /// </summary>
        public virtual string MainTag
        {
            get
            {
                if (!IsValid)
                    return "";

                return _mainTag;
            }
        }

        public virtual string[] Indexes
        {
            get
            {
                if (!IsValid)
                    return new string[] { };

                return _indexes;
            }
        }

        public virtual ITagItem Member
        {
            get
            {
                if (!IsValid)
                    return null;

                return _member;
            }
        }

        public int PropIndex
        {
            get
            {
                if (!IsValid)
                    return -1;

                return _propIndex;
            }
        }

        public ITagProperty Prop
        {
            get
            {
                if (!IsValid)
                    return null;

                return _prop;
            }
        }

        public bool IsValid
        {
            get
            {
                return (_error.Key == EnumTagStringErrors.NoError);
            }
        }

        public KeyValuePair<EnumTagStringErrors, string> ErrorCode
        {
            get
            {
                return _error;
            }
        }

        public string Path
        {
            get
            {
                return (!IsValid ? null : _path);
            }
        }

        public string Parent
        {
            get
            {
                return (!IsValid ? null : _parent);
            }
        }

        public virtual void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the disposing path clears references and sets _disposed, so a call with false
        /// changes nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _tag = null;
                    _tagFull = null;
                    _tagName = null;
                    _mainTag = null;
                    _indexes = null;
                    _indexPositions = null;

                    if (_member != null)
                    {
                        // Disposing the member recurses down the whole chain.
                        _member.Dispose();
                    }
                    _member = null;
                    _prop = null;
                    _tm = null;
                    _path = null;
                    _parent = null;
                    _disposed = true;
                }
            }
        }
    }
}
