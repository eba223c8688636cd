using System;

namespace WPFHelpers.Utils
{
    /// <summary>
    /// A field that ObjectProducer's clone copies by reference: the clone shares the original's value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class CloneByReferenceAttribute : Attribute
    {
    }

    /// <summary>
    /// A field that ObjectProducer's clone never copies: the original keeps it, the clone gets it back.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class NeverCloneAttribute : Attribute
    {
    }

    /// <summary>
    /// An object told by ObjectProducer's clone when its deserialization callbacks must wait and
    /// when the copy is complete.
    /// </summary>
    public interface ICloneSerializeCallback
    {
        void SuspendDeserializationCallback();

        void ResumeDeserializationCallback();

        void OnDeserialized();
    }
}
