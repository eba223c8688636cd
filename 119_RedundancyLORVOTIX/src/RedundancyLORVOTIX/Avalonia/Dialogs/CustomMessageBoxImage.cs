namespace RedundancyLORVOTIX.Avalonia.Dialogs;

/// <summary>
/// Icones disponibles
/// </summary>
public enum CustomMessageBoxImage
{
    /// <summary>
    /// Aucune icone
    /// </summary>
    None = 0,
    /// <summary>
    /// Icone "Erreur"
    /// </summary>
    Error = 1,
    /// <summary>
    /// Icone "Question"
    /// </summary>
    Question = 2,
    /// <summary>
    /// Icone "Avertissement"
    /// </summary>
    Warning = 3,
    /// <summary>
    /// Icone "Exclamation"
    /// </summary>
    Exclamation = 4,
    /// <summary>
    /// Icone "Information"
    /// </summary>
    Information = 5,
}
