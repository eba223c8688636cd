/*
 * Saves the driver document, then passes it to the optional fill callback; unit test runs skip
 * both steps.
 */
using Editors;

using ConfigSuite.ProjectSettings;

using Kernel.Helpers;

namespace DriverEditor {
    public partial class DriverDocument : AbstractDocument, IDriverDocument, IDriverAsDeviceDocument {
        #region Functions
        private void ExecuteFill() {
            if (ProjectSettingsHandler.IsUnitTest) return;
            Save();
            fillHandler?.Invoke(this);
        }
        #endregion
    }
}
