/*
 * Holds one autocomplete entry. It stores a display name, a raw CLR type name, and a kind mapped
 * from that type into AutoCompleteItemTypes. The mapped kind drives FullName and GetFullName,
 * which append "." or "[" so typing can continue after a tag manager or a vector. Items sort by
 * name through IComparable.
 */
using Kernel.Helpers;
using System;

namespace WPFHelpers.Controls
{
    public class AutoCompleteItem : IComparable
    {
        string name, type, tagtype; bool _InsertBracketInVectors = true;
        public AutoCompleteItem(string name) { this.name = name; }
        public AutoCompleteItem(string name, string type) : this(name) { this.type = type; }
        /// <summary>
        /// Chains through the Type constructor, so the kind mapping from the Type is kept. It then
        /// overwrites the stored type name with stringType.
        /// </summary>
        public AutoCompleteItem(string name, Type type, string stringType) : this(name, type) { this.type = stringType; }
        public AutoCompleteItem(string name, Type type)
        {
            this.name = name;
            if (type != null)
            {
                // Matching uses the simple type name only, whatever the namespace. An unlisted
                // name leaves the mapped kind null, and FullName then returns the bare name.
                switch (type.Name)
                {
                    case "TagBool":
                    case "TagFloat":
                    case "TagString":
                    case "TagInteger":
                    case "TagDateTime":
                        this.tagtype = AutoCompleteItemTypes.ITag.ToString();
                        break;

                    case "TagProperty":
                    case "DynamicVector":
                        this.tagtype = AutoCompleteItemTypes.Property.ToString();
                        break;

                    case "TagManager":
                        this.tagtype = AutoCompleteItemTypes.TagManager.ToString();
                        break;

                    case "Vector1Dim":
                    case "Vector2Dim":
                    case "Vector3Dim":
                        this.tagtype = AutoCompleteItemTypes.Vector.ToString();
                        break;
                }
            }
            // This runs outside the null check, so a null type leaves the type name null.
            this.type = type != null ? type.Name : null;
        }
        public string Name
        {
            get { return name; }
            set { this.name = value; }
        }
        /// <summary>
        /// Type returns the mapped kind, for example "Vector", while TagType returns the raw type
        /// name. Compare AutoCompleteItemTypes values against Type.
        /// </summary>
        public string Type
        {
            get { return tagtype; }
            set { this.tagtype = value; }
        }
        public string TagType
        {
            get { return type; }
            set { this.type = value; }
        }

        public bool InsertBracketInVectors
        {
            get { return _InsertBracketInVectors; }
            set { _InsertBracketInVectors = value; }
        }

        /// <summary>
        /// A TagManager kind gets "." so member completion can follow, and a Vector kind gets
        /// "[" for indexing; any other kind inserts the bare name.
        /// </summary>
        public string FullName { get
            {
                if (tagtype != null)
                {
                    if (tagtype.Equals(AutoCompleteItemTypes.TagManager.ToString()))
                        return name + ".";
                    else if (tagtype.Equals(AutoCompleteItemTypes.Vector.ToString()))
                        return name + "[";
                }


                return name;
            }
        }
        /// <summary>
        /// Unlike FullName, the vector bracket is optional here. A Vector item with
        /// InsertBracketInVectors false returns the bare name, while a TagManager item still gets
        /// ".".
        /// </summary>
        public string GetFullName(bool InsertBracketInVectors)
        {
            if (tagtype != null)
            {
                if (tagtype.Equals(AutoCompleteItemTypes.Vector.ToString()) & InsertBracketInVectors)
                    return name + "[";
                else if (tagtype.Equals(AutoCompleteItemTypes.TagManager.ToString()))
                    return name + ".";
                else
                    return name;
            }


            return name;
        }
        #region IComparable Members

        /// <summary>
        /// Compares the other name with this one, so items sort by name descending. For this "a"
        /// and other "b", "b".CompareTo("a") is positive, so "a" sorts after "b". A non-item
        /// argument, or a null name on either side, returns 1.
        /// </summary>
        public int CompareTo(object obj)
        {
            AutoCompleteItem values = obj as AutoCompleteItem;

            if ((values != null) && (values.Name != null))
            {
                if (Name == null) return 1;
                return values.Name.ToString().CompareTo(this.Name.ToString());
            }
            return 1;
        }

        #endregion
    }
}
