/*
 * Lists the property names to enable, names the controlling property, and reports IsEnabled.
 */
using System.Collections.Generic;

namespace Editors.PropertyObjects
{
    public interface IEnabledProperties
    {
         List<string> GetPropertiesNamesToEnabled();

         string GetIsEnabledPropertyName();

         bool IsEnabled { get; }
    }
}
