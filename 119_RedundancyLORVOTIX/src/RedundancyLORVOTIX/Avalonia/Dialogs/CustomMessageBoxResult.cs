namespace RedundancyLORVOTIX.Avalonia.Dialogs;

/// <summary>
/// Réponse retournée par la <see cref="CustomMessageBox" />
/// </summary>
public enum CustomMessageBoxResult
{
    /// <summary>
    /// Réponse inconnue par la <see cref="CustomMessageBox" />
    /// </summary>
    None = 0,
    /// <summary>
    /// Le bouton "OK" a été cliqué
    /// </summary>
    OK = 1,
    /// <summary>
    /// Le bouton "Annuler" a été cliqué
    /// </summary>
    Cancel = 2,
    /// <summary>
    /// Le bouton "Oui" a été cliqué
    /// </summary>
    Yes = 3,
    /// <summary>
    /// Le bouton "Non" a été cliqué
    /// </summary>
    No = 4,
}
