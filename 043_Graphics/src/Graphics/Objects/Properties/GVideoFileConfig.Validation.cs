using System.Collections.Generic;
using System.ComponentModel;
using Kernel.Messages;

namespace Graphics.Objects.Properties;

public partial class GVideoFileConfig
{
    /// <summary>
    /// The video's file expression has an error.
    /// </summary>
    [Browsable(false)]
    public bool HasError => videoBrowser != null && videoBrowser.HasError;

    /// <summary>
    /// Validates the video's file expression; problems are appended to errors.
    /// </summary>
    public bool Validate(string text, ref List<MessageData> errors, string propertyName = "", string objectName = "", string fileName = "", string filePath = "")
    {
        return videoBrowser == null || videoBrowser.Validate(text, ref errors, propertyName, objectName, fileName, filePath);
    }
}
