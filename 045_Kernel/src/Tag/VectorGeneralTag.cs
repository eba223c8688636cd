/*
 * Validates parsed vector tag expressions: the enumerator creates an item for each tag it finds,
 * and each item checks that the tag is a plain tag, a TagManager or a vector, and that its indexes
 * match the vector's dimensions. Both allowTagInIndex and acceptsDynamicVector are copied from the
 * enumerator into every item and from each item into its nested members, so one setting covers the
 * whole expression. Indexes can be integer literals checked against the dimension size, or nested
 * '@' or '#' expressions, which are accepted only when tags are allowed in indexes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Kernel.Tag;


namespace Kernel.Tag
{
    public class VectorGeneralTagEnumerator : GeneralTagEnumerator
    {
        /// <summary>
        /// Both constructors turn dynamic vectors on, unlike the field's default of false, so a
        /// newly built enumerator accepts them until the property is reset.
        /// </summary>
        public VectorGeneralTagEnumerator(string code, Dictionary<string,string> screenTagsDic) : base(code, screenTagsDic) { _acceptsDynamicVector = true; }
        public VectorGeneralTagEnumerator(string code, TagManager tm, Dictionary<string, string> screenTagsDic) : base(code, tm, screenTagsDic) { _acceptsDynamicVector = true; }

        /// <summary>
        /// Hands the enumerator's current flags to each item, so the properties should be set
        /// before enumeration begins.
        /// </summary>
        protected override ITagItem CreateTagItem(string tag, int pos, TagManager tm, Dictionary<string, string> screenTagsDic)
        {
            return new VectorGeneralTagItem(tag, pos, tm, _allowTagInIndex, _acceptsDynamicVector, screenTagsDic);
        }

        bool _allowTagInIndex = false;
        /// <summary>
        /// If true : @T1.N and #A and (X==Y) can be used as indexes 
        /// </summary>
        public bool AllowTagInIndex { get => _allowTagInIndex; set => _allowTagInIndex = value; }

        bool _acceptsDynamicVector = false;
        /// <summary>
        /// If false : an item that is a DynamicVector is not valid
        /// </summary>
        public bool AcceptsDynamicVector { get => _acceptsDynamicVector; set => _acceptsDynamicVector = value; }
    }

    public class VectorGeneralTagItem : GeneralTagItem
    {
        public VectorGeneralTagItem(string tag, int pos, Dictionary<string, string> screenTagsDic)
            : base(tag, pos, screenTagsDic) { }

        public VectorGeneralTagItem(string tag, int pos, TagManager td, Dictionary<string, string> screenTagsDic)
            : base(tag, pos, td, screenTagsDic) { }

        public VectorGeneralTagItem(string tag, int pos, TagManager td, bool allowTagInIndex, bool acceptsDynamicVector, Dictionary<string, string> screenTagsDic)
            : base(tag, pos, td, allowTagInIndex, acceptsDynamicVector, screenTagsDic) { }

        /// <summary>
        /// Passes this item's flags on, so members of a nested expression are checked by the same
        /// rules.
        /// </summary>
        public override TagItem CreateMember(string tag, int pos, TagManager tm, Dictionary<string, string> screenTagsDic)
        {
            return new VectorGeneralTagItem(tag, pos, tm, _allowTagInIndex, _acceptsDynamicVector, screenTagsDic);
        }

        /// <summary>
        /// Plain tags and TagManager instances pass without further checks; any other object must
        /// be an AbstractVector, and a DynamicVector passes only when dynamic vectors are accepted.
        /// </summary>
        protected override bool ValidateItem(ITypeString tag)
        {
            if (tag is ITag || tag is TagManager)
                return true;

            if (!(tag is AbstractVector))
                return false;

            return _acceptsDynamicVector || !(tag is DynamicVector);
        }

        /// <summary>
        /// Properties are filled only for ITag instances, so vectors and managers never reach the
        /// base logic.
        /// </summary>
        protected override void FillProp(ITypeString tag, int propPos, string tagName)
        {
            if (tag is ITag)
                base.FillProp(tag, propPos, tagName);
        }

        /// <summary>
        /// Altera do gertag, identifica se o idx é #, @, busca no tag se o especificado no indexes está dentro
        /// ou inteiro, sendo que só poderá ter um valor só.
        /// </summary>
        protected override bool ValidateArray(ITypeString tag)
        {
            // An item without indexes always passes, and a type other than the three vector kinds
            // keeps ret true. Example: a Vector2Dim with Size2 = 3 and indexes "1" and "5" fails
            // because 5 >= 3.
            if (tag == null)
                return false;

            if (_indexes.Length == 0)
                return true;

            bool ret = true;

            // Only the one-dimensional case passes the DynamicVector flag, so an out-of-range
            // literal is tolerated there alone. Example: index "7" on a Size1 of 5 passes only for
            // a DynamicVector.
            if (tag is Vector1Dim)
                ret = _indexes.Length == 1
                    ? CheckTagIndex(0, ((Vector1Dim)tag).Size1.ValueInt, tag is DynamicVector)
                    : false;
            
            else if (tag is Vector2Dim)
                ret = _indexes.Length == 2
                    ? CheckTagIndex(0, ((Vector2Dim)tag).Size1.ValueInt)
                    && CheckTagIndex(1, ((Vector2Dim)tag).Size2.ValueInt)
                    : false;

            else if (tag is Vector3Dim)
                ret = _indexes.Length == 3
                    ? CheckTagIndex(0, ((Vector3Dim)tag).Size1.ValueInt)
                    && CheckTagIndex(1, ((Vector3Dim)tag).Size2.ValueInt)
                    && CheckTagIndex(2, ((Vector3Dim)tag).Size3.ValueInt)
                    : false;

            // Covers the failures that return without recording an error, such as quoted-string
            // indexes or a wrong index count.
            if (!ret)
                _error = new KeyValuePair<EnumTagStringErrors, string>(EnumTagStringErrors.InvalidIndex, _mainTag);

            return ret;
        }

        /// <summary>
        /// Verifica se a posição do índice está dentro do tamanho tag2
        /// </summary>
        private bool CheckTagIndex(int i, int tag2, bool ignoreIfOutOfRange = false)
        {
            // The checks for '@' and '#' come before the integer check, because these indexes are
            // whole expressions. When nesting is not allowed, control falls through to the range
            // check, which rejects them.
            if (_indexes[i].Contains('@'))//É outro tag
            {
                if (_allowTagInIndex)
                {
                    VectorTagEnumerator en = new VectorTagEnumerator(_indexes[i], ScreenTagsDic);

                    en.AllowTagInIndex = true;

                    // Only the first parsed tag is checked; if the enumerator yields nothing, the
                    // index still passes.
                    if (en.MoveNext() && !en.Current.IsValid)
                    {
                        _error = new KeyValuePair<EnumTagStringErrors, string>(EnumTagStringErrors.InvalidIndex, _mainTag);
                        en.Dispose();
                        return false;
                    }

                    en.Dispose();
                    return true;
                }
            }
            else if (_indexes[i].Contains('#'))
            {
                if (_allowTagInIndex)
                {
                    ScreenTagEnumerator en = new ScreenTagEnumerator(_indexes[i]);

                    // Unlike the '@' branch, an empty parse is also a failure here, and validity
                    // is checked against the screen-tag dictionary.
                    if (!en.MoveNext() || !en.Current.IsValid(ScreenTagsDic))
                    {
                        _error = new KeyValuePair<EnumTagStringErrors, string>(EnumTagStringErrors.InvalidIndex, _mainTag);
                        en.Dispose();
                        return false;
                    }

                    en.Dispose();
                    en = null;
                    return true;
                }
            }

            //Checa intervalos
            try
            {
                // Catches '@' and '#' indexes that were not allowed above, and empty indexes.
                if (_indexes[i].Contains('@') || _indexes[i].Contains('#') || string.IsNullOrEmpty(_indexes[i]))
                {
                    _error = new KeyValuePair<EnumTagStringErrors, string>(EnumTagStringErrors.InvalidIndex, _mainTag);
                    return false;
                }
                else if (ValidateInteger(_indexes[i]))
                {
                    // A literal is valid when it is below the dimension size. Example: size 4
                    // accepts "0" through "3" and rejects "4".
                    if (!ignoreIfOutOfRange && Convert.ToInt32(_indexes[i]) >= tag2)
                    {
                        _error = new KeyValuePair<EnumTagStringErrors, string>(EnumTagStringErrors.InvalidIndex, _mainTag);
                        return false;
                    }
                }
                else if (_indexes[i].Trim().StartsWith("\"") && _indexes[i].Trim().EndsWith("\""))
                {
                    return false;
                }
            }
            catch (FormatException)
            {
                return false;
            }


            return true;
        }

        /// <summary>
        /// The argument is cast to string, so a value that is not a string throws an
        /// InvalidCastException instead of returning false.
        /// </summary>
        private static bool ValidateInteger(object v)
        {
            int d = 0;
            return int.TryParse((string)v, out d);
        }

        public override string MainTag => _mainTag;

        public override string[] Indexes => _indexes;

        public override ITagItem Member => _member;
    }
}
