using Kernel.Helpers;
using System;

namespace Kernel.Tag
{
    internal delegate void PhiAction();
    /// <summary>
    /// Wraps a DateTime in a public mutable field.
    /// </summary>
    public struct PhiDateTime
    {
        public DateTime _inner;
    }

    public enum RowStructType
    {
        /// <summary>
        /// Row kinds. None is -1 and is kept below every valid kind.
        /// </summary>
        None = -1, ITag = 0, Vector1Dim = 1, Vector2Dim = 2, Vector3Dim = 3, DynamicVector = 4, DataType = 5, Root = 6,
        Property = 7, Expression = 8 
    }
    public enum TagEventType
    {
        Synchronous=0,Asynchronous=1,
        // A change of a tag collection, which an engine leaves to its event queue.
        CollectionModified=2
    }
}
