/*
 * Lets the user pick a color with four channel sliders or preset buttons, and shows it as the
 * background of a preview element. Every path ends in ChangeObjectColor, which builds a new solid
 * brush from the slider values. The sliders therefore hold the chosen color, and the Brush
 * property reads it back from the preview.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Graphics.Controls
{
    /// <summary>
    /// Interaction logic for dlg_selectBrush.xaml
    /// </summary>
    public partial class dlg_selectBrush : Window
    {
        SolidColorBrush _originBrush;

        public dlg_selectBrush()
        {
            InitializeComponent();
            WPFHelpers.ConfigurationHelper.SetWindowImage(this, "Suite");
        }

        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            ChangeObjectColor();
        }

        public void ChangeObjectColor()
        {
            // Each slider value is truncated to a byte, so 200.7 becomes channel value 200. A new
            // brush is assigned on every call rather than changing the old one.
            Color color = new Color();
            color.R = (byte)R.Value;
            color.G = (byte)G.Value;
            color.B = (byte)B.Value;
            color.A = (byte)A.Value;
            recColor.Background = new SolidColorBrush(color);
        }

        public Brush Brush
        {
            get 
            {
                // After any set or slider change, this is the solid brush built from the slider
                // values.
                return recColor.Background;
            }
            set
            {
                // Brushes that are not solid leave the sliders unchanged, so the preview keeps
                // showing the current slider color.
                if (value is SolidColorBrush)
                {
                    _originBrush = value as SolidColorBrush;
                    R.Value = _originBrush.Color.R;
                    G.Value = _originBrush.Color.G;
                    B.Value = _originBrush.Color.B;
                    A.Value = _originBrush.Color.A;
                }
                ChangeObjectColor();
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The clicked preset button's own background supplies the color. The dialog then
            // closes with that color in the preview, so a caller can read Brush afterward.
            SolidColorBrush brush = (sender as Button).Background as SolidColorBrush;
            R.Value = brush.Color.R;
            G.Value = brush.Color.G;
            B.Value = brush.Color.B;
            A.Value = brush.Color.A;
            ChangeObjectColor();
            Close();
        }
    }
}
