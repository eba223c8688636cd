/*
 * Declares an item with an integer Index that can be cloned and compared.
 */
using System;
using System.Xml.Serialization;

namespace Graphics.Objects.Properties
{
    public interface IIndexableItem : ICloneable, IComparable
    {
        int Index { get; set; }
    }
}
