/*
 * Loads the dialog's XAML markup into this instance, guarded by a flag so repeated calls do
 * nothing.
 */
namespace MigratorVersionHelper.Dialogs
{
    public partial class MigratorDialog : global::System.Windows.Window
    {
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "9.0.1.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            global::System.Windows.Application.LoadComponent(this, new global::System.Uri("/MigratorVersionHelper;V4.1.3.0;component/dialogs/migratordialog.xaml", global::System.UriKind.Relative));
        }
    }
}
