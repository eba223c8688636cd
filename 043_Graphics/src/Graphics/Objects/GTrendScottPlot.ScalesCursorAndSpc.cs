/*
 * Answers queries about a trend chart: the end time, cursor readings, switching between one shared
 * scale and separate scales, and the statistical process control (SPC) settings of each pen. Most
 * members pass the call on to trendObject and return a neutral value when it is null. Every pen
 * query resolves the tag through FindPen. Each SPC value getter returns the pen's value only when
 * the matching SPC flag is enabled. Otherwise it logs a warning under the History source and
 * returns 0, or -1 for the sigma count.
 */
using ConfigSuite.AttributeHelper;
using ConfigSuite.Internationalization;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;
using Kernel.Helpers;
using Kernel.Messages;
using Graphics.Objects.Trend;
using Kernel.Tag;
using System;


namespace Graphics.Objects
{
    public partial class GTrendScottPlot : AbstractGObjectWithoutAction, IEventHandler
    {
        public DateTime GetEndDateTime()
        {
            // With no trend object, the caller gets default(DateTime), which is DateTime.MinValue,
            // rather than an exception.
            DateTime x = new();
            if (trendObject != null)
            {
                return trendObject.GetEndDateTime();
            }
            return x;
        }

        public void ShowSingleScale()
        {
            if (trendDefinitions != null)
            {
                // The flag is changed before the trend object redraws. A second call in the same
                // mode does nothing.
                if (trendObject.IsMultipleScales)
                {
                    trendObject.IsMultipleScales = false;
                    trendObject.ShowSingleScale();
                }
            }
        }

        public void ShowMultipleScales()
        {
            if (trendDefinitions != null)
            {
                // This mirrors ShowSingleScale. The redraw runs only when the mode actually
                // changes from single to multiple scales.
                if (!trendObject.IsMultipleScales)
                {
                    trendObject.IsMultipleScales = true;
                    trendObject.ShowMultipleScales();
                }
            }
        }

        public double GetCursorValue(string tagName)
        {
            if (trendObject != null)
            {
                return trendObject.GetCursorValue(tagName);
            }
            // NaN marks "no reading" here, so it cannot be confused with a real cursor value of 0.
            return double.NaN;
        }

        public DateTime GetCursorDateTime()
        {
            DateTime DT = new();
            if (trendObject != null)
            {
                return trendObject.GetCursorDateTime();
            }
            return DT;
        }

        /// <summary>
        /// Returns the first pen whose tag equals tagName, ignoring case, because both sides are
        /// upper-cased. It returns null when tagName is empty, when there is no trend object, or
        /// when nothing matches. For example, "tank1.level" finds a pen tagged "TANK1.LEVEL".
        /// </summary>
        private Pena FindPen(string tagName)
        {
            Pena result = null;
            if (!string.IsNullOrEmpty(tagName) && trendObject != null)
            {
                foreach (Pena PT in trendObject.Pens)
                {
                    // Pens with no tag are skipped, so ToUpper is never called on a null tag.
                    if (string.IsNullOrEmpty(PT.Tag)) continue;

                    if (PT.Tag.ToUpper().Equals(tagName.ToUpper()))
                    {
                        result = PT;
                        break;
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Verifica se a pena possui o calculo minimo da estatistica marcado
        /// </summary>
        public bool HasPenSPCMin(string tagName)
        {
            var pena = FindPen(tagName);
            if (pena == null)
            {
                return false;
            }
            // An unknown tag reads as "not enabled". Callers cannot tell a missing pen from a
            // disabled statistic.
            return pena.SPC_Min;
        }
        /// <summary>
        /// Verifica se a pena possui o calculo maximo da estatistica marcado
        /// </summary>
        public bool HasPenSPCMax(string tagName)
        {
            var pena = FindPen(tagName);
            if (pena == null)
            {
                return false;
            }
            return pena.SPC_Max;
        }
        /// <summary>
        /// Verifica se a pena possui o calculo medio da estatistica marcado
        /// </summary>
        public bool HasPenSPCAvg(string tagName)
        {
            var pena = FindPen(tagName);
            if (pena == null)
            {
                return false;
            }
            return pena.SPC_Average;
        }
        /// <summary>
        /// Verifica se a pena possui o calculo de desvio da estatistica marcado
        /// </summary>
        public bool HasPenSPCDev(string tagName)
        {
            var pena = FindPen(tagName);
            if (pena == null)
            {
                return false;
            }
            return pena.SPC_StandardDeviation;
        }
        /// <summary>
        /// Retorna a quantidade de sigmas configurados para cálculo de desvio
        /// </summary>
        public int GetPenSPCDevSigma(string tagName)
        {
            var pena = FindPen(tagName);
            if (pena != null)
            {
                if (pena.SPC_StandardDeviation)
                {
                    return pena.Spc_StandardDeviationSigma;
                }
            }
            // The message is built from the tag name and the localized name of the statistic. The
            // warning is logged both when the pen is missing and when deviation is disabled.
            string msg = string.Format(StringTable.Pen_SPC_NotConfigured, tagName, StringTable.SPC_StandardDeviation);
            RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.History, msg);
            // -1 cannot be a valid sigma count, so callers can detect that no configuration was
            // found.
            return -1;
        }
        /// <summary>
        /// Retorna o valor mínimo configurado na pena
        /// </summary>
        public double GetPenSPCMin(string tagName)
        {
            var pena = FindPen(tagName);
            if (pena != null)
            {
                if (pena.SPC_Min)
                {
                    return pena.SpcMinValue;
                }
            }
            string msg = string.Format(StringTable.Pen_SPC_NotConfigured, tagName, StringTable.SPC_Min);
            RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.History, msg);
            // 0 is also a valid configured minimum. Callers that need to tell the two apart should
            // check HasPenSPCMin first.
            return 0;
        }
        /// <summary>
        /// Retorna o valor máximo configurado na pena
        /// </summary>
        public double GetPenSPCMax(string tagName)
        {
            var pena = FindPen(tagName);
            if (pena != null)
            {
                if (pena.SPC_Max)
                {
                    return pena.SpcMaxValue;
                }
            }
            string msg = string.Format(StringTable.Pen_SPC_NotConfigured, tagName, StringTable.SPC_Max);
            RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.History, msg);
            // As with the minimum, a 0 here is ambiguous unless HasPenSPCMax was checked first.
            return 0;
        }
        /// <summary>
        /// Retorna o valor médio configurado na pena
        /// </summary>
        public double GetPenSPCAvg(string tagName)
        {
            var pena = FindPen(tagName);
            if (pena != null)
            {
                if (pena.SPC_Average)
                {
                    return pena.SpcAvgValue;
                }
            }
            string msg = string.Format(StringTable.Pen_SPC_NotConfigured, tagName, StringTable.SPC_Average);
            RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.History, msg);
            // The fallback 0 matches the other SPC getters, so check HasPenSPCAvg before trusting
            // a 0 result.
            return 0;
        }
        /// <summary>
        /// Retorna o valor do desvio configurado na pena
        /// </summary>
        public double GetPenSPCDev(string tagName)
        {
            var pena = FindPen(tagName);
            if (pena != null)
            {
                if (pena.SPC_StandardDeviation)
                {
                    // The deviation value, its sigma count and the positive and negative limits
                    // are all gated by the same SPC_StandardDeviation flag.
                    return pena.SpcDevValue;
                }
            }
            string msg = string.Format(StringTable.Pen_SPC_NotConfigured, tagName, StringTable.SPC_StandardDeviation);
            RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.History, msg);
            return 0;
        }
        /// <summary>
        /// Retorna o valor do desvio positivo configurado na pena
        /// </summary>
        public double GetPenSPCDevPositive(string tagName)
        {
            var pena = FindPen(tagName);
            if (pena != null)
            {
                if (pena.SPC_StandardDeviation)
                {
                    // Gated by the deviation flag, so it logs the same standard deviation warning
                    // as GetPenSPCDev when that flag is off.
                    return pena.SpcDevPosValue;
                }
            }
            string msg = string.Format(StringTable.Pen_SPC_NotConfigured, tagName, StringTable.SPC_StandardDeviation);
            RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.History, msg);
            return 0;
        }
        /// <summary>
        /// Retorna o valor do desvio negativo configurado na pena
        /// </summary>
        public double GetPenSPCDevNegative(string tagName)
        {
            string msg;
            Pena pena = FindPen(tagName);
            if (pena != null)
            {
                if (pena.SPC_StandardDeviation)
                {
                    // Same gate as the positive limit. The warning names the standard deviation
                    // statistic, not a separate negative statistic.
                    return pena.SpcDevNegValue;
                }
            }
            msg = string.Format(StringTable.Pen_SPC_NotConfigured, tagName, StringTable.SPC_StandardDeviation);
            RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.History, msg);
            return 0;
        }
    }
}
