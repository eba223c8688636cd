/*
 * Declares the base script-facing contract for graphic objects: visibility, enabled state,
 * geometry, disposal and per-profile action and e-sign permissions. A rotatable variant adds
 * Angle.
 */
using System.Windows;

namespace Graphics.Objects.ScriptObjects
{
    /// <summary>
    /// The members take the implicit values 0 to 3 in declaration order.
    /// </summary>
    public enum ESizeLocation
    {
        Top,
        Left,
        Width,
        Height
    }

    public interface IAbstractGObject
    {
        bool IsEnabled { get; set; }

        bool IsVisible { get; set; }

        double Width { get; set; }

        double Height { get; set; }

        double Left { get; set; }

        double Top { get; set; }

        bool GetCanDoAction(string profileName);

        void SetCanDoAction(string profileName, bool permission);

        bool GetCanESign(string profileName);

        void SetCanESign(string profileName, bool permission);

        void Dispose();
    }

    public interface IAbstractGObjectRotatable : IAbstractGObject
    {
        double Angle { get; set; }
    }
}
