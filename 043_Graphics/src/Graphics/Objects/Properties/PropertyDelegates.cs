/*
 * Declares callback types for accepting property values and reporting row changes.
 */
namespace Graphics.Objects.Properties
{
    public delegate bool AcceptOptionValueHandler(string option);
    /// <summary>
    /// minValue and the error text are passed by ref so the handler can write them back; newValue
    /// may be null.
    /// </summary>
    public delegate bool AcceptValueDoubleHandler(GValidatedPropEditDouble property, ref double minValue, double? newValue, ref string m_sError);
    public delegate bool AcceptValueHandler(GValidatedPropEdit property);
    public delegate void OnRowChanged(object sender, object[] rowItems);
    public delegate bool canChanging();
}
