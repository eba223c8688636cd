/*
 * Builds the DataGrid columns of a multi-tag viewer and keeps image cells in step with their row
 * data. CreateColumn picks a column builder from the type of each item's GraphicObject, and at
 * runtime first puts a fixed-colour CellStyle on the item's own DataGridColumnObject through
 * ApplyCellStyle. TryResolveTag checks that all configured column paths share one leading segment
 * naming a DynamicVector in the TagManager. Row property changes reach HandlePropertyChanged,
 * which at runtime queues RefreshImageCell on the dispatcher so that dynamic image cells are
 * redrawn through SetRowImages.
 */
using ConfigSuite;

using DynamicExpresso;

using ICSharpCode.AvalonEdit.CodeCompletion;

using Kernel;
using Kernel.Helpers;
using Kernel.Tag;

using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

using ServiceCommonTypes;

using SWTB.SymbolFactory.API;

using System;
using System.ComponentModel;
using System.IO.Packaging;
using System.Linq;
using System.Text.Json;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;

using Graphics.Objects.ItemObjects;

using WPFHelpers;

using static Graphics.Objects.ItemObjects.GItemImage;

namespace Graphics.Objects
{
    /// <summary>
    /// Classe che rappresenta una marca multiseleziamabile.
    /// </summary>
    public partial class MultiTagViewer : AbstractObjectWithItems, ICloneable, Kernel.Tag.IEventHandler, Properties.INumberOfDecimals
    {
        #region Gestione Dati Provenienti da TagManager


        /// <summary>
        /// Writes the shared leading segment into _infoTag and returns true only when every column
        /// path is dotted and starts with it. For example, "Vec.A" and "Vec.B" give "Vec", and the
        /// result is true if manager.Get("Vec") is a DynamicVector. "Vec.A" and "Pump.B" still
        /// leave "Vec" in _infoTag but return false.
        /// </summary>
        bool TryResolveTag(ITypeString _itemCache, ref string _infoTag)
        {

            string tagEntryNew = null, tagMiddle = "";

            bool configured = true;

            TagManager manager = null;

            // Without a TagManager or any columns, _infoTag is left as it was and only its
            // emptiness decides the result.
            if (_itemCache is TagManager tM && Config.ColumnsFields.Count > 0)
                manager = tM;
            else
                return !string.IsNullOrEmpty(_infoTag);

            foreach (var tag in Config.ColumnsFields)
            {
                // When the first path has no dot, tagMiddle is still empty, so _infoTag ends up
                // empty and the result is false.
                if (!tag.Path.Contains("."))
                {
                    configured = false;
                    break;
                }

                // The first dotted path only sets the reference segment, and each later path is
                // compared with it.
                if (string.IsNullOrEmpty(tagMiddle))
                {
                    tagMiddle = tag.Path.Split('.')[0];
                    continue;
                }

                tagEntryNew = tag.Path.Split('.')[0];

                if (tagEntryNew != tagMiddle)
                {
                    configured = false;
                    break;
                }
            }

            // The shared segment must also resolve to a vector tag, otherwise the layout is not
            // treated as configured.
            if (!(manager.Get(tagMiddle) is DynamicVector))
                configured = false;

            _infoTag = tagMiddle;

            return !string.IsNullOrEmpty(_infoTag) && configured;
        }

        #endregion

        #region INotifyPropertyChanged Members

        void HandlePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // At runtime the refresh is posted asynchronously on the dispatcher. If
            // DispatcherObject is null, the ?. skips the refresh. Outside runtime it runs straight
            // away on the calling thread.
            if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
            {
                ((System.Windows.Threading.Dispatcher)DispatcherObject)?.BeginInvoke
                (
                new Action(() =>
                {
#pragma warning disable WPF0011
                    RefreshImageCell(sender, e);
#pragma warning restore WPF0011
                })
                );
            }
            else
                RefreshImageCell(sender, e);

        }

        /// <summary>
        /// Gestione della proprietà effettivamente
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>

        void RefreshImageCell(object sender, PropertyChangedEventArgs e)
        {

            // Only row wrappers are handled, and other senders are ignored.
            MultiTagViewerRowItemWrapper multiTagViewerRowItemWrapper = sender as MultiTagViewerRowItemWrapper;

            if (multiTagViewerRowItemWrapper == null)
                return;

            MultiTagViewerItem multiTagViewerItem = multiTagViewerRowItemWrapper.MultiTagItem;

            // Static images never change with the data, so only items whose DynamicImages is
            // dynamic get redrawn.
            if (!(multiTagViewerItem.GraphicObject is GItemImage))
                return;

            if (!((GItemImage)multiTagViewerItem.GraphicObject).DynamicImages.IsDynamic)
                return;

            // The column index is the item's position in Config.ColumnsFields. It is -1 if the
            // item is not in that list.
            SetRowImages(multiTagViewerItem.GraphicObject as GItemImage, Config.ColumnsFields.IndexOf(multiTagViewerItem));
        }

        #endregion

        #region CreateColumns

        DataGridTemplateColumn CreateTemplateColumn(string header)
        {
            DataGridTemplateColumn dataGridTemplateColumn = new DataGridTemplateColumn();
            
            // The header is translated before escaping, so underscores in the translated text get
            // escaped too.
            if(LanguageHelper.IsLanguageEnabled)
                header = LanguageHelper.GetLanguageValue(header);

            // WPF reads a single underscore in header text as an access-key marker, so it is
            // doubled to show a literal one. For example, "Max_Temp" becomes "Max__Temp" and
            // displays as "Max_Temp".
            if (header.Contains("_"))
                header = header.Replace("_", "__");


            dataGridTemplateColumn.Header = header;

            return dataGridTemplateColumn; 
        }

        /// <summary>
        /// Metodo per la creazione generica del datagridtemplate column
        /// </summary>
        /// <param name="multiTagViewerItem"></param>
        /// <returns></returns>
        DataGridColumn CreateColumn(MultiTagViewerItem multiTagViewerItem, bool IsCached = false)
        {
            DataGridTemplateColumn dataGridTemplateColumn = null;

            // With IsCached set, the styling step is skipped and only the type dispatch below
            // runs.
            if (!IsCached)
            {
                // Static images are left out here. Every other item, and dynamic images, take the
                // item's stored DataGridColumnObject.
                if (!(multiTagViewerItem.GraphicObject is GItemImage) || ((GItemImage)multiTagViewerItem.GraphicObject).DynamicImages.IsDynamic)
                    dataGridTemplateColumn = multiTagViewerItem.DataGridColumnObject;

                // Cell styles are applied only at runtime. The style goes onto the item's
                // DataGridColumnObject, while the column returned below comes from the
                // type-specific builder.
                if (dataGridTemplateColumn != null && ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
                    ApplyCellStyle(multiTagViewerItem, dataGridTemplateColumn);
            }

            // The tests run in order, so the first matching GraphicObject type picks the builder.
            if (multiTagViewerItem.GraphicObject is GItemButton)

                return BuildButtonColumn(multiTagViewerItem);

            if (multiTagViewerItem.GraphicObject is GItemImage)

                return CreateImageColumn(multiTagViewerItem);

            if (multiTagViewerItem.GraphicObject is GItemCheckBox)

                return BuildCheckBoxColumn(multiTagViewerItem);

            if (multiTagViewerItem.GraphicObject is GItemComboBox)

                return GetDataGridColumnObjectObjects(multiTagViewerItem);

            // Cell types with no dedicated builder get the TextBox column of the one-argument
            // CreateColumn overload (MultiTagViewerInstance.cs), not this method again.
            return CreateColumn(multiTagViewerItem);

        }

        /// <summary>
        /// Gestione dello Style da applicare alle colonne
        /// </summary>
        /// <param name="multiTagViewerItem"></param>
        /// <param name="column"></param>
        /// <exception cref="ArgumentException"></exception>
        void ApplyCellStyle(MultiTagViewerItem multiTagViewerItem, DataGridColumn? column)
        {
            if (multiTagViewerItem == null)
                throw new ArgumentException();

            if (column == null)
                throw new ArgumentException();


            // Set once either colour has a non-dynamic, non-null brush, even a transparent one. In
            // that case the column's CellStyle is replaced, even when no setter was added.
            bool dono = false;

            Brush? brF = null, brB = null;

            Style cellStyle = null;


                cellStyle = new Style();

            if (!multiTagViewerItem.Background.IsDynamic && multiTagViewerItem.Background != null)
            {
                brB = multiTagViewerItem.Background.SelectedBrush;

                if (brB != null)
                {
                    // A transparent SolidColorBrush adds no setter, so the DataGridCell's own
                    // Background is kept. Any other brush is set.
                    if (!(brB is SolidColorBrush) || ((SolidColorBrush)brB).Color != Brushes.Transparent.Color)
                        cellStyle.Setters.Add(new Setter(DataGridCell.BackgroundProperty, multiTagViewerItem.Background.SelectedBrush));

                    dono = true;
                }

            }

            if (!multiTagViewerItem.Foreground.IsDynamic && multiTagViewerItem.Foreground != null)
            {
                brF = multiTagViewerItem.Foreground.SelectedBrush;

                if (brF != null)
                {
                    // Same rule as for the background: a transparent solid foreground adds no
                    // setter.
                    if (!(brF is SolidColorBrush) || ((SolidColorBrush)brF).Color != Brushes.Transparent.Color)
                        cellStyle.Setters.Add(new Setter(DataGridCell.ForegroundProperty, multiTagViewerItem.Foreground.SelectedBrush));

                    dono = true;
                }
            }

            // When neither colour qualified, the existing CellStyle of the column is left
            // untouched.
            if (dono)
                column.CellStyle = cellStyle;
        }

        #endregion
    }
}
