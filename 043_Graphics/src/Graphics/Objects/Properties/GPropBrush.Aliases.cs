using Kernel.Tag;

namespace Graphics.Objects.Properties
{
    public partial class GPropBrush
    {
        // Set when the shown brush came from the dynamic expression (DynamicChanged).
        private bool dynamicChanged;
        // Whether the dynamic dialog offers the gradient page (HasDynDlgGrad).
        private bool hasDynDlgGrad;

        // Obfuscated names used by the pieces.
        private bool V0AkbCwrot { get => dynamicChanged; set => dynamicChanged = value; }
        private bool H93taixZEH { get => hasDynDlgGrad; set => hasDynDlgGrad = value; }
        private IEvent tqutBv5E2d { get => _trackFillExpressionEvent; set => _trackFillExpressionEvent = value; }
    }
}
