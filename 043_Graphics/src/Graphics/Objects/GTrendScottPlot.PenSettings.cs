/*
 * Reads and changes the settings of single pens on the trend object, each pen found by its exact
 * PenName. The getters go through FindPen2, which logs a warning for a blank or unknown name, and
 * then fall back to an empty string, 0 or false. The setters do their own lookup and simply return
 * when the trend object is null, the name is empty or no pen matches. SetPenColor keeps three
 * things in step: the WPF brush, the pen's index into its list of color names, and the ScottPlot
 * source color.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;

using ConfigSuite;
using ConfigSuite.Internationalization;

using Graphics.Objects.Trend;

using Kernel;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;

namespace Graphics.Objects
{
    /// <summary>
    /// Oggetto grafico per la trend.
    /// </summary>
    public partial class GTrendScottPlot : AbstractGObjectWithoutAction, IEventHandler
    {
        #region Public Methods

        /// <summary>
        /// Metodo per rimuovere tutte le penne.
        /// </summary>
        public void RemoveAllPens()
        {
            // With no trend object this does nothing.
            if (trendObject != null)
                trendObject.RemoveAllPens();
        }

        /// <summary>
        /// Metodo per nascondere o visualizzare un trend.
        /// </summary>
        public void HidePen(string tagName, bool isHide)
        {
            if (trendObject != null)
                trendObject.HidePen(tagName, isHide);
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Returns the first pen whose PenName equals the tag exactly; a null trend object returns
        /// null without logging.
        /// </summary>
        private Pena FindPen2(string tag)
        {
            string strError, strInvalid;
            Pena penToReturn = null;

            //check parameters
            if (trendObject == null)
                return null;
            // A null or whitespace-only tag is refused with a warning before any lookup.
            if (string.IsNullOrWhiteSpace(tag))
            {
                strInvalid = string.Format(StringTable.Trend_EmptyPenParameter, tag, trendObject.Name);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.Graphics, strInvalid);
                return null;
            }

            //check pen configuration
            penToReturn = trendObject.Pens.FirstOrDefault(pen => pen.PenName == tag);

            if (penToReturn == null)
            {
                strError = string.Format(StringTable.Trend_InvalidParameter, tag, trendObject.Name);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.Graphics, strError);
            }

            return penToReturn;
        }

        #endregion

        #region Public functions

        #region Description

        /// <summary>
        /// Metodo per mostrare la descrizione della pena
        /// </summary>
        public string GetPenDescription(string tagName)
        {
            // An unknown pen and a pen whose Description is null both give an empty string.
            return FindPen2(tagName)?.Description ?? string.Empty;
        }

        /// <summary>
        /// Metodo per impostare la descrizione della pena
        /// </summary>
        public void SetPenDescription(string tagName, string description)
        {
            Pena pena = null;
            // Only null or empty names stop here; a whitespace name is searched and normally finds
            // nothing, with no warning, unlike the getters.
            if (trendObject == null || string.IsNullOrEmpty(tagName))
                return;

            pena = trendObject.Pens.FirstOrDefault(pen => pen.PenName == tagName);
            if (pena == null)
                return;

            pena.Description = description;
        }
        #endregion

        #region Line Style

        /// <summary>
        /// Metodo per mostrare la line style della pena
        /// </summary>
        public int GetPenLineStyle(string tagName)
        {
            // 0 comes back both for an unknown pen and for a pen with style index 0.
            return FindPen2(tagName)?.IndexLineStyle ?? 0;
        }

        /// <summary>
        /// Metodo per impostare il line style della pena
        /// </summary>
        public void SetPenLineStyle(string tagName, int lineStyle)
        {
            Pena pena = null;

            // Accepted styles are 0 to 4 inclusive; this check runs before the trend object check,
            // so a bad value is logged even when no trend is loaded.
            if (lineStyle < 0 || lineStyle > 4)
            {
                RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.History,
                    string.Format(StringTable.Trend_InvalidParameter, StringTable.Trend_LineStyleParameter, tagName));
                return;
            }
            if (trendObject == null || string.IsNullOrEmpty(tagName))
                return;

            pena = trendObject.Pens.FirstOrDefault(pen => pen.PenName == tagName);
            if (pena == null)
                return;

            pena.IndexLineStyle = lineStyle;
        }
        #endregion

        #region Thickness

        /// <summary>
        /// Metodo per mostrare lo spessore della pena
        /// </summary>
        public double GetPenThickness(string tagName)
        {
            // An unknown pen yields 0.
            return FindPen2(tagName)?.Thickness ?? 0;
        }

        /// <summary>
        /// Metodo per impostare lo spessore della pena
        /// </summary>
        public void SetPenThickness(string tagName, double thickness)
        {
            Pena pena = null;
            if (trendObject == null || string.IsNullOrEmpty(tagName))
                return;

            pena = trendObject.Pens.FirstOrDefault(pen => pen.PenName == tagName);
            if (pena == null)
                return;

            pena.Thickness = thickness;
        }
        #endregion


        #region Color

        /// <summary>
        /// Metodo per mostrare la color della pena
        /// </summary>
        public string GetPenColor(string tagName)
        {
            Pena pena = FindPen2(tagName);
            if (pena == null)
                return string.Empty;
            else
            {
                var penColor = pena.PenColor.Color;
                // Alpha is dropped and the text is six uppercase hex digits without "#"; for
                // example R=255, G=128, B=0 gives "FF8000".
                return $"{penColor.R:X2}{penColor.G:X2}{penColor.B:X2}";
            }
        }

        /// <summary>
        /// Metodo per impostare la color della pena
        /// </summary>
        public void SetPenColor(string tagName, string penColor)
        {
            Pena pena = null;
            if (trendObject == null || string.IsNullOrEmpty(tagName))
                return;

            pena = trendObject.Pens.FirstOrDefault(pen => pen.PenName == tagName);
            if (pena == null)
                return;

            try
            {
                bool isValid;
                // Input counts as a color code if it starts with "#" or is 6 or 8 hex digits;
                // anything else, such as "Red", is treated as a color name. A null input throws
                // here and reaches the catch.
                if (penColor.StartsWith("#"))
                    isValid = true;
                else if (penColor.Length == 6 || penColor.Length == 8)
                    isValid = int.TryParse(penColor, System.Globalization.NumberStyles.HexNumber, null, out _);
                else
                    isValid = false;

                var brushConverter = new BrushConverter();
                // Bare hex gets a "#" prefix, so "FF8000" becomes "#FF8000"; names and "#" strings
                // go to BrushConverter as given, and unparsable text throws into the catch.
                pena.PenColor = brushConverter.ConvertFromString(isValid && !penColor.StartsWith("#") ? "#" + penColor : penColor) as SolidColorBrush;

                string colorName = string.Empty;
                // The ARGB value is used to match hex input against the pen's named colors.
                int colorArgb = Microsoft.Research.DynamicDataDisplay.ColorHelper.ToArgb(pena.PenColor.Color);
                int colorIndex = -1;
                if (isValid)
                {
                    // The first color name in PenColors whose resolved ARGB equals the new color
                    // wins.
                    for (int i = 0; i < pena.PenColors.Count; i++)
                    {
                        if (System.Drawing.Color.FromName(pena.PenColors[i]).ToArgb() == colorArgb)
                        {
                            colorIndex = i;
                            break;
                        }
                    }
                    // The stored name is the brush text, which for "FF8000" is "#FFFF8000".
                    colorName = pena.PenColor.ToString();
                }
                else
                {
                    // Name input needs an exact string match; otherwise the input itself becomes
                    // the new entry's name.
                    colorIndex = pena.PenColors.FindIndex(color => color == penColor);
                    colorName = colorIndex != -1 ? pena.PenColors[colorIndex] : penColor;
                }

                // Adding the color when nothing matched means PenColorValue always points at a
                // real entry of PenColors.
                if (colorIndex == -1)
                {
                    pena.PenColors.Add(colorName);
                    colorIndex = pena.PenColors.Count - 1;
                }
                pena.PenColorValue = colorIndex;

                // The plot color is updated only when the pen already has a ScottPlot source,
                // copying R, G, B and A.
                if (pena.ScottPlotSource != null)
                    pena.ScottPlotSource.PenColor = new ScottPlot.Color(pena.PenColor.Color.R, pena.PenColor.Color.G, pena.PenColor.Color.B, pena.PenColor.Color.A);
            }
            catch (Exception)
            {
                // Any failure above is logged as an invalid pen color for this tag.
                RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.History,
            string.Format(StringTable.Trend_InvalidParameter, StringTable.Trend_PenColorParameter, tagName));
            }
        }
        #endregion

        #region Interpolation

        /// <summary>
        /// Metodo per mostrare se il trend ricostruisce
        /// </summary>
        public bool GetPenInterpolated(string tagName)
        {
            // An unknown pen reads as not interpolated.
            return FindPen2(tagName)?.IsInterpol ?? false;
        }
        #endregion

        #endregion
    }
}
