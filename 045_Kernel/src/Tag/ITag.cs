using Kernel.Engine;
using System;

namespace Kernel.Tag
{
    public enum EnumTagType { None, Integer, String, Float, Boolean, DateTime,
        // Kinds the screens test a tag against that no tag of this product has.
        Screen, DWORD_32_BITS_UNSIGNED, Fixpoint, Operation }

    /// <summary>
    /// Bit flags; Good sets the top two bits, and Low/HighLimited keep bit 6 with a low limit bit,
    /// so masking with 0b_11000000 groups them.
    /// </summary>
    public enum EnumQuality { Bad = 00, ConfigurationError = 0b_0100, NotConnected = 0b_1000, LowLimited = 0b_01000001, HighLimited = 0b_01000010, Good = 0b_11000000 }
    /// <summary>
    /// The OPC UA client's names of the qualities it sets (a communication error is NotConnected).
    /// </summary>
    public enum TagQualities { Bad = EnumQuality.Bad, CommError = EnumQuality.NotConnected }
    public enum EnumTagStringErrors { NoError, InvalidTag, InvalidPath, InvalidMember, InvalidIndex, InvalidProperty, MissingMember, InvalidDynamicVector,
        // An expression that does not parse (the screens' expression check).
        SyntaxError }

    /// <summary>
    /// Returns false to refuse a pending change.
    /// </summary>
    public delegate bool CanChangingHandler();

    public interface IReferencedObject
    {
        Messages.EditorReference GetEditorReference();
    }
}
