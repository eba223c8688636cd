namespace Editors.PropertyObjects
{
    /// <summary>
    /// Validators of the edited property values: each returns whether the new value is taken, and
    /// those with an error argument give the reason of a rejection there.
    /// </summary>
    public delegate bool AcceptValueHandler(PropEdit property, string value, ref string error);
    public delegate bool AcceptValueBoolHandler(ValidatedPropBool property, bool value);
    public delegate bool AcceptValueIntHandler(ValidatedPropEditInt property, int value, ref string error);
    public delegate bool AcceptValueDoubleHandler(ValidatedPropEditDouble property, double? value, ref string error);
}
