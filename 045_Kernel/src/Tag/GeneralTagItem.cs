using System.Collections.Generic;

namespace Kernel.Tag
{
    /// <summary>
    /// Summary description for GeneralTagItem
    /// </summary>
    public class GeneralTagItem : TagItem
    {
        /// <summary>
        /// Constructs a TagItem from a general tag name.
        /// </summary>
        /// <param name="tag">Name of the tag.</param>
        /// <param name="pos">Position of the tag name on code.</param>
        public GeneralTagItem(string tag, int pos, Dictionary<string, string> screenTagsDic) : base(tag, pos, screenTagsDic)
        {
        }
        /// <summary>
        /// Constructs a TagItem from a general tag name.
        /// </summary>
        /// <param name="tag">Name of the tag.</param>
        /// <param name="pos">Position of the tag name on code.</param>
        /// <param name="td">Tag Directory to search</param>
        public GeneralTagItem(string tag, int pos, TagManager td, Dictionary<string, string> screenTagsDic) : base(tag, pos, td, screenTagsDic)
        {
        }
        /// <summary>
        /// Constructs a TagItem from a general tag name.
        /// </summary>
        /// <param name="tag">Name of the tag.</param>
        /// <param name="pos">Position of the tag name on code.</param>
        /// <param name="td">Tag Directory to search</param>
        /// <param name="allowTagInIndex">
        /// Indicates whether the tag item can be just accepted 
        /// as an integer index or a string tag.
        /// </param>
        /// <param name="acceptsDynamicVetcor">
        /// Indicates whether the tag name is expected as a dynamic vector.
        /// </param>
        public GeneralTagItem(string tag, 
                              int pos, 
                              TagManager td,
                              bool allowTagInIndex, 
                              bool acceptsDynamicVetcor,
                              Dictionary<string, string> screenTagsDic)
           : base(tag, pos, td, allowTagInIndex, acceptsDynamicVetcor, screenTagsDic)
        {
        }
        /// <summary>
        /// Creates a TagItem.
        /// </summary>
        /// <param name="tag">Name of the tag.</param>
        /// <param name="pos">Position of the tag name on code.</param>
        public override TagItem CreateMember(string tag, int pos, TagManager tm, Dictionary<string, string> screenTagsDic)
        {
            // Members are built with the four-argument constructor, so the allowTagInIndex and
            // dynamic-vector flags of the parent are not passed down to them.
            return new GeneralTagItem(tag, pos, tm, screenTagsDic);
        }

        /// <summary>
        /// A reference is valid only when it resolves to a tag manager, a vector or a plain tag;
        /// any other type string is rejected.
        /// </summary>
        protected override bool ValidateItem(ITypeString tag)
        {
            if (tag is TagManager)
                return true;
            if (tag is AbstractVector)
                return true;
            if (tag is ITag)
                return true;
            return false;
        }

        /// <summary>
        /// Properties are filled only for plain tags; for managers and vectors nothing is filled.
        /// </summary>
        protected override void FillProp(ITypeString tag, int propPos, string tagName)
        {
            if (tag is ITag)
            {
                base.FillProp(tag, propPos, tagName);
                return;
            }
        }

        protected override bool ValidateArray(ITypeString tag)
        {
            bool retValue = false;
            if (tag is AbstractVector)
            {
                // At run time, or when no index was written, a bare vector name without a dot
                // counts as a valid array reference.
                if ((ConfigSuite.RuntimeConfiguration.Program.IsRuntime || _indexes.Length == 0) &&
                    TagName.IndexOf(".") < 0)
                    retValue = true;
                else if (TagName.IndexOf(".") >= 0 &&
                         new System.Text.RegularExpressions.Regex(MainTag + "\\[[0-9]*[0-9]\\]").IsMatch(TagName))
                    retValue = true; // In tag name Category[1].Category had been yet replaced with its handle.
            }
            // When neither shortcut applies, the base class decides.
            if (!retValue)
                retValue = base.ValidateArray(tag);
            return retValue;
        }

        public override string MainTag
        {
            get { return _mainTag; }
        }

        public override string[] Indexes
        {
            get { return _indexes; }
        }
        public override ITagItem Member
        {
            get { return _member; }
        }
    }
}
