#region
using System;
using System.Runtime.Serialization;
using System.Windows.Media;
using System.Windows.Threading;
using ConfigSuite.RuntimeConfiguration;
using Kernel.Helpers;
using WPFHelpers.Collections;

#endregion

namespace Editors.PropertyObjects
{
    public partial class PropChartConfig : AbstractPropertyContainer, IScreenTagProperty
    {
        #region Constructor
        /// <summary>
        /// Runs after deserialization, when field initializers and constructors have not run, so
        /// any setting absent from an older saved file is still null here and gets a default.
        /// </summary>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            // Categories and Series are created first because the series rebuild below reads both.
            if (Categories == null)
                Categories = new PHIObservableCollectionWpf<ChartValue>();
            if (Series == null)
                Series = new PHIObservableCollectionWpf<Serie>();
            // Series are rebuilt only when categories exist and the first series has no category
            // values; only the first series is checked, so one already filled there skips the
            // rebuild for all of them.
            if (Categories.Count > 0)
                if (Series.Count > 0)
                    if (Series[0].CategoryValues.Count == 0)
                        foreach (var i in Series)
                            UpdateSerie(i);
            if (m_bShowLine == null)
                m_bShowLine = new PropBool {Value = false};
            if (m_bHistoricalData == null)
                m_bHistoricalData = new PropBool {Value = false};
            if (m_iInitialPointsCount == null)
                m_iInitialPointsCount = new PropEditInt {Value = -1};
            if (WLfPQSoILmI == null)
            {
                WLfPQSoILmI = new PropBool();
                WLfPQSoILmI.Value = false;
            }
            if (m_bShowGridBorder == null)
            {
                m_bShowGridBorder = new PropBool();
                m_bShowGridBorder.Value = false;
            }
            if (m_bShowVerticalLines == null)
            {
                m_bShowVerticalLines = new PropBool();
                m_bShowVerticalLines.Value = false;
            }
            if (m_bShowHorizontalLines == null)
            {
                m_bShowHorizontalLines = new PropBool();
                m_bShowHorizontalLines.Value = false;
            }
            if (yeTPQsd9a2K == null)
            {
                yeTPQsd9a2K = new PropBrush();
                yeTPQsd9a2K.SelectedBrush = Brushes.Black;
            }
            if (rXOPQgtGswg == null)
            {
                rXOPQgtGswg = new PropBrush();
                rXOPQgtGswg.SelectedBrush = Brushes.Transparent;
            }
            if (DULPQldFB4i == null)
            {
                DULPQldFB4i = new PropBrush();
                DULPQldFB4i.SelectedBrush = Brushes.Transparent;
            }
            if (BVnPQrmkeF4 == null)
            {
                BVnPQrmkeF4 = new PropBrush();
                BVnPQrmkeF4.SelectedBrush = Brushes.Black;
            }
            if (slMPQXlwP2T == null)
            {
                slMPQXlwP2T = new PropBrush();
                slMPQXlwP2T.SelectedBrush = Brushes.Black;
            }
            // The default time range is the last hour, taken from the clock at load time, so it
            // differs on each load; both tag names start empty.
            if (j8xPQ6ocQp7 == null)
                j8xPQ6ocQp7 = new PropEditDateTime
                {
                    StartDate = DateTime.Now.AddHours(-1),
                    EndDate = DateTime.Now,
                    IndexCBStart = 0,
                    IndexCBEnd = 0,
                    TagNameStartDate = string.Empty,
                    TagNameEndDate = string.Empty
                };
        }

        /// <summary>
        /// Every settings field must be non-null before this runs, so it is meant to follow
        /// deserialization or construction.
        /// </summary>
        public virtual void SetNotificationChanges()
        {
            // Series notifications are wired on every call, whatever the subscription state.
            _series.RegisterOnCollectionChanged(oLKPQZyOBh0);
            _series.RegisterOnPropertyChanging(xRFPQ3YpLhv);
            // Only series present now get item handlers; series added later are reached only
            // through the collection-changed handler.
            foreach (var i in _series)
            {
                i.RegisterOnPropertyChanged(Jp7PQNPjLmk);
                i.RegisterOnPropertyChanging(dnnPQETvjph);
            }

            // Changing handlers are attached only in the editor and only while not yet subscribed,
            // so runtime never receives them and repeat calls do not stack them.
            if (!IsSubscribed && !Program.IsRuntime)
            {
                m_bShowLine.RegisterOnPropertyChanging(ProcessPropertyChanging);
                m_bHistoricalData.RegisterOnPropertyChanging(ProcessPropertyChanging);
                WLfPQSoILmI.RegisterOnPropertyChanging(ProcessPropertyChanging);
                _chartType.RegisterOnPropertyChanging(ProcessPropertyChanging);
                m_iInitialPointsCount.RegisterOnPropertyChanging(ProcessPropertyChanging);
                m_bShowGridBorder.RegisterOnPropertyChanging(ProcessPropertyChanging);
                m_bShowVerticalLines.RegisterOnPropertyChanging(ProcessPropertyChanging);
                m_bShowHorizontalLines.RegisterOnPropertyChanging(ProcessPropertyChanging);
                rXOPQgtGswg.RegisterOnPropertyChanging(ProcessPropertyChanging);
                DULPQldFB4i.RegisterOnPropertyChanging(ProcessPropertyChanging);
                yeTPQsd9a2K.RegisterOnPropertyChanging(ProcessPropertyChanging);
                BVnPQrmkeF4.RegisterOnPropertyChanging(ProcessPropertyChanging);
                slMPQXlwP2T.RegisterOnPropertyChanging(ProcessPropertyChanging);
                j8xPQ6ocQp7.RegisterOnPropertyChanging(ProcessPropertyChanging);
            }

            // Changed handlers are attached on every call with no guard, so calling this twice
            // registers them twice unless the register methods skip duplicates.
            m_bShowLine.RegisterOnPropertyChanged(ProcessPropertyChanged);
            m_bHistoricalData.RegisterOnPropertyChanged(ProcessPropertyChanged);
            WLfPQSoILmI.RegisterOnPropertyChanged(ProcessPropertyChanged);
            _chartType.RegisterOnPropertyChanged(ProcessPropertyChanged);
            m_iInitialPointsCount.RegisterOnPropertyChanged(ProcessPropertyChanged);
            m_bShowGridBorder.RegisterOnPropertyChanged(ProcessPropertyChanged);
            m_bShowVerticalLines.RegisterOnPropertyChanged(ProcessPropertyChanged);
            m_bShowHorizontalLines.RegisterOnPropertyChanged(ProcessPropertyChanged);
            rXOPQgtGswg.RegisterOnPropertyChanged(ProcessPropertyChanged);
            DULPQldFB4i.RegisterOnPropertyChanged(ProcessPropertyChanged);
            yeTPQsd9a2K.RegisterOnPropertyChanged(ProcessPropertyChanged);
            BVnPQrmkeF4.RegisterOnPropertyChanged(ProcessPropertyChanged);
            slMPQXlwP2T.RegisterOnPropertyChanged(ProcessPropertyChanged);
            j8xPQ6ocQp7.RegisterOnPropertyChanged(ProcessPropertyChanged);
        }
        #endregion
    }
}
