/*
 * Scans script text for tag references that begin with '#' and yields one ScreenTagItem per
 * reference through the enumerator pattern. MoveNext finds the next '#' and reads the identifier
 * after it. It then runs ScanChar as a character state machine over any member, index, call or
 * annotation suffix, which fills the item through AddMember, AppendMember, AddIndex and
 * AppendIndex. When a type name is given, the item is also split against a type object cached in
 * static fields that all instances share. The static GetMember and FindMember resolve a dotted
 * variable path to a type object, starting from the root's type name and walking nested managers
 * and vectors.
 */
namespace Kernel.Tag
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    public class ScreenTagEnumerator : IEnumerator<ScreenTagItem>, IEnumerator, IDisposable
    {
        /// <summary>
        /// Item built by the latest successful MoveNext; null before the first call and after
        /// Reset.
        /// </summary>
        private ScreenTagItem current;
        /// <summary>
        /// Offset in code where the next search for '#' begins; after a match it sits just past the
        /// tag and whatever suffix ScanChar accepted.
        /// </summary>
        private int index;
        private string code;
        private string type;
        /// <summary>
        /// Reused as a start-of-token flag: while true, IsIdentifierChar rejects digits and
        /// ScanChar begins a fresh member or index instead of extending the last one.
        /// </summary>
        private bool isArray;
        private bool isRbsFact;
        private TagScanState state;
        /// <summary>
        /// Each member name constant is paired with an all-upper-case spelling.
        /// </summary>
        public const string MemberName = "_Name";
        public const string UpperMemberName = "_NAME";
        public const string MemberNameWithoutIndexes = "_NameWithoutIndexes";
        public const string UpperMemberNameWithoutIndexes = "_NAMEWITHOUTINDEXES";
        public const string MemberParentName = "_ParentName";
        public const string UpperMemberParentName = "_PARENTNAME";
        public const string MemberValue = "Value";
        public const string UpperMemberValue = "VALUE";
        public const string GetMemberFunctionName = "GetMember";
        public const string GetIndexFunctionName = "GetIndex";
        public const string MemberSubscribedProperty = "GetSubscribedProperty";
        /// <summary>
        /// Type object cached for currentType; being static, a different type name in any instance
        /// replaces it for all instances.
        /// </summary>
        private static ITypeString baseType;
        private static string currentType = "";
        protected bool _disposed;
        /// <summary>
        /// Depth of open square brackets; only the bracket that brings it back to zero ends an
        /// index.
        /// </summary>
        private int brackets;

        public ScreenTagEnumerator(string code) : this(code, "", false)
        {
        }

        /// <summary>
        /// A null code is stored as empty, so MoveNext then returns false at once.
        /// </summary>
        public ScreenTagEnumerator(string code, string type = "", bool isRbsFact = false)
        {
            this.code = (code == null) ? "" : code;
            this.type = type;
            this.isRbsFact = isRbsFact;
        }

        public ScreenTagItem Current =>
            this.current;

        /// <summary>
        /// Disposing also disposes the last item exposed by Current.
        /// </summary>
        public virtual void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the disposing path does work and sets _disposed, so a call with false leaves the
        /// object unchanged.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this._disposed)
            {
                if (disposing)
                {
                    if (this.current != null)
                    {
                        this.current.Dispose();
                    }
                    this.current = null;
                    this.code = null;
                    this.type = null;
                    this._disposed = true;
                }
            }
        }

        object IEnumerator.Current =>
            this.current;

        public bool MoveNext()
        {
            bool escaped;
            do
            {
                // Searches from index, so each call resumes after the previous tag and its suffix.
                this.index = this.code.IndexOf('#', this.index);
                if (this.index < 0)
                {
                    return false;
                }
                escaped = false;
                // Steps index to the last '#' of a run; the outer loop then searches again from
                // that sign.
                while (((this.index + 1) < this.code.Length) && (this.code[this.index + 1] == '#'))
                {
                    this.index++;
                    escaped = true;
                }
            }
            while (escaped);

            // True here means no identifier character has been read yet, so the first character
            // after '#' must be a letter or underscore; "#1" fails this test.
            this.isArray = true;
            int position;
            for (position = this.index + 1; position < this.code.Length; position++)
            {
                if (!this.IsIdentifierChar(this.code[position]))
                {
                    break;
                }
                this.isArray = false;
            }
            // With no identifier after '#', index moves past the attempt and enumeration ends with
            // false instead of going on to a later '#'.
            if (this.isArray)
            {
                this.index = position;
                return false;
            }

            // The member text keeps the leading '#'; for "#Tank.Level" it is "#Tank", and the loop
            // below consumes ".Level".
            string member = this.code.Substring(this.index, position - this.index);
            this.index = position;
            this.current = new ScreenTagItem(member, this.type, this.isRbsFact);
            // State and bracket depth are reset for each tag, so an unbalanced suffix does not
            // carry into the next tag.
            this.state = TagScanState.scanStart;
            this.brackets = 0;
            while ((position < this.code.Length) && this.ScanChar(this.code[position]))
            {
                position++;
            }

            // codeIndex holds everything ScanChar accepted after the name, for example "[1,2].X"
            // for "#Arr[1,2].X", and becomes MemberCall.
            string codeIndex = "";
            if (position > this.index)
            {
                codeIndex = this.code.Substring(this.index, position - this.index);
                this.index = position;
            }

            // An empty or "Generic" type skips splitting; otherwise the cached type is rebuilt
            // only when the name differs, compared ignoring case.
            if ((string.IsNullOrEmpty(this.type) == false) && (this.type != "Generic"))
            {
                if ((baseType == null) || (this.type.Equals(currentType, StringComparison.InvariantCultureIgnoreCase) == false))
                {
                    currentType = this.type;
                    baseType = TagFactory.CreateTag(this.type) as ITypeString;
                }
                // Split receives all of the code up to the end of this tag, not only the tag text.
                this.current.Split(this.code.Substring(0, position), baseType);
            }
            this.current.MemberCall = codeIndex;
            return true;
        }

        /// <summary>
        /// Digits are allowed only after the first character of a token, which the isArray flag
        /// tracks.
        /// </summary>
        private bool IsIdentifierChar(char c)
        {
            if (this.isArray)
            {
                return char.IsLetter(c) || (c == '_');
            }
            return char.IsLetterOrDigit(c) || (c == '_');
        }

        /// <summary>
        /// Takes one suffix character and returns false at the first one that does not belong,
        /// which ends the suffix. scanStart accepts only '.' or '['. Trace of "[1,2].X": '[' enters
        /// singleQuota at depth 1, and '1' and '2' each start an index through AddIndex. The ','
        /// reopens a token, and ']' brings depth back to zero and returns to scanStart. Then '.'
        /// and 'X' add member X.
        /// </summary>
        private bool ScanChar(char c)
        {
            switch (this.state)
            {
                case TagScanState.scanStart:
                    if (c == '.')
                    {
                        this.isArray = true;
                        this.state = TagScanState.scanMember;
                        return true;
                    }
                    if (c == '[')
                    {
                        this.state = TagScanState.singleQuota;
                        if (this.brackets == 0)
                        {
                            this.isArray = true;
                        }
                        this.brackets++;
                        return true;
                    }
                    return false;

                case TagScanState.scanMember:
                    switch (c)
                    {
                        case '.':
                            // A dot with no name before it, as in "a..b", ends the suffix.
                            if (this.isArray)
                            {
                                return false;
                            }
                            this.isArray = true;
                            this.state = TagScanState.scanMember;
                            return true;

                        case '[':
                            if (this.brackets == 0)
                            {
                                this.isArray = true;
                            }
                            this.brackets++;
                            this.state = TagScanState.singleQuota;
                            return true;

                        // Inner closing brackets are copied into the index while depth stays above
                        // zero; the outermost one is dropped.
                        case ']':
                            this.brackets--;
                            if (this.brackets > 0)
                            {
                                this.current.AppendIndex(c);
                            }
                            this.state = TagScanState.scanStart;
                            return true;
                    }
                    if (!this.IsIdentifierChar(c))
                    {
                        return false;
                    }
                    if (this.isArray)
                    {
                        this.current.AddMember(c);
                    }
                    else
                    {
                        this.current.AppendMember(c);
                    }
                    this.isArray = false;
                    return true;

                // Reached from singleQuota after a blank or '.' that follows a token; blanks are
                // skipped and the remaining call text is appended to the current index.
                case TagScanState.memberCall:
                    switch (c)
                    {
                        case '\t':
                        case ' ':
                            return true;

                        case '(':
                            this.state = TagScanState.annotation;
                            this.current.AppendIndex(c);
                            return true;

                        case ',':
                            this.state = TagScanState.singleQuota;
                            this.isArray = true;
                            return true;

                        case '.':
                            this.current.AppendIndex(c);
                            return true;

                        case '[':
                            this.brackets++;
                            this.current.AppendIndex(c);
                            this.state = TagScanState.singleQuota;
                            return true;

                        // The bracket that closes the outermost index returns to scanStart without
                        // being copied.
                        case ']':
                            this.brackets--;
                            if (this.brackets == 0)
                            {
                                this.state = TagScanState.scanStart;
                                return true;
                            }
                            this.current.AppendIndex(c);
                            return true;
                    }
                    if (this.IsIdentifierChar(c))
                    {
                        this.current.AppendIndex(c);
                        return true;
                    }
                    return false;

                case TagScanState.singleQuota:
                    // '@' and '#' are accepted only as the first character of an index token, so
                    // an index may begin with another tag reference.
                    if (char.IsLetterOrDigit(c) || (c == '_') || (this.isArray && ((c == '@') || (c == '#'))))
                    {
                        if (this.isArray)
                        {
                            this.current.AddIndex(c);
                            this.isArray = false;
                        }
                        else
                        {
                            this.current.AppendIndex(c);
                        }
                        return true;
                    }
                    switch (c)
                    {
                        // At the start of a token, blanks and dots are ignored; after a token they
                        // are kept and switch to memberCall.
                        case '\t':
                        case ' ':
                        case '.':
                            if (!this.isArray)
                            {
                                this.current.AppendIndex(c);
                                this.state = TagScanState.memberCall;
                            }
                            return true;

                        // ')' resumes member scanning and leaves the bracket depth as it is.
                        case ')':
                            this.state = TagScanState.scanMember;
                            return true;

                        // An empty token, as in "[,1]" or "[1,,2]", ends the suffix.
                        case ',':
                            if (this.isArray)
                            {
                                return false;
                            }
                            this.state = TagScanState.singleQuota;
                            this.isArray = true;
                            return true;

                        case '[':
                            this.brackets++;
                            this.current.AppendIndex(c);
                            return true;

                        case ']':
                            this.brackets--;
                            if (this.brackets != 0)
                            {
                                this.current.AppendIndex(c);
                                return true;
                            }
                            this.state = TagScanState.scanStart;
                            return true;
                    }
                    return false;

                // Inside parentheses opened in memberCall: quotes, commas, semicolons and
                // identifier characters are copied, and ')' returns to memberCall; any other
                // character, tab included, ends the suffix.
                case TagScanState.annotation:
                    switch (c)
                    {
                        case ' ':
                            return true;

                        case '"':
                        case ',':
                        case ';':
                            this.current.AppendIndex(c);
                            return true;

                        case ')':
                            this.state = TagScanState.memberCall;
                            this.current.AppendIndex(c);
                            return true;
                    }
                    if (this.IsIdentifierChar(c))
                    {
                        this.current.AppendIndex(c);
                        return true;
                    }
                    return false;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Clears only the position and item; state and brackets are set again by each MoveNext,
        /// and the old item is not disposed here.
        /// </summary>
        public void Reset()
        {
            this.current = null;
            this.index = 0;
        }

        /// <summary>
        /// Resolves a variable path to its type object: the root name, the text before the first
        /// '.' and '[', is looked up in dic to get a type name. A user-defined type yields its
        /// TagManager, walked by FindMember through the remaining segments; any other type is built
        /// by TagFactory. "Motor[2].Speed" looks up Motor, then searches for Speed from segment 1.
        /// A root that is not in dic gives null.
        /// </summary>
        public static ITypeString GetMember(string varName, Dictionary<string, string> dic)
        {
            string[] source = varName.Split(new char[] { '.' });
            varName = source[0];
            if (varName.Contains('['.ToString()))
            {
                varName = varName.Split(new char[] { '[' })[0];
            }
            string str = null;
            object oTag = null;
            if (dic.TryGetValue(varName, out str))
            {
                if (TagManager.UDTList.Contains(str))
                {
                    oTag = TagManager.GetManager(str, true);
                    if ((source.Length > 1) && (oTag is TagManager))
                    {
                        oTag = FindMember(oTag as ITypeString, source, 1);
                    }
                }
                else
                {
                    oTag = TagFactory.CreateTag(str);
                }
            }
            return (oTag as ITypeString);
        }

        /// <summary>
        /// Walks the segments from members[index] onward. Inside a TagManager, children are
        /// compared by AtomicName ignoring case. Per child, an exact name match is tested before a
        /// vector whose name equals the segment text before '['; that vector yields its sample
        /// element. A segment that matches no child gives null.
        /// </summary>
        public static ITypeString FindMember(ITypeString oTag, string[] members, int index)
        {
            bool flag = false;
            if (oTag is TagManager)
            {
                using (IEnumerator<object> enumerator = ((TagManager)oTag).Tags.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        ITypeString member = (ITypeString)enumerator.Current;
                        if (member.AtomicName.ToUpper() == members[index].ToUpper())
                        {
                            oTag = member;
                            flag = true;
                            break;
                        }
                        if ((member is AbstractVector) && members[index].Contains("[")
                            && (member.AtomicName.ToUpper() == members[index].Substring(0, members[index].IndexOf("[")).ToUpper()))
                        {
                            oTag = ((AbstractVector)member).getSample();
                            flag = true;
                            break;
                        }
                    }
                }
                if (!flag)
                {
                    return null;
                }
                index++;
                if (index <= (members.Length - 1))
                {
                    return FindMember(oTag, members, index);
                }
                // After the last segment, a DynamicVector whose Size1 is zero is replaced by its
                // sample.
                if ((oTag is DynamicVector) && (((DynamicVector)oTag).Size1.ValueInt == 0))
                {
                    return ((AbstractVector)oTag).getSample();
                }
                return oTag;
            }
            // A vector outside a manager stands for its sample; if that sample is a manager the
            // same segment is searched inside it, otherwise the sample is returned and the
            // remaining segments are not applied.
            if (oTag is AbstractVector)
            {
                oTag = ((AbstractVector)oTag).getSample();
                if (oTag is TagManager)
                {
                    return FindMember(oTag, members, index);
                }
            }
            // Any other tag is returned as it is, whatever segments remain.
            return oTag;
        }

        public string Code =>
            this.code;
    }
}
