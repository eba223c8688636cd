/*
 * Lets scripts read and write the date of a wrapped GDateTimePicker through its Xceed
 * DateTimePicker component's nullable Value.
 */
using System;
using Xceed.Wpf.Toolkit;

namespace Graphics.Objects.ScriptObjects
{
    public class ScriptDateTimePicker : ScriptAbstracGObject, IDateTimePicker
    {
        private GDateTimePicker _gObject;
        public ScriptDateTimePicker(GDateTimePicker gObject) : base(gObject)
        {
            this._gObject = gObject;
        }

        public DateTime SelectedValue
        {
            // Yields DateTime.MinValue when there is no wrapped object, its component isn't a
            // DateTimePicker, or no date is selected, so an empty picker looks like that value.
            get
            {
                if (_gObject == null)
                    return new DateTime();
                DateTimePicker? _dt = _gObject.Component as DateTimePicker;
                if (_dt == null)
                    return new DateTime();
                DateTime? dt = _dt.Value;
                if (!dt.HasValue)
                   return new DateTime();
                return dt.Value;

            }
            set
            {
                // Writes are dropped silently under the same missing-object or wrong-component
                // conditions.
                if (_gObject == null)
                    return;
                DateTimePicker? _dt = _gObject.Component as DateTimePicker;
                if (_dt == null)
                    return;
                _dt.Value = value;

            }
        }
    }
}
