/*
 * Expands a '$'-separated list of tag expressions into a flat '$'-separated list of plain tag
 * names. Parts holding the marker "ScriptTagValues" are split into ';'-separated names, each name
 * is resolved through the tag manager, and every returned tag is written with only its last path
 * segment plus the part's trailing ';' suffix. Other parts are copied unchanged. The method is
 * static and reads or writes no document state.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using Graphics.Objects;
using Graphics.Dialogs.Controls;
using Graphics.Objects.ChartObjects;
using Graphics.Objects.Properties;
using Graphics.Objects.ScriptObjects;
using Kernel;
using Kernel.Security;
using Kernel.Tag;
using System.Xml.Serialization;
using System.Windows.Controls;
using Editors;
using System.Windows;
using System.Text.RegularExpressions;
using System.Collections.Concurrent;
using System.ComponentModel.Design;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Graphics
{
    // These KnownType attributes list the concrete types a data contract serializer may meet in
    // the document's object graph, so that it accepts them in fields declared with a base or
    // object type.
    [KnownType(typeof(GGroupScreen))]
    [KnownType(typeof(GTab))]
    [KnownType(typeof(MethodsConfiguration))]
    [KnownType(typeof(PropertiesConfiguration))]
    [KnownType(typeof(EventsConfiguration))]
    [KnownType(typeof(GMatrixGrid))]
    [KnownType(typeof(GGrouping))]
    [KnownType(typeof(GGroupbox))]
    [KnownType(typeof(GLabel))]
    [KnownType(typeof(GMenu))]
    [KnownType(typeof(GNetControl))]
    [KnownType(typeof(GTrend))]
    [KnownType(typeof(GUserObject))]
    [KnownType(typeof(object[]))]
    [KnownType(typeof(Kernel.Logic.GLogicalUnit))]
    [KnownType(typeof(Kernel.Logic.GLogicalUnitItem))]
    [KnownType(typeof(Kernel.Logic.GLogicalExpr))]
    [KnownType(typeof(Kernel.Logic.GLogicalExprItem))]
    [KnownType(typeof(GSymbol))]
    [KnownType(typeof(GPolygon))]
    [KnownType(typeof(GSmartMessage))]
    [KnownType(typeof(GDataGrid))]
    [KnownType(typeof(GDashboard))]
    [KnownType(typeof(GListBox))]
    [KnownType(typeof(GDateTimePicker))]
    [KnownType(typeof(GTrendScottPlot))]
    [KnownType(typeof(GPolyLine))]
    [KnownType(typeof(GRadioButton))]
    [KnownType(typeof(GRectangle))]
    [KnownType(typeof(GBarGraph))]
    [KnownType(typeof(GScatterGraph))]
    [KnownType(typeof(GPieGraph))]
    [KnownType(typeof(GButton))]
    [KnownType(typeof(GSlider))]
    [KnownType(typeof(GEllipse))]
    [KnownType(typeof(GBrowserCtrl))]
    [KnownType(typeof(GCheckBox))]
    [KnownType(typeof(GTextBox))]
    [KnownType(typeof(GLocation))]
    [KnownType(typeof(GSize))]
    [KnownType(typeof(GVideoPlayer))]
    [KnownType(typeof(GComboBox))]
    [KnownType(typeof(GBitmap))]
    [KnownType(typeof(SolidColorBrush))]
    [KnownType(typeof(ImageBrush))]
    [KnownType(typeof(LinearGradientBrush))]
    [KnownType(typeof(RadialGradientBrush))]
    [KnownType(typeof(MatrixTransform))]
    [KnownType(typeof(BitmapImage))]
    [KnownType(typeof(MultiTagViewer))]
    [KnownType(typeof(GAlarm))]
    [KnownType(typeof(GLine))]
    [KnownType(typeof(GViewElement))]
    public partial class GDocument : AbstractDocument, IGDocumentWrapper, ConfigSuite.Security.IGraphicSecurity, IEventHandler
    {

        // Gives back an empty string when the input is empty or only '$' characters, because the
        // single empty part is appended unchanged.
        public static string ParseAddExpressionTagsStatic(string tags)
        {
            string resultTag = string.Empty;
            // Trimming trailing '$' first keeps Split from yielding a final empty part, so "A$B$"
            // gives ["A", "B"] and the result "A$B".
            tags = tags.TrimEnd('$');
            string[] parts = tags.Split('$');
            for (int partIndex = 0; partIndex < parts.Length; partIndex++)
            {
                string rtag = parts[partIndex];
                if (rtag.Contains("ScriptTagValues"))
                {
                    // The name list is what comes before the first "ScriptTagValues"; the last '['
                    // inside it starts the index, which is dropped.
                    var tagWithoutIndies = rtag.Substring(0, rtag.IndexOf("ScriptTagValues"));
                    var idx = tagWithoutIndies.LastIndexOf("[");
                    var finalTag = tagWithoutIndies.Substring(0, idx);
                    var indices = finalTag.Split(';');
                    string numberPattern = "^\\d+";
                    // The suffix keeps the leading ';' and is taken from the whole part, so for
                    // "3Motor[2]ScriptTagValues;5" the name list is "3Motor" and the suffix is
                    // ";5".
                    var indicesString = rtag.Substring(rtag.LastIndexOf(";"));
                    foreach (string indx in indices)
                    {
                        // Removes only digits at the start of each name, so "3Motor" is looked up
                        // as "Motor".
                        string str = Regex.Replace(indx, numberPattern, string.Empty);
                        var arrayTags = Kernel.Tag.TagManager.GetAllITags(str, null);
                        for (int tagIndex = 0; tagIndex < arrayTags.Count; tagIndex++)
                        {
                            var valTag = arrayTags[tagIndex];
                            string comaSeparatedTagName = valTag.Name.ValueString.Replace("\\", "/");

                            if (comaSeparatedTagName.Contains('/'))
                            {
                                // Keeps the text after the last separator; if the lookup returns a
                                // tag named "Plant\Motor", "Motor" is kept and "Motor;5" is
                                // appended.
                                comaSeparatedTagName = comaSeparatedTagName.Split('/')[comaSeparatedTagName.Split('/').Length - 1];

                            }

                            // '$' is added between the tags of one lookup but not after the last
                            // of them.
                            resultTag += $"{comaSeparatedTagName}{indicesString}{(tagIndex < arrayTags.Count - 1 ? "$" : "")}";
                        }

                    }

                }
                else
                {
                    // '$' is added after every copied part except the last one.
                    resultTag += $"{rtag}{(partIndex < parts.Length - 1 ? "$" : "")}";
                }
            }
            return resultTag;
        }
    }
}
