/*
 * Builds WPF chart styles for data points and provides tag helpers for chart configuration. One
 * style hides the point markers entirely. Another draws a sized circle with a tooltip showing the
 * point's value. A resource dictionary sets a single point background. The tag helpers parse value
 * lists into doubles, resolve a tag name to its property through the viewer or the local tag
 * manager, and record tags in the instance's subscription dictionary and calculated-tag list.
 */
using Kernel.Tag;
using ServiceCommonTypes.Tags;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Shapes;
using WPFHelpers.Converters;

namespace Editors.PropertyObjects
{
    /// <summary>
    /// Tool propertymanager chart config.
    /// </summary>
    public partial class PropChartConfig
    {
        /// <summary>
        /// The template is parsed from inline XAML, and its only ellipse is collapsed, so points
        /// keep their place in the chart but draw nothing. The style has no TargetType.
        /// </summary>
        public static Style GetDataPointStyle()
        {
            Style style = new Style();
            var emptyTemplateBytes = System.Text.Encoding.UTF8.GetBytes(
                @"<ControlTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'
                                                xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml'                        
                                                xmlns:s='clr-namespace:System;assembly=mscorlib'>
                                <Canvas> <Ellipse Height='10' Width='10' Stroke='Red' Visibility='Collapsed'/> </Canvas>
                            </ControlTemplate>");
            var emptyTemplateStream = new MemoryStream(emptyTemplateBytes);
            style.Setters.Add(new Setter(Control.TemplateProperty, (ControlTemplate)XamlReader.Load(emptyTemplateStream)));

            return style;
        }      

        /// <summary>
        /// Builds the marker template in code, without XAML. The tooltip binds to the series'
        /// DependentValuePath through DataPointFloatConverter, which gets numberOfDecimals as its
        /// parameter only when hasFloat is true.
        /// </summary>
        public static Style GetDataPointStyleWithMarker(DataPointSeries dataPointSeries, Brush color, bool hasFloat, int numberOfDecimals)
        {
           var style = new Style();
           var template = new ControlTemplate();

           FrameworkElementFactory pointFE = new FrameworkElementFactory(typeof(StackPanel));

           StackPanel toolTipPanel = new StackPanel();
           ContentControl contentControl = new ContentControl();
           Binding dataBinding = new Binding(dataPointSeries.DependentValuePath);
           dataBinding.Converter = new DataPointFloatConverter();
           if (hasFloat)
           {
              dataBinding.ConverterParameter = numberOfDecimals;
           }
           contentControl.SetBinding(ContentControl.ContentProperty, dataBinding);
           contentControl.ContentStringFormat = "{0}";
           toolTipPanel.Children.Add(contentControl);

           pointFE.SetValue(ToolTipService.ToolTipProperty, toolTipPanel);
           // Width and height use the same rule, so the marker is a circle: 8 for scatter, 6 for
           // line and 4 for any other series.
           pointFE.SetValue(FrameworkElement.WidthProperty, (dataPointSeries is ScatterSeries) ? 8.0 : (dataPointSeries is LineSeries) ? 6.0 : 4.0);
           pointFE.SetValue(FrameworkElement.HeightProperty,  (dataPointSeries is ScatterSeries) ? 8.0 : (dataPointSeries is LineSeries) ? 6.0 : 4.0);

           FrameworkElementFactory ellipseFactory = new FrameworkElementFactory(typeof(Ellipse));
           // The ellipse takes its stroke thickness, stroke and fill from the templated control.
           // The grey border, thickness 1.0 and color setters below therefore decide how it looks.
           ellipseFactory.SetValue(Shape.StrokeThicknessProperty, new TemplateBindingExtension(Shape.StrokeThicknessProperty));
           ellipseFactory.SetValue(Shape.StrokeProperty, new TemplateBindingExtension(Border.BorderBrushProperty));
           ellipseFactory.SetValue(Shape.FillProperty, new TemplateBindingExtension(Panel.BackgroundProperty));
           pointFE.AppendChild(ellipseFactory);

           template.VisualTree = pointFE;

           style.Setters.Add(new Setter(Control.BorderBrushProperty, new SolidColorBrush(Color.FromRgb(128, 128, 128))));
           style.Setters.Add(new Setter(Shape.StrokeThicknessProperty, 1.0));

           // Only scatter, line and area series get this template. Other series keep their default
           // template but still receive the border and background setters.
           if (dataPointSeries is ScatterSeries || dataPointSeries is LineSeries || dataPointSeries is AreaSeries)
           {
              style.Setters.Add(new Setter(Control.TemplateProperty, template));
           }

           // A null color leaves the background unset, so the point keeps its default fill.
           if (color != null)
           {
              style.Setters.Add(new Setter(Control.BackgroundProperty, color));
           }

           return style;
        }

        /// <summary>
        /// Each item goes through ToString and then double.Parse. Any failure, such as ["1.5",
        /// "x"], a null item or a null list, returns null instead of a partial array.
        /// </summary>
        private object[] SetValuesInArray(List<object> valueList)
        {
           try
           {
              object[] valueArray = new object[valueList.Count];
              for(int i = 0; i < valueList.Count; i++)
              {
                 valueArray[i] = double.Parse(valueList[i].ToString());
              }
              return valueArray;
           }
           catch(Exception)
           {

           }
           return null;
        }

        /// <summary>
        /// obj must be a string. The name is uppercased and formatted into a key, and the key's
        /// property string is looked up. If that string contains ';', its second segment becomes
        /// the slave ID, so "a;3" gives 3, and a parse failure leaves 0.
        /// </summary>
        private static ITagProperty GetTagProperty(Object obj, out string sConcat, out string myNumber){
           ITagProperty result = null;
           int nSlaveID = 0;
           sConcat = TagKey.FormatTagName(((string)obj).ToUpper());

           if (ViewerTagManager.IsConnected)
           {
              myNumber = ViewerTagManager.GetPropertyFromName(sConcat);
           }
           else
           {
              myNumber = TagManager.GetPropertyFromName(sConcat);
           }

           if (!string.IsNullOrEmpty(myNumber) && myNumber.Contains(";"))
           {
              Int32.TryParse(myNumber.Split(';')[1], out nSlaveID);
           }

           // When connected, a leading '@' causes every '@' in the name to be removed. The slave
           // ID is used only on this path.
           if (ViewerTagManager.IsConnected)
           {
              string sTagName = sConcat.StartsWith("@") ? sConcat.Replace("@", "") : sConcat;
              return ViewerTagManager.GetTagProperty(sTagName, nSlaveID, true);
           }

           // Offline, the lookup uses the raw obj rather than sConcat. A single tag yields its
           // Value, a vector yields its first element's Value, and a missing or dummy tag yields
           // null.
           var vector  = TagManager.GetRuntimeTagFromTagName((string)obj);

           if(vector != null && !TagManager.IsDummyTag(vector)){
              if(vector is ITag tag){
                  result = tag.Value;
              }
              else if(vector is AbstractVector abstractVector){
                  abstractVector.Reset();
                  if (abstractVector.MoveNext())
                  {
                     ITag currentTag = abstractVector.Current as ITag;
                     if (currentTag != null)
                     {
                        result = currentTag.Value;
                     }
                  }
              }
           }

           return result;
        }

        /// <summary>
        /// A null color returns an empty dictionary with no "DataPointStyle" entry.
        /// </summary>
        public static ResourceDictionary GenerateDataPointColor(Brush color)
        {
            ResourceDictionary res = new ResourceDictionary();
            Style style = new Style(typeof(DataPoint));
            if (color != null)
            {
                Setter setter = new Setter(Control.BackgroundProperty, color);
                style.Setters.Add(setter);
                res.Add("DataPointStyle", style);
            }


            return res;
        }

        private void RegisterTags(string tag, Kernel.Tag.ITagProperty myTag)
        {
            // The first property registered under a tag name is kept, and later ones for the same
            // name are ignored.
            if (!m_dTagsToSubscribe.ContainsKey(tag))
            {
                m_dTagsToSubscribe.Add(tag, myTag);
            }

            // The calculated list never gets duplicate names, however often a tag is registered.
            if (m_strListCalculatedTags.Contains(tag) == false)
            {
                m_strListCalculatedTags.Add(tag);
            }

        }

    }
}
