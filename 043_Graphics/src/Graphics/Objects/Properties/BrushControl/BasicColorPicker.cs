using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Graphics.Objects.Properties.BrushControl
{
    /// <summary>
    /// The row of named colours under the colour picker: one swatch per brush of
    /// System.Windows.Media.Brushes. Picking one raises SelectedItemChanged with its brush.
    /// </summary>
    public class BasicColorPicker : ListBox, INotifyPropertyChanged
    {
        public delegate void SelectedItemChangedHandler(Brush brush);

        private static readonly PropertyInfo[] NamedBrushes = typeof(Brushes)
            .GetProperties(BindingFlags.Public | BindingFlags.Static)
            .Where(p => p.PropertyType == typeof(SolidColorBrush))
            .ToArray();

        public event SelectedItemChangedHandler SelectedItemChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        public BasicColorPicker()
        {
            ItemsPanel = new ItemsPanelTemplate(new System.Windows.FrameworkElementFactory(typeof(WrapPanel)));
            ScrollViewer.SetHorizontalScrollBarVisibility(this, ScrollBarVisibility.Disabled);
            foreach (PropertyInfo color in NamedBrushes)
            {
                Items.Add(new Rectangle
                {
                    Width = 14,
                    Height = 14,
                    Fill = (Brush)color.GetValue(null),
                    Stroke = Brushes.Gray,
                    ToolTip = color.Name
                });
            }
            SelectionChanged += OnSelectionChanged;
        }

        /// <summary>
        /// The named brushes shown, in order (each one's GetValue gives its brush).
        /// </summary>
        public PropertyInfo[] Colors => NamedBrushes;

        /// <summary>
        /// Index of the picked colour in Colors; -1 when none is picked.
        /// </summary>
        public int SelectedColorIndex
        {
            get => SelectedIndex;
            set
            {
                if (SelectedIndex == value)
                    return;
                SelectedIndex = value;
                SetChanged(nameof(SelectedColorIndex));
            }
        }

        /// <summary>
        /// The brush of the picked colour, or null; setting it picks the named colour of the same
        /// value (none when no named colour matches).
        /// </summary>
        public Brush BasicSelectedColor
        {
            get => SelectedIndex >= 0 ? (Brush)NamedBrushes[SelectedIndex].GetValue(null) : null;
            set
            {
                string text = value?.ToString();
                SelectedColorIndex = text == null ? -1 : Array.FindIndex(NamedBrushes, p => p.GetValue(null).ToString() == text);
            }
        }

        /// <summary>How the entries show (DisplayTemplateSelector picks the entry template by it).</summary>
        public enum DisplayTypes
        {
            OnlyText,
            ColorAndText,
            OnlyColor
        }

        /// <summary>The swatches show their colour only, unless set otherwise.</summary>
        public DisplayTypes DisplayType { get; set; } = DisplayTypes.OnlyColor;

        /// <summary>Clears the picked colour (nothing selected).</summary>
        public void CleanControl()
        {
            SelectedColorIndex = -1;
        }

        public void SetChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Brush brush = BasicSelectedColor;
            if (brush != null)
                SelectedItemChanged?.Invoke(brush);
        }
    }
}
