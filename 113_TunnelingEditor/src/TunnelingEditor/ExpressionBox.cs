using System.Text;
using System.Windows;
using System.Windows.Controls;
using WPFHelpers.Controls;

namespace TunnelingEditor
{
    /// <summary>
    /// The box of a tunneling item's tag expression (the left and the right column of the grid):
    /// an expression text box whose text the view validates further; the messages show as its
    /// tooltip.
    /// </summary>
    public class ExpressionBox : UserControl
    {
        public delegate void AditionalValidateExpressionHandler(ExpressionBox sender, string text, ref StringBuilder Messages);

        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(ExpressionBox),
            new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnTextChanged));

        private readonly PhiTextBox textBox;

        private AditionalValidateExpressionHandler aditionalValidateExpression;

        public ExpressionBox()
        {
            textBox = new PhiTextBox();
            textBox.ValorChangedEvent += OnValorChanged;
            Content = textBox;
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>Selects part of the expression, e.g. the tag a message points at.</summary>
        public void SelectText(int start, int length)
        {
            textBox.TextBox.Focus();
            textBox.TextBox.Select(start, length);
        }

        public void RegisterOnAditionalValidateExpression(AditionalValidateExpressionHandler handler)
        {
            aditionalValidateExpression -= handler;
            aditionalValidateExpression += handler;
        }

        private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ExpressionBox box = (ExpressionBox)d;
            if (box.textBox.Valor != (string)e.NewValue)
                box.textBox.Valor = (string)e.NewValue;
        }

        private void OnValorChanged(object sender)
        {
            Text = textBox.Valor;
            StringBuilder messages = new StringBuilder();
            if (aditionalValidateExpression != null)
                aditionalValidateExpression(this, Text, ref messages);
            ToolTip = messages.Length > 0 ? messages.ToString() : null;
        }
    }
}
