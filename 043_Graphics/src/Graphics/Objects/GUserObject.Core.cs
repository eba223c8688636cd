using System;
using WPFHelpers;

namespace Graphics.Objects
{
    public partial class GUserObject
    {
        /// <summary>The editor view that shows this object (object tags dialog).</summary>
        private GView GetParentView()
        {
            return Component == null ? null : WPFHelper.GetVisualParent<GView>(Component);
        }

        /// <summary>Takes the children's components off the object's canvas before they are disposed.</summary>
        private static void DetachChildren(GUserObject userObject)
        {
            userObject.canvas?.Children.Clear();
        }

        /// <summary>
        /// Scales the fonts of the template's objects to this object's size before the page is
        /// exported (the page reads the sizes from the objects): the smaller of the width and
        /// height ratios to the template's content, each size kept between 6 and 35791, as
        /// UpdateChildrenFontSize does on screen.
        /// </summary>
        public void UpdateChildrenFontSizeInHTML()
        {
            if (TemplateDocument == null)
                return;
            double contentWidth = IncludeBackground ? TemplateDocument.WindowSize._Width : GetSize(false)._Width;
            double contentHeight = IncludeBackground ? TemplateDocument.WindowSize._Height : GetSize(false)._Height;
            if (contentWidth <= 0 || contentHeight <= 0)
                return;
            double ratio = Math.Min(Size._Width / contentWidth, Size._Height / contentHeight);
            if (ratio == 1 || double.IsNaN(ratio) || double.IsInfinity(ratio))
                return;
            foreach (IGraphicObject item in TemplateDocument.Items)
            {
                Properties.GFont font = item switch
                {
                    GLabel label => label.Format,
                    GButton button => button.Format,
                    GTextBox textBox => textBox.Format,
                    GRadioButton radioButton => radioButton.Format,
                    GComboBox comboBox => comboBox.ItemsList.Font,
                    _ => null,
                };
                if (font != null)
                    font.Size = Math.Min(35791, Math.Max(6, Math.Round(font.Size * ratio)));
            }
        }
    }
}
