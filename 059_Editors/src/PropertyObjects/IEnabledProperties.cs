#nullable disable
using System.Collections.Generic;

namespace Editors.PropertyObjects
{
    /// <summary>
    /// This interface implements class to manage that specify only some properties from a class must be active or desactive from another common property (device is active or not). Exemple: channel driver's time of scan.
    /// </summary>
    public interface IEnabledProperties
    {
        /// <summary>
        /// Returns all properties names that must be changed.
        /// </summary>
        /// <returns></returns>
        List<string> GetPropertiesNamesToEnabled();
        /// <summary>
        /// Returns the common property name that changes the status of the object properties.
        /// </summary>
        /// <returns></returns>
        string GetIsEnabledPropertyName();
        /// <summary>
        /// A boolean property that verifies if the common property is desactivated.
        /// </summary>
        bool IsEnabled { get; }
    }
}
