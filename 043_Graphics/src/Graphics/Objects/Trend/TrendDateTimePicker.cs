using System;
using System.Windows.Data;

namespace Graphics.Objects.Trend
{
    /// <summary>
    /// The start and end date pickers of the trend's tool bar (bound to StartDate/EndDate). The
    /// trend disposes them when it is disposed: the bindings to the trend are released.
    /// </summary>
    public class TrendDateTimePicker : Xceed.Wpf.Toolkit.DateTimePicker, IDisposable
    {
        public void Dispose()
        {
            BindingOperations.ClearAllBindings(this);
        }
    }
}
