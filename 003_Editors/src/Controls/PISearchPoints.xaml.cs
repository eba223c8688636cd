using System.Windows;
using System.Windows.Controls;

namespace Editors.Controls
{
    /// <summary>
    /// Interaction logic for PISearchPoints.xaml
    /// </summary>
    public partial class PISearchPoints : Window
    {
    }
}
