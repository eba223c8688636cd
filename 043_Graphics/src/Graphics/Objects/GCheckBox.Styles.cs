/*
 * Builds the HTML markup and inline CSS for a checkbox object. HTMLBodyCode wraps a label, the
 * checkbox input and two indicator divs in an absolutely positioned group div, and takes their
 * inline styles from GetGroupStyle, GetStyle and GetStyleText. The group div carries the object's
 * location and size, and the inner elements sit at 0,0 within it.
 */
using Graphics.Objects.Properties;

using Kernel.Tag;

using Newtonsoft.Json;

using System;
using System.ComponentModel;
using System.Linq;
using System.Text;



namespace Graphics.Objects
{
    public partial class GCheckBox : AbstractGObjectWithActionRotatable, ICloneable, INumberOfDecimals, IEventHandler, IScriptSetText
    {
        [Browsable(false)] public override string HTMLBodyCode
        {
            get
            {
                // The tooltip is HTML-encoded before it goes into the label's single-quoted title
                // attribute.
                var s = System.Net.WebUtility.HtmlEncode(GetTooltipValue());
                var ctrlAct = HTMLActionClass();
                // When there is no action class, w stays empty and no class attribute is written.
                var w = !string.IsNullOrEmpty(ctrlAct) ? $" class=\"{ctrlAct}\" " : "";

                var text = Expression.Expression;

                #region Police

                // A null Bold or Italic counts as off; applying bold first means both flags give
                // <i><b>text</b></i>.
                var b = Format.Bold;
                if (b.HasValue && b.Value)
                    text = "<b>" + text + "</b>";

                var i = Format.Italic;
                if (i.HasValue && i.Value)
                    text = "<i>" + text + "</i>";

                #endregion  

                StringBuilder objectCodeBuilder = new StringBuilder();

                objectCodeBuilder.AppendFormat("\n\t\t\t<div id='Grp{0}' {1}\">", Name.Text, GetGroupStyle);
                // The label's for attribute matches the input id, and the input is nested inside
                // the label, so clicking the text toggles the box.
                objectCodeBuilder.AppendFormat("\n\t\t\t\t<label class=\"{0} {0}-checkbox\" {1}id='lbl{0}' for='{0}' {2} title='{3}'>{4}\n", Name.Text, w, GetStyleText, s, text);

                // The change handler is a script function named after the object plus "_Checked".
                // The box is drawn 3px smaller than the object, e.g. size 100x20 gives width 97
                // and height 17.
                objectCodeBuilder.AppendFormat("\n\t\t\t\t<input {0}type='checkbox' onchange='" + Name.Text + "_Checked()' {1} width:{2}px; height:{3}px; \" ",
                    w, GetStyle, Math.Round((decimal)Size._Width, 0) - 3, Math.Round((decimal)Size._Height, 0) - 3);

                objectCodeBuilder.AppendFormat(" name='{0}' id ='{0}'>\n", Name.Text);

                objectCodeBuilder.Append("\t\t\t\t<div class=\"" + Name.Text + "_indicator\" ></div>\n");

                objectCodeBuilder.Append("\t\t\t\t<div class=" + Name.Text + "indicatorIndeterminate ></div>");

                objectCodeBuilder.Append("\t\t\t\t</label>\n");

                objectCodeBuilder.Append("\t\t\t</div>\n");

                return objectCodeBuilder.ToString();
            }
        }

        #region HTML

        public override string GetStyle
        {
            get
            {
                // Only placeholder {2} appears in the format, so the input stays at the group's
                // corner, one z-level above the object's ZIndex.
                return string.Format(" style=\"position:absolute; top: 0px; left: 0px; z-index: {2};",
                    ((int)Location.Top.Value).ToString(),
                    ((int)Location.Left.Value).ToString(),
                    ZIndex + 1);
            }
        }

        [Browsable(false)]
        public string GetGroupStyle
        {
            get
            {
                // Width and height are rounded to whole pixels, e.g. 120.6 becomes 121.
                return string.Format(" style=\"position:absolute; top: {0}px; left: {1}px; width: {2}px; height: {3}px;z-index: {4};",
                ((int)Location.Top.Value).ToString(),
                ((int)Location.Left.Value).ToString(),
                ((int)Math.Round((decimal)Size.Width.Value.Value, 0)).ToString(),
                ((int)Math.Round((decimal)Size.Height.Value.Value, 0)).ToString(),
                ZIndex + 1);
            }
        }

        [Browsable(false)]
        public string GetStyleText
        {
            get
            {
                string backColour = "";
                // 20px is reserved for the box: the text gets padding-left 20 and its width
                // shrinks by 20, e.g. 150 becomes 130.
                int CheckBoxWidth = 20;
                // A background rule is emitted only for non-transparent brushes, sized to the
                // object and resolved against the parent document's web path.
                if (!Background.IsTransparentBrush)
                {
                    backColour = Background.GetHTML("background", Size._Width, Size._Height, ParentDocument?.WebRelativePath, false) + ";";
                }
                return string.Format(" style=\"position:absolute; top: 0px; left: 0px; width: {2}px; height: {3}px; z-index: {4}; padding-left: {5}px; color: {6}; {7} {8} text-align: left;"
                    + TemplateHTMLModifier + "\"",
                    ((int)Location.Top.Value).ToString().Replace(',', '.'),
                    ((int)Location.Left.Value).ToString().Replace(',','.'),
                    ((int)Math.Round((decimal)Size.Width.Value.Value, 0) - CheckBoxWidth).ToString().Replace(',', '.'),
                    ((int)Math.Round((decimal)Size.Height.Value.Value, 0)).ToString().Replace(',', '.'),
                    ZIndex, CheckBoxWidth,
                    Foreground.GetSelectedColorHexaWithOpacity(), 
                    backColour, Format.CSSFontCode);
            }
        }
        #endregion
    }
}
