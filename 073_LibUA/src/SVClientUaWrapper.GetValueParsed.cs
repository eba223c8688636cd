/*
 * Builds a value from a tag, typed to match what an OPC UA node currently holds. GetValueParsed
 * reads the node's Value attribute through uaClient and hands the raw value back through the ref
 * parameter. It then converts the tag's value to that value's runtime type. For arrays it copies
 * the current array and replaces one element. Any missing piece or exception yields null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Kernel.Tag;
using LibUA.Core;

namespace LibUA
{
    public partial class SVClientUaWrapper
    {
        public object GetValueParsed(NodeId nodeId, ITag tag, int currentIndex, ref object value)
        {
            object finalVal = null;
            object data = null;

            try
            {
                // A failed CheckClient or a null uaClient stops before any read, so the ref value
                // is left unchanged.
                if (!CheckClient())
                    return finalVal;

                if (uaClient == null)
                    return finalVal;

                LibUA.Core.DataValue[] dataValues = null;

                if (nodeId == null)
                    return finalVal;

                // Only the Value attribute of one node is requested, so only the first result is
                // used.
                uaClient.Read(
                    new ReadValueId[] { new ReadValueId(nodeId, NodeAttribute.Value, null, default(QualifiedName)) },
                    out dataValues);

                if (dataValues == null)
                    return finalVal;

                if (dataValues.Length == 0)
                    return finalVal;

                if (dataValues[0].Value == null)
                    return finalVal;

                Type type = dataValues[0].Value.GetType();
                // The raw server value goes out through value before any conversion, so the caller
                // receives it even when parsing below fails and null is returned.
                value = dataValues[0].Value;

                // Array runtime type names contain brackets, such as Int16[]. An empty array skips
                // this block, and because no switch case matches such a name, the result is null.
                if (type.Name.Contains("[]"))
                {
                    var dataArray = dataValues[0].Value as Array;
                    if (dataArray != null && dataArray.Length > 0)
                    {
                        List<ITag> listTags = TagManager.GetVectorTags(tag, dataArray.Length);

                        // An index at or beyond the count of vector tags returns null.
                        if (listTags.Count <= currentIndex)
                            return finalVal;

                        var tType = dataArray.GetValue(0).GetType();
                        // The selected tag's string is converted with the converter for the type
                        // of the first element. For example, Int16 and "7" give (short)7.
                        data = TypeDescriptor.GetConverter(tType).ConvertFromString(GetValueAsString(listTags[currentIndex]));

                        // Writing into a new array leaves the array read from the server
                        // untouched. With {1,2,3}, currentIndex 1 and the value above, the result
                        // is {1,7,3}.
                        var aux = Array.CreateInstance(tType, dataArray.Length);
                        Array.Copy(dataArray, aux, dataArray.Length);

                        aux.SetValue(data, currentIndex);

                        finalVal = aux;
                        return finalVal;
                    }
                }

                var typeString = type.Name;

                // The switch keys on the CLR type name of the server value, so the tag's value is
                // produced in that same type. A parse failure throws into the catch, and null is
                // returned.
                switch (typeString)
                {
                    case "String":
                        finalVal = tag.Value.ValueString;
                        break;
                    case "Boolean":
                        finalVal = tag.Value.ValueBool;
                        break;
                    case "Single":
                        // Single and Double parse the text from GetValueAsString, while most other
                        // numeric cases parse ValueString directly.
                        finalVal = (float.Parse(GetValueAsString(tag)));
                        break;
                    case "Int32":
                        finalVal = tag.Value.ValueInt;
                        break;
                    case "UInt32":
                        finalVal = (uint.Parse(tag.Value.ValueString));
                        break;
                    case "SByte":
                        finalVal = (sbyte.Parse(tag.Value.ValueString));
                        break;
                    case "Byte":
                        finalVal = (byte.Parse(tag.Value.ValueString));
                        break;
                    case "Int16":
                        finalVal = (short.Parse(tag.Value.ValueString));
                        break;
                    case "UInt16":
                        finalVal = (ushort.Parse(tag.Value.ValueString));
                        break;
                    case "Double":
                        finalVal = (double.Parse(GetValueAsString(tag)));
                        break;
                    case "Int64":
                        finalVal = (long.Parse(tag.Value.ValueString));
                        break;
                    case "UInt64":
                        finalVal = (ulong.Parse(tag.Value.ValueString));
                        break;
                    case "Float":
                        finalVal = tag.Value.ValueReal;
                        break;
                    case "DateTime":
                        finalVal = tag.Value.ValueDateTime;
                        break;
                }
            }
            catch { }

            // A type name that matches no case leaves finalVal null.
            return finalVal;
        }
    }
}
