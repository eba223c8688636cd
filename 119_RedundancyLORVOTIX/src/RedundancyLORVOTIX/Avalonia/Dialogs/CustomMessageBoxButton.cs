namespace RedundancyLORVOTIX.Avalonia.Dialogs;

/// <summary>
/// Boutons disponibles
/// </summary>
public enum CustomMessageBoxButton
{
    /// <summary>
    /// Seul le bouton "OK" est disponible
    /// </summary>
    OK = 0,
    /// <summary>
    /// Les boutons "OK" et "Annuler" sont disponibles
    /// </summary>
    OKCancel = 1,
    /// <summary>
    /// Les boutons "Oui" et "Non" sont disponibles
    /// </summary>
    YesNo = 2,
    /// <summary>
    /// Les boutons "Oui", "Non" et "Annulé" sont disponibles
    /// </summary>
    YesNoCancel = 3,
}
