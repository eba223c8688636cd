using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Graphics.Objects.Trend
{
    /// <summary>
    /// The toolbar flag, and the state Add_Click hands to the dispatcher.
    /// </summary>
    public partial class TrendScottPlotObject
    {
        /// <summary>
        /// Backing field of ShowToolbar.
        /// </summary>
        private bool toolbarShown;

        /// <summary>
        /// The toolbar's visibility as ShowToolbar sets it.
        /// </summary>
        public Visibility ToolbarVisibility => toolbarShown ? Visibility.Visible : Visibility.Collapsed;

        /// <summary>
        /// What Add_Click hands to the dispatcher: the trend and the button pressed.
        /// </summary>
        private sealed class DispatchState
        {
            public TrendScottPlotObject Plot;
            public object Parent;

            /// <summary>
            /// Lets the user define a new pen (tag, colour, limits) and adds it to the trend.
            /// </summary>
            internal void ShowPenDialog()
            {
                Graphics.Dialogs.TrendPenaDlg dialog = new Graphics.Dialogs.TrendPenaDlg(new Pena(null), new Dictionary<string, string>(), true, Plot.additionalPens, true);
                try
                {
                    dialog.Owner = WPFHelpers.WPFHelper.GetVisualParent<Window>(Parent as Visual);
                    if (dialog.Owner != null)
                        dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    dialog.ShowDialog();
                }
                catch
                {
                }

                if (dialog.DialogResult != true)
                    return;

                Pena pen = dialog.Edited;
                pen.OriginalTag = pen.Tag;
                Plot.AddPen(pen, null);
            }
        }

        /// <summary>
        /// Finds the pen of one tag (GetCursorValue).
        /// </summary>
        private sealed class TagNameComparer
        {
            public string TagName;

            internal bool MatchesTag(Pena pen) => pen != null && pen.Tag == TagName;
        }

        /// <summary>
        /// A pen whose cursor value text is to be refreshed on the control's thread.
        /// </summary>
        private sealed class CursorUpdateContext
        {
            public TrendScottPlotObject Owner;
            public Pena Target;

            internal void UpdateCursorValue() => Owner.UpdateCursorValue(Target);
        }
    }
}
