/*
 * Moves keyboard focus to the end-date picker's text box, which is found once in the visual tree
 * and then cached, and orders reflected properties by name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Controls;
using WPFHelpers;

namespace Graphics.Objects.Trend;

/// <summary>
/// TrendScottPlotObject.xaml interaction logic
/// </summary>
public partial class TrendScottPlotObject : UserControl, INotifyPropertyChanged, IDisposable
{
    #region UI


    /// <summary>
    /// Установка курсора в поле для ввода данных.
    /// </summary>
    private void FocusEndDateTextBox()
    {
        // The visual-tree search repeats on every call until it finds a text box.
        if (EndDateTextBox is null)
            EndDateTextBox = WPFHelper.FindVisualChild<TextBox>(oEndDataTimePicker);

        var textBox = EndDateTextBox;

        if (textBox is not null)
            textBox.Focus();
    }

    #endregion

    /// <summary>
    /// Сравнение свойств по имени.
    /// </summary>
    private class PropertyNameComparer : IComparer<PropertyInfo>
    {
        public int Compare(PropertyInfo a, PropertyInfo b)
        {
            // A null on either side counts as equal instead of throwing.
            if (a is null || b is null)
                return 0;

            if (a == b)
                return 0;

            // String.CompareTo uses the current culture, so "Alpha" against "Beta" gives a
            // negative result.
            return a.Name.CompareTo(b.Name);
        }
    }
}
