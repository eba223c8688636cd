/*
 * Builds the HTML markup that renders a GButton on a web page. The getter reads the selected
 * content style index, the optional image source and the enabled flag. It then composes inner
 * markup of text, an image, or a table arranging both, and wraps it in a button element or, for
 * toggle buttons, in a checkbox input with a label. Image sizes come from the control's Size and
 * from its font's pixel height, measured with System.Drawing. Nothing is cached, so every read
 * rebuilds the string.
 */
using System;
using System.Text;
using Graphics.Objects.Properties;
using Kernel.Helpers;
using Kernel.Tag;

namespace Graphics.Objects 
{
	public partial class GButton : AbstractGObjectWithActionRotatable, INumberOfDecimals, IEventHandler, IExpandProperty, IScriptSetText
	{
    public override string HTMLBodyCode
    {
			get
			{
				StringBuilder response = new StringBuilder();

				GBrowser srcFile = buttonContentStyle.SrcFile;
				// The index picks the layout: 0 is text only, 1 is image only, 2 puts text above
				// the image, 3 puts text left of the image, 4 puts the image above the text and 5
				// puts the image left of the text.
				int _type = buttonContentStyle.ContentStyle.SelectedIndex;

				string webPath;
				// Without a parent document the image URL starts with no web path prefix.
				if (ParentDocument != null)
					webPath = ParentDocument.WebRelativePath;
				else 
					webPath = "";

				string imgsrc = string.Empty;

				// This string is inserted verbatim into the element as a bare attribute, so an
				// enabled button gets no attribute at all.
				string enabled;
				if (IsEnabled.ExpressionBool)
				{
					enabled = "";
				}
				else
				{
					enabled = "disabled";
				}

				// The user-select rules, and the style attribute built from them below, are
				// produced only for a disabled button; the style attribute is used by layouts 4
				// and 5 as their table's style.
				string customizedImg;
				if (enabled == "")
				{
					customizedImg = "";
				}
				else
				{
					customizedImg = "-moz-user-select: none; -webkit-user-select: none; -ms-user-select:none; user-select:none;-o-user-select:none";
				}

				string border;
				if (enabled == "")
				{
					border = "";
				}
				else
				{
					border = $" style=\"{customizedImg}\"";
				}

				string path;
				if (srcFile != null)
				{
					path = srcFile.Path;
				}
				else
				{
					path = string.Empty;
				}

				// Any non-text layout gets an image URL. It is the web path plus the source path
				// with the project path stripped, or a transparent placeholder image when no
				// source file is set.
				if (_type != 0)
				{
					if (srcFile != null && !string.IsNullOrEmpty(srcFile.SourceFile))
						imgsrc = webPath + path.Replace(Paths.ProjectPath, "");
					else
						imgsrc = webPath + @"htmlImages\TransparentImage.png";
				}

				string style  = "";

				double fontSize = Format.Size;
				// The size is truncated to a whole number. For example, 12 gives 12 and 12.5
				// gives 12.
				int textHeight = (int)fontSize;
				// Sizes of zero or below keep that value. Only positive sizes are measured
				// through a pixel-unit font, whose Height includes line spacing.
				if (fontSize > 0)
				{
					var tempFont = new System.Drawing.Font(Format.Family, float.Parse(fontSize.ToString()), System.Drawing.GraphicsUnit.Pixel);
					textHeight = tempFont.Height;
					tempFont.Dispose();
				}

				// When the image file is not on disk, the image-only layout renders empty and
				// every other layout falls back to plain text. A layout index above 5 with an
				// existing file leaves the inner markup empty.
				if (_type == 0 || !Paths.Exists(path))
				{
					if (_type == 1)
						style = string.Empty;
					else
						style = expression.Expression;
				}
				else if (_type == 1)
				{
					if (srcFile != null)
						style = $"<img src='{imgsrc}' style=\"margin: auto; max-width: 100%; max-height: 100%; vertical-align: middle; object-fit: contain; display: block;\" decoding='async'/>";
				}
				else if (_type == 2)
				{
					// The text cell's id is "td" plus the control name, and the text wrapping
					// setting chooses between nowrap and normal white-space.
					style = $"\n<center>\n\t<table>\n\t\t<tr>\n\t\t\t<td id=\"td{Name.Text}\" accessKey=\"innerChild\" style=\"overflow:hidden; text-overflow: ellipsis; text-align: center; white-space: {(textWrapping.SelectedValue == ConfigSuite.Internationalization.StringTable.TextWrappingNoWrap ? "nowrap" : "normal")};word-break: break-word;\">{expression.Expression}</td>\n\t\t</tr>";

					if (srcFile != null)
					{
						using System.Drawing.Image img = System.Drawing.Image.FromFile(path);
						// For a wide box, the image width is half the box height; for example, a
						// height of 50 gives 25px. A portrait image also gets an explicit height
						// of box height times its width/height ratio.
						if (Size._Width > Size._Height)
						{
							string imgSize = System.Math.Round(Size._Height / 2).ToString();
							if (img.Height <= img.Width)
								style += $"\n\t\t<tr style=\"text-align: center; vertical-align: middle;\">\n\t\t\t<td accessKey=\"innerChild\" style=\"display: inline-block;\"><img src='{imgsrc}' align='left' style=\" width:{int.Parse(imgSize)}px; height: auto; object-fit: contain;\" decoding='async'/></td>\n\t\t</tr>";
							else
								style += $"\n\t\t<tr style=\"text-align: center; vertical-align: middle;\">\n\t\t\t<td accessKey=\"innerChild\" style=\"display: inline-block;\"><img src='{imgsrc}' align='left' style=\" width:{int.Parse(imgSize)}px; height:{(int)(Size._Height * ((double)img.Width / img.Height))}px;object-fit: contain;\" decoding='async'/></td>\n\t\t</tr>";
						}
						else
						{
							// For a tall or square box, the base size is box width minus text
							// height, for example 80 - 15 = 65. The emitted height further
							// subtracts the font size.
							string imgSize = System.Math.Round(Size._Width - textHeight).ToString();
							if (img.Width <= img.Height)
								style += $"\n\t\t<tr style=\"text-align: center; vertical-align: middle;\">\n\t\t\t<td accessKey=\"innerChild\" style=\"display: inline-block;\"><img src='{imgsrc}' align='left' style=\" width: auto; height:{int.Parse(imgSize) - (int)fontFormat.Size}px;object-fit: contain;\" decoding='async'/></td>\n\t\t</tr>";
							else
								style += $"\n\t\t<tr style=\"text-align: center; vertical-align: middle;\">\n\t\t\t<td accessKey=\"innerChild\" style=\"display: inline-block;\"><img src='{imgsrc}' align='left' style=\" width:{(int)(Size._Width * ((double)img.Height / img.Width))}px; height:{int.Parse(imgSize) - (int)fontFormat.Size}px;object-fit: contain;\" decoding='async'/></td>\n\t\t</tr>";
						}
					}

					style += "\n\t</table>\n</center>\n";
				}
				else if (_type == 3)
				{
					// In side-by-side layouts the text cell and image cell are each capped at half
					// the box width, rounded.
					string labelStyle = $"max-width: {int.Parse(System.Math.Round(Size._Width / 2).ToString())}px; ";

					style = $"\n<center>\n\t<table>\n\t\t<tr>\n\t\t\t<td id=\"td{Name.Text}\" accessKey=\"innerChild\" style=\"overflow:hidden; vertical-align:central; text-overflow: ellipsis; {labelStyle}white-space: {(textWrapping.SelectedValue == ConfigSuite.Internationalization.StringTable.TextWrappingNoWrap ? "nowrap" : "normal")};word-break: break-word;\">{expression.Expression}</td>";

					if (srcFile != null)
					{
						// The image width leaves room for the text height plus 5px and is then
						// halved; for example, (100 - 15 - 5) / 2 gives 40. The max-height is the
						// box height minus 10.
						int imgWidth = int.Parse(System.Math.Round((Size._Width - textHeight - 5) / 2).ToString());
						style += $"\n\t\t\t<td accessKey=\"innerChild\" style=\"{labelStyle};display: block;\"><img src='{imgsrc}' align='left' style=\"max-width:{imgWidth}px; max-height:{Convert.ToInt32(double.Parse((Size._Height - 10).ToString()))}px;object-fit: contain;\" decoding='async'/></td>";
					}

					style += "\n\t\t</tr>\n\t</table>\n</center>\n";
				}
				else if (_type == 4)
				{
					// Layout 4 stacks an image row above the text row, sizing the image with the
					// same wide-versus-tall split as layout 2.
					style = $"\n\t<table{border}>";

					if (srcFile != null)
					{
						if (Size._Width > Size._Height)
						{
							string imgSize = System.Math.Round(Size._Height / 2).ToString();
							style += $"\n\t\t<tr style=\"text-align: center; vertical-align: middle;\">\n\t\t\t<td accessKey=\"innerChild\" style=\"display: inline-block;\"><img src='{imgsrc}' align='left' style=\" width:{int.Parse(imgSize)}px; height:{Size.Height}px;object-fit: contain;\" decoding='async'/></td>\n\t\t</tr>";
						}
						else
						{
							string imgSize = System.Math.Round(Size._Width - textHeight).ToString();
							style += $"\n\t\t<tr style=\"text-align: center; vertical-align: middle;\">\n\t\t\t<td accessKey=\"innerChild\" style=\"display: inline-block;\"><img src='{imgsrc}' align='left' style=\" width:{Size._Width.ToString()}px; height:{int.Parse(imgSize) - (int)fontFormat.Size}px;object-fit: contain;\" decoding='async'/></td>\n\t\t</tr>";
						}
					}

					style += $"\n\t\t<tr>\n\t\t\t<td id=\"td{Name.Text}\" accessKey=\"innerChild\" style=\"overflow:hidden; text-overflow: ellipsis; text-align: center; white-space: {(textWrapping.SelectedValue == ConfigSuite.Internationalization.StringTable.TextWrappingNoWrap ? "nowrap" : "normal")};word-break: break-word;\">{expression.Expression}</td>\n\t\t</tr>\n\t</table>\n</center>\n";
				}
				else if (_type == 5)
				{
					// Layout 5 mirrors layout 3 with the image cell placed before the text cell.
					string labelStyle = $"max-width: {int.Parse(System.Math.Round(Size._Width / 2).ToString())}px; ";

					style = $"\n<center>\n\t<table{border}>\n\t\t<tr>";

					if (srcFile != null)
					{
						int imgWidth = int.Parse(System.Math.Round((Size._Width - textHeight - 5) / 2).ToString());
						style += $"\n\t\t\t<td accessKey=\"innerChild\" style=\"{labelStyle};display: block;\"><img src='{imgsrc}' align='left' style=\"max-width:{imgWidth}px; max-height:{Convert.ToInt32(double.Parse((Size._Height - 10).ToString()))}px;object-fit: contain;\" decoding='async'/></td>";
					}

					style += $"\n\t\t\t<td id=\"td{Name.Text}\" accessKey=\"innerChild\" style=\"overflow:hidden; vertical-align:central; text-overflow: ellipsis; {labelStyle}white-space: {(textWrapping.SelectedValue == ConfigSuite.Internationalization.StringTable.TextWrappingNoWrap ? "nowrap" : "normal")};word-break: break-word;\">{expression.Expression}</td>";
					style += "\n\t\t</tr>\n\t</table>\n</center>\n";
				}

				// An empty action class yields no class attribute; otherwise the class value is
				// surrounded by spaces inside the element tag.
				string strHref = HTMLActionClass();
				string strClassCss = (string.IsNullOrEmpty(strHref) == true) ? "" : " class=\"" + strHref + "\" ";

				// Format slots: 0 is the class attribute, 1 is the control name used as id, 2 is
				// GetStyle, 3 is the inner markup, 4 is the vertical alignment, 5 is the tooltip
				// and 6 is the disabled attribute.
				if (ButtonToggleButton.ToggleButton.Value == false)
				{
					// The tooltip is HTML-encoded and placed inside single quotes.
					response.AppendLine(string.Format("<button {0} id=\"{1}\"  title='{5}'  type=\"button\" {6} {2} data-vertical-align=\"{4}\">{3}</button>", strClassCss, Name.Text, GetStyle, style, TextVerticalAlign.SelectedValue, System.Net.WebUtility.HtmlEncode(GetTooltipValue()), enabled));
					return response.ToString(); 
				}
				else
				{
					// The toggle form puts the inner markup and GetStyle on a label whose for
					// attribute points at the checkbox and whose id is "lbl" plus the control
					// name.
					response.AppendLine(string.Format("\n\t<input{0} id=\"{1}\"  title='{5}' type=\"checkbox\" {6} data-vertical-align=\"{4}\" /><label for=\"{1}\" id=\"lbl{1}\" {2}>{3}</label>", strClassCss, Name.Text, GetStyle, style, TextVerticalAlign.SelectedValue, System.Net.WebUtility.HtmlEncode(GetTooltipValue()), enabled));
					return response.ToString();
				}
			}
    }
  }
}
