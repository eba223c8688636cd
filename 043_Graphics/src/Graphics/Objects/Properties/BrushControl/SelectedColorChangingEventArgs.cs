/*
 * Declares changed and changing callbacks with identical signatures: a sender and
 * SelectedColorEventArgs.
 */
using Kernel.Helpers;
using Kernel.Tag;

namespace Graphics.Objects.Properties.BrushControl
{
    public delegate void SelectedColorChangedHandler(object sender, SelectedColorEventArgs e);
    public delegate void SelectedColorChangingHandler(object sender, SelectedColorEventArgs e);
}
