/*
 * Creates tag objects through a shared factory and, when a tag is recreated with another type or
 * size, carries over what it can from the old object. Most realloc overloads build the new object
 * first and then pass it with the old one to copyValues, which pairs elements by the ranks of both
 * objects. Each element pair goes through copyVectorValues, which matches TagManager elements tag
 * by tag through their flat lists and otherwise hands the pair to copyTagValues. copyTagValues
 * copies same-named, same-typed properties by reflection and recurses into property and alarm
 * sub-objects. Names are carried over last, when both objects support it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Kernel.Alarm;
using Kernel.Tag;

namespace TagsEditor.Controls.TagsList
{
    /// <summary>
    /// Holds no instance state of its own, so every instance behaves the same and uses the one
    /// static factory below.
    /// </summary>
    public class TagItemAllocator
    {
        #region fields

        /// <summary>
        /// Static, so all allocator instances and all alloc/realloc calls share this single factory
        /// object.
        /// </summary>
        static TagFactory m_tagFactory = new TagFactory();

        #endregion
        #region methods

        /// <summary>
        /// The number of sizes passed selects which factory Create overload is called; the alloc
        /// overloads copy nothing and just return the new object.
        /// </summary>
        public object alloc(string sType)
        {
            return m_tagFactory.Create(sType);
        }
        public object alloc(string sType, int nSize1)
        {
            return m_tagFactory.Create(sType, nSize1);
        }
        public object alloc(string sType, int nSize1, int nSize2)
        {
            return m_tagFactory.Create(sType, nSize1, nSize2);
        }
        public object alloc(string sType, int nSize1, int nSize2, int nSize3)
        {
            return m_tagFactory.Create(sType, nSize1, nSize2, nSize3);
        }
        /// <summary>
        /// The old tag is only read from, and the returned object is a different one, so the caller
        /// must replace its own reference to keep the copied state.
        /// </summary>
        public object realloc(object oldTag, string sType)
        {
            object newTag = null;
            newTag = m_tagFactory.Create(sType);
            // copyValues takes newTag by ref but never reassigns it, so the object returned here
            // is always the one Create built.
            copyValues(ref newTag, oldTag);
            return newTag;
        }
        public object realloc(object oldTag, string sType, int nSize1)
        {
            object newTag = null;
            newTag = m_tagFactory.Create(sType, nSize1);
            copyValues(ref newTag, oldTag);
            return newTag;
        }
        
        /// <summary>
        /// Unlike the other realloc overloads, nothing is copied here; the old tag reaches the
        /// factory only if it is a Vector1Dim, and otherwise the factory receives null.
        /// </summary>
        public object realloc(object oldTag, string sType, bool bDynamic)
        {
            return m_tagFactory.Create(sType, bDynamic, oldTag as Vector1Dim);
        }
        
        public object realloc(object oldTag, string sType, int nSize1, int nSize2)
        {
            object newTag = null;
            newTag = m_tagFactory.Create(sType, nSize1, nSize2);
            copyValues(ref newTag, oldTag);
            return newTag;
        }
        public object realloc(object oldTag, string sType, int nSize1, int nSize2, int nSize3)
        {
            object newTag = null;
            newTag = m_tagFactory.Create(sType, nSize1, nSize2, nSize3);
            copyValues(ref newTag, oldTag);
            return newTag;
        }
        /// <summary>
        /// An object that is not an AbstractVector counts as rank 0, so scalars and vectors of rank
        /// 1 to 3 mix freely. A rank outside 0 to 3 on either side matches no case, and only the
        /// name step at the end can run.
        /// </summary>
        void copyValues(ref object newTag, object oldTag)
        {
            int nNewRank = 0;
            int nOldRank = 0;
            AbstractVector newVect = null;
            AbstractVector oldVect = null;

            if (newTag is AbstractVector)
            {
                newVect = (AbstractVector)newTag;
                nNewRank = newVect.Rank;
            }
            if (oldTag is AbstractVector)
            {
                oldVect = (AbstractVector)oldTag;
                nOldRank = oldVect.Rank;
            }

            // The new rank picks the outer case and the old rank the inner one; every inner loop
            // stops at the shorter extent of each shared dimension.
            switch (nNewRank)
            {
                case 0:
                    {
                        // A vector source contributes only its first element, and these calls go
                        // straight to copyTagValues, not through the TagManager matching in
                        // copyVectorValues.
                        switch (nOldRank)
                        {
                            case 0:
                                copyTagValues(newTag, oldTag);
                                break;
                            case 1:
                                copyTagValues(newTag, ((Vector1Dim)oldVect)[0]);
                                break;
                            case 2:
                                copyTagValues(newTag, ((Vector2Dim)oldVect)[0, 0]);
                                break;
                            case 3:
                                copyTagValues(newTag, ((Vector3Dim)oldVect)[0, 0, 0]);
                                break;
                        }
                        break;
                    }
                case 1:
                    {
                        switch (nOldRank)
                        {
                            // A scalar source fills only the first element; the other elements
                            // keep whatever the factory gave them.
                            case 0:
                                {
                                    object NewValue = ((Vector1Dim)newVect)[0];
                                    copyTagValues(NewValue, oldTag);
                                    break;
                                }
                            case 1:
                                {
                                    // Bounded by both lengths, so shrinking from 5 to 3 copies
                                    // indices 0..2, and growing from 3 to 5 leaves indices 3 and 4
                                    // as created.
                                    for (int i = 0; i < newVect.GetLength(0) && i < oldVect.GetLength(0); i++)
                                    {
                                        object NewValue = ((Vector1Dim)newVect)[i];

                                        object OldValue = ((Vector1Dim)oldVect)[i];

                                        copyVectorValues(NewValue, OldValue);
                                    }
                                    break;
                                }
                            case 2:
                                {
                                    for (int i = 0; i < newVect.GetLength(0) && i < oldVect.GetLength(0); i++)
                                    {
                                        object NewValue = ((Vector1Dim)newVect)[i];

                                        // Dimensions that the new vector lacks are read at index
                                        // 0; an old 4x3 vector copied into a new length-4 vector
                                        // yields [0,0], [1,0], [2,0] and [3,0].
                                        object OldValue = ((Vector2Dim)oldVect)[i, 0];

                                        copyVectorValues(NewValue, OldValue);
                                    }
                                    break;
                                }
                            case 3:
                                {
                                    for (int i = 0; i < newVect.GetLength(0) && i < oldVect.GetLength(0); i++)
                                    {
                                        object NewValue = ((Vector1Dim)newVect)[i];

                                        object OldValue = ((Vector3Dim)oldVect)[i, 0, 0];

                                        copyVectorValues(NewValue, OldValue);
                                    }
                                    break;
                                }
                        }
                        break;
                    }
                case 2:
                    {
                        switch (nOldRank)
                        {
                            case 0:
                                {
                                    object NewValue = ((Vector2Dim)newVect)[0, 0];
                                    copyTagValues(NewValue, oldTag);
                                    break;
                                }
                            case 1:
                                {
                                    for (int i = 0; i < newVect.GetLength(0) && i < oldVect.GetLength(0); i++)
                                    {
                                        // The new vector has a second dimension the old one lacks,
                                        // so only column 0 receives values.
                                        object NewValue = ((Vector2Dim)newVect)[i, 0];

                                        object OldValue = ((Vector1Dim)oldVect)[i];

                                        copyVectorValues(NewValue, OldValue);
                                    }
                                    break;
                                }
                            case 2:
                                {
                                    for (int i = 0; i < newVect.GetLength(0) && i < oldVect.GetLength(0); i++)
                                    {
                                        for (int j = 0; j < newVect.GetLength(1) && j < oldVect.GetLength(1); j++)
                                        {
                                            object NewValue = ((Vector2Dim)newVect)[i, j];

                                            object OldValue = ((Vector2Dim)oldVect)[i, j];

                                            copyVectorValues(NewValue, OldValue);
                                        }
                                    }
                                    break;
                                }
                            case 3:
                                {
                                    for (int i = 0; i < newVect.GetLength(0) && i < oldVect.GetLength(0); i++)
                                    {
                                        for (int j = 0; j < newVect.GetLength(1) && j < oldVect.GetLength(1); j++)
                                        {
                                            object NewValue = ((Vector2Dim)newVect)[i, j];

                                            // The old third dimension is read only at k = 0.
                                            object OldValue = ((Vector3Dim)oldVect)[i, j, 0];

                                            copyVectorValues(NewValue, OldValue);
                                        }
                                    }
                                    break;
                                }
                        }
                        break;
                    }
                case 3:
                    {
                        switch (nOldRank)
                        {
                            case 0:
                                {
                                    object NewValue = ((Vector3Dim)newVect)[0, 0, 0];
                                    copyTagValues(NewValue, oldTag);
                                    break;
                                }
                            case 1:
                                {
                                    for (int i = 0; i < newVect.GetLength(0) && i < oldVect.GetLength(0); i++)
                                    {
                                        object NewValue = ((Vector3Dim)newVect)[i, 0, 0];

                                        object OldValue = ((Vector1Dim)oldVect)[i];

                                        copyVectorValues(NewValue, OldValue);
                                    }
                                    break;
                                }
                            case 2:
                                {
                                    for (int i = 0; i < newVect.GetLength(0) && i < oldVect.GetLength(0); i++)
                                    {
                                        for (int j = 0; j < newVect.GetLength(1) && j < oldVect.GetLength(1); j++)
                                        {
                                            object NewValue = ((Vector3Dim)newVect)[i, j, 0];

                                            object OldValue = ((Vector2Dim)oldVect)[i, j];

                                            copyVectorValues(NewValue, OldValue);
                                        }
                                    }
                                    break;
                                }
                            case 3:
                                {
                                    for (int i = 0; i < newVect.GetLength(0) && i < oldVect.GetLength(0); i++)
                                    {
                                        for (int j = 0; j < newVect.GetLength(1) && j < oldVect.GetLength(1); j++)
                                        {
                                            // Each loop stops at the smaller extent; an old 2x2x2
                                            // vector copied into a new 3x1x2 vector copies
                                            // [0,0,0], [0,0,1], [1,0,0] and [1,0,1].
                                            for (int k = 0; k < newVect.GetLength(2) && k < oldVect.GetLength(2); k++)
                                            {
                                                object NewValue = ((Vector3Dim)newVect)[i, j, k];

                                                object OldValue = ((Vector3Dim)oldVect)[i, j, k];

                                                copyVectorValues(NewValue, OldValue);
                                            }
                                        }
                                    }
                                    break;
                                }
                        }
                        break;
                    }
            }

            // This runs after the element copies, so for AbstractTypeString objects it decides the
            // final parent and atomic name of the new top-level tag.
            if (newTag is AbstractTypeString && oldTag is AbstractTypeString)
            {
                AbstractTypeString str = (AbstractTypeString)newTag;

                AbstractTypeString oldstr = (AbstractTypeString)oldTag;
                str.SetName(oldstr.GetParent(), oldstr.AtomicName);
            }
        }
        /// <summary>
        /// Both elements must be TagManager objects for tag-by-tag matching; the old one is only
        /// cast when the new one is a manager, and any other combination falls back to a plain
        /// property copy.
        /// </summary>
        void copyVectorValues(object newTag, object oldTag)
        {
            TagManager newManager = newTag as TagManager;
            TagManager oldManager = null;
            if (newManager != null)
            {
                oldManager = oldTag as TagManager;
            }
            if (newManager == null || oldManager == null)
            {
                copyTagValues(newTag, oldTag);
                return;
            }

            IList<ITag> newListTags = newManager.FlatTags;
            IList<ITag> oldListTags = oldManager.FlatTags;
            // Flat lists are paired by position, so lists of different length are skipped entirely
            // rather than partly copied, and the element stays as created.
            if (newListTags.Count != oldListTags.Count)
                return;

            for (int i = 0; i < newListTags.Count; i++)
            {
                copyTagValues(newListTags[i], oldListTags[i]);
            }
        }

        /// <summary>
        /// Walks every public property of the new object and looks for a readable property on the
        /// old object with the same name and exactly the same type. Writable properties are
        /// assigned directly, while read-only properties holding an ITagProperty or IAlarm are
        /// copied into recursively.
        /// </summary>
        void copyTagValues(object newTag, object oldTag)
        {
            PropertyInfo pspecOld;
            bool bBreak = false;

            // Returns early on a null target; a null source is checked inside the loop, so it also
            // returns before anything is copied.
            if (newTag == null)
                return;

            // Get the properties of the new object
            PropertyInfo[] pspecNew = newTag.GetType().GetProperties();
            pspecOld = null;

            for (int i = 0; i < pspecNew.Length; ++i)
            {
                if (oldTag == null)
                    return;

                // Retrieve the matching property of the old object
                pspecOld = oldTag.GetType().GetProperty(pspecNew[i].Name);

                if (pspecOld == null)
                    continue;

                // Types must match exactly; a property named the same but typed int on one side
                // and double on the other is skipped.
                if (pspecOld.PropertyType != pspecNew[i].PropertyType)
                    continue;

                if (!pspecOld.CanRead)
                    continue;

                // Values of a property are not copied
                if (newTag is TagProperty)
                {
                    // Inside a recursive copy into a TagProperty, its other settings are copied,
                    // but these value properties keep what the new object already holds.
                    if (pspecNew[i].Name == "ValueInt"
                        || pspecNew[i].Name == "ValueReal"
                        || pspecNew[i].Name == "ValueBool"
                        || pspecNew[i].Name == "ValueString"
                        || pspecNew[i].Name == "ValueDateTime"
                        || pspecNew[i].Name == "ValueScript")
                        continue;
                }

                if (pspecNew[i].CanWrite)
                {
                    // CSV import/export settings are only kept between numeric tags
                    if (pspecOld.Name == "CSVParams" || pspecOld.Name == "CSVHeader")
                    {
                        // Either side being non-numeric skips the property, leaving the new tag's
                        // own setting.
                        if (!(newTag is ITagNumeric) || !(oldTag is ITagNumeric))
                            continue;
                    }

                    // A value that is itself a tag is not assigned, so the new object keeps its
                    // own child tag in that property.
                    if (pspecOld.GetValue(oldTag, null) is ITag)
                        continue;

                    // Set new value
                    pspecNew[i].SetValue(newTag, pspecOld.GetValue(oldTag, null), null);
                }
                else
                {
                    // Read-only properties are handled through the new object's own sub-object;
                    // only ITagProperty and IAlarm values are copied into, and any other read-only
                    // property is skipped.
                    object newValue = pspecNew[i].GetValue(newTag, null);
                    if (!(newValue is ITagProperty) && !(newValue is IAlarm))
                        continue;

                    // Reset for each property so a clamp on MaxValue does not also suppress the
                    // copy of a later property.
                    bBreak = false;

                    if (pspecNew[i].Name == "InitialValue")
                    {
                        // A non-boolean tag turned into a boolean one keeps its new InitialValue;
                        // for example, an Integer to Boolean change does not carry the old initial
                        // value.
                        if (((ITag)oldTag).Type != EnumTagType.Boolean && ((ITag)newTag).Type == EnumTagType.Boolean)
                            continue;
                    }
                    else if (pspecNew[i].Name == "MaxValue" || pspecNew[i].Name == "MinValue")
                    {
                        // Limits of a real tag are clamped when it becomes an integer tag
                        if ((oldTag is ITagNumeric) && (newTag is ITagNumeric)
                            && ((ITag)oldTag).Type == EnumTagType.Float
                            && ((ITag)newTag).Type == EnumTagType.Integer)
                        {
                            // The old limit is read as a real value to compare it against the int
                            // range; for example, a MaxValue of 3e10 exceeds int.MaxValue
                            // (2147483647) and takes the clamp branch, while a MaxValue of 100
                            // falls through to the normal copy below.
                            double dOldValue = ((ITagProperty)pspecOld.GetValue(oldTag, null)).ValueReal;
                            if (pspecNew[i].Name == "MaxValue")
                            {
                                if (dOldValue > int.MaxValue)
                                {
                                    // The boxed int.MaxValue is passed as the source object, and
                                    // bBreak makes the loop skip the normal copy of the old limit.
                                    copyTagValues(newValue, int.MaxValue);
                                    bBreak = true;
                                }
                            }
                            else if (dOldValue < int.MinValue)
                            {
                                // Same as the MaxValue branch, using int.MinValue as the source
                                // when the old minimum is below it.
                                copyTagValues(newValue, int.MinValue);
                                bBreak = true;
                            }
                        }
                    }

                    if (bBreak)
                        continue;

                    // Recurses with the new object's own sub-object as target, so the target
                    // instance is kept and only its properties change.
                    copyTagValues(newValue, pspecOld.GetValue(oldTag, null));
                }
            }

            // Also reached when the loop finds nothing to copy; the name is set only when both
            // objects implement ITypeString.
            ITypeString newTypeString = newTag as ITypeString;
            ITypeString oldTypeString = oldTag as ITypeString;
            if (newTypeString != null && oldTypeString != null)
            {
                newTypeString.SetName(oldTypeString.GetParent(), oldTypeString.AtomicName);
            }
        }
        /// <summary>
        /// Constructor
        /// </summary>
        public TagItemAllocator()
        {
        }
        #endregion

    }
}
