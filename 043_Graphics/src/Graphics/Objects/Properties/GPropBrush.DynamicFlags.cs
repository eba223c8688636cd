namespace Graphics.Objects.Properties
{
    public partial class GPropBrush
    {
        // Set when the shown brush came from the dynamic expression (DynamicChanged).
        private bool dynamicChanged;
        // Whether the dynamic dialog offers the gradient page (HasDynDlgGrad).
        private bool hasDynDlgGrad;
    }
}
