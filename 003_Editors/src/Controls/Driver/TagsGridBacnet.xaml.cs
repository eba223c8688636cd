/*
 * WPF control derived from DataGridFix, with its content defined in paired XAML markup.
 */
using System.CodeDom.Compiler;
using System.Windows;

namespace Editors.Controls.Driver;

public partial class TagsGridBacnet : WPFHelpers.Controls.DataGridFix {
  public TagsGridBacnet() {
    // Loads the XAML-declared content; without this call the control stays empty.
    InitializeComponent();
  }
}
