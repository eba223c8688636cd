/*
 * Handles the pen panel of the trend control: a flag that shows or hides the panel, the pen
 * collection, and grid handlers that reset scale limits, remove pens and add SPC lines (min, max,
 * average, standard deviation). Each grid handler acts on the grid's selected pen and does nothing
 * when no pen is selected. Check boxes and text boxes add themselves to shared lists the first
 * time they load. The SPC handlers pass the inverse of the box's IsChecked to SetUnsetSpcPen,
 * which queues the work on the dispatcher.
 */
using Kernel;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;

namespace Graphics.Objects.Trend
{
	public partial class TrendScottPlotObject : UserControl, INotifyPropertyChanged, IDisposable
	{
		/// <summary>
		/// Backed by isPlotEnabled; the change notification fires only when the value actually
		/// differs, so assigning the same value raises nothing.
		/// </summary>
		public bool ShowPenArea
		{
			get
			{
				return this.isPlotEnabled;
			}
			set
			{
				if (this.isPlotEnabled == value)
				{
					return;
				}
				this.isPlotEnabled = value;
				this.RaisePropertyChanged("ShowPenArea");
			}
		}
		public ObservableCollection<Pena> Pens
		{
			get
			{
				return this.pens;
			}
		}
		/// <summary>
		/// Outside overlay mode the limits are rebuilt through InitMinMaxPen and SetLimitsY; in
		/// overlay mode only the selected pen is restored.
		/// </summary>
		private void ResetPenLimits(object sender, RoutedEventArgs e)
		{
			if (!IsOverlayMode)
			{
				InitMinMaxPen();
				SetLimitsY();
				return;
			}
			Pena selectedExistingPen = this.gridPens.SelectedItem as Pena;
			if (selectedExistingPen == null)
			{
				return;
			}
			// Min and Max go back to the InitialMin and InitialMax values kept on the pen.
			selectedExistingPen.Min = selectedExistingPen.InitialMin;
			selectedExistingPen.Max = selectedExistingPen.InitialMax;

			// The pen's SPC lines are restored the same way, so they keep matching the scale of
			// their parent pen.
			foreach (var spcPen in GetSpcsFromPen(selectedExistingPen))
			{
                spcPen.Min = spcPen.InitialMin;
                spcPen.Max = spcPen.InitialMax;
			}

			UpdateScaleAddedPen(selectedExistingPen);
		}

		private void RemoveSelectedPen(object sender, RoutedEventArgs e)
		{
			Pena selectedExistingPen = this.gridPens.SelectedItem as Pena;
			if (selectedExistingPen != null)
			{
				RemovePen(selectedExistingPen);
			}
		}

		private void RegisterCheckBox(object sender, RoutedEventArgs e)
		{
			CheckBox button = sender as CheckBox;
			if (button != null)
			{
				// Removing the Loaded handler after the first call keeps checkBoxes free of
				// duplicates, since WPF can raise Loaded again when an element re-enters the
				// visual tree.
				checkBoxes.Add(button);
				button.Loaded -= RegisterCheckBox;
			}
		}
		private void RegisterTextBox(object sender, RoutedEventArgs e)
		{
			TextBox textBox = sender as TextBox;
			if (textBox != null)
			{
				textBoxes.Add(textBox);
				textBox.Loaded -= RegisterTextBox;
				// After registration, every focus gain on this box selects its whole text through
				// OnTextBoxFocus.
				textBox.GotKeyboardFocus += OnTextBoxFocus;
			}
		}

		private void OnTextBoxFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			TextBox textBox = sender as TextBox;
			if (textBox == null)
			{
				return;
			}
			// SelectAll is queued instead of called directly, so it runs only after the current
			// focus event has finished.
			textBox.Dispatcher.BeginInvoke(new Action(textBox.SelectAll), Array.Empty<object>());
			e.Handled = true;
		}

		private void BindThicknessBox(object sender, RoutedEventArgs e)
		{
			TextBox textBox = sender as TextBox;
			if (textBox == null)
			{
				return;
			}
			// Keeps a reference to the thickness box, replaced if another box raises this handler.
			this.tbThickness = textBox;
			textBox.Loaded -= BindThicknessBox;
		}

		private void OnMinCheckClick(object sender, MouseButtonEventArgs e)
		{
			CheckBox checkBox = sender as CheckBox;
            if (checkBox == null)
            {
                return;
            }
            Pena pen = this.gridPens.SelectedItem as Pena;
            if (pen == null)
            {
                return;
            }
            bool? isChecked = checkBox.IsChecked;
            // An indeterminate (null) box adds nothing.
            if (!isChecked.HasValue)
            {
                return;
            }
            Pena pen2 = pen;
            isChecked = checkBox.IsChecked;
            // The inverse of IsChecked is passed: for example, an unchecked box (false) sends
            // true, which asks for the "Min" line to be added.
            SetUnsetSpcPen(pen2, !isChecked.Value, "Min");
		}

		private void OnMaxCheckClick(object sender, MouseButtonEventArgs e)
		{
			Pena pen = this.gridPens.SelectedItem as Pena;
			if (pen == null)
			{
				return;
			}
			CheckBox checkBox = sender as CheckBox;
			if (checkBox == null)
			{
				return;
			}
			bool? isChecked = checkBox.IsChecked;
			if (!isChecked.HasValue)
			{
				return;
			}
			Pena pen2 = pen;
			isChecked = checkBox.IsChecked;
			SetUnsetSpcPen(pen2, !isChecked.Value, "Max");
		}

		private void OnAverageCheckClick(object sender, MouseButtonEventArgs e)
		{
			CheckBox checkBox = sender as CheckBox;
			if (checkBox == null)
			{
				return;
			}
			Pena pen = this.gridPens.SelectedItem as Pena;
			if (pen == null)
			{
				return;
			}
			bool? isChecked = checkBox.IsChecked;
			if (!isChecked.HasValue)
			{
				return;
			}
			Pena pen2 = pen;
			isChecked = checkBox.IsChecked;
			SetUnsetSpcPen(pen2, !isChecked.Value, "Average");
		}

		private void OnStdDevCheckClick(object sender, MouseButtonEventArgs e)
		{
			CheckBox checkBox = sender as CheckBox;
			Pena pen = this.gridPens.SelectedItem as Pena;
			if (pen == null)
			{
				return;
			}
			if (checkBox == null)
			{
				return;
			}
			bool? isChecked = checkBox.IsChecked;
			if (!isChecked.HasValue)
			{
				return;
			}
			Pena pen2 = pen;
			isChecked = checkBox.IsChecked;
			// One standard deviation box controls two lines, the positive and the negative band,
			// both from the same box state.
			SetUnsetSpcPen(pen2, !isChecked.Value, "StandardDeviationPositive");
			Pena pen22 = pen;
			isChecked = checkBox.IsChecked;
			SetUnsetSpcPen(pen22, !isChecked.Value, "StandardDeviationNegative");
		}
		
		public void SetUnsetSpcPen(Pena pen, bool isChecked, string type)
		{
			// The work runs later on the UI thread; isChecked set to true means the "<tag>_<type>"
			// line should be added.
			base.Dispatcher.BeginInvoke(new Action(delegate
			{
				if (isChecked)
				{
					// The SPC lines of a pen are the pens DicPenasSpc lists for it, tagged
					// "<tag>_<type>": a line already shown is not added a second time.
					if (GetSpcPen(pen, pen.Tag + "_" + type) == null)
					{
						// AddSpcPen draws the line on the parent pen's Y axis; ApplySpcValues puts
						// it at the pen's current statistic (no value, no line).
						AddSpcPen(pen, type, this.SpcThickness, this.SpcLineIndex);
						ApplySpcValues(pen);
					}

					return;
				}
			}), Array.Empty<object>());
		}
		
	}
}
