/*
 * Shows or collapses the trend control's toolbars and their buttons from nine flags, one per
 * feature. The main toolbar appears when any of its five buttons is requested, and only then are
 * those buttons updated one by one. The zoom toolbar appears when either zoom button is requested.
 * The data grid and cursor color toolbars each follow a single flag.
 */
using System.Windows;
using System.Windows.Controls;

namespace Graphics.Objects.Trend
{
    public partial class TrendScottPlotObject : UserControl
    {
        #region Metodi

        /// <summary>
        /// Each true flag makes its element Visible and each false flag makes it Collapsed, so
        /// hidden elements take no layout space.
        /// </summary>
        private void UpdateToolbarVisibility(bool play,
                                             bool pause,
                                             bool addPen,
                                             bool scale,
                                             bool autoScale,
                                             bool dataGrid,
                                             bool zoomIn,
                                             bool zoomOut,
                                             bool cursorColor)
        {
            // When all five flags are false, only the toolbar is collapsed and its buttons keep
            // their previous state; for example, after a call with only play true and then one
            // with all false, btnPlay stays Visible inside the collapsed toolbar.
            if (play || pause || addPen || scale || autoScale)
            {
                toolbarMain.Visibility = Visibility.Visible;

                if (play)
                {
                    btnPlay.Visibility = Visibility.Visible;
                }
                else
                {
                    btnPlay.Visibility = Visibility.Collapsed;
                }

                if (pause)
                {
                    btnPause.Visibility = Visibility.Visible;
                }
                else
                {
                    btnPause.Visibility = Visibility.Collapsed;
                }

                if (addPen)
                {
                    btnAddPen.Visibility = Visibility.Visible;
                }
                else
                {
                    btnAddPen.Visibility = Visibility.Collapsed;
                }

                if (scale)
                {
                    btnScale.Visibility = Visibility.Visible;
                }
                else
                {
                    btnScale.Visibility = Visibility.Collapsed;
                }

                if (autoScale)
                {
                    btnAutoScale.Visibility = Visibility.Visible;
                }
                else
                {
                    btnAutoScale.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                toolbarMain.Visibility = Visibility.Collapsed;
            }

            if (dataGrid)
            {
                toolbarMostraDatagrid.Visibility = Visibility.Visible;
            }
            else
            {
                toolbarMostraDatagrid.Visibility = Visibility.Collapsed;
            }

            // With zoomIn true and zoomOut false, the zoom toolbar shows holding only btZoomIn.
            if (zoomIn || zoomOut)
            {
                toolarZoom.Visibility = Visibility.Visible;
            }
            else
            {
                toolarZoom.Visibility = Visibility.Collapsed;
            }

            // The zoom buttons are set on every call, even when their toolbar is collapsed, unlike
            // the main toolbar's buttons.
            if (zoomIn)
            {
                btZoomIn.Visibility = Visibility.Visible;
            }
            else
            {
                btZoomIn.Visibility = Visibility.Collapsed;
            }

            if (zoomOut)
            {
                btZoomOut.Visibility = Visibility.Visible;
            }
            else
            {
                btZoomOut.Visibility = Visibility.Collapsed;
            }

            // Only the toolbar itself is switched here; nothing inside it is touched.
            if (cursorColor)
            {
                toolbarCursorColor.Visibility = Visibility.Visible;
            }
            else
            {
                toolbarCursorColor.Visibility = Visibility.Collapsed;
            }
        }

        #endregion
    }
}
