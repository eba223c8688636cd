using System.Windows;
using System.Windows.Controls;
using WPFHelpers.Controls;

namespace Editors.Controls
{
    /// <summary>
    /// A boolean setting that is either constant (True, False) or the result of an expression. The
    /// value (BCExpression) is "True", "False" or the expression's text.
    /// </summary>
    public partial class BoolControl : UserControl
    {
        private const int IndexTrue = 0;
        private const int IndexFalse = 1;
        private const int IndexExpression = 2;

        private bool updating;

        public static readonly DependencyProperty BCExpressionProperty = DependencyProperty.Register("BCExpression", typeof(string), typeof(BoolControl),
            new FrameworkPropertyMetadata("False", FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnBCExpressionChanged));

        public BoolControl()
        {
            InitializeComponent();
            ptbExpression.ValorChangedEvent += PtbExpression_ValorChanged;
            ShowExpression(BCExpression);
        }

        public string BCExpression
        {
            get => (string)GetValue(BCExpressionProperty);
            set => SetValue(BCExpressionProperty, value);
        }

        /// <summary>The text box of the expression.</summary>
        public PhiTextBox expContent() => ptbExpression;

        public void FocusTagExpression()
        {
            ptbExpression.Focus();
        }

        public void FocusComboBox()
        {
            cbState.Focus();
        }

        private static void OnBCExpressionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((BoolControl)d).ShowExpression((string)e.NewValue);
        }

        private void ShowExpression(string expression)
        {
            if (updating)
                return;
            updating = true;
            if (string.Equals(expression, "True", System.StringComparison.OrdinalIgnoreCase))
                cbState.SelectedIndex = IndexTrue;
            else if (string.IsNullOrEmpty(expression) || string.Equals(expression, "False", System.StringComparison.OrdinalIgnoreCase))
                cbState.SelectedIndex = IndexFalse;
            else
            {
                cbState.SelectedIndex = IndexExpression;
                ptbExpression.Valor = expression;
            }
            ptbExpression.IsEnabled = cbState.SelectedIndex == IndexExpression;
            updating = false;
        }

        private void CbState_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (updating || ptbExpression == null)
                return;
            ptbExpression.IsEnabled = cbState.SelectedIndex == IndexExpression;
            SetFromView();
        }

        private void PtbExpression_ValorChanged(object sender)
        {
            if (!updating && cbState.SelectedIndex == IndexExpression)
                SetFromView();
        }

        private void SetFromView()
        {
            updating = true;
            switch (cbState.SelectedIndex)
            {
                case IndexTrue:
                    BCExpression = "True";
                    break;
                case IndexExpression:
                    BCExpression = ptbExpression.Valor ?? "";
                    break;
                default:
                    BCExpression = "False";
                    break;
            }
            updating = false;
        }
    }
}
