/*
 * Builds and shows a modal Windows Forms message box that sizes itself to its icon, message and
 * buttons, and reports whether the user chose Yes. Show creates the form, places an optional icon
 * and a label inside the outer panel, adds Yes/No or OK buttons to the button panel, then derives
 * the form size and the button position from the measured panel sizes. A button click records the
 * answer and closes the form, and Show returns it once ShowDialog ends. Resizing the form keeps
 * the outer panel matched to the form's width and to its height less 70.
 */
using ConfigSuite.Internationalization;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using WPFHelpers.Properties;

namespace WPFHelpers
{
    public class PhiMessageBoxHelper : Form
    {
        /// <summary>
        /// Outer panel holding the icon and the message panel; it is added to the form in the
        /// constructor and sized by PhiMessageBox_SizeChanged.
        /// </summary>
        FlowLayoutPanel panel_windows;
        FlowLayoutPanel panel_titulo;
        /// <summary>
        /// Button panel placed directly on the form; Show moves it below the message panel.
        /// </summary>
        FlowLayoutPanel panel_botoes;

        /// <summary>
        ///	The result of the dialog's showing 
        /// </summary>
        MessageResult result;

        /// <summary>
        /// The buttons in the dialog
        /// </summary>
        public enum MessageButtons
        { YesNo = 0, ok };

        /// <summary>
        /// The answer types of the dialog
        /// </summary>
        public enum MessageResult { No = 0, Yes };

        /// <summary>
        /// Private, so instances come only from Show, which fills the panels after this constructor
        /// has created them.
        /// </summary>
        private PhiMessageBoxHelper() : base()
        {
            // 
            // PhiMessageBox
            // 
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(300, 132);
            this.Icon = Resources.Quamelin;
            this.ShowIcon = true;
            this.ShowInTaskbar = true;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
            this.PerformLayout();
            // The handler uses panel_windows, which is created further down, so the form must not
            // be resized before this constructor finishes.
            this.SizeChanged += new EventHandler(PhiMessageBox_SizeChanged);
            // 
            // panel_titulo
            // 
            this.panel_titulo = new FlowLayoutPanel();
            this.panel_titulo.AutoSize = true;
            // panel_windows is still unassigned here; the message panel is actually nested when
            // Show adds it to panel_windows.Controls.
            this.panel_titulo.Parent = panel_windows;
            this.panel_titulo.Margin = new System.Windows.Forms.Padding(0, 15, 2, 3);
            this.panel_titulo.MaximumSize = new System.Drawing.Size(350, 300);
            this.panel_titulo.MinimumSize = new System.Drawing.Size(108, 50);
            // 
            // panel_botoes
            // 
            this.panel_botoes = new FlowLayoutPanel();
            this.panel_botoes.AutoSize = true;
            this.panel_botoes.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            // Right-to-left flow puts the first button added at the far right edge.
            this.panel_botoes.FlowDirection = FlowDirection.RightToLeft;
            this.panel_botoes.Location = new System.Drawing.Point(89, 89);
            this.panel_botoes.Margin = new System.Windows.Forms.Padding(0);
            this.panel_botoes.MaximumSize = new System.Drawing.Size(580, 150);
            this.panel_botoes.MinimumSize = new System.Drawing.Size(108, 0);
            this.panel_botoes.Size = new System.Drawing.Size(300, 35);
            // 
            // panel_windows
            // 
            this.panel_windows = new FlowLayoutPanel();
            this.panel_windows.AutoSize = true;
            this.panel_windows.Margin = new System.Windows.Forms.Padding(0);

            this.BackColor = Color.White;
            this.Controls.Add(this.panel_botoes);
            this.Controls.Add(this.panel_windows);
        }

        private void PhiMessageBox_SizeChanged(object sender, EventArgs e)
        {
            // Height minus 70 leaves room below the outer panel for the buttons that sit on the
            // form itself.
            panel_windows.Size = new System.Drawing.Size(Convert.ToInt32(((Form)sender).Width), Convert.ToInt32(((Form)sender).Height) - 70);
        }

        /// <summary>
        /// Configures the message box to be displayed.
        /// </summary>
        /// <param name="msgBoxButton">These buttons will be visible on the dialog.</param>
        /// <param name="msgBoxImage">This icon will be visible on the dialog.</param>
        /// <param name="title">The title that will be visible on the dialog.</param>
        /// <param name="text">The message that will be visible on the dialog.</param>
        public static MessageResult Show(MessageButtons msgBoxButton, Icon msgBoxImage, string title = "", string text = "")
        {
            // width holds the icon's width including margins; it stays 0 when no icon is given.
            int width = 0;
            int width_windows = 0;
            int height_windows = 0;
            int width_button = 0;
            int height_button = 0;
            int largura = 0;
            int altura = 0;

            PhiMessageBoxHelper mb = new PhiMessageBoxHelper();

            mb.Text = title;
            if (msgBoxImage != null)
            {
                Icon image = msgBoxImage;
                PictureBox mbImage = MyImage.Set(image, image.Width + 5, image.Height + 5);
                mbImage.Parent = mb.panel_windows;
                mb.panel_windows.Controls.Add(mbImage);
                width = mbImage.Width + mbImage.Margin.Horizontal;
            }

            mb.panel_windows.Controls.Add(mb.panel_titulo);

            Label l_mesage = new Label();
            l_mesage.Text = text;
            l_mesage.AutoSize = true;
            mb.panel_titulo.Controls.Add(l_mesage);

            // Read after the label is added, because the auto-sizing panel grows to fit it,
            // bounded by its 108x50 minimum and 350x300 maximum.
            width_windows = mb.panel_titulo.Width;
            height_windows = mb.panel_titulo.Height;

            if (msgBoxButton.Equals(MessageButtons.YesNo))
            {
                // No is added first, so the right-to-left panel shows No on the right and Yes to
                // its left.
                foreach (var b in new List<Button>()
                {
                    MyButton.Set(StringTable.No, 102, 30),
                    MyButton.Set(StringTable.Yes, 102, 30),
                })
                {
                    b.Location = new System.Drawing.Point(6, 6);
                    b.Click += mb.mensagem_Click;
                    mb.panel_botoes.Controls.Add(b);

                }
                width_button = mb.panel_botoes.Width;
                height_button = mb.panel_botoes.Height;
            }
            else
            {
                // OK uses fixed text, so mensagem_Click never matches it to Yes and the result
                // stays No.
                if (msgBoxButton.Equals(MessageButtons.ok))
                {
                    Button _botao = MyButton.Set("OK", 102, 30);
                    _botao.Location = new System.Drawing.Point(6, 6);
                    _botao.Click += mb.mensagem_Click;
                    mb.panel_botoes.Controls.Add(_botao);
                    width_button = mb.panel_botoes.Width;
                    height_button = mb.panel_botoes.Height;
                }
            }

            // When the buttons are wider than icon plus message, the message panel's height is set
            // to the label's height and the size is measured again.
            if (width_button > width + width_windows)
            {
                mb.panel_titulo.Height = l_mesage.Height;
                width_windows = mb.panel_titulo.Width;
                height_windows = mb.panel_titulo.Height;
            }

            largura = width + width_windows;
            altura = height_windows + height_button;

            // Example: icon width 43, message panel 300x50, buttons 216x35 give largura 343 and
            // altura 85, so the buttons sit at x 136 and the form becomes 368x132.
            mb.panel_botoes.Location = new Point(largura - width_button + 9, mb.panel_titulo.Location.Y + mb.panel_titulo.Height);
            mb.Size = new Size(largura + 25, altura + 47);

            // Blocks until a button or the title bar closes the form; closing without Yes leaves
            // result at its default, No.
            mb.ShowDialog();

            return mb.result;
        }

        /// <summary>
        /// Returns 23 when the labels' heights add up to more than 300, otherwise 6; an empty list
        /// sums to 0 and gives 6.
        /// </summary>
        int GetMargin(List<Label> labels)
        {
            if (labels.Sum(l => l.Height) > 300)
            {
                return 23;
            }
            return 6;
        }


        private void mensagem_Click(object sender, EventArgs e)
        {
            // The answer is chosen by comparing the button's text with the localized Yes string,
            // so both must come from the same StringTable value.
            if (((Button)sender).Text.Equals(ConfigSuite.Internationalization.StringTable.Yes))
            {
                result = MessageResult.Yes;
                this.Close();
            }
            else
            {
                this.Close();
            }
        }

      
    }
}
