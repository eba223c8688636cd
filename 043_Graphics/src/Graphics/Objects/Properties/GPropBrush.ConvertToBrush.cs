/*
 * Turns a brush property's current expression value into the Brush to draw, and restores defaults
 * after deserialization. ConvertToBrush walks DynamicColors and refreshes image brushes from their
 * picture paths. It then picks the entry whose Value matches Expression.Expression, or falls back
 * to the first entry with a picture or to SelectedBrush. RestoreDynamicFill runs once
 * deserialization finishes: it fills fields the stream left null and rebuilds clonedBrush.
 * DiffersFromState reports whether a saved expression and colour list differ from the current
 * ones.
 */
using DynamicExpresso;
using Editors;
using Graphics.Objects.ItemObjects;
using Kernel.Helpers;
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using WPFHelpers;
using WPFHelpers.Collections;
using WPFHelpers.Controls;

namespace Graphics.Objects.Properties
{
    public partial class GPropBrush : AbstractPropertyContainer, ICloneable, IComparable, IGraphicProperty, ICommonProperty, ITooltip
    {
        /// <summary>
        /// Конвертирует свойство TGPropBrush в свойство Brush
        /// </summary>
        /// <returns>Возвращает Brush</returns>
        public Brush ConvertToBrush(bool trySelectedBrush = true)
        {
            // Stays null until an entry matches; the loop never breaks, so a later match
            // overwrites an earlier one and the last match wins.
            Brush col = null;

            foreach (DynamicColorColumns item in DynamicColors)
            {
                string pp = "";
                if (item.Color is ImageBrush imgBrush && imgBrush.ImageSource != null)
                {
                    // The source URI text without the file scheme prefix, so it can be compared
                    // with the plain path stored in PathPicture.
                    pp = imgBrush.ImageSource.ToString().Replace("file:///", "");
                    // The image is reloaded only when the stored path names an existing file other
                    // than the current source; if the file is missing, the entry turns transparent
                    // and becomes the provisional result.
                    if (!string.IsNullOrEmpty(item.PathPicture) && File.Exists(item.PathPicture))
                    {
                        if (pp != item.PathPicture)
                            imgBrush.ImageSource = new BitmapImage(new Uri(item.PathPicture));
                    }
                    else
                    {
                        item.Color = Brushes.Transparent;
                        col = item.Color;
                    }
                }
                // Boolean-like values match case-insensitively, and the entry's Value is trimmed:
                // expression "1" matches a Value of " true ", "TRUE" or "1".
                if ((Expression.Expression.ToUpper() == "TRUE" || Expression.Expression == "1")
                    && (item.Value.Trim().ToUpper() == "TRUE" || item.Value == "1"))
                {
                    col = item.Color;
                    continue;
                }
                if ((Expression.Expression.ToUpper() == "FALSE" || Expression.Expression == "0")
                    && (item.Value.Trim().ToUpper() == "FALSE" || item.Value == "0"))
                {
                    col = item.Color;
                    continue;
                }
                // Numeric match when IsDecimal is set: expression "5" matches Value "5.0" because
                // both parse to 5.
                if (Expression.IsDecimal && double.TryParse(item.Value, out double res1) && res1 == double.Parse(Expression.Expression))
                {
                    col = item.Color;
                    continue;
                }
                // Exact, case-sensitive text match, tried last for each entry.
                if (item.Value == Expression.Expression)
                {
                    col = item.Color;
                }
            }
            if (col != null)
                return col;

            // With no match, the first entry with a picture path wins, even if its image was just
            // set transparent. SelectedBrush is used only when no entry has a path and the caller
            // allows it, so the result can still be null.
            DynamicColorColumns defaultColumn = DynamicColors.FirstOrDefault(f => !string.IsNullOrEmpty(f.PathPicture));
            if (defaultColumn != null)
                col = defaultColumn.Color;
            else if (trySelectedBrush && SelectedBrush != null)
                col = SelectedBrush;

            return col;
        }

        /// <summary>
        /// Fields absent from the stream arrive null and get fixed defaults here, such as a dynamic
        /// fill range of 0 to 100.
        /// </summary>
        [OnDeserialized]
        void RestoreDynamicFill(StreamingContext ctx)
        {
            if (_expression == null)
                _expression = new GExpr();
            _expression.PropertyName = "Expression";

            if (_exprMTVItem == null)
            {
                // Created only when missing, starting with the same text as the restored
                // expression.
                _exprMTVItem = new GItemExpr();
                _exprMTVItem.Expression = _expression.Expression;
            }

            // Reset on every load, unlike the fields below, which keep any value the stream
            // supplied.
            colorPickerVisibility = Visibility.Visible;
            if (showDynamicFill == null)
                showDynamicFill = Visibility.Collapsed;

            if (dynamicFillColor == null)
                dynamicFillColor = Brushes.White;

            if (dynamicFillBackground == null)
                dynamicFillBackground = Brushes.White;

            if (dynamicFillTag == null)
                dynamicFillTag = "";

            if (dynamicFillUseTagLimits == null)
                dynamicFillUseTagLimits = true;

            if (dynamicFillMinValue == null)
                dynamicFillMinValue = "0";
            if (dynamicFillMaxValue == null)
                dynamicFillMaxValue = "100";

            HasDynDlgImage = true;
            HasDynDlgGrad = true;

            // Every column is re-enabled for images and gradients, whatever flags were stored.
            foreach (var item in dynamicColorColumns)
            {
                item.HasImage = true;
                item.HasGradient = true;
            }

            // Image brushes get a new ImageBrush loaded through LoadBitmapImage; other brushes are
            // cloned from m_Brush, so clonedBrush stays null when m_Brush is null.
            if (SelectedBrush is ImageBrush)
            {
                ImageBrush img1 = new ImageBrush();
                BitmapImage path = LoadBitmapImage();
                if (img1.IsFrozen)
                    img1 = img1.Clone();
                img1.ImageSource = path;
                clonedBrush = img1;
            }
            else
            {
                clonedBrush = m_Brush?.Clone();
            }
        }

        /// <summary>
        /// Returns true when the given expression text or colour list differs from the current
        /// state. Colours are compared by reference, so an equal but separate Brush counts as a
        /// change.
        /// </summary>
        bool DiffersFromState(ObservableCollection<DynamicColorColumns> a1, string ex)
        {
            if (ex != Expression.Expression) return true;

            if (a1.Count != DynamicColors.Count) return true;

            // Entries are compared by position, so a reordered list counts as different.
            for (int i = 0; i < a1.Count; i++)
            {
                if (a1[i].Color != DynamicColors[i].Color)
                {
                    return true;
                }
                if (a1[i].Value != DynamicColors[i].Value)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
