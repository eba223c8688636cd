namespace Graphics
{
    public partial class GExpr
    {
        // Set by the constructor (wecMlfTiol) and by deserialization (isFormLoading); nothing
        // reads them.
        private bool wecMlfTiol;
        private bool isFormLoading;
    }
}
