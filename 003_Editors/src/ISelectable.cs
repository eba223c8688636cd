/*
 * Exposes a Selected event that carries WPF mouse-button arguments.
 */
using System.Windows.Input;

namespace Editors
{
    public interface ISelectable
    {
        event MouseButtonEventHandler Selected;
    }
}
