/*
 * Runs a progress dialog on its own STA thread, where ShowDialog blocks until the dialog closes,
 * and drives it from the caller's thread through static methods. Two static fields hold the shared
 * state: the thread and the window, which is created on that thread. Each Start closes any earlier
 * popup before launching a new one. Updates are marshalled through the window's Dispatcher and
 * then followed by WPFHelper.DoEvents on the calling thread. The window reference is cleared
 * either by Close or by the dialog's Closed event, after which every update call returns without
 * effect.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Threading;

namespace WPFHelpers.Dialogs
{
    public abstract class ProgressBarPopup
    {
        private static Thread popupThread = null;
        private static ProgressbarPopupDialog popupWindow = null;
        /// <summary>
        /// True only when both the thread and the window exist, so it stays false between Start
        /// returning and the popup thread assigning the window.
        /// </summary>
        public static bool IsRunning
        {
            get
            {
                if (popupThread == null)
                    return false;

                return popupWindow != null;
            }
        }

        /// <summary>
        /// Returns 0 when no window exists instead of reading a closed dialog.
        /// </summary>
        public static double GetMinimum()
        {
            if (popupWindow == null)
                return 0;

            return popupWindow.Minimum;
        }

        /// <summary>
        /// Does nothing when no popup is running, so it can be called before Start or after Close.
        /// </summary>
        public static void SetMinimum(double value)
        {
            if (IsRunning == false)
                return;

            popupWindow.Minimum = value;

            WPFHelper.DoEvents();
        }

        public static double GetMaximum()
        {
            if (popupWindow == null)
                return 0;

            return popupWindow.Maximum;
        }

        public static void SetMaximum(double value)
        {
            if (IsRunning == false)
                return;

            popupWindow.Maximum = value;

            WPFHelper.DoEvents();
        }

        /// <summary>
        /// Adds exactly one to the bar's value on the dialog's thread, e.g. 4 becomes 5.
        /// </summary>
        public static void SimpleIteration()
        {
            if (IsRunning == false)
                return;

            popupWindow.Dispatcher.Invoke(() =>
            {
                ProgressBarPopup.popupWindow.Value++;

                if (ProgressBarPopup.popupWindow != null)
                    ProgressBarPopup.popupWindow.UpdateLayout();
            });
        }

        /// <summary>
        /// Adds increment to the current value, e.g. 3 plus 2.5 gives 5.5, then replaces the
        /// message; a null description shows as an empty message.
        /// </summary>
        public static void IncrementProgress(double increment, string description)
        {
            if (IsRunning == false)
                return;

            popupWindow.Dispatcher.Invoke(new Action(() =>
            {
                popupWindow.Value += increment;

                if (popupWindow == null)
                    return;

                popupWindow.CurrentMessage = description ?? "";
                popupWindow.UpdateLayout();
            }));

            WPFHelper.DoEvents();
        }

        /// <summary>
        /// Sets an absolute value rather than adding to it, and only needs a live Dispatcher
        /// instead of IsRunning; DoEvents still runs when there is no popup.
        /// </summary>
        public static void Update(double progress, string description = null)
        {
            Dispatcher dispatcher = popupWindow?.Dispatcher;

            if (dispatcher != null)
            {
                dispatcher.Invoke(new Action(() =>
                {
                    popupWindow.Value = progress;

                    if (popupWindow == null)
                        return;

                    popupWindow.CurrentMessage = description ?? "";
                    popupWindow.UpdateLayout();
                }));
            }

            WPFHelper.DoEvents();
        }

        /// <summary>
        /// Changes only the message text and leaves the bar's value as it is.
        /// </summary>
        public static void UpdateDescription(string description)
        {
            if (IsRunning == false)
                return;

            popupWindow.Dispatcher.Invoke(new Action(() =>
            {
                popupWindow.CurrentMessage = description ?? "";
                popupWindow.UpdateLayout();
            }));

            WPFHelper.DoEvents();
        }

        public static void Start()
        {
            // Any earlier popup is shut down first, so only one dialog is tracked by the static
            // fields.
            Close();

            popupThread = new Thread(new ThreadStart(() =>
            {
                // The window is created inside the thread so it belongs to that thread's
                // Dispatcher, which is why later updates go through Dispatcher.Invoke.
                popupWindow = new ProgressbarPopupDialog();
                popupWindow.Closed += OnPopupClosed;
                popupWindow?.UpdateLayout();
                popupWindow?.ShowDialog();
            }));

            // WPF windows need a single-threaded apartment, so the state must be set before the
            // thread starts.
            popupThread.SetApartmentState(ApartmentState.STA);
            popupThread.Start();
            // Waits at most 100 ms; ShowDialog keeps the thread alive, so the join normally times
            // out and Start returns while the dialog is still showing.
            popupThread.Join(100);

            WPFHelper.DoEvents();
        }

        public static void Start(double maximum)
        {
            Close();

            popupThread = new Thread(new ThreadStart(() =>
            {
                popupWindow = new ProgressbarPopupDialog(maximum);
                popupWindow.Closed += OnPopupClosed;
                popupWindow?.UpdateLayout();
                popupWindow?.ShowDialog();
            }));

            popupThread.SetApartmentState(ApartmentState.STA);
            popupThread.Start();
            popupThread.Join(100);

            WPFHelper.DoEvents();
        }

        public static void Start(double minimum, double maximum)
        {
            Close();

            popupThread = new Thread(new ThreadStart(() =>
            {
                popupWindow = new ProgressbarPopupDialog(minimum, maximum);
                popupWindow.Closed += OnPopupClosed;
                popupWindow?.UpdateLayout();
                popupWindow?.ShowDialog();
            }));

            popupThread.SetApartmentState(ApartmentState.STA);
            popupThread.Start();
            popupThread.Join(100);

            WPFHelper.DoEvents();
        }

        public static void Start(string caption)
        {
            // A caption alone gives an indeterminate bar with minimum and maximum both 0.
            Start(caption, 0, 0, true);
        }

        public static void Start(string caption, double minimum, double maximum, bool isIndeterminate = false)
        {
            Close();

            popupThread = new Thread(new ThreadStart(() =>
            {
                popupWindow = new ProgressbarPopupDialog(caption, minimum, maximum, isIndeterminate);
                popupWindow.Closed += OnPopupClosed;
                popupWindow?.UpdateLayout();
                popupWindow?.ShowDialog();
            }));

            popupThread.SetApartmentState(ApartmentState.STA);
            popupThread.Start();
            popupThread.Join(100);

            WPFHelper.DoEvents();
        }

        /// <summary>
        /// Setting DialogResult on the dialog's own thread ends ShowDialog, so the popup thread's
        /// delegate can finish before the fields are cleared.
        /// </summary>
        public static void Close()
        {
            popupWindow?.Dispatcher.Invoke(() =>
            {
                popupWindow.DialogResult = true;
            });

            WPFHelper.DoEvents();

            popupWindow = null;

            if (popupThread == null)
                return;

            popupThread.Interrupt();
            popupThread = null;

            WPFHelper.DoEvents();
        }

        /// <summary>
        /// Raised on the popup thread whenever the dialog closes, including when the user closes
        /// it, so IsRunning turns false and later updates return early.
        /// </summary>
        private static void OnPopupClosed(object sender, EventArgs e)
        {
            popupWindow = null;
        }
    }
}
