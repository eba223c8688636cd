/*
 * Declares a script object with a non-nullable DateTime selected value.
 */
using System;

namespace Graphics.Objects.ScriptObjects
{
    public interface IDateTimePicker : IAbstractGObject
    {
        DateTime SelectedValue { get; set; }
    }
}
