/*
 * Keeps a zoom factor between 0.25 and 4, driven by a slider that holds the base-2 logarithm of
 * that factor. Presets, the in/out buttons and typed percentages all write the slider, and its
 * ValueChanged handler turns that value back into ZoomLevel, so every path ends in one clamp.
 * ZoomLevel changes raise PropertyChanged for ZoomLevel and ZoomPresenter.
 */
#pragma warning disable CS8600 // Converting null literal or possible null value to non-nullable type.
#pragma warning disable CS8601 // Possible null reference assignment.
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace WPFHelpers.Controls;

/// <summary>
/// Interaktionslogik für ZoomControler.xaml
/// </summary>
public partial class ZoomControler : UserControl, INotifyPropertyChanged
{
		public ZoomControler() {
			InitializeComponent();
			ZoomLevel = 1;
		}

		public Slider ZoomSlider { get => zoomSlider; }

		public static readonly DependencyProperty
				FitToWindowProperty =
				DependencyProperty.Register(nameof(FitToWindow), typeof(double),
						typeof(ZoomControler)),
				ZoomLevelProperty = DependencyProperty.Register(nameof(ZoomLevel), typeof(double),
						typeof(ZoomControler));

		public double FitToWindow { get => (double)GetValue(FitToWindowProperty); set {
				// The negated test also catches NaN, so NaN and anything of 1 or more become 1.
				if (!(value < 1))
						value = 1;
				SetValue(FitToWindowProperty, value);
				SetChanged(nameof(FitToWindow));
		} }

		public double ZoomLevel { get => (double)GetValue(ZoomLevelProperty); set {
				// Clamps to 0.25..4; NaN also becomes 0.25 through the negated test. Slider value
				// 3 gives 8, stored as 4.
				if (value > 4)
						value = 4;
				else if (!(value >= 0.25))
						value = 0.25;
				SetValue(ZoomLevelProperty, value);
				SetChanged(nameof(ZoomPresenter));
				SetChanged(nameof(ZoomLevel));
		} }

		public double ZoomPresenter { get => Math.Round(ZoomLevel, 2); set {
				// Treats the value as a percentage: 150 becomes log2(1.5), about 0.585.
				ZoomSlider.Value = Math.Log(value / 100, 2);
				SetChanged(nameof(ZoomPresenter));
		} }

		private void cmbZoomLevel_SelectionChanged(object sender, SelectionChangedEventArgs e) {
				// Index 1 has no case and leaves the slider unchanged; FitToWindow is only used
				// when finite and positive.
				switch (cmbZoomLevel.SelectedIndex) {
				case 0:
						if (double.IsFinite(FitToWindow) && FitToWindow > 0)
								ZoomSlider.Value = Math.Log(FitToWindow, 2);
						break;
				case 2:
						ZoomSlider.Value = Math.Log(4, 2);
						break;
				case 3:
						ZoomSlider.Value = Math.Log(2, 2);
						break;
				case 4:
						ZoomSlider.Value = Math.Log(1.5, 2);
						break;
				case 5:
						ZoomSlider.Value = Math.Log(1, 2);
						break;
				case 6:
						ZoomSlider.Value = Math.Log(0.75, 2);
						break;
				case 7:
						ZoomSlider.Value = Math.Log(0.5, 2);
						break;
				case 8:
						ZoomSlider.Value = Math.Log(0.25, 2);
						break;
				}
				// Clearing the selection lets the same preset fire again; the nested
				// SelectionChanged with -1 matches no case.
				cmbZoomLevel.SelectedIndex = -1;
		}

		private void zoomSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e) => ZoomLevel = Math.Pow(2, ZoomSlider.Value);

		/// <summary>
		/// Steps the factor by 0.05, e.g. 1.0 to 0.95, slider about -0.074.
		/// </summary>
		private void ZoomOut_Click(object sender, RoutedEventArgs e) => ZoomSlider.Value = Math.Log(ZoomLevel - .05, 2);

		private void ZoomIn_Click(object sender, RoutedEventArgs e) => ZoomSlider.Value = Math.Log(ZoomLevel + .05, 2);

		public event PropertyChangedEventHandler? PropertyChanged;
		protected void SetChanged(string prop) {
				if (PropertyChanged is not null)
						PropertyChanged(this, new PropertyChangedEventArgs(prop));
		}

		void textBoxZoomLevel_PreviewKeyDown(object sender, KeyEventArgs e) {
				if (e.Key != Key.Enter)
						return;
				string text = tbZoomLevel.Text;
				// Cuts the text at the first percent sign, so "150%" parses as 150.
				while (text.Contains("%"))
						text = text.Substring(0, text.IndexOf('%'));
				// Dots become commas before parsing with the current culture.
				text = text.Replace('.', ',');
				if (!double.TryParse(text, out double value))
						return;
				// Zero or negative maps to 0.1 percent, which ZoomLevel clamps to 0.25.
				if (value <= 0) {
						ZoomPresenter = .1;
						return;
				}
				ZoomPresenter = value;
		}

		void tbZoomLevel_LostFocus(object sender, RoutedEventArgs e) {
				// Same parsing as the Enter handler, run when the box loses focus.
				string text = tbZoomLevel.Text;
				while (text.Contains("%"))
						text = text.Substring(0, text.IndexOf('%'));
				text = text.Replace('.', ',');
				if (!double.TryParse(text, out double value))
						return;
				if (value <= 0) {
						ZoomPresenter = .1;
						return;
				}
				ZoomPresenter = value;
		}


		public void RemoveFitToViewItem() {
				cbiFitToZoom.Visibility = Visibility.Collapsed;
				sepFitToZoom.Visibility = Visibility.Collapsed;
		}

}
