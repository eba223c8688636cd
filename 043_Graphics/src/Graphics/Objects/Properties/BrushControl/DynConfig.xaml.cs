/*
 * Edits a dynamic brush made of a default brush, a condition expression and a grid of
 * value-to-color rows, and writes each change back into the GPropBrush held in SelectedColor. The
 * DynamicColors setter fills the grid with copies of the brush's entries, leaving out any whose
 * Value is null or "_default_". Everywhere else grid row i is paired with model entry i + 1, and a
 * blank trailing row is kept for adding new pairs. Cell edits go through the DataGrid handlers:
 * the row is snapshotted when it becomes current, and CellEditEnding compares against that
 * snapshot to update or append the model entry. Delete, the remove button and RemoveEmptyRow
 * remove at both indexes to keep grid and model aligned, and expression text is checked through a
 * static validation event.
 */
using ConfigSuite.Internationalization;
using Editors.Controls;
using Editors.Dialogs;
using Graphics.Objects;
using Kernel.Logic;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Effects;
using WPFHelpers;
using WPFHelpers.Collections;
using WPFHelpers.Controls;

namespace Graphics.Objects.Properties.BrushControl
{
    /// <summary>
    /// Lógica de interacción para DynConfig.xaml
    /// </summary>
    public partial class DynConfig : UserControl, INotifyPropertyChanged
    {
        private bool showImageTab;
        private bool showGradientTab;
        /// <summary>
        /// True while the last mouse press hit a Border whose DataContext is a grid row, as set by
        /// RegisterMouseDown. While it is set, CurrentCellChanged keeps the earlier snapshot, and
        /// Delete removes whole rows instead of clearing cells.
        /// </summary>
        private bool register;
        /// <summary>
        /// Clone of the row as it was when it became current. CellEditEnding compares against it to
        /// decide whether anything changed and whether the model already holds this row.
        /// </summary>
        private DynamicColorColumns itemOldValue = new DynamicColorColumns();
        private bool isEditingCell;
        /// <summary>
        /// The live grid row being edited, not a copy, so setting its Color or Value changes the
        /// grid row directly.
        /// </summary>
        private DynamicColorColumns editingItem = new DynamicColorColumns();
        /// <summary>
        /// When true, a brush applied to the editing row is committed at once through
        /// CommitEditingColor. It is raised only while COLEditDynamic preloads a picker and while a
        /// key is held down on a BasicColorPicker.
        /// </summary>
        private bool commitOnBrushChange;

        public DynConfig()
        {
            // InitializeComponent has to run first because the DynamicColors setter below reads
            // DialogColorPicker, which is the dcpDefaultColor element built from the XAML.
            InitializeComponent();

            dgColors.ItemsSource = dynamicColors;

            // Subscribed before any property changes, so every DefaultColor notification gets
            // copied into the default color picker.
            PropertyChanged += DynConfig_PropertyChanged;

            // Assigning an empty collection runs the setter, which clears the grid list and leaves
            // one blank row with Index 1 ready for input.
            DynamicColors = new PHIObservableCollectionWpf<DynamicColorColumns>();

            if (SelectedColor != null)
                DynamicColors = SelectedColor.DynamicColors;

            // The setter refills the same collection instance, so this only rebinds the grid to
            // the list it already shows.
            dgColors.ItemsSource = DynamicColors;

            // These handlers drive the custom edit flow: snapshot on cell change, starting edits,
            // committing values and colors, and the F2, typing, Delete and Enter keys.
            dgColors.BeginningEdit += dgColors_BeginningEdit;
            dgColors.CellEditEnding += dgColors_CellEditEnding;
            dgColors.PreviewKeyDown += dgColors_PreviewKeyDown;
            dgColors.CurrentCellChanged += dgColors_CurrentCellChanged;
            dgColors.PreviewMouseDown += RegisterMouseDown;
        }

        #region Dependency Propertys

        /// <summary>
        /// Selects which expression editor is visible. ExpControlVisibility and
        /// ExpItemControlVisibility are derived from it, and ItemControl is also passed to
        /// expression validation.
        /// </summary>
        public enum EnumExpressionType
        {
            Control,
            ItemControl
        }

        #region ExpressionType

        public static readonly DependencyProperty ExpressionTypeProperty =
            DependencyProperty.Register("ExpressionType", typeof(EnumExpressionType), typeof(DynConfig),
                new FrameworkPropertyMetadata(EnumExpressionType.Control, FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, ptyChanged, coerceCallback));

        /// <summary>
        /// Maps null to Control so the property never holds null.
        /// </summary>
        private static object coerceCallback(DependencyObject d, object baseValue)
        {
            if (baseValue == null)
                return EnumExpressionType.Control;

            return baseValue;
        }

        /// <summary>
        /// Routes changes made through the property system, such as bindings, into the CLR setter
        /// so the two visibility notifications fire. The setter's SetValue then sees an equal
        /// value, and the callback is not raised again.
        /// </summary>
        private static void ptyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is DynConfig)
                (d as DynConfig).ExpressionType = (EnumExpressionType)e.NewValue;
        }

        public EnumExpressionType ExpressionType
        {
            get { return (EnumExpressionType)GetValue(ExpressionTypeProperty); }
            set
            {
                SetValue(ExpressionTypeProperty, value);

                OnPropertyChanged("ExpControlVisibility");
                OnPropertyChanged("ExpItemControlVisibility");
            }
        }

        #endregion ExpressionType

        #region SelectedColor

        public static readonly DependencyProperty SelectedColorProperty =
                            DependencyProperty.Register("SelectedColor", typeof(GPropBrush), typeof(DynConfig),
                                new PropertyMetadata(null, ptySelectedColorChanged, coerceSelectedColor));

        /// <summary>
        /// Passes every value through unchanged.
        /// </summary>
        private static object coerceSelectedColor(DependencyObject d, object baseValue)
        {
            return baseValue;
        }

        /// <summary>
        /// Same routing as ptyChanged: a bound value reaches the CLR setter, which loads the brush
        /// into the control.
        /// </summary>
        private static void ptySelectedColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is DynConfig))
                return;

            (d as DynConfig).SelectedColor = e.NewValue as GPropBrush;
        }

        public GPropBrush SelectedColor
        {
            get { return (GPropBrush)GetValue(SelectedColorProperty); }
            set
            {
                SetValue(SelectedColorProperty, value);

                // Null only sets the property; the grid, default color and expression keep their
                // content until CleanControl resets them.
                if (value == null)
                    return;

                // A brush that is already dynamic carries its data. Entry 0 of its DynamicColors
                // is taken as the default brush, and its expression text is cached without going
                // through the Expression setter.
                if (SelectedColor.IsDynamic)
                {
                    defaultColor = SelectedColor.DynamicColors[0].Color;
                    expression = SelectedColor.Expression.Expression;

                    OnPropertyChanged("Expression");
                }
                else
                {
                    // A plain brush is turned into a dynamic one on a clone. The clone keeps the
                    // cached default, or its own entry 0 if none is cached yet, and gets the
                    // cached expression. It is then written back into SelectedColor with SetValue.
                    GPropBrush obj = SelectedColor.Clone() as GPropBrush;

                    obj.IsDynamic = true;
                    obj.IsFillDynamic = false;

                    if (defaultColor == null)
                        defaultColor = obj.DynamicColors[0].Color;

                    // Only rows with both a color and a non-empty value are copied, so the blank
                    // trailing row never reaches the model.
                    foreach (DynamicColorColumns col in DynamicColors)
                        if (col.Color != null && !String.IsNullOrEmpty(col.Value)) obj.DynamicColors.Add(col.Clone() as DynamicColorColumns);

                    obj.DynamicColors[0].Color = defaultColor;
                    obj.Expression.Expression = expression;

                    OnPropertyChanged("Expression");

                    SelectedColor.SetValue(obj, "");
                }

                // The grid is reloaded from the brush only when it has fewer than two rows, which,
                // given the blank trailing row, means no filled rows; otherwise the current rows
                // stay.
                if (DynamicColors.Count < 2)
                    DynamicColors = SelectedColor.DynamicColors;

                // Raising DefaultColor makes DynConfig_PropertyChanged push the cached default
                // into dcpDefaultColor.
                OnPropertyChanged("DefaultColor");
            }
        }

        #endregion SelectedColor

        #region DefaultColor

        private System.Windows.Media.Brush defaultColor;

        public System.Windows.Media.Brush DefaultColor
        {
            get { return defaultColor; }
            set
            {
                // Ignored when no brush is loaded, for null, and when GPropBrush.BrushesEquals
                // finds the new brush equal to the current default.
                if (SelectedColor != null && value != null
                    && (defaultColor == null || !GPropBrush.BrushesEquals(defaultColor, value)))
                {
                    defaultColor = value;

                    // The new default goes into entry 0 and SelectedBrush of a clone, which then
                    // replaces the brush's content through SetValue.
                    GPropBrush objClone = SelectedColor.Clone() as GPropBrush;
                    objClone.DynamicColors[0].Color = defaultColor;
                    objClone.SelectedBrush = defaultColor;

                    if (objClone.SelectedBrush is System.Windows.Media.ImageBrush
                        && ((System.Windows.Media.ImageBrush)objClone.SelectedBrush).ImageSource != null)
                    {
                        objClone.UriToPicture = ((System.Windows.Media.ImageBrush)objClone.SelectedBrush).ImageSource.ToString().Replace("file:///", "");
                        objClone.UpdateImageSource();
                    }

                    SelectedColor.SetValue(objClone, "");

                    OnPropertyChanged("DefaultColor");
                }
            }
        }

        #endregion DefaultColor

        #region AddTransparent

        public static readonly DependencyProperty AddTransparentProperty =
                            DependencyProperty.Register("AddTransparent", typeof(bool), typeof(DynConfig), new PropertyMetadata(false));

        public bool AddTransparent
        {
            get { return (bool)GetValue(AddTransparentProperty); }
            set { SetValue(AddTransparentProperty, value); }
        }

        #endregion AddTransparent

        #region ShowImageTab

        /// <summary>
        /// Plain flags with no change notification. COLEditDynamic and the default picker handlers
        /// copy them into a color picker each time one is used.
        /// </summary>
        public bool ShowImageTab
        {
            get { return showImageTab; }
            set { showImageTab = value; }
        }

        #endregion ShowImageTab

        #region ShowGradientTab

        public bool ShowGradientTab
        {
            get { return showGradientTab; }
            set { showGradientTab = value; }
        }

        #endregion ShowGradientTab

        #region DefaultDialogColorPicker

        /// <summary>
        /// Exposes the dcpDefaultColor picker from the XAML; the DynamicColors setter sets its
        /// image and gradient options.
        /// </summary>
        public DialogColorPicker DialogColorPicker
        {
            get { return dcpDefaultColor; }
        }

        #endregion DefaultDialogColorPicker

        #endregion Dependency Propertys

        #region Internal Properties

        /// <summary>
        /// Grid item source. The DynamicColors setter refills this same instance instead of
        /// replacing it, so the grid binding set in the constructor stays valid.
        /// </summary>
        private WPFHelpers.Collections.PHIObservableCollectionWpf<DynamicColorColumns> dynamicColors = new PHIObservableCollectionWpf<DynamicColorColumns>();

        public PHIObservableCollectionWpf<DynamicColorColumns> DynamicColors
        {
            get
            {
                return this.dynamicColors;
            }
            set
            {
                // Rows are cloned, so grid edits do not reach the model entries directly;
                // CellEditEnding and the delete paths write changes back at grid index + 1. Each
                // copy gets CanAddValue as its duplicate check.
                this.dynamicColors.Clear();

                foreach (DynamicColorColumns column in value)
                    if (column.Value != null && !column.Value.Equals("_default_"))
                    {
                        DynamicColorColumns columnx = column.Clone() as DynamicColorColumns;
                        columnx.RegisterCanAddValue(CanAddValue);
                        dynamicColors.Add(columnx);
                    }

                // With no brush loaded, the default picker offers both image and gradient tabs.
                DialogColorPicker.HasImage = SelectedColor != null ? SelectedColor.HasDynDlgImage : true;
                DialogColorPicker.HasGradient = SelectedColor != null ? SelectedColor.HasDynDlgGrad : true;

                // A blank row is appended in either branch, so the list is never left empty and
                // its last row is where new pairs are entered. With rows present, its Index is the
                // model entry count; a default plus two pairs gives three entries and Index 3.
                // With no rows, it gets Index 1.
                if (DynamicColors.Count > 0)
                {
                    DynamicColorColumns column = new DynamicColorColumns();
                    column.HasImage = SelectedColor != null ? SelectedColor.HasDynDlgImage : true;
                    column.HasGradient = SelectedColor != null ? SelectedColor.HasDynDlgGrad : true;
                    column.Index = SelectedColor.DynamicColors.Count;

                    column.RegisterCanAddValue(CanAddValue);

                    DynamicColors.Add(column);
                }
                else if (DynamicColors.Count == 0)
                {
                    DynamicColorColumns column = new DynamicColorColumns();
                    column.HasImage = SelectedColor != null ? SelectedColor.HasDynDlgImage : true;
                    column.HasGradient = SelectedColor != null ? SelectedColor.HasDynDlgGrad : true;
                    column.Index = 1;

                    column.RegisterCanAddValue(CanAddValue);

                    DynamicColors.Add(column);
                }
            }
        }

        /// <summary>
        /// Cached expression text. The SelectedColor setter fills it directly, and the Expression
        /// setter also copies it into SelectedColor.Expression.
        /// </summary>
        private string expression = "";

        public string Expression
        {
            get
            {
                return expression;
            }
            set
            {
                // Equal text returns at once, so assigning the same expression neither revalidates
                // nor raises a notification.
                if (value == expression)
                    return;

                expression = value;

                if (SelectedColor != null && SelectedColor.Expression != null)
                    SelectedColor.Expression.Expression = expression;

                // Valid text gets a thin gray border with the expression as tooltip. Invalid text
                // gets a red 1.5 border with SelectedColor.Expression.Error as tooltip. Both are
                // skipped while the expression text box does not exist.
                if (ValidExprDynColor(expression))
                {
                    if (TXTExpression != null)
                    {
                        TXTExpression.BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(171, 173, 179));
                        TXTExpression.BorderThickness = new Thickness(1.0);

                        TXTExpression.ToolTip = expression;
                    }
                }
                else if (TXTExpression != null)
                {
                    TXTExpression.BorderBrush = System.Windows.Media.Brushes.Red;
                    TXTExpression.BorderThickness = new Thickness(1.5);

                    TXTExpression.ToolTip = SelectedColor.Expression.Error;
                }

                OnPropertyChanged("Expression");
            }
        }

        /// <summary>
        /// The inner text box of txtExpr, or null before that control exists.
        /// </summary>
        public TextBox TXTExpression
        {
            get
            {
                if (txtExpr != null)
                    return txtExpr.TextBox;

                return null;
            }
        }

        /// <summary>
        /// Static, so its subscribers validate expressions for every DynConfig instance.
        /// </summary>
        public static event ValidateTagExpressionHandler ExpressionBox_ValidateExpressionEvent;

        /// <summary>
        /// Error buffer shared across calls and handed to the validation handlers by reference.
        /// </summary>
        private StringBuilder validationErrors = new StringBuilder();

        /// <summary>
        /// With no handler subscribed, every expression counts as valid. Otherwise the handlers get
        /// the "DynamicColor" context, the text, whether ItemControl mode is on, the error buffer
        /// and a true flag. The result is false whenever the buffer holds any text afterwards.
        /// </summary>
        public bool ValidExprDynColor(string expression)
        {
            bool result = true;

            if (ExpressionBox_ValidateExpressionEvent != null)
            {
                ExpressionBox_ValidateExpressionEvent(
                    "DynamicColor",
                    expression,
                    ExpressionType == EnumExpressionType.ItemControl,
                    ref validationErrors,
                    true);

                if (validationErrors.Length > 0)
                    result = false;
            }

            return result;
        }

        #region Expression Box

        private void ExpressionBox_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            LogicDlg bDlg;

            // The DataContext's text, compared in upper case, chooses the dialog. If it contains
            // "MTV", the "Logic" editor with a "(ref object val, int index)" signature is used;
            // otherwise the "DynConfig" editor.
            if (DataContext != null && DataContext.ToString().ToUpper().Contains("MTV"))
                bDlg = new LogicDlg("Logic", "(ref object val, int index)", true, true);
            else
                bDlg = new LogicDlg("DynConfig", true, false, false);

            bDlg.SourceCode = Expression;

            // The nearest window ancestor becomes the owner, so the modal dialog opens centered
            // over it.
            Window owner = WPFHelper.GetVisualParent<Window>(this);

            bDlg.Owner = owner;

            bDlg.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            // Closed is subscribed before ShowDialog so BDlg_Closed can copy the result back when
            // the modal dialog ends.
            bDlg.Closed += BDlg_Closed;

            bDlg.ShowDialog();

            // Marks the click handled so it stops here instead of continuing on to the text box.
            e.Handled = true;
        }

        /// <summary>
        /// Copies the edited code back only when the dialog reports m_bDialogResult. Assigning
        /// through Expression revalidates the text and updates SelectedColor.Expression.
        /// </summary>
        private void BDlg_Closed(object sender, EventArgs e)
        {
            LogicDlg bDlg = sender as LogicDlg;

            if (Expression != null && bDlg.m_bDialogResult)
                Expression = bDlg.SourceCode;
        }

        #endregion Expression Box

        /// <summary>
        /// Resets the control to empty. The fields are cleared directly rather than through the
        /// DefaultColor and Expression setters: the first ignores null, and the second would
        /// validate and restyle the text box.
        /// </summary>
        public void CleanControl()
        {
            SetValue(SelectedColorProperty, null);

            defaultColor = null;
            expression = "";

            OnPropertyChanged("Expression");

            // This leaves the grid with no rows, not even the blank trailing row, until
            // DynamicColors is assigned again.
            dynamicColors.Clear();

            isEditingCell = false;
            itemOldValue = new DynamicColorColumns();
            editingItem = new DynamicColorColumns();
        }

        /// <summary>
        /// The accessors combine or remove the delegate in a compare-and-swap loop.
        /// Interlocked.CompareExchange stores the new delegate only if the field still holds the
        /// value read, and otherwise the loop retries with the fresh value.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler h, t;

                do
                {
                    h = this.propertyChangedHandler;
                    t = (PropertyChangedEventHandler)Delegate.Combine(h, value);
                }
                while (Interlocked.CompareExchange(ref this.propertyChangedHandler, t, h) != h);
            }
            remove
            {
                PropertyChangedEventHandler h, t;

                do
                {
                    h = this.propertyChangedHandler;
                    t = (PropertyChangedEventHandler)Delegate.Remove(h, value);
                }
                while (Interlocked.CompareExchange(ref this.propertyChangedHandler, t, h) != h);
            }
        }

        private PropertyChangedEventHandler propertyChangedHandler;

        /// <summary>
        /// Raises PropertyChanged for the named property; nothing happens when there are no
        /// subscribers.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (this.propertyChangedHandler != null)
                this.propertyChangedHandler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Subscribes a handler after removing every subscription with the same target method, so
        /// repeated calls leave that method subscribed once. Matching is by method only, so the
        /// same method bound to another object is removed too. Does nothing while
        /// LogicalCompiler.ValidatingApplication is true.
        /// </summary>
        public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (LogicalCompiler.ValidatingApplication)
                return;

            if (propertyChangedHandler != null)
            {
                var lst = propertyChangedHandler.GetInvocationList();

                for (int i = 0; i < lst.Length; i++)
                {
                    var d = lst[i];
                    if (d.Method == handler.Method)
                        this.PropertyChanged -= (PropertyChangedEventHandler)d;
                }
            }

            this.PropertyChanged += handler;
        }

        /// <summary>
        /// Removes every subscription that shares the handler's method, whatever object it is bound
        /// to.
        /// </summary>
        public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (propertyChangedHandler == null)
                return;

            var lst = propertyChangedHandler.GetInvocationList();

            for (int i = 0; i < lst.Length; i++)
            {
                var d = lst[i];
                if (d.Method == handler.Method)
                    this.PropertyChanged -= (PropertyChangedEventHandler)d;
            }
        }

        #endregion Internal Properties

        #region XAML Interactions

        /// <summary>
        /// Sets register when the press hit a Border whose DataContext is a grid row, and clears it
        /// for any other press. As a preview event it runs before the grid moves its current cell,
        /// so the flag is already set when CurrentCellChanged fires.
        /// </summary>
        private void RegisterMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.OriginalSource is Border && ((Border)e.OriginalSource).DataContext is DynamicColorColumns)
            {
                this.register = true;
                return;
            }

            this.register = false;
        }

        private void DialogColorPicker_SelectedBrushChanged(System.Windows.Media.Brush selectedBrush)
        {
            ApplyBrushToEditingItem(selectedBrush);
        }

        /// <summary>
        /// Sets the brush on the live editing row. The grid commit follows at once only when
        /// commitOnBrushChange is set; otherwise it waits for the normal end of the cell edit.
        /// </summary>
        private void ApplyBrushToEditingItem(System.Windows.Media.Brush brush)
        {
            EditingItem.Color = brush;

            if (commitOnBrushChange)
                CommitEditingColor();
        }

        /// <summary>
        /// Keeps the default color picker in step with DefaultColor after each change notification.
        /// </summary>
        private void DynConfig_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("DefaultColor"))
                dcpDefaultColor.SelectedBrush = DefaultColor;
        }

        /// <summary>
        /// Compares brushes by their text form, e.g. two solid brushes that both print "#FFFF0000"
        /// count as equal, and assigns only when the text differs. Both DefaultColor and brush must
        /// be non-null here.
        /// </summary>
        private void UpdateDefaultColor(System.Windows.Media.Brush brush)
        {
            if (DefaultColor.ToString().Equals(brush.ToString()))
                return;

            DefaultColor = brush;
        }

        #endregion XAML Interactions

        public DynamicColorColumns ItemOldValue
        {
            get { return itemOldValue; }
        }

        public bool IsEditingCell
        {
            get { return isEditingCell; }
        }

        /// <summary>
        /// Position of EditingItem in the grid items, or -1 when it is not among them.
        /// </summary>
        public int EditingIndex
        {
            get
            {
                return dgColors.Items.IndexOf(EditingItem);
            }
        }

        public DynamicColorColumns EditingItem
        {
            get
            {
                return editingItem;
            }
            set
            {
                editingItem = value;
            }
        }

        /// <summary>
        /// Puts a cell into edit mode and readies its editor. ApplyTemplate and UpdateLayout build
        /// the editing template's visual tree now, so the FindVisualChild searches can find the
        /// editors. The first match wins: a DialogColorPicker, then a ComboBox with a
        /// BasicColorPicker, then a TextBox.
        /// </summary>
        private void COLEditDynamic(DataGridCell cell)
        {
            cell.IsEditing = true;
            isEditingCell = true;
            ContentPresenter cPresenter = cell.Content as ContentPresenter;
            cPresenter.ApplyTemplate();
            cPresenter.UpdateLayout();

            DialogColorPicker dlgColorPicker = WPFHelper.FindVisualChild<DialogColorPicker>(cPresenter);

            // The picker gets the tab options and the row's brush, or white when the row has none.
            // commitOnBrushChange is raised only around that assignment, so a brush-change
            // notification caused by it commits right away.
            if (dlgColorPicker != null)
            {
                dlgColorPicker.HasGradient = ShowGradientTab;
                dlgColorPicker.HasImage = ShowImageTab;

                commitOnBrushChange = true;

                if ((dgColors.CurrentItem as DynamicColorColumns).Color != null)
                    dlgColorPicker.SelectedBrush = (dgColors.CurrentItem as DynamicColorColumns).Color;
                else
                    dlgColorPicker.SelectedBrush = System.Windows.Media.Brushes.White;

                commitOnBrushChange = false;

                return;
            }

            // In the basic picker, a row without a color first gets Transparent, which can
            // complete the last row and add a new blank one. The picker then shows the row's
            // color, and the combo box takes focus.
            ComboBox cBox = WPFHelper.FindVisualChild<ComboBox>(cPresenter);
            if (cBox != null)
            {
                BasicColorPicker basicColorPicker = WPFHelper.FindVisualChild<BasicColorPicker>(cPresenter);

                if ((dgColors.CurrentItem as DynamicColorColumns).Color == null)
                {
                    (dgColors.CurrentItem as DynamicColorColumns).Color = System.Windows.Media.Brushes.Transparent;

                    AddNewRowIfLast();
                }

                basicColorPicker.BasicSelectedColor = (dgColors.CurrentItem as DynamicColorColumns).Color;

                cBox.Focus();

                return;
            }

            TextBox tBox = WPFHelper.FindVisualChild<TextBox>(cPresenter);
            if (tBox != null)
                tBox.Focus();
        }

        private void dgColors_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            // Finds the cell from the current item's row and the edited column's display position,
            // then starts the custom edit on it.
            DataGridCell cell = WPFHelpers.DataGridHelper.GetCell(dgColors, dgColors.Items.IndexOf(dgColors.CurrentItem), e.Column.DisplayIndex);

            if (cell != null) COLEditDynamic(cell);
        }

        /// <summary>
        /// Writes a finished edit back to the model. If the model holds the snapshot, entry grid
        /// index + 1 is updated; otherwise a clone of the row is appended. After a write, the
        /// snapshot is refreshed, the cell leaves edit mode, and a blank row is added if needed.
        /// Any exception ends the handler silently.
        /// </summary>
        private void dgColors_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            if (!(e.Row.Item is DynamicColorColumns))
                return;

            isEditingCell = false;

            DataGridCell cell = null;

            var ctPre = e.EditingElement as ContentPresenter;

            try
            {
                if (e.Column.Header.Equals(StringTable.DynamicColorHeaderValue))
                {
                    cell = WPFHelpers.DataGridHelper.GetCell(dgColors, DynamicColors.IndexOf(EditingItem), 0);

                    PhiTextBox tBox = WPFHelper.FindVisualChild<PhiTextBox>(ctPre);

                    if (tBox != null)
                    {
                        // A value already used by another row stops the commit here, before
                        // anything is written.
                        if (!CanAddValue(e.Row.Item as DynamicColorColumns))
                            return;

                        // When the box's Valor differs from the snapshot value, the box's Text
                        // becomes the row's value, and the model entry is updated or a clone
                        // appended.
                        if (tBox.Valor != itemOldValue.Value)
                        {
                            ((DynamicColorColumns)e.Row.Item).Value = tBox.Text;

                            if (SelectedColor.DynamicColors.Contains(itemOldValue))
                                SelectedColor.DynamicColors[DynamicColors.IndexOf(EditingItem) + 1].Value = ((DynamicColorColumns)e.Row.Item).Value;
                            else
                                SelectedColor.DynamicColors.Add((EditingItem.Clone() as DynamicColorColumns));
                        }

                        // Unchanged text returns before the snapshot refresh and the new-row
                        // check.
                        if (tBox.Text == itemOldValue.Value)
                            return;
                    }
                }
                else if (e.Column.Header.Equals(StringTable.DynamicColorHeaderColor))
                {
                    cell = WPFHelpers.DataGridHelper.GetCell(dgColors, DynamicColors.IndexOf(EditingItem), 1);

                    // When both the editing row and the row item still have the snapshot color,
                    // nothing changed and the handler returns. A changed color updates model entry
                    // index + 1 or appends a clone of the row.
                    if (EditingItem.IsColorEquals(itemOldValue.Color))
                    {
                        if (((DynamicColorColumns)e.Row.Item).IsColorEquals(itemOldValue.Color))
                            return;
                    }
                    else if (SelectedColor.DynamicColors.Contains(itemOldValue))
                        SelectedColor.DynamicColors[DynamicColors.IndexOf(EditingItem) + 1].Color = ((DynamicColorColumns)e.Row.Item).Color;
                    else
                        SelectedColor.DynamicColors.Add((EditingItem.Clone() as DynamicColorColumns));
                }

                // The fresh snapshot makes the next edit of this row compare against what was just
                // committed.
                if (EditingItem != null)
                    itemOldValue = (DynamicColorColumns)EditingItem.Clone();

                if (cell != null)
                    cell.IsEditing = false;

                AddNewRowIfLast();
            }
            catch
            {
                return;
            }
        }

        /// <summary>
        /// Snapshots the row that becomes current: a clone goes into itemOldValue and the live row
        /// into EditingItem. Skipped for non-row items and while register is set, so a press on a
        /// row's Border keeps the earlier snapshot.
        /// </summary>
        private void dgColors_CurrentCellChanged(object sender, EventArgs e)
        {
            DataGrid grid = sender as DataGrid;

            if (!(grid.CurrentCell.Item is DynamicColorColumns))
                return;

            if (register)
                return;

            itemOldValue = (DynamicColorColumns)((DynamicColorColumns)grid.CurrentCell.Item).Clone();
            EditingItem = (DynamicColorColumns)grid.CurrentCell.Item;
        }

        /// <summary>
        /// Adds a blank row only outside undo/redo, and only when the editing row is last and has
        /// both a non-empty value and a color. The new row's Index is the model entry count; a
        /// default plus two pairs gives Index 3.
        /// </summary>
        private void AddNewRowIfLast()
        {
            if (SelectedColor.InUndoRedo)
                return;

            if (DynamicColors.IndexOf(EditingItem) != DynamicColors.Count - 1)
                return;

            if (String.IsNullOrEmpty(EditingItem.Value))
                return;

            if (EditingItem.IsColorEquals(null))
                return;

            DynamicColorColumns column = new DynamicColorColumns();
            column.Index = SelectedColor.DynamicColors.Count;

            column.RegisterCanAddValue(CanAddValue);

            DynamicColors.Add(column);
        }

        /// <summary>
        /// Removes a row that has neither a value nor a color, unless it is the trailing row. The
        /// model entry at grid index + 1 is removed while the row is still in the grid, so its
        /// index can be found; the grid row is removed afterwards.
        /// </summary>
        private void RemoveEmptyRow(ContentPresenter a)
        {
            DynamicColorColumns column;

            if (a != null && a.Content is DynamicColorColumns)
                column = a.Content as DynamicColorColumns;
            else
                return;

            if (!String.IsNullOrEmpty(column.Value))
                return;

            if (column.Color != null)
                return;

            if (DynamicColors.IndexOf(column) == DynamicColors.Count() - 1)
                return;

            SelectedColor.DynamicColors.RemoveAt(DynamicColors.IndexOf(column) + 1);

            DynamicColors.RemoveAt(DynamicColors.IndexOf(column));
        }

        /// <summary>
        /// Grid keys are handled in this order: F2, typing keys, Delete, Enter. F2 opens only the
        /// Value column, with the caret at the end of the text, and is always marked handled.
        /// </summary>
        private void dgColors_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            DataGrid grid = (DataGrid)sender;

            if (e.Key == Key.F2)
            {
                DataGridCell cell = WPFHelpers.DataGridHelper.GetCell(dgColors, DynamicColors.IndexOf(grid.CurrentItem as DynamicColorColumns), grid.CurrentColumn.DisplayIndex);

                if (cell.Column.Header.Equals(StringTable.DynamicColorHeaderValue))
                {
                    cell.IsEditing = true;

                    ContentPresenter container = cell.Content as ContentPresenter;

                    container.ApplyTemplate();
                    container.UpdateLayout();
                    TextBox tBox = WPFHelper.FindVisualChild<TextBox>(container);

                    if (tBox != null)
                    {
                        tBox.CaretIndex = tBox.Text.Length;
                        tBox.Focus();
                    }
                }

                e.Handled = true;
                return;
            }

            // Typing on a row that is not already being edited starts an edit. Typing keys are the
            // D0 to Z range, NumPad0 to Divide, and OemSemicolon to OemBackslash; a lone Ctrl or
            // Alt modifier suppresses this. A cell that was not yet editing has its text box
            // emptied first.
            if (DynamicColors.IndexOf(grid.CurrentItem as DynamicColorColumns) > -1)
            {
                if (isEditingCell)
                    return;

                bool isTypingKey = (e.Key >= Key.D0 && e.Key <= Key.Z)
                    || (e.Key >= Key.NumPad0 && e.Key <= Key.Divide)
                    || (e.Key >= Key.OemSemicolon && e.Key <= Key.OemBackslash);

                if (Keyboard.Modifiers != ModifierKeys.Control
                    && Keyboard.Modifiers != ModifierKeys.Alt
                    && e.Key != Key.Delete
                    && isTypingKey)
                {
                    DataGridCell cell = WPFHelpers.DataGridHelper.GetCell(dgColors, DynamicColors.IndexOf(grid.CurrentItem as DynamicColorColumns), grid.CurrentColumn.DisplayIndex);

                    if (cell != null)
                    {
                        if (!cell.IsEditing)
                        {
                            cell.IsEditing = true;

                            ContentPresenter container = cell.Content as ContentPresenter;

                            container.ApplyTemplate();
                            container.UpdateLayout();

                            TextBox textBox = WPFHelper.FindVisualChild<TextBox>(container);

                            if (textBox != null)
                                textBox.Text = "";
                        }

                        COLEditDynamic(cell);
                    }
                }
            }

            // Delete clears the selected cells inside one compound undo step on the GView hosting
            // the brush's graphic object, when there is one. The selected cells are copied to a
            // list first, because rows removed in the loop change SelectedCells.
            if (e.Key == Key.Delete)
            {
                bool compoundDo = false;
                GView viewer = null;

                if (SelectedColor != null && SelectedColor.Expression.Container is IGraphicObject)
                    viewer = WPFHelper.GetVisualParent<GView>((SelectedColor.Expression.Container as IGraphicObject).Component);

                if (viewer != null)
                {
                    viewer.BeginCompoundDo();
                    compoundDo = true;
                }

                foreach (DataGridCellInfo cellInfo in new List<DataGridCellInfo>(dgColors.SelectedCells))
                {
                    EditingItem = cellInfo.Item as DynamicColorColumns;

                    int index = DynamicColors.IndexOf(EditingItem);

                    if (index == -1)
                        continue;

                    // After a press on a row's Border, the whole row is removed from both grid and
                    // model, except the trailing blank row.
                    if (register)
                    {
                        if (index != DynamicColors.Count - 1)
                        {
                            DynamicColors.RemoveAt(index);
                            SelectedColor.DynamicColors.RemoveAt(index + 1);
                        }

                        continue;
                    }

                    DataGridCell cell = WPFHelpers.DataGridHelper.GetCell(dgColors, index, cellInfo.Column.DisplayIndex);

                    // Rows that the model does not contain are left untouched.
                    if (!SelectedColor.DynamicColors.Contains(EditingItem))
                        continue;

                    cell.IsEditing = true;

                    ContentPresenter container = cell.Content as ContentPresenter;

                    container.ApplyTemplate();
                    container.UpdateLayout();

                    // Clearing the value empties Value and WriteValue in the row and in model
                    // entry index + 1. Clearing the color sets the row's color to null but the
                    // model's to Transparent. Display column 2 clears both in the row. A row left
                    // with neither value nor color is then removed.
                    if (cell.Column.Header.Equals(StringTable.DynamicColorHeaderValue))
                    {
                        if (EditingItem.Value != "")
                        {
                            EditingItem.Value = "";
                            SelectedColor.DynamicColors[DynamicColors.IndexOf(EditingItem) + 1].Value = "";
                            SelectedColor.DynamicColors[DynamicColors.IndexOf(EditingItem) + 1].WriteValue = "";
                            ((DynamicColorColumns)((ContentPresenter)cell.Content).Content).WriteValue = "";

                            if (EditingItem.Color == null)
                                RemoveEmptyRow(container);
                        }
                    }
                    else if (cell.Column.Header.Equals(StringTable.DynamicColorHeaderColor))
                    {
                        if (EditingItem.Color != null)
                        {
                            EditingItem.Color = null;
                            SelectedColor.DynamicColors[DynamicColors.IndexOf(EditingItem) + 1].Color = System.Windows.Media.Brushes.Transparent;

                            if (String.IsNullOrEmpty(EditingItem.Value))
                                RemoveEmptyRow(container);
                        }
                    }
                    else if (cell.Column.DisplayIndex == 2)
                    {
                        EditingItem.Value = null;
                        EditingItem.Color = null;

                        RemoveEmptyRow(container);
                    }

                    cell.IsEditing = false;
                }

                if (compoundDo && viewer != null)
                    viewer.EndCompoundDo();

                e.Handled = true;
                return;
            }

            // Enter with exactly one selected cell starts editing that cell and is marked handled;
            // other keys fall through to the grid.
            if (e.Key != Key.Enter)
                return;

            if (grid.SelectedCells.Count == 1)
            {
                DataGridCell cellx = WPFHelpers.DataGridHelper.GetCell(dgColors, DynamicColors.IndexOf(grid.CurrentItem as DynamicColorColumns), grid.CurrentColumn.DisplayIndex);

                if (cellx != null)
                    COLEditDynamic(cellx);

                e.Handled = true;
            }
        }

        /// <summary>
        /// Removes the row hosting the clicked button from the model at grid index + 1 and from the
        /// grid. This happens only when the row has both a value and a color and is not the last
        /// row.
        /// </summary>
        private void RemoveButton_Click(object sender, RoutedEventArgs e)
        {
            if (!(sender is Button))
                return;

            ContentPresenter presenter = WPFHelper.GetVisualParent<ContentPresenter>(sender as System.Windows.Media.Visual);

            if (presenter == null || !(presenter.Content is DynamicColorColumns))
                return;

            DynamicColorColumns column = presenter.Content as DynamicColorColumns;

            if (column.Value != null && column.Color != null)
            {
                if (DynamicColors.IndexOf(column) == DynamicColors.Count() - 1)
                    return;

                SelectedColor.DynamicColors.RemoveAt(DynamicColors.IndexOf(column) + 1);

                DynamicColors.RemoveAt(DynamicColors.IndexOf(column));
            }
        }

        #region Visibilties

        /// <summary>
        /// Computed from ExpressionType; the setter ignores the assigned value and only raises the
        /// notification.
        /// </summary>
        public Visibility ExpControlVisibility
        {
            get
            {
                if (ExpressionType == EnumExpressionType.ItemControl)
                    return System.Windows.Visibility.Collapsed;
                else
                    return System.Windows.Visibility.Visible;
            }
            set
            {
                OnPropertyChanged("ExpControlVisibility");
            }
        }

        public Visibility ExpItemControlVisibility
        {
            get
            {
                if (ExpressionType == EnumExpressionType.ItemControl)
                    return System.Windows.Visibility.Visible;
                else
                    return System.Windows.Visibility.Collapsed;
            }
            set
            {
                OnPropertyChanged("ExpItemControlVisibility");
            }
        }

        #endregion Visibilties

        /// <summary>
        /// Copies the current tab options into the default picker on each key press, and below on
        /// each mouse press, before the picker handles the input.
        /// </summary>
        private void DefaultBasicColorPicker_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (!(sender is DialogColorPicker))
                return;

            (sender as DialogColorPicker).HasGradient = ShowGradientTab;
            (sender as DialogColorPicker).HasImage = ShowImageTab;
        }

        private void DefaultBasicColorPicker_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (!(sender is DialogColorPicker))
                return;

            (sender as DialogColorPicker).HasGradient = ShowGradientTab;
            (sender as DialogColorPicker).HasImage = ShowImageTab;
        }

        /// <summary>
        /// True when any model entry, entry 0 included, has exactly this Value.
        /// </summary>
        private bool ContainsValue(string m_Text)
        {
            foreach (var dynamicColorColumns in SelectedColor.DynamicColors)
            {
                if (dynamicColorColumns.Value.Equals(m_Text))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// A row may take its pending WriteValue only if no other grid row, compared with Equals,
        /// already has it as Value. Rows "1" and "2" with the second getting WriteValue "1" give
        /// false; a null row also gives false.
        /// </summary>
        private bool CanAddValue(DynamicColorColumns a)
        {
            if (a == null)
                return false;

            foreach (DynamicColorColumns b in dgColors.Items)
            {
                if (a.Equals(b))
                    continue;

                if (b.Value == a.WriteValue)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Commits the editing row's color by calling dgColors_CellEditEnding directly for its
        /// color cell (column 1) with a Commit action. It then ends the edit and clears
        /// commitOnBrushChange. If the cell is not found, nothing happens.
        /// </summary>
        private void CommitEditingColor()
        {
            DataGridCell cell = null;
            DataGridRow dataGridRow = WPFHelpers.DataGridHelper.GetRow(dgColors, DynamicColors.IndexOf(EditingItem));

            cell = WPFHelpers.DataGridHelper.GetCell(dgColors, DynamicColors.IndexOf(EditingItem), 1);

            if (cell == null)
                return;

            dgColors_CellEditEnding(dgColors, new DataGridCellEditEndingEventArgs(cell.Column, dataGridRow, cell.Content as FrameworkElement, DataGridEditAction.Commit));

            cell.IsEditing = false;

            commitOnBrushChange = false;
        }

        /// <summary>
        /// While a key is down on the basic picker, brush changes commit at once, and Enter commits
        /// explicitly. The key-up handler below lowers the flag again.
        /// </summary>
        private void BasicColorPicker_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            _ = (BasicColorPicker)sender;

            commitOnBrushChange = true;

            if (e.Key == Key.Enter)
                CommitEditingColor();
        }

        private void BasicColorPicker_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            commitOnBrushChange = false;
        }
    }
}
