using Kernel.Helpers;
using Kernel.Messages;
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Graphics.Objects.Properties
{
    /// <summary>
    /// Common property with undo and redo awareness and its own validation.
    /// </summary>
    public interface IGraphicProperty : ICommonProperty
    {
        /// <summary>
        /// Indicates whether a restrict action is occurring in a undo or redo operation
        /// </summary>
        bool InUndoRedo { get; set; }
        /// <summary>
        /// Checks the text given rather than the stored value, and appends problems to errors.
        /// </summary>
        bool Validate(String text, ref List<MessageData> errors, String propertyName = "", String objectName = "", String fileName = "", String filePath = "");

        bool HasError { get; }
    }
}
