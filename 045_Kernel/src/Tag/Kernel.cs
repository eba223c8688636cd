/*
 * Checks the indices written in a vector tag against the declared sizes of the vector it names,
 * for one, two or three dimensions. An index may itself hold a nested tag marked with '@' or a
 * screen tag marked with '#'. It is checked by running a new enumerator over that text, but only
 * when tags are allowed in indices. VectorTagEnumerator carries the two validation flags and hands
 * them to every VectorTagItem it creates, and CreateMember passes them on to member items, so the
 * whole chain is validated the same way.
 */
using System;
using System.Collections.Generic;

namespace Kernel.Tag {
    // Vector tag item using indices and screen tags
    public class VectorTagItem : TagItem {
        public VectorTagItem(string tag, int pos, System.Collections.Generic.Dictionary<string, string> screenTagsDic) : base(tag, pos, screenTagsDic) {
        }

        public VectorTagItem(string tag, int pos, TagManager td, System.Collections.Generic.Dictionary<string, string> screenTagsDic) : base(tag, pos, td, screenTagsDic) {
        }

        public VectorTagItem(string tag, int pos, TagManager td, bool allowTagInIndex, bool validateDynamicTagIndex, System.Collections.Generic.Dictionary<string, string> screenTagsDic) : base(tag, pos, td, allowTagInIndex, validateDynamicTagIndex, screenTagsDic) {
        }
        /// <summary>
        /// Passes this item's own flags on, so a member such as the part after a dot is validated
        /// with the same rules as its parent.
        /// </summary>
        public override TagItem CreateMember(string tag, int pos, TagManager tm, System.Collections.Generic.Dictionary<string, string> screenTagsDic) {
            return new VectorTagItem(tag, pos, tm, this._allowTagInIndex, this._validateDynamicTagIndex, screenTagsDic);
        }
        protected override bool ValidateItem(ITypeString tag) {
            return base.ValidateItem(tag);
        }
        protected override void FillProp(ITypeString tag, int propPos, string tagName) {
            base.FillProp(tag, propPos, tagName);
        }
        /// <summary>
        /// Returns true when no index breaks a rule; on an index fault ValidateIndex also records
        /// InvalidIndex in _error. A tag that is none of the three vector types is accepted
        /// unchanged.
        /// </summary>
        protected override bool ValidateArray(ITypeString tag) {
            if (tag == null) {
                return false;
            }
            bool invalid = false;
            if (tag is Vector1Dim) {
                // Only a one-dimensional DynamicVector passes the dynamic flag; the 2D and 3D
                // checks always bound-check numeric indices.
                if (this._indexes.Length == 1) {
                    invalid = !this.ValidateIndex(0, ((Vector1Dim)tag).Size1.ValueInt, tag is DynamicVector);
                } else {
                    invalid = true;
                }
            } else if (tag is Vector2Dim) {
                // Short-circuit order matters: the index count is checked first, so _indexes[1] is
                // only read once there are exactly two indices and index 0 has passed.
                if (this._indexes.Length != 2 || !this.ValidateIndex(0, ((Vector2Dim)tag).Size1.ValueInt)) {
                    invalid = true;
                } else {
                    invalid = !this.ValidateIndex(1, ((Vector2Dim)tag).Size2.ValueInt);
                }
            } else if (tag is Vector3Dim) {
                if (this._indexes.Length != 3
                    || !this.ValidateIndex(0, ((Vector3Dim)tag).Size1.ValueInt)
                    || !this.ValidateIndex(1, ((Vector3Dim)tag).Size2.ValueInt)) {
                    invalid = true;
                } else {
                    invalid = !this.ValidateIndex(2, ((Vector3Dim)tag).Size3.ValueInt);
                }
            }
            return !invalid;
        }
        /// <summary>
        /// Checks one index string against the size of its dimension. Tag-bearing indices are
        /// checked by text validity only, never against size.
        /// </summary>
        private bool ValidateIndex(int position, int size, bool isDynamic = false) {
            bool tagInIndex = this._indexes[position].Contains('@') || this._indexes[position].Contains('#');
            if (tagInIndex && this._allowTagInIndex) {
                if (this._indexes[position].Contains('@')) {
                    // Validates the '@' text as a nested vector tag, and only its first item is
                    // inspected; text that yields no item is accepted.
                    VectorTagEnumerator enumerator = new VectorTagEnumerator(this._indexes[position], this.ScreenTagsDic);
                    enumerator.AllowTagInIndex = true;
                    if (!enumerator.MoveNext()) {
                        return true;
                    }
                    if (!enumerator.Current.IsValid) {
                        this._error = new System.Collections.Generic.KeyValuePair<EnumTagStringErrors, string>(EnumTagStringErrors.InvalidIndex, this._mainTag);
                        enumerator.Dispose();
                        return false;
                    }
                    enumerator.Dispose();
                    return true;
                }

                if (!this._indexes[position].Contains('#')) {
                    return true;
                }
                if (this.ScreenTagsDic == null) {
                    return false;
                }
                if (this._indexes.Length <= position) {
                    return false;
                }
                // Reduces the index to its screen-tag key, for example "#Foo.Bar" becomes
                // "Foo.Bar" and then "Foo", and "#Foo[1]" becomes "Foo". The dictionary entry for
                // that key feeds the ScreenTagEnumerator.
                string screenTag = this._indexes[position].Replace("#", "");
                if (screenTag.Contains(".")) {
                    screenTag = screenTag.Split('.')[0];
                }
                if (screenTag.Contains("[")) {
                    screenTag = screenTag.Split('[')[0];
                }
                if (!this.ScreenTagsDic.ContainsKey(screenTag)) {
                    return false;
                }
                ScreenTagEnumerator screenEnumerator = new ScreenTagEnumerator(this._indexes[position], this.ScreenTagsDic[screenTag], false);
                // Valid only if at least one item is produced and its error key is the enum
                // default.
                if (screenEnumerator.MoveNext() && screenEnumerator.Current.ErrorCode.Key == default(EnumTagStringErrors)) {
                    screenEnumerator.Dispose();
                    return true;
                }
                this._error = new System.Collections.Generic.KeyValuePair<EnumTagStringErrors, string>(EnumTagStringErrors.InvalidIndex, this._mainTag);
                screenEnumerator.Dispose();
                return false;
            }

            try {
                // When tags are not allowed, any '@' or '#' fails here, and an empty index is
                // always rejected.
                if (this._indexes[position].Contains('@')
                    || this._indexes[position].Contains('#')
                    || string.IsNullOrEmpty(this._indexes[position])) {
                    this._error = new System.Collections.Generic.KeyValuePair<EnumTagStringErrors, string>(EnumTagStringErrors.InvalidIndex, this._mainTag);
                    return false;
                }
                // A dynamic vector's index is not bound-checked unless ValidateDynamicTagIndex was
                // set.
                if (!isDynamic || this._validateDynamicTagIndex) {
                    // Indices run from 0 to size minus 1. With size 10, "9" passes and "10" fails.
                    // A negative number is not rejected by this comparison.
                    if (Convert.ToInt32(this._indexes[position]) >= size) {
                        this._error = new System.Collections.Generic.KeyValuePair<EnumTagStringErrors, string>(EnumTagStringErrors.InvalidIndex, this._mainTag);
                        return false;
                    }
                }
            } catch (FormatException) {
                // A non-numeric index such as "i" throws FormatException in Convert.ToInt32 and is
                // accepted as valid without an error being recorded.
                return true;
            }
            return true;
        }
        public override string MainTag {
            get {
                return this._mainTag;
            }
        }
        public override string[] Indexes {
            get {
                return this._indexes;
            }
        }
        public override ITagItem Member {
            get {
                return this._member;
            }
        }
    }
    /// <summary>
    /// Both flags start false; callers set them through the properties, and CreateTagItem copies
    /// their current values into each item it makes.
    /// </summary>
    public class VectorTagEnumerator : TagEnumerator {
        private bool _allowTagInIndex;
        private bool _validateDynamicTagIndex;
        public VectorTagEnumerator(string code, System.Collections.Generic.Dictionary<string, string> screenTagsDic = null) : base(code, screenTagsDic) {
        }

        public VectorTagEnumerator(string code, TagManager tm, System.Collections.Generic.Dictionary<string, string> screenTagsDic) : base(code, tm, screenTagsDic) {
        }

        protected override ITagItem CreateTagItem(string tag, int pos, TagManager tm, System.Collections.Generic.Dictionary<string, string> screenTagsDic) {
            return new VectorTagItem(tag, pos, tm, this._allowTagInIndex, this._validateDynamicTagIndex, screenTagsDic);
        }
        public bool AllowTagInIndex {
            get {
                return this._allowTagInIndex;
            }
            set {
                this._allowTagInIndex = value;
            }
        }
        public bool ValidateDynamicTagIndex {
            get {
                return this._validateDynamicTagIndex;
            }
            set {
                this._validateDynamicTagIndex = value;
            }
        }
    }
}
