/*
 * Converts an existing GTrend into a GTrendScottPlot by copying its properties, and can hand the
 * result to the enclosing GView. ConvertTrend asks the user with a Yes/No message box, finds the
 * GView above the trend's component, and passes it the old trend together with a fresh copy built
 * by ConvertToNewTrend. The converter holds a single trend reference, which disposal clears, after
 * which both methods return early.
 */
using System.Windows;
using Graphics.Objects.Properties;
using WPFHelpers;

namespace Graphics.Objects
{
    public class GTrendConverter : System.IDisposable
    {
        #region Internal Data

        private GTrend _trend;

        #endregion

        #region Constructors

        public GTrendConverter(GTrend trend)
        {
            _trend = trend;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Calls Graphic View to convert GTrend
        /// </summary>
        public void ConvertTrend()
        {
            if (_trend == null)
                return;

            if (MessageBox.Show(ConfigSuite.Internationalization.StringTable.GTrend_Convert_Ask, ConfigSuite.Internationalization.StringTable.Category_Converter, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                // The trend's component is walked up the visual tree to its GView; if none is
                // found, the conversion stops silently after the user has already said yes.
                var parentView = WPFHelper.GetVisualParent<GView>(_trend.Component);
                if (parentView == null)
                    return;

                parentView.ConvertOldTrend(_trend, ConvertToNewTrend());
            }
        }

        /// <summary>
        /// Create new GTrend with the argument's properties
        /// </summary>
        public GTrendScottPlot ConvertToNewTrend()
        {
            if (_trend == null)
                return null;

            GTrendScottPlot newTrend = new GTrendScottPlot();
            // Each property is copied through Clone, and the as cast leaves the new property null
            // whenever a clone is not of the expected type.
            newTrend.Name = _trend.Name.Clone() as GValidatedPropEdit;
            newTrend.Location = _trend.Location.Clone() as GLocation;
            newTrend.Size = _trend.Size.Clone() as GSize;

            newTrend.IsVisible = _trend.IsVisible.Clone() as GBool;
            newTrend.IsEnabled = _trend.IsEnabled.Clone() as GBool;
            newTrend.Draggable = _trend.Draggable.Clone() as GPropBool;
            newTrend.Tooltip = _trend.Tooltip.Clone() as GExpr;

            newTrend.Background = _trend.Background.Clone() as GPropBrush;
            newTrend.PlotAreaBrush = _trend.PlotAreaBrush.Clone() as GPropBrush;

            // Because of the as cast, a ParentSecurity that is not a GDocument ends up as null on
            // the new trend.
            if (_trend.ParentSecurity != null)
                newTrend.ParentSecurity = _trend.ParentSecurity as GDocument;

            // The full name is taken only when ParentSecurity is a GDocument, matching the
            // line above.
            if (_trend.ParentSecurity is GDocument)
                newTrend.GraphicFullName = ((GDocument)_trend.ParentSecurity).FullName.ToString();

            newTrend.TrendDefinitions = _trend.TrendDefinitions.Clone() as GTrendDefinitions;
            newTrend.NumberOfDecimals = _trend.NumberOfDecimals.Clone() as GNumberOfDecimals;
            newTrend.TrendShownSettings = _trend.TrendShownSettings.Clone() as GTrendShownSettings;

            return newTrend;
        }

        /// <summary>
        /// Dispose function
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Internal data
        /// </summary>
        private bool disposed = false;

        /// <summary>
        /// Custom dispose action
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated Dispose calls do nothing after the first.
            if (disposed)
            {
                return;
            }

            if (disposing)
            {
                // Dropping the reference makes ConvertTrend return at once and ConvertToNewTrend
                // return null afterwards.
                _trend = null;
            }

            disposed = true;
        }

        #endregion
    }
}
