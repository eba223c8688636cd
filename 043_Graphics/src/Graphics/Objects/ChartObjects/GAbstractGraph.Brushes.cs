/*
 * Copies the chart's configured colours for the plot area, background, axis, title and legend into
 * the matching brush properties of Config, creating missing brushes while loading. For the plot
 * area, background and axis, a dynamic colour also hands over its expression text and its list of
 * rule colours, after the image rules in that list get their pictures loaded. A static plot area
 * or background colour instead has its image source refreshed or reloaded from its picture path.
 * The title and legend take only the selected brush.
 */
using System;
using System.Collections.Generic;
using Graphics.Objects.Properties;
using WPFHelpers.Controls;
using Kernel.Tag;

namespace Graphics.Objects.ChartObjects
{
    public partial class GAbstractGraph : AbstractGObjectWithoutAction, IEventHandler, INumberOfDecimals
    {
        /// <summary>
        /// With loading false, no brush is created, so every brush whose colour is set must already
        /// exist, or the first access to it throws a NullReferenceException.
        /// </summary>
        public void updateBrushes(bool loading = true)
        {
            // The nested if has no braces, so a brush is only created when loading and the brush
            // is missing.
            if (loading)
                if(Config.PlotAreaBrush == null)
                {
                    Config.PlotAreaBrush = new GPropBrush();
                }


            // A null colour leaves its brush exactly as it was.
            if (Config.PlotAreaColor is not null)
            {
                // A brush whose colour is no longer dynamic drops the flag before the copy, since
                // dropping it resets the brush to light gray.
                dropDynamic(Config.PlotAreaBrush, Config.PlotAreaColor);
                // This assigns the same brush object rather than a copy, so later changes to it
                // show in both the colour and the chart brush.
                Config.PlotAreaBrush.SelectedBrush = Config.PlotAreaColor.SelectedBrush;
                if (Config.PlotAreaColor.IsDynamic)
                {
                    Config.PlotAreaBrush.IsDynamic = true;
                    // The expression holder is created only on demand, because only its text is
                    // copied across.
                    if(Config.PlotAreaBrush.Expression == null)
                    {
                        Config.PlotAreaBrush.Expression = new GExpr();
                    }
                    Config.PlotAreaBrush.Expression.Expression = Config.PlotAreaColor.Expression;
                    // Pictures are loaded before the list is handed over, so image rules already
                    // have a source when the brush uses them.
                    loadDynamicColorPictures(Config.PlotAreaColor.DynamicColors);
                    // The brush now holds the very list the colour holds, which is why dropDynamic
                    // gives it a fresh list before clearing the flag.
                    Config.PlotAreaBrush.DynamicColors = Config.PlotAreaColor.DynamicColors;
                }
                else
                {
                    if(Config.PlotAreaColor.SelectedBrush is System.Windows.Media.ImageBrush)
                    {
                        // An image brush whose bitmap has no UriSource is asked to rebuild its
                        // image source from the colour.
                        if (((System.Windows.Media.ImageBrush)Config.PlotAreaColor.SelectedBrush).ImageSource is System.Windows.Media.Imaging.BitmapImage plotAreaImage && plotAreaImage.UriSource == null)
                        {
                            Config.PlotAreaColor.UpdateImageSource();
                        }
                    }
                    // The cast and the bitmap load share the empty catch, so a non-image brush or
                    // an unusable path leaves the current source unchanged.
                    if (!string.IsNullOrEmpty(Config.PlotAreaColor.PicturePath))
                    {
                        try
                        {
                            ((System.Windows.Media.ImageBrush)Config.PlotAreaColor.SelectedBrush).ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(Config.PlotAreaColor.PicturePath));
                        }
                        catch { }
                    }
                    
                }
            }


            if (loading)
                if (Config.BackgroundBrush == null)
                {
                    Config.BackgroundBrush = new GPropBrush();
                }
            // The background follows the same steps as the plot area.
            if (Config.BackgroundColor is not null)
            {
                dropDynamic(Config.BackgroundBrush, Config.BackgroundColor);
                Config.BackgroundBrush.SelectedBrush = Config.BackgroundColor.SelectedBrush;
                if (Config.BackgroundColor.IsDynamic)
                {
                    Config.BackgroundBrush.IsDynamic = true;
                    if (Config.BackgroundBrush.Expression == null)
                    {
                        Config.BackgroundBrush.Expression = new GExpr();
                    }
                    Config.BackgroundBrush.Expression.Expression = Config.BackgroundColor.Expression;
                    loadDynamicColorPictures(Config.BackgroundColor.DynamicColors);
                    Config.BackgroundBrush.DynamicColors = Config.BackgroundColor.DynamicColors;
                }
                else
                {
                    if (Config.BackgroundColor.SelectedBrush is System.Windows.Media.ImageBrush)
                    {
                        if (((System.Windows.Media.ImageBrush)Config.BackgroundColor.SelectedBrush).ImageSource is System.Windows.Media.Imaging.BitmapImage backgroundImage && backgroundImage.UriSource == null)
                        {
                            Config.BackgroundColor.UpdateImageSource();
                        }
                    }
                    if (!string.IsNullOrEmpty(Config.BackgroundColor.PicturePath))
                    {
                        try
                        {
                            ((System.Windows.Media.ImageBrush)Config.BackgroundColor.SelectedBrush).ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(Config.BackgroundColor.PicturePath));
                        }
                        catch { }
                    } 
                }
            }

            if (loading)
                if (Config.AxisBrush == null)
                {
                    Config.AxisBrush = new GPropBrush();
                }
            // The axis copies dynamic settings the same way, but a static axis colour gets no
            // image reload.
            if (Config.AxisColor is not null)
            {
                dropDynamic(Config.AxisBrush, Config.AxisColor);
                Config.AxisBrush.SelectedBrush = Config.AxisColor.SelectedBrush;
                if (Config.AxisColor.IsDynamic)
                {
                    Config.AxisBrush.IsDynamic = true;
                    if (Config.AxisBrush.Expression == null)
                    {
                        Config.AxisBrush.Expression = new GExpr();
                    }
                    Config.AxisBrush.Expression.Expression = Config.AxisColor.Expression;
                    loadDynamicColorPictures(Config.AxisColor.DynamicColors);
                    Config.AxisBrush.DynamicColors = Config.AxisColor.DynamicColors;
                }
            }

            if (loading)
                if (Config.TitleBrush == null)
                {
                    Config.TitleBrush = new GPropBrush();
                }
            if (Config.TitleColor is not null)
            {
                // The title and legend have no dynamic or image handling, only the selected brush
                // is copied.
                Config.TitleBrush.SelectedBrush = Config.TitleColor.SelectedBrush;
            }

            if (loading)
                if (Config.LegendBrush == null)
                {
                    Config.LegendBrush = new GPropBrush();
                }
            if (Config.LegendColor is not null)
            {
                Config.LegendBrush.SelectedBrush = Config.LegendColor.SelectedBrush;
            }
        } 

        /// <summary>
        /// Drops the dynamic flag of a brush whose colour is no longer dynamic. The brush first gets
        /// its own rule list, since dropping the flag empties the list it shares with the colour.
        /// </summary>
        private static void dropDynamic(GPropBrush brush, Editors.PropertyObjects.PropBrush color)
        {
            // Only the change from dynamic to static acts here: a colour that is still dynamic, or
            // a brush that is already static, is left alone.
            if (brush.IsDynamic && !color.IsDynamic)
            {
                brush.DynamicColors = new WPFHelpers.Collections.PHIObservableCollectionWpf<DynamicColorColumns>();
                brush.IsDynamic = false;
            }
        }

        private static void loadDynamicColorPictures(IEnumerable<DynamicColorColumns> dynamicColors)
        {
            // The list must not be null, since foreach on null throws.
            foreach (DynamicColorColumns column in dynamicColors)
            {
                // Only image rules with a picture path are reloaded. new Uri needs an absolute
                // path and throws UriFormatException otherwise, and nothing here catches it, so
                // the error leaves updateBrushes.
                if (column.Color is System.Windows.Media.ImageBrush && !string.IsNullOrEmpty(column.PathPicture))
                {
                    ((System.Windows.Media.ImageBrush)column.Color).ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(column.PathPicture));
                }
            }
        }
        

    } // class GAbstractGraph
        
} // nmsp
