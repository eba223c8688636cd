/*
 * Releases the trend control's resources: it detaches plot, checkbox and text box event handlers,
 * stops or disposes timers, unregisters pen change callbacks, clears bindings and drops references
 * to helper objects. A disposed flag makes any later call return at once. Managed cleanup runs
 * only when disposing is true, but the flag is set either way.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ConfigSuite;
using Kernel;
using ScottPlot;
using ScottPlot.Plottables;
using ScottPlot.WPF;
using ServiceCommonTypes;

namespace Graphics.Objects.Trend
{
  /// <summary>
  /// Interaction logic for TrendScottPlotObject.xaml
  /// </summary>
  public partial class TrendScottPlotObject : UserControl, INotifyPropertyChanged, IDisposable
  {
    public void Dispose(bool disposing)
    {
      // A repeated call finds the flag already set and returns, so cleanup never runs twice.
      if (disposed)
        return;
      if (disposing)
      {
        // We should not dereference other objects when the object is in the finalizer.
        // This is because there is a chance they are already finalized, even if they are still alive.
        this.Trend.MouseDown -= OnPlotMouseDown;
        this.Trend.MouseUp -= OnPlotMouseUp;
        this.Trend.MouseMove -= OnPlotMouseMove;
        this.Trend.PreviewMouseWheel -= OnPlotMouseWheel;

        if (playTimer != null)
        {
          // The play timer is only stopped, not disposed, before its reference is dropped.
          playTimer.Stop();
          playTimer = null;
        }

        if (refreshTimer != null)
        {
          refreshTimer.Dispose();
          refreshTimer = null;
        }

        if (pens != null)
        {
          // Handlers must be unregistered before Clear, because the pens cannot be reached once
          // the list is emptied.
          foreach (var pen in pens)
            pen.UnregisterOnPropertyChanged(OnPenPropertyChanged);
          pens.Clear();
          pens = null;
        }

        if (DicPenasSpc != null)
        {
          DicPenasSpc.Clear();
          DicPenasSpc = null;
        }

        if (exponentialConverter != null)
          exponentialConverter = null;

        if (tbThickness != null)
        {
          // Validation rules are cleared from the binding before the binding is removed from the
          // thickness box's Text.
          Binding _binding = BindingOperations.GetBinding(tbThickness, TextBox.TextProperty);
          if (_binding != null)
          {
            _binding.ValidationRules.Clear();
          }
          BindingOperations.ClearBinding(tbThickness, TextBox.TextProperty);
          tbThickness = null;
        }
        BindingOperations.ClearAllBindings(this);

        if (checkBoxes != null)
        {
          foreach (var oCheck in checkBoxes)
          {
            if (oCheck == null)
              continue;
            // The Tag picks the handler to detach. A null or unrecognized Tag detaches nothing,
            // though the box is still dropped by the Clear below.
            switch (oCheck.Tag?.ToString())
            {
              case "min":
                oCheck.PreviewMouseUp -= OnMinCheckClick;
                break;
              case "max":
                oCheck.PreviewMouseUp -= OnMaxCheckClick;
                break;
              case "avg":
                oCheck.PreviewMouseUp -= OnAverageCheckClick;
                break;
              case "dev":
                oCheck.PreviewMouseUp -= OnStdDevCheckClick;
                break;
            }
          }
          checkBoxes.Clear();
          checkBoxes = null;
        }

        if (textBoxes != null)
        {
          foreach (var oTextBox in textBoxes)
          {
            if (oTextBox == null)
              continue;
            oTextBox.GotKeyboardFocus -= OnTextBoxFocus;
            oTextBox.Style = null;
          }
          textBoxes.Clear();
          textBoxes = null;
        }

        if (oStartDataTimePicker != null)
        {
          oStartDataTimePicker.Dispose();
          oStartDataTimePicker = null;
        }
        if (oEndDataTimePicker != null)
        {
          oEndDataTimePicker.Dispose();
          oEndDataTimePicker = null;
        }

        axScottPlot = null;
        cursorLine = null;
        engine = null;
        propertyComparer = null;
        xAxis = null;
      }

      // This is set even when disposing is false, so a later Dispose(true) does no cleanup.
      disposed = true;
    }

  }
}
