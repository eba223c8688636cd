/*
 * A disposable object with a settable IsEnabled flag.
 */
using System;

namespace Editors.PropertyObjects
{
    public interface IPropertyEnabled : IDisposable
    {
        bool IsEnabled { get; set; }
    }
}
