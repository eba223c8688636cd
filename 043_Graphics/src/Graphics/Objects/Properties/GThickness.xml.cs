/*
 * Thickness setter returns on an equal value; otherwise it raises SetChanging (skipped during
 * undo/redo), stores the value, then raises SetChanged.
 */
using Editors;

using Kernel;
using Kernel.Helpers;
using Kernel.Messages;

namespace Graphics.Objects.Properties
{
    public partial class GThickness
    {
        public double Thickness
        {
            get { return fThickness; }

            set
            {
                if (fThickness == value)
                    return;

                if (!InUndoRedo)
                    SetChanging(nameof(Thickness));

                fThickness = value;

                SetChanged(nameof(Thickness));
            }
        }
    }
}
