using Graphics;
using Graphics.Objects.ScriptObjects;

namespace ValroVo.CustomLogic
{
    // *** WARNING: This file is auto generated. File will be overridden automaticaly.!
    // - GlobalReferences.cs can be updated to match your requirements.
    // - This class can be partial and methods\properties can be added to a new partial file.

    public partial class ScrGaugesT : IDocumentLogic
    {
    }
}
