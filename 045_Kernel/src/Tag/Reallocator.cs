/*
 * Converts a tag object to another data type while keeping its contents. reallocDataTypeObject
 * asks the shared TagFactory for an empty tag of the requested type, sized like the old one.
 * Reallocate then walks both objects in parallel: records (TagManager) are matched member by
 * member by name, optionally through a rename map, and vectors are matched element by element
 * across any mix of ranks 0 to 3. Single tags end in ProgVarInitializer, which copies same-named
 * public properties by reflection and then the name, communication, description and value
 * settings. The helpers return nothing; they change the new tag's objects in place.
 */
using Kernel.Helpers;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Kernel.Tag
{
    /// <summary>
    /// Every member is static, so callers use the class without creating an instance.
    /// </summary>
    public class Reallocator
    {
        /// <summary>
        /// One factory instance is shared by all calls to reallocDataTypeObject.
        /// </summary>
        private static TagFactory tagFactory = new TagFactory();

        /// <summary>
        /// Builds an empty tag of type sType shaped like oOldTag, then copies the old tag's data
        /// into it. DynamicVector is tested before Vector1Dim because it is handled as a Vector1Dim
        /// and must keep its dynamic form. If oOldTag matches none of these kinds, oNewTag is
        /// created as a plain tag of type sType.
        /// </summary>
        public static Object reallocDataTypeObject(Object oOldTag, String sType, Dictionary<String, String> membersToReplace = null)
        {
            Object oNewTag = null;
            // A record and the final else both get the factory's plain Create(sType), so only the
            // vector kinds pass sizes, each read through the ValueInt of a Size property.
            if (oOldTag is TagManager)
                oNewTag = (tagFactory.Create(sType));
            else if (oOldTag is DynamicVector)
                oNewTag = (tagFactory.Create(sType, true, oOldTag as Vector1Dim));
            else if (oOldTag is Vector1Dim)
                oNewTag = (tagFactory.Create(sType, (oOldTag as Vector1Dim).Size1.ValueInt));
            else if (oOldTag is Vector2Dim)
                oNewTag = (tagFactory.Create(sType, (oOldTag as Vector2Dim).Size1.ValueInt, (oOldTag as Vector2Dim).Size2.ValueInt));
            else if (oOldTag is Vector3Dim)
                oNewTag = (tagFactory.Create(sType, (oOldTag as Vector3Dim).Size1.ValueInt, (oOldTag as Vector3Dim).Size2.ValueInt, (oOldTag as Vector3Dim).Size3.ValueInt));
            else
                oNewTag = (tagFactory.Create(sType));

            // Both calls end in the same Reallocate. The rename map is used only at the top record
            // level, because Reallocate does not pass it on when it recurses into members.
            if (membersToReplace != null) Reallocate(ref oNewTag, oOldTag, membersToReplace);
            else Reallocate(ref oNewTag, oOldTag);
            
            // The result is the factory's object, filled in place; neither helper ever assigns
            // another instance through its ref parameter.
            return oNewTag;
        }

        /// <summary>
        /// Copies oOldTag's data into oNewTag by dispatching on kind: two records, any pair where
        /// either side is a vector, or everything else, which goes straight to ProgVarInitializer.
        /// Records and vectors call back into this method for each matched member or element.
        /// </summary>
        private static void Reallocate(ref Object oNewTag, Object oOldTag, Dictionary<String, String> membersToReplace = null)
        {
            var oMembersToReplace = membersToReplace;
            int iOldDimension = 0; int iNewDimension = 0;
            AbstractVector oOldVector = null; AbstractVector oNewVector = null;
            List<Object> tagQueryResult = new List<Object>();
            // A record paired with a tag that is neither a record nor a vector falls to the last
            // branch, so only record-to-record pairs get member-wise matching.
            if (oNewTag is TagManager && oOldTag is TagManager)
            {
                // This name rule is used in all three branches. The members of the old tag's
                // parent type are looked up by the parent's StringType, or by its Name when
                // StringType is null. If the new tag's own name is among them it is kept;
                // otherwise the new tag takes the old tag's name. Example: with old tag Speed in a
                // record type with members Speed and Temp, a new tag named Temp keeps Temp, while
                // one named Level becomes Speed.
                if (((TagManager.GetUDTMembers(((ITypeString)oOldTag).GetParent().StringType ?? (((ITypeString)oOldTag).GetParent().Name)).Contains(((ITypeString)oNewTag).AtomicName))))
                {
                    // Record-level properties and the name are set before any member is visited.
                    ProgVarInitializer(ref oNewTag, oOldTag, ((ITypeString)oNewTag).AtomicName);
                }
                else
                {
                    ProgVarInitializer(ref oNewTag, oOldTag, ((ITypeString)oOldTag).AtomicName);
                }
                for (int i = 0; i < ((TagManager)oNewTag).Tags.Count; i++)
                {
                    // Members are matched by name below, so the loop stops early only when the
                    // old record has no members. New members without a match keep their defaults.
                    if (((TagManager)oOldTag).Tags.Count == 0) break;
                    Object oOldSubTag = null;
                    Object oNewSubTag = ((TagManager)oNewTag).Tags[i];
                    if (oMembersToReplace != null)
                    {
                        // The map's keys are old member names and its values are new ones. With
                        // {Temp: Temperature}, the new member Temperature matches an old member
                        // named Temperature or one named Temp.
                        tagQueryResult = (((TagManager)oOldTag).Tags.Where(oldTag => ((ITypeString)oldTag).AtomicName == ((ITypeString)oNewSubTag).AtomicName || (oMembersToReplace.Keys.Contains(((ITypeString)oldTag).AtomicName) && oMembersToReplace[((ITypeString)oldTag).AtomicName] == ((ITypeString)oNewSubTag).AtomicName))).ToList();
                    }
                    else
                    {
                        tagQueryResult = (((TagManager)oOldTag).Tags.Where(oldTag => ((ITypeString)oldTag).AtomicName == ((ITypeString)oNewSubTag).AtomicName)).ToList();
                    }
                    if (tagQueryResult.Count > 0)
                    {
                        // When several old members match, the first in the old record's order
                        // wins. With no match, the new member keeps the factory's defaults.
                        oOldSubTag = tagQueryResult[0];
                    }
                    if (oOldSubTag != null)
                    {
                        // oNewSubTag is a local copy of the list entry, which is enough because
                        // the member object itself is changed.
                        Reallocate(ref oNewSubTag, oOldSubTag);
                    }
                }
            }
            else if ((oNewTag is AbstractVector) || (oOldTag is AbstractVector))
            {
                // oValue holds each target element in turn. The ref only satisfies the signature,
                // since the element object it refers to is the one filled.
                object oValue = null;

                // Despite their names, oOldVector and iOldDimension describe the target oNewTag,
                // while oNewVector and iNewDimension describe the source oOldTag. A side that is
                // not a vector counts as rank 0.
                if (oNewTag is AbstractVector)
                {
                    oOldVector = (AbstractVector)oNewTag;
                    iOldDimension = oOldVector.Rank;
                }
                else
                {
                    iOldDimension = 0;
                }

                if (oOldTag is AbstractVector)
                {
                    oNewVector = (AbstractVector)oOldTag;
                    iNewDimension = oNewVector.Rank;
                }
                else
                {
                    iNewDimension = 0;
                }

                // The outer switch picks the target rank and the inner one the source rank. Equal
                // ranks copy element by element. Otherwise the missing dimensions use index 0: a
                // scalar meets element [0], [0,0] or [0,0,0], and the lower-rank side lines up
                // with the first row or plane of the higher-rank one.
                switch (iOldDimension)
                {
                    case 0:
                        // The target is not a vector here, so it takes only the source's first
                        // element and the other source elements are not used.
                        switch (iNewDimension)
                        {
                            case 0:
                                Reallocate(ref oNewTag, oOldTag);
                                break;
                            case 1:
                                Reallocate(ref oNewTag, ((Vector1Dim)oNewVector)[0]);
                                break;
                            case 2:
                                Reallocate(ref oNewTag, ((Vector2Dim)oNewVector)[0, 0]);
                                break;
                            case 3:
                                Reallocate(ref oNewTag, ((Vector3Dim)oNewVector)[0, 0, 0]);
                                break;
                        }
                        break;
                    case 1:
                        // With a scalar source, only target element [0] receives the value and the
                        // remaining elements keep their defaults.
                        switch (iNewDimension)
                        {
                            case 0:
                                oValue = ((Vector1Dim)oOldVector)[0];
                                Reallocate(ref oValue, oOldTag);
                                break;
                            case 1:
                                // Copying stops at the shorter length. Example: a 5-element target
                                // and a 3-element source fill target indices 0 to 2 and leave 3
                                // and 4 untouched.
                                for (int index = 0; index < oOldVector.GetLength(0) && index < oNewVector.GetLength(0); index++)
                                {
                                    oValue = ((Vector1Dim)oOldVector)[index];
                                    Reallocate(ref oValue, ((Vector1Dim)oNewVector)[index]);
                                }
                                break;
                            case 2:
                                // Only source elements [index, 0] are read, and the loop bound
                                // uses dimension 0 of both sides.
                                for (int index = 0; index < oOldVector.GetLength(0) && index < oNewVector.GetLength(0); index++)
                                {
                                    oValue = ((Vector1Dim)oOldVector)[index];
                                    Reallocate(ref oValue, ((Vector2Dim)oNewVector)[index, 0]);
                                }
                                break;
                            case 3:
                                for (int index = 0; index < oOldVector.GetLength(0) && index < oNewVector.GetLength(0); index++)
                                {
                                    oValue = ((Vector1Dim)oOldVector)[index];
                                    Reallocate(ref oValue, ((Vector3Dim)oNewVector)[index, 0, 0]);
                                }
                                break;
                        }
                        break;
                    case 2:
                        switch (iNewDimension)
                        {
                            case 0:
                                oValue = ((Vector2Dim)oOldVector)[0,0];
                                Reallocate(ref oValue, oOldTag);
                                break;
                            case 1:
                                // Source element [i, 0] goes to target element i, and the other
                                // source columns are not read.
                                for (int index = 0; index < oOldVector.GetLength(0) && index < oNewVector.GetLength(0); index++)
                                {

                                    oValue = ((Vector2Dim)oOldVector)[index,0];
                                    Reallocate(ref oValue, ((Vector1Dim)oNewVector)[index]);

                                }
                                break;
                            case 2:
                                // Each dimension is cut to the smaller of the two lengths.
                                // Example: a 4x2 target and a 3x5 source fill the 3x2 block
                                // starting at [0, 0].
                                for (int columnIndex = 0; columnIndex < oOldVector.GetLength(0) && columnIndex < oNewVector.GetLength(0); columnIndex++)
                                {
                                    for (int rowIndex = 0; rowIndex < oOldVector.GetLength(1) && rowIndex < oNewVector.GetLength(1); rowIndex++)
                                    {
                                        oValue = ((Vector2Dim)oOldVector)[columnIndex, rowIndex];
                                        Reallocate(ref oValue, ((Vector2Dim)oNewVector)[columnIndex, rowIndex]);
                                    }
                                }
                                break;
                            case 3:
                                // The 3-dimensional target is written only at index 0 of its last
                                // dimension.
                                for (int columnIndex = 0; columnIndex < oOldVector.GetLength(0) && columnIndex < oNewVector.GetLength(0); columnIndex++)
                                {
                                    for (int rowIndex = 0; rowIndex < oOldVector.GetLength(1) && rowIndex < oNewVector.GetLength(1); rowIndex++)
                                    {
                                        oValue = ((Vector2Dim)oOldVector)[columnIndex, rowIndex];
                                        Reallocate(ref oValue, ((Vector3Dim)oNewVector)[columnIndex, rowIndex, 0]);
                                    }
                                }
                                break;
                        }
                        break;
                    case 3:
                        switch (iNewDimension)
                        {
                            case 0:
                                oValue = ((Vector3Dim)oOldVector)[0, 0, 0];
                                Reallocate(ref oValue, oOldTag);
                                break;
                            case 1:
                                // Each 1-dimensional source element i lands at target element [i,
                                // 0, 0].
                                for (int matrixIndex = 0; matrixIndex < oOldVector.GetLength(0) && matrixIndex < oNewVector.GetLength(0); matrixIndex++)
                                {
                                    oValue = ((Vector3Dim)oOldVector)[matrixIndex, 0, 0];
                                    Reallocate(ref oValue, ((Vector1Dim)oNewVector)[matrixIndex]);
                                }
                                break;
                            case 2:
                                for (int matrixIndex = 0; matrixIndex < oOldVector.GetLength(0) && matrixIndex < oNewVector.GetLength(0); matrixIndex++)
                                {
                                    for (int columnIndex = 0; columnIndex < oOldVector.GetLength(1) && columnIndex < oNewVector.GetLength(1); columnIndex++)
                                    {
                                        oValue = ((Vector3Dim)oOldVector)[matrixIndex, columnIndex, 0];
                                        Reallocate(ref oValue, ((Vector2Dim)oNewVector)[matrixIndex, columnIndex]);
                                    }
                                }
                                break;
                            case 3:
                                for (int matrixIndex = 0; matrixIndex < oOldVector.GetLength(0) && matrixIndex < oNewVector.GetLength(0); matrixIndex++)
                                {
                                    for (int columnIndex = 0; columnIndex < oOldVector.GetLength(1) && columnIndex < oNewVector.GetLength(1); columnIndex++)
                                    {
                                        // This is the same overlap copy as the 2-dimensional case,
                                        // cut in all three dimensions.
                                        for (int rowIndex = 0; rowIndex < oOldVector.GetLength(2) && rowIndex < oNewVector.GetLength(2); rowIndex++)
                                        {
                                            oValue = ((Vector3Dim)oOldVector)[matrixIndex, columnIndex, rowIndex];
                                            Reallocate(ref oValue, ((Vector3Dim)oNewVector)[matrixIndex, columnIndex, rowIndex]);
                                        }
                                    }
                                }
                                break;
                        }
                        break;
                } //EndSwitch

                // The vector itself gets no property copy, only its name through the same rule as
                // the record branch; its contents were filled element by element above.
                if (((TagManager.GetUDTMembers(((ITypeString)oOldTag).GetParent().StringType ?? (((ITypeString)oOldTag).GetParent().Name)).Contains(((ITypeString)oNewTag).AtomicName))))
                {
                    ((AbstractTypeString)oNewTag).SetName(((AbstractTypeString)oOldTag).GetParent(), ((AbstractTypeString)oNewTag).AtomicName);
                }
                else
                {
                    ((AbstractTypeString)oNewTag).SetName(((AbstractTypeString)oOldTag).GetParent(), ((AbstractTypeString)oOldTag).AtomicName);
                }
                return;
            }
            else //Elementartyp, Complex
            {
                // Scalars, and pairs where one side is a record and the other is not a vector, are
                // copied in one step.
                if (((TagManager.GetUDTMembers(((ITypeString)oOldTag).GetParent().StringType ?? (((ITypeString)oOldTag).GetParent().Name)).Contains(((ITypeString)oNewTag).AtomicName))))
                {
                    ProgVarInitializer(ref oNewTag, oOldTag, ((ITypeString)oNewTag).AtomicName);
                }
                else
                {
                    ProgVarInitializer(ref oNewTag, oOldTag, ((ITypeString)oOldTag).AtomicName);
                }
            }
        }

        /// <summary>
        /// Copies one tag's settings into another. First it copies every public property that is
        /// readable and writable on both types and has the same name and type, then the name,
        /// communication setting, description, retentive value and type-specific state. oMemberName
        /// must be a string, because it is cast for SetName.
        /// </summary>
        private static void ProgVarInitializer(ref Object oNewTag, Object oOldTag, Object oMemberName)
        {
            PropertyInfo[] newTagProperties;
            PropertyInfo[] oldTagProperties;
            PropertyInfo oldTagMemberPropInfo = null;

            ITypeString oldITagString = oOldTag as ITypeString;
            ITypeString newITagString = oNewTag as ITypeString;

            ITagComm oldITagComm = oOldTag as ITagComm;
            ITagComm newITagComm = oNewTag as ITagComm;

            ITag oldITag = oOldTag as ITag;
            ITag newITag = oNewTag as ITag;

            TagNumeric oldTagNumeric = oOldTag as TagNumeric;
            TagNumeric newTagNumeric = oNewTag as TagNumeric;

            TagBool oldTagBool = oOldTag as TagBool;
            TagBool newTagBool = oNewTag as TagBool;

            // Properties are taken from each runtime type, so two different tag classes share only
            // the properties that agree in name and type.
            newTagProperties = oNewTag.GetType().GetProperties();
            oldTagProperties = oOldTag.GetType().GetProperties();
            oldTagMemberPropInfo = null;

            foreach (PropertyInfo newProperty in newTagProperties)
            {
                oldTagMemberPropInfo = null;
                if (!newProperty.CanRead) continue;
                if (!newProperty.CanWrite) continue;
                // CSVParams is never copied, so the new tag keeps the value the factory gave it.
                if (newProperty.Name == "CSVParams") continue;

                foreach (PropertyInfo oldProperty in oldTagProperties)
                {
                    if (!oldProperty.CanRead || !oldProperty.CanWrite) continue;
                    if (newProperty.Name != oldProperty.Name) continue;
                    // A same-named property of another type is skipped rather than converted, for
                    // example an int property and a double property with one name.
                    if (newProperty.PropertyType != oldProperty.PropertyType) continue;

                    oldTagMemberPropInfo = oldProperty;
                    break;
                }

                if (oldTagMemberPropInfo != null)
                {
                    // Read-only or write-only properties on either side are never touched.
                    newProperty.SetValue(oNewTag, oldTagMemberPropInfo.GetValue(oOldTag, null), null);
                }
            }

            // Each later step needs both tags to share an interface. Returning here skips
            // communication, description and type-specific copying for tags without ITypeString.
            // The name set here overrides any name the reflection pass carried over.
            if (newITagString == null || oldITagString == null) return;
            newITagString.SetName(oldITagString.GetParent(), (string)oMemberName);

            if (newITagComm == null || oldITagComm == null) return;
            // When the source's communication server is the simulation server, a non-numeric
            // target gets the fixed value None followed by two tabs instead of the old setting.
            // Numeric targets, and sources on any other server, copy the old value.
            if (!(newITagComm is TagNumeric) && oldITagComm.CommUri.Server == ServerType.Simulation.ToString()) newITagComm.Comm.Value = "None\t\t";
            else newITagComm.Comm.Value = oldITagComm.Comm.Value;

            // This is reached only when both tags also implement ITagComm, because of the return
            // above.
            if (newITag != null && oldITag != null)
            {
                newITag.Description.Value = oldITag.Description.Value;
                newITag.RetentiveValue.Value = oldITag.RetentiveValue.Value;
            }

            // Numeric and boolean pairs finish with their own initClone, each given the old tag of
            // the same class; a numeric-to-boolean pair runs neither.
            if (newTagNumeric != null && oldTagNumeric != null)
            {
                newTagNumeric.initClone(oldTagNumeric);
            }

            if (newTagBool == null || oldTagBool == null) return;
            newTagBool.initClone(oldTagBool);
        }
    }
}
