/*
 * Finds chart values by channel name in the included and excluded collections, counting a header
 * that begins with the channel string as a match.
 */
using Kernel.Helpers;
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Security.Cryptography;

namespace Editors.PropertyObjects
{
    public partial class PropChartConfig : AbstractPropertyContainer, IComparable, ICloneable, IDisposable, System.ComponentModel.IDataErrorInfo, IScreenTagProperty
    {
        #region [-- Methods --]
        /// <summary>
        /// Prefix matching means channel "CH1" also matches header "CH10", so whichever matching
        /// item comes first in the included collection is returned.
        /// </summary>
        private ChartValue FindIncludedChannel(string sChannel)
        {
            return this.ItemsIncluded.Find(delegate (ChartValue oValue)
            {
                if (ToolAPI.ToolAPI.ConfigSuiteType == Kernel.Customizer.CSTypes.Generic)
                {
                    return oValue.InitialHeader.StartsWith(sChannel);
                }
                else
                { 
                    if (oValue.InitialHeader.Equals(sChannel))
                    {
                        return true;
                    }
                    else
                    {
                        return oValue.InitialHeader.StartsWith(sChannel);
                    }
                }
            });
        }

        /// <summary>
        /// Unlike the included search, this ignores the suite type and uses prefix matching only.
        /// </summary>
        private ChartValue FindExcludedChannel(string sChannel)
        {
            return this.ItemsExcluded.Find(delegate (ChartValue oValue)
            {
                 return oValue.InitialHeader.StartsWith(sChannel); 
            });
        }
        #endregion
    }
}
