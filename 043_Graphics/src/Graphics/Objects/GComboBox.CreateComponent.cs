using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using Graphics.Objects.Properties;
using System.Windows.Threading;
using Kernel;
using ConfigSuite;

namespace Graphics.Objects
{
    public partial class GComboBox : AbstractGObjectWithActionRotatable, ICloneable, Kernel.Tag.IEventHandler, INumberOfDecimals
    {
        /// <summary>
        /// The getter passes the backing field by reference to RetrieveLogic, together with a key
        /// built from the object's name, so "Combo1" gives "Combo1_SelectionChanged"; the setter
        /// stores the value without that lookup.
        /// </summary>
        [AttributeHelper.AttributeTooltip(@"PropertyGrid_Script_SelectionChanged")]
        [AttributeHelper.OrderCategory(5)]
        [AttributeHelper.AttributeDescription(@"Description_SelectionChanged")]
        [AttributeHelper.AttributeCategory(@"Category_Script")]
        [AttributeHelper.AttributeDisplayName(@"DisplayName_SelectionChanged")]
        public GLogic SelectionChanged
        {

            get
            {
                return RetrieveLogic(ref selectionChanged, Name.Text + "_" + "SelectionChanged");
            }

            set
            {
                selectionChanged = value;
            }
        }

        [AttributeHelper.AttributeCategory(@"Category_Configuration")]
        [AttributeHelper.AttributeDisplayName(@"DisplayName_ButtonCornerRadius")]
        [AttributeHelper.AttributeDescription(@"Description_ButtonCornerRadius")]
        [AttributeHelper.OrderCategory(6)]
        [AttributeHelper.AttributeTooltip(@"PropertyGrid_Config_CornerRadius")]
        public GCornerRadius CornerRadius
        {
            get { return cornerRadius; }
            set
            {
                cornerRadius = value;
            }
        }

        /// <summary>
        /// Sets the defaults: the list is not editable ("FALSE"), corners are square, and the text
        /// is black on white with a blue highlight.
        /// </summary>
        public GComboBox()
        {
            itemsList.ParentType = "ComboBox";
            InputEnabled.Expression = "FALSE";
            // The selected index accepts only numeric constants and the selected text accepts only
            // string constants, so each binding takes the kind of value it holds.
            selectedIndex.AcceptStringConstants = false;
            selectedIndex.AcceptNumericConstants = true;
            selectedIndex.PropertyName = "Selected Index";
            selectedText.AcceptStringConstants = true;
            selectedText.AcceptNumericConstants = false;
            selectedText.PropertyName = "Selected Text";
            itemsList.Text.Expression = "";
            cornerRadius.CornerRadius = 0;
            foreground.SelectedBrush = System.Windows.Media.Brushes.Black;
            foreground.ShowImage = Visibility.Collapsed;
            background.SelectedBrush = System.Windows.Media.Brushes.White;
            highlightItem.SelectedBrush = System.Windows.Media.Brushes.Blue;
            highlightItem.ShowImage = Visibility.Collapsed;
            esign.HasEsign = false;
        }

        protected override FrameworkElement CreateComponent()
        {
            // Once disposed, no visual is built and callers get null.
            if (disposed) return null;

            // The grid, combo box and label are created only on the first call; later calls reuse
            // them and only refresh the brushes and style.
            if (layoutGrid == null)
            {
                layoutGrid = new Grid();
                comboBox = new ComboBox();
                // Editability is read only when the combo box is created, so a later change to
                // inputEnabled does not reach it through this method.
                comboBox.IsEditable = inputEnabled.ExpressionBool;

                captionLabel = new Label();
                // The combo box is added before the label, so the label is the later child in the
                // same grid cell and is drawn over it.
                layoutGrid.Children.Add(comboBox);
                layoutGrid.Children.Add(captionLabel);
            }

            if (Foreground != null)
                comboBox.Foreground = Foreground.SelectedBrush;

            if (Background != null)
            {
                comboBox.Background = Background.SelectedBrush;
                Background.CreateGifBackground(comboBox);
            }

            UpdateComboBoxStyle();

            return layoutGrid;
        }

        public void UpdateComboBoxStyle()
        {
            if (comboBox == null) return;

            comboBox.Style = new Style(typeof(ComboBox), GetObjectStyle("ComboBoxStyle"));
            // Forcing the template to apply makes its named parts exist, so FindName below can
            // locate them.
            comboBox.ApplyTemplate();
            
            // The explicit cast throws if a part with this name is not a ToggleButton; a missing
            // part gives null and ends the method.
            ToggleButton toggleButton = (ToggleButton)comboBox.Template.FindName("toggleButton", comboBox);

            if (toggleButton == null) return;

            toggleButton.ApplyTemplate();

            Border templateRoot = toggleButton.Template.FindName("templateRoot", toggleButton) as Border;

            if (templateRoot == null) return;

            // A missing or negative radius becomes 0, so -3 gives square corners and 5 gives a
            // radius of 5 on all four corners.
            templateRoot.CornerRadius = new CornerRadius(CornerRadius == null || CornerRadius.CornerRadius < 0 ? 0 : CornerRadius.CornerRadius);
        }

        /// <summary>
        /// Load (inicialize) the container
        /// </summary>
        public override void LoadContainer()
        {
            // On the thread named "SaveHTMLThread" nothing is loaded, not even the base container.
            if (System.Threading.Thread.CurrentThread.Name == "SaveHTMLThread")
                return;

            base.LoadContainer();

            foreground.Expression.Container = this;
            background.Expression.Container = this;

            highlightItem.Expression.Container = this;

            inputEnabled.Container = this;

            // At design time both selection bindings always get this container; at runtime they
            // are skipped only when both hold the same non-empty expression, such as "Tag1" for
            // each.
            if (!ConfigSuite.RuntimeConfiguration.Program.IsRuntime
                || (string.IsNullOrEmpty(selectedIndex.Expression.Trim()) && string.IsNullOrEmpty(selectedText.Expression.Trim()))
                || selectedIndex.Expression.Trim() != selectedText.Expression.Trim())
            {
                selectedText.Container = this;
                selectedIndex.Container = this;
            }

            foreach (GText item in comboItems)
                item.LoadContainer(this);

            // Item headers in the items list are bound here, after the combo items.
            foreach (GItem item in itemsList.Items)
                item.Header.Container = this;
        }

        public override void CleanContainer()
        {
            base.CleanContainer();

            // Reverses the container links set in LoadContainer, so the expressions no longer
            // point at this object.
            foreground.Expression.Container = null;
            background.Expression.Container = null;
            highlightItem.Expression.Container = null;

            selectedText.Container = null;
            selectedIndex.Container = null;
            inputEnabled.Container = null;

            foreach (GText item in comboItems)
                item.CleanContainer();
        }
    }
}
