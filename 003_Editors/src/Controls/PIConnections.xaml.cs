using System.Windows;
using System.Windows.Controls;

namespace Editors.Controls
{
    /// <summary>
    /// Interaction logic for PIConnections.xaml
    /// </summary>
    public partial class PIConnections : Window
    {
    }
}
