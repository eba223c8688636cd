/*
 * Exposes a chart graphic object to scripts by reading and writing the settings of the wrapped
 * GAbstractGraph through string, bool and method members. Each setter and update method raises
 * UpdatingProperties before it changes the graph and lowers it afterwards. Colours are exchanged
 * as text: the getters return a colour name or an empty string, and the setters accept any string
 * that BrushConverter parses. After storing new values, most members call a graph refresh method
 * such as updateTitleStyle, createPlotAreaStyle, updateGridBorder, UpdatePreview or updateLegend.
 */
using System;
using System.CodeDom;
using System.ComponentModel;
using System.Drawing;
using System.Windows;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows.Media;
using ConfigSuite.Internationalization;
using Graphics.Objects.ChartObjects;
using Kernel;
using Kernel.Helpers;
using Kernel.Messages;
using Logger = Kernel.Helpers.Logger;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

namespace Graphics.Objects.ScriptObjects;

public class ScriptChart : ScriptAbstracGObject, IChart
{
    /// <summary>
    /// Typed reference to the same graph passed to the base constructor, kept so the graph-specific
    /// members can be reached without casting.
    /// </summary>
    private readonly GAbstractGraph _gObject;


    public ScriptChart(GAbstractGraph gObject) : base(gObject)
    {
        _gObject = gObject;
    }


    public string Title
    {
        get
        {
            // Prefers the title shown on the live Chart control, converted with ToString, and
            // falls back to the stored title expression when there is no Chart or its title is
            // null.
            if (_gObject.Component is Chart component && component.Title != null)
                return component.Title.ToString();
            return _gObject.Title.Expression;
        }
        set
        {
            _gObject.UpdatingProperties = true;
            // The stored expression is replaced only when it is non-null and not a language entry,
            // so a localised title keeps its stored value and only the displayed chart title
            // changes.
            if (_gObject.Title.Expression != null && !_gObject.Title.IsLanguage) _gObject.Title.Expression = value;
            if (_gObject.Component is Chart)
                ((Chart)_gObject.Component).Title = value;
            _gObject.UpdatingProperties = false;
        }
    }


    public string TitleHorizontalAlignment
    {
        get
        {
            // Maps the selector index to a name: 0 gives Center, 1 gives Left, 2 gives Right, and
            // any other index also reports Center.
            switch (_gObject.TitleHorizontalAlignment.SelectedIndex)
            {
                case 0:
                    return nameof(HorizontalAlignment.Center);
                case 1:
                    return nameof(HorizontalAlignment.Left);
                case 2:
                    return nameof(HorizontalAlignment.Right);
                default:
                    return nameof(HorizontalAlignment.Center);
            }
        }
        set
        {
            // A null value returns before UpdatingProperties is touched, so nothing is changed or
            // refreshed.
            if (value == null) return;
            MessageData m;
            _gObject.UpdatingProperties = true;
            // Matching ignores case, so "left" becomes "LEFT" and selects index 1; an unknown
            // value is logged and leaves the index as it was.
            switch (value.ToUpper())
            {
                case "CENTER":
                    _gObject.TitleHorizontalAlignment.SelectedIndex = 0;
                    break;
                case "LEFT":
                    _gObject.TitleHorizontalAlignment.SelectedIndex = 1;
                    break;
                case "RIGHT":
                    _gObject.TitleHorizontalAlignment.SelectedIndex = 2;
                    break;
                default:
                    m = new MessageData(string.Format(StringTable.TitleHorizontalAlignment_InvalidValue,
                        _gObject.Name.Text), _gObject.ParentDocument.Name);
                    Logger.Log(MessageSeverity.Error, m);
                    break;
            }

            // Runs for invalid values too, so the title style is rebuilt even when the index did
            // not change.
            _gObject.updateTitleStyle();
            _gObject.UpdatingProperties = false;
        }
    }

    public string BackgroundColor
    {
        get
        {
            var bc = new BrushConverter();
            try
            {
                // Turns the brush into text, parses that text with the System.Drawing converter,
                // and returns the colour name only when the parsed colour is a named one.
                var color = bc.ConvertToString(_gObject.Config.BackgroundColor.SelectedBrush);
                var vOut = (System.Drawing.Color)new System.Drawing.ColorConverter().ConvertFromString(color);
                if (vOut.IsNamedColor) return vOut.Name;
            }
            catch (Exception)
            {
            }

            // Reached both for unnamed colours and for any conversion failure, so an empty result
            // does not tell the caller which case occurred.
            return "";
        }
        set
        {
            try
            {
                // Any conversion failure is logged, and UpdatingProperties is always cleared in
                // the finally block.
                _gObject.UpdatingProperties = true;
                var bc = new BrushConverter();
                // A null value or an unparsable string makes the conversion throw, and the catch
                // block below logs it.
                var d = (bc.ConvertFromString(value) as SolidColorBrush);
                // A frozen brush cannot be modified, so it is replaced with a new brush; otherwise
                // the existing brush's Color is changed in place. Unlike the plot-area colour, no
                // style is rebuilt afterwards.
                if (_gObject.Config.BackgroundColor.SelectedBrush.IsFrozen)
                    _gObject.Config.BackgroundColor.SelectedBrush = new SolidColorBrush(d.Color);
                else
                    ((SolidColorBrush)_gObject.Config.BackgroundColor.SelectedBrush).Color = d.Color;
            }
            catch (Exception e)
            {
                Logger.Log(MessageSeverity.Error, new MessageData(e.Message, _gObject.ParentDocument.Name));
            }
            finally
            {
                _gObject.UpdatingProperties = false;
            }
        }
    }

    public string PlotAreaColor
    {
        get
        {
            var bc = new BrushConverter();
            try
            {
                var color = bc.ConvertToString(_gObject.Config.PlotAreaColor.SelectedBrush);
                var vOut = (System.Drawing.Color)new System.Drawing.ColorConverter().ConvertFromString(color);
                if (vOut.IsNamedColor) return vOut.Name;
            }
            catch (Exception)
            {
            }

            return "";
        }
        set
        {
            try
            {
                // As with the background colour, an exception here is logged and
                // UpdatingProperties is cleared in the finally block.
                _gObject.UpdatingProperties = true;
                var bc = new BrushConverter();
                var d = (SolidColorBrush)bc.ConvertFromString(value);
                if (_gObject.Config.PlotAreaColor.SelectedBrush.IsFrozen)
                {
                    //Caso en el que el brush asociado sea frozen y por tanto no se pueda modificar directamente
                    _gObject.Config.PlotAreaColor.SelectedBrush = new SolidColorBrush(d.Color);
                }
                else
                {
                    ((SolidColorBrush)_gObject.Config.PlotAreaColor.SelectedBrush).Color = d.Color;
                }

                // Passes the brush now stored in the config, which is the new instance when the
                // frozen branch ran.
                _gObject.createPlotAreaStyle(_gObject.Config.PlotAreaColor.SelectedBrush);
            }
            catch (Exception e)
            {
                Logger.Log(MessageSeverity.Error, new MessageData(e.Message, _gObject.ParentDocument.Name));
            }
            finally
            {
                _gObject.UpdatingProperties = false;
            }
        }
    }

    public bool ShowGridBorder
    {
        get => _gObject.Config.ShowGridBorder.Value;
        set
        {
            _gObject.UpdatingProperties = true;
            // The value is stored first and then read back for updateGridBorder, so the refresh
            // sees the stored setting.
            _gObject.Config.ShowGridBorder.Value = value;
            _gObject.updateGridBorder(_gObject.Config.ShowGridBorder.Value);
            _gObject.UpdatingProperties = false;
        }
    }

    /// <summary>
    /// Assigns all four title font fields before refreshing, so UpdatePreview and updateTitleStyle
    /// both see the complete new format.
    /// </summary>
    public void UpdateTitleFormat(string family, int size, bool isBold, bool isItalic)
    {
        _gObject.UpdatingProperties = true;
        _gObject.TitleFormat.Family = family;
        _gObject.TitleFormat.Size = size;
        _gObject.TitleFormat.Bold = isBold;
        _gObject.TitleFormat.Italic = isItalic;
        _gObject.UpdatePreview();
        _gObject.updateTitleStyle();
        _gObject.UpdatingProperties = false;
    }

    /// <summary>
    /// Same sequence as UpdateTitleFormat, applied to the legend font and finished with a legend
    /// refresh.
    /// </summary>
    public void UpdateLegendFormat(string family, int size, bool isBold, bool isItalic)
    {
        _gObject.UpdatingProperties = true;
        _gObject.LegendFormat.Family = family;
        _gObject.LegendFormat.Size = size;
        _gObject.LegendFormat.Bold = isBold;
        _gObject.LegendFormat.Italic = isItalic;
        _gObject.UpdatePreview();
        _gObject.updateLegend(null);
        _gObject.UpdatingProperties = false;
    }

    /// <summary>
    /// Width and height are written as given, with no range check, and then the preview and legend
    /// are refreshed.
    /// </summary>
    public void UpdateLegendSize(double width, double height)
    {
        _gObject.UpdatingProperties = true;
        _gObject.LegendSize.Width.Value = width;
        _gObject.LegendSize.Height.Value = height;
        _gObject.UpdatePreview();
        _gObject.updateLegend(null);
        _gObject.UpdatingProperties = false;
    }
}
