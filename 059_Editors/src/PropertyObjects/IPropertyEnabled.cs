#nullable disable
using System;
using System.Runtime.CompilerServices;

namespace Editors.PropertyObjects
{
    /// <summary>
    /// Interface to provide properties that can be enabled or desabled on Property Grid
    /// </summary>
    public interface IPropertyEnabled : IDisposable
    {
        /// <summary>
        /// When false, the property grid shows the property as disabled.
        /// </summary>
        bool IsEnabled
        {
            get;
            set;
        }
    }
}
