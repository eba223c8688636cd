/*
 * Builds tag objects from a type given as an EnumTagType or as a type name: single atomic tags,
 * tag references, fixed vectors of one to three dimensions, and dynamic vectors. The string
 * overloads split names with IsAtomic/IsUDT. Atomic names are mapped to EnumTagType by TypeEnum
 * and handed to the enum overloads. Other names go through the TagManager returned by
 * TagManager.GetManager, whose CreateInstance result fills each vector slot. Static CreateTag and
 * CreateDynamicVector run the same overloads through one shared instance, and TagTypes lists the
 * atomic names ahead of TagManager.UDTList.
 */
using System;
using Kernel.Tag;

namespace Kernel.Tag
{
    public class TagFactory
    {
        /// <summary>
        /// Shared instance behind the static CreateTag and CreateDynamicVector methods; the class
        /// has no other field, so every static call goes through this same object.
        /// </summary>
        private static TagFactory _TagFactory = new TagFactory();
        /// <summary>
        /// Wraps the name in a new TagReference; no lookup of the name is done here.
        /// </summary>
        public ITagReference CreateTagReference(string tagName)
        {
            return new TagReference(tagName);
        }

        //Create a tag reference to existing tag
        public ITagReference CreateTagReference(ITag tag)
        {
            return new TagReference(tag);
        }

        //EnumTagType -> ITag-derived (too exhaustive but efficient)
        public ITag Create(EnumTagType type)
        {
            // Each atomic tag is built with its constructor flag set to true. EnumTagType.None, or
            // any member not listed, falls out of the switch and yields null.
            switch(type)
            {
            case EnumTagType.Integer:
                return new TagInteger(true);
            case EnumTagType.String:
                return new TagString(true);
            case EnumTagType.Float:
                return new TagFloat(true);
            case EnumTagType.Boolean:
                return new TagBool(true);
            case EnumTagType.DateTime:
                return new TagDateTime(true);
            }
            
            return null;
        }

        //EnumTagType, size -> Vector1Dim (too exhaustive but efficient)
        public Vector1Dim Create(EnumTagType type, int size)
        {
            Vector1Dim vr = null;
            
            // A size of zero or below gives null rather than an empty vector; otherwise the vector
            // is named by TypeString, e.g. EnumTagType.Float gives "Float".
            if(size <= 0)
                return null;
            else
                vr = new Vector1Dim(TypeString(type), size);
            
            // Each slot gets its own new tag from Create(EnumTagType), cast to AbstractTypeString;
            // for EnumTagType.None that call yields null, so the slot is set to null.
            for(int i = 0; i < size; ++i)
                vr[i] = (AbstractTypeString)Create(type);
            
            return vr;
        }

        //EnumTagType, bool (for indicate of dynamic vector creation), Vector1Dim -> Vector1Dim (too exhaustive but efficient)
        public Vector1Dim Create(EnumTagType type, bool bDynamic, Vector1Dim oldTag)
        {
            Vector1Dim vr = null;
            
            // Yields null for None, when bDynamic is false, or when oldTag is null; in every other
            // case a new DynamicVector is built.
            switch(type)
            {
            case EnumTagType.None:
                vr = null;
                break;
            default:
                if(bDynamic == false)
                { vr = null; break; }
                
                if(oldTag == null)
                    break;
                
                // A plain vector is wrapped with its length read from Size1.ValueInt and its name
                // from the enum member name, which for the five atomic members matches TypeString,
                // e.g. EnumTagType.Float gives "Float". An existing DynamicVector goes to the
                // one-argument constructor instead.
                if(!(oldTag is DynamicVector))
                    vr = new DynamicVector(type.ToString(), oldTag.Size1.ValueInt, oldTag);
                else
                    vr = new DynamicVector(oldTag);
                
                break;
            }
            
            return vr;
        }

        //EnumTagType, size1, size2 -> Vector2Dim (too exhaustive but efficient)
        public Vector2Dim Create(EnumTagType type, int size1, int size2)
        {
            Vector2Dim vr = null;
            
            // Sizes are checked in order and any non-positive one gives null, e.g. (Integer, 3, 0)
            // returns null before a vector is built.
            if(size1 <= 0)
                return null;
            
            if(size2 <= 0)
                return null;
            else
                vr = new Vector2Dim(TypeString(type), size1, size2);
            
            // Fills row by row, all j for i = 0 first, so a 2x3 vector takes 6 calls to
            // Create(EnumTagType).
            for(int i = 0; i < size1; ++i)
                for(int j = 0; j < size2; ++j)
                    vr[i,j] = (AbstractTypeString)Create(type);
            
            return vr;
        }

        //EnumTagType, size1, size2, size3 -> Vector3Dim (too exhaustive but efficient)
        public Vector3Dim Create(EnumTagType type, int size1, int size2, int size3)
        {
            Vector3Dim vr = null;
            
            // Same rule as two dimensions: each of the three sizes must be at least 1.
            if(size1 <= 0)
                return null;
            
            if(size2 <= 0)
                return null;
            
            if(size3 <= 0)
                return null;
            else
                vr = new Vector3Dim(TypeString(type), size1, size2, size3);
            
            // size1*size2*size3 new tags are made, e.g. 2x2x2 gives 8, with k changing fastest.
            for(int i = 0; i < size1; ++i)
                for(int j = 0; j < size2; ++j)
                    for(int k = 0; k < size3; ++k)
                        vr[i,j,k] = (AbstractTypeString)Create(type);
            
            return vr;
        }

        public static bool IsAtomic(string type)
        {
            // Case-insensitive match against the five atomic type names, so "integer" and
            // "INTEGER" both count; any other name is not atomic.
            if(string.Compare(type, "Boolean", true) == 0)
                return true;
            else if(string.Compare(type, "Float", true) == 0)
                return true;
            else if(string.Compare(type, "String", true) == 0)
                return true;
            else if(string.Compare(type, "Integer", true) == 0)
                return true;
            else if(string.Compare(type, "DateTime", true) == 0)
                return true;
            else
                return false;
        }
        
        public static bool IsUDT(string type)
        {
            // Any name that is not atomic counts as a UDT here, even if no such UDT is registered;
            // IsValidType is the check that consults TagManager.UDTList.
            return !IsAtomic(type);
        }

        public static bool IsValidType(string type)
        {
            if(IsAtomic(type))
                return true;
            
            bool found = false;
            // Case-insensitive linear search of the registered UDT names that stops at the first
            // match.
            foreach(string udt in TagManager.UDTList)
            {
                if(string.Compare(udt, type, true) == 0)
                {
                    found = true;
                    break;
                }
            }
            return found;
        }

        public static System.Collections.Generic.IList<string> TagTypes
        {
            get
            {
                // TagManager.UDTList builds a new list on every read, so the basic names are put
                // in front of that copy only and every read gives them once.
                System.Collections.Generic.IList<string> vr = TagManager.UDTList;
                // Each name goes to index 0, so inserting in reverse order gives Boolean, Integer,
                // Float, String, DateTime, then the UDT names.
                vr.Insert(0, "DateTime");
                vr.Insert(0, "String");
                vr.Insert(0, "Float");
                vr.Insert(0, "Integer");
                vr.Insert(0, "Boolean");

                return vr;
            }
        }

        public static System.Collections.Generic.IList<string> TagTypesScreenTags
        {
            get
            {
                // The result reads Generic, Boolean, Integer, Float, String, DateTime, then the
                // UDT names.
                System.Collections.Generic.IList<string> vr = TagTypes;
                // "Generic" goes in front of the new list TagTypes returned.
                vr.Insert(0, "Generic");

                return vr;
            }
        }

        private EnumTagType TypeEnum(string strType)
        {
            // Inverse of TypeString for the five atomic names, compared case-insensitively; any
            // other name, a UDT name included, maps to EnumTagType.None, which Create(EnumTagType)
            // turns into null.
            if (string.Compare(strType, "Integer", true) == 0)
                return EnumTagType.Integer;
            else if (string.Compare(strType, "String", true) == 0)
                return EnumTagType.String;
            else if (string.Compare(strType, "Float", true) == 0)
                return EnumTagType.Float;
            else if (string.Compare(strType, "Boolean", true) == 0)
                return EnumTagType.Boolean;
            else if (string.Compare(strType, "DateTime", true) == 0)
                return EnumTagType.DateTime;
            else
                return EnumTagType.None;
        }
        
        private string TypeString(EnumTagType type)
        {
            // Gives the element type name stored in vectors built by the enum overloads; None and
            // unlisted members give "None".
            switch(type)
            {
            case EnumTagType.Integer:
                return "Integer";
            case EnumTagType.String:
                return "String";
            case EnumTagType.Float:
                return "Float";
            case EnumTagType.Boolean:
                return "Boolean";
            case EnumTagType.DateTime:
                return "DateTime";
            }

            return "None";
        }

        //string type -> object
        public object Create(string type)
        {
            // A UDT name is first passed to TagManager.GetManager with true, and that manager's
            // CreateInstance result is returned. If no manager comes back, the name falls through
            // to TypeEnum, which maps it to None, so the result is null.
            if(IsUDT(type))
            {
                TagManager manager = TagManager.GetManager(type, true);
                if(manager != null)
                {
                    return manager.CreateInstance();
                }
            }

            return Create(TypeEnum(type));
        }

        public Vector1Dim Create(string type, int size)
        {
            Vector1Dim vr = null;
            
            // The size check comes before the type split, so a non-positive size gives null for
            // atomic and UDT names alike.
            if(size <= 0)
                return null;

            // Atomic names go to the enum overload, so their vector is named by TypeString
            // ("integer" becomes "Integer"); UDT vectors keep the name exactly as passed.
            if(IsUDT(type))
                vr = new Vector1Dim(type, size);
            else
                return Create(TypeEnum(type), size);
            
            // Each slot gets a separate instance from Create(string), cast to TagManager.
            for(int i = 0; i < size; ++i)
                vr[i] = (TagManager)Create(type);
            
            return vr;
        }

        public Vector1Dim Create(string type, bool bDynamic, Vector1Dim oldTag)
        {
            Vector1Dim vr = null;

            // Atomic names are handed straight to the enum overload; for UDT names the same null
            // rules follow below: bDynamic false or oldTag null gives null.
            if(IsUDT(type))
            {
                vr = null;
            }
            else
            {
                return Create(TypeEnum(type), bDynamic, oldTag);
            }

            if(bDynamic == false)
                return null;
            
            if(oldTag == null)
                return null;
            
            // As in the enum overload, a plain vector is wrapped with its Size1.ValueInt length,
            // while an existing DynamicVector is passed alone to the other constructor; the name
            // stays as given.
            if(!(oldTag is DynamicVector))
                vr = new DynamicVector(type, oldTag.Size1.ValueInt, oldTag);
            else
                vr = new DynamicVector(oldTag);
            
            return vr;
        }

        public Vector2Dim Create(string type, int size1, int size2)
        {
            Vector2Dim vr = null;
            
            if(size1 <= 0)
                return null;
            
            if(size2 <= 0)
                return null;
            
            // Both sizes are checked first; only UDT names are filled here, and atomic names go to
            // the enum overload.
            if(IsUDT(type))
            {
                vr = new Vector2Dim(type, size1, size2);
            }
            else
            {
                return Create(TypeEnum(type), size1, size2);
            }
            
            for(int i = 0; i < size1; ++i)
                for(int j = 0; j < size2; ++j)
                    vr[i,j] = (TagManager)Create(type);
                    
            return vr;
        }

        public Vector3Dim Create(string type, int size1, int size2, int size3)
        {
            Vector3Dim vr = null;
            
            if(size1 <= 0)
                return null;
            
            if(size2 <= 0)
                return null;
            
            if(size3 <= 0)
                return null;

            if(IsUDT(type))
            {
                vr = new Vector3Dim(type, size1, size2, size3);
            }
            else
            {
                return Create(TypeEnum(type), size1, size2, size3);
            }
            
            // Each slot gets its own instance, e.g. 2x3x4 gives 24 calls to Create(string).
            for(int i = 0; i < size1; ++i)
                for(int j = 0; j < size2; ++j)
                    for(int k = 0; k < size3; ++k)
                        vr[i,j,k] = (TagManager)Create(type);
            
            return vr;
        }

        public static object CreateTag(string type)
        {
            // Forwards to the shared instance; the returned object is an atomic tag, a UDT
            // instance or null, depending on the type name.
            return _TagFactory.Create(type);
        }

        public static object CreateTag(string type, int dim1)
        {
            // The dimension arguments keep the same rule: any value below 1 gives null.
            return _TagFactory.Create(type, dim1);
        }

        public static object CreateTag(string type, int dim1, int dim2)
        {
            return _TagFactory.Create(type, dim1, dim2);
        }

        public static object CreateTag(string type, int dim1, int dim2, int dim3)
        {
            return _TagFactory.Create(type, dim1, dim2, dim3);
        }
           
        public static object CreateTag(EnumTagType type)
        {
            // Returns the atomic tag from Create(EnumTagType), or null for None.
            return _TagFactory.Create(type);
        }

        public static object CreateDynamicVector(string type)
        {
            // A one-element vector of the type is built first as a template, and the DynamicVector
            // made from it takes its length from that template's Size1.ValueInt.
            Vector1Dim originalTemplate = CreateTag(type, 1) as Vector1Dim;
            // bDynamic is passed as true, so the null result for a false flag never applies here.
            return _TagFactory.Create(type, true, originalTemplate);
        }
    }
}
