/*
 * Wraps an existing control as a color picker; the constructor hides the control and hooks its
 * Paint and Click events. Setting ButtonColor or choosing a color stores it and invalidates the
 * control, and Paint fills an inset rectangle with that color. Clicking opens a ColorDialog seeded
 * with the current color and sixteen gray presets, then raises ColorChangedEvent.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace NetToolKit;

public class NetColorButton
{
    public delegate void ColorChangedDelegate(object Sender, Color newColor);
    public event ColorChangedDelegate? ColorChangedEvent;

    private Size controlSize;
    private Control? colorControl;
    private Color color;

    /// <summary>
    /// Forwards to the wrapped control. The click handler checks this flag before opening the
    /// dialog.
    /// </summary>
    public bool Enabled
    {
        get
        {
            return colorControl.Enabled;
        }
        set
        {
            colorControl.Enabled = value;
        }
    }

    public Color ButtonColor
    {
        get
        {
            return color;
        }
        set
        {
            color = value;
            if (colorControl != null)
                DrawColor(color);
        }
    }

    public NetColorButton(Control control)
    {
        colorControl = control;
        //hide control
        colorControl.Visible = false;
        //register events
        control.Paint += colorControl_Paint;
        control.Click += colorControl_Click;
    }

    private void DrawColor(Color color)
    {
        if (colorControl == null)
            return;

        // setup control
        controlSize = colorControl.Size;
        // Paint relies on the size cached here. Below 8 pixels in either dimension the 4-pixel
        // inset on each side would leave no area, so the method returns without invalidating.
        if (controlSize.Width < 8 || controlSize.Height < 8)
            return;

        this.color = color;
        colorControl.Invalidate();
    }

    private void colorControl_Paint(object sender, PaintEventArgs e)
    {
        //setup rectangle
        var colorRectangle = new Rectangle(new Point(4, 4), new Size(controlSize.Width - 8, controlSize.Height - 8));

        //draw the color...
        SolidBrush brush = new SolidBrush(color);
        e.Graphics.FillRectangle(brush, colorRectangle);
        brush.Dispose();
    }

    private void colorControl_Click(object sender, EventArgs e)
    {
        if (!colorControl.Enabled)
            return;

        ColorDialog colorDialog = new ColorDialog();
        colorDialog.AllowFullOpen = true;
        colorDialog.ShowHelp = true;
        colorDialog.Color = color;

        AddCustomColors(colorDialog);

        // A cancelled dialog keeps the old color, but the redraw and ColorChangedEvent still
        // follow every enabled click.
        if (colorDialog.ShowDialog() == DialogResult.OK)
            color = colorDialog.Color;
        DrawColor(color);

        if (ColorChangedEvent != null)
            ColorChangedEvent(this, color);
    }

    private void AddCustomColors(ColorDialog colorDialog)
    {
        var customcolors = new int[16];
        // Builds sixteen grays starting at 240 and dropping by 255/17 = 15 each time, down to 15.
        // Each is packed with red in the low byte, then green, then blue.
        var colorvalue = 240;
        for (var i = 0; i < 16; i++)
        {
            Color col = Color.FromArgb(colorvalue, colorvalue, colorvalue);
            customcolors[i] = col.R + col.G * 256 + col.B * 65536;

            colorvalue -= 255 / 17;
        }
        colorDialog.CustomColors = customcolors;
    }
}
