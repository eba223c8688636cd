using System;
using Editors;


namespace AlarmsEditor;

/// <summary>
/// Alarm document factory.
/// </summary>
public class ADocumentFactory : IDocumentFactory
{
    #region IDocumentFactory members

    /// <summary>
    /// создать документ
    /// </summary>
    IDocument IDocumentFactory.Create() {
        // Each call returns a fresh ADocument, matching DocumentType, so callers never share one
        // document instance.
        return new ADocument();
    }

    /// <summary>
    /// тип документа
    /// </summary>
    public Type DocumentType => typeof(ADocument);

    #endregion
}
