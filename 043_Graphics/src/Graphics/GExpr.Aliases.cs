using Kernel.Tag;

namespace Graphics
{
    public partial class GExpr
    {
        // Set by the constructor (wecMlfTiol) and by deserialization (isFormLoading); nothing
        // reads them.
        private bool wecMlfTiol;
        private bool isFormLoading;

        // Obfuscated name of the reference-counted tag subscription used by LoadTagProperty.
        private void sYwM1gOXry(ITagProperty tagProperty) => SubscribeTagProperty(tagProperty);
    }
}
