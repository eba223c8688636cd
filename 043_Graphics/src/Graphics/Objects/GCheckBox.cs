/*
 * Shows a WPF check box with a caption and keeps its serialized settings: the tag, caption
 * expression, font, three-state flag, brushes, decimal places and e-signature settings.
 * CreateComponent builds a Grid holding a CheckBox and a caption Label once, then reapplies font
 * and brushes on each call. LoadContainer and CleanContainer attach this object to its expression
 * fields and detach it again. LoadComponentData then applies brushes and the caption, and, when
 * subscribed, hooks the box's check events. It also snapshots the checked state, so that
 * OnCheckChanged can undo a user's toggle while permissions are read-only.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Threading;
using ConfigSuite.RuntimeConfiguration;
using ConfigSuite.AttributeHelper;
using ConfigSuite.Security;
using ConfigSuite.Internationalization;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using Kernel.Tag;
using Kernel.Security;
using Kernel.Logic;
using Graphics.Objects.Properties;

namespace Graphics.Objects
{
    [DataContract(Name = "GCheckBox", Namespace = "Graphics.Objects")]
    [AttributeDisplayName("DisplayName_GCheckBox")]
    public partial class GCheckBox : AbstractGObjectWithActionRotatable, ICloneable, INumberOfDecimals, IEventHandler, IScriptSetText
    {
        [DataMember(Name = "Expression")]
        private GPropEditTag expressionTag = new GPropEditTag();
        [DataMember(Name = "Text")]
        private GExpr textExpression = new GExpr();
        [DataMember(Name = "Format")]
        private GFont fontFormat = new GFont();
        [DataMember(Name = "IsThreeState", IsRequired = false)]
        private GPropBool isThreeState = new GPropBool();
        [DataMember(Name = "Foreground", IsRequired = false)]
        private GPropBrush foregroundBrush = new GPropBrush();
        [DataMember(Name = "Background", IsRequired = false)]
        private GPropBrush backgroundBrush = new GPropBrush();
        [DataMember(Name = "SelectionBorder", IsRequired = false)]
        private GPropBrush selectionBorderBrush = new GPropBrush();
        [DataMember(Name = "NumberOfDecimals")]
        private GNumberOfDecimals numberOfDecimals = new GNumberOfDecimals() { UseDefault = true };
        [DataMember(Name = "Esign")]
        private GEsignConfig esignConfig = new GEsignConfig();
        /// <summary>
        /// The check box, grid and label are created together in CreateComponent; the check box is
        /// added first, so it is the grid's child 0, and LoadComponentData depends on that index.
        /// </summary>
        private CheckBox checkBox;
        private Grid grid;
        private Label captionLabel;
        /// <summary>
        /// Holds the last accepted checked value that OnCheckChanged restores; it is nullable
        /// because a three-state box can be indeterminate (null).
        /// </summary>
        private bool? checkedState = false;
        private GBrushes brushes;

        /// <summary>
        /// Sets the defaults a new instance starts with: caption "Check Box", black text,
        /// transparent background and selection border, and no e-signature.
        /// </summary>
        public GCheckBox()
        {
            textExpression.Expression = "Check Box";
            textExpression.AcceptDoubleTagIdentifier = true;
            textExpression.HasLanguage = true;
            foregroundBrush.ShowImage = Visibility.Collapsed;
            backgroundBrush.SelectedBrush = System.Windows.Media.Brushes.Transparent;
            selectionBorderBrush.SelectedBrush = System.Windows.Media.Brushes.Transparent;
            esignConfig.HasEsign = false;
            foregroundBrush.SelectedBrush = System.Windows.Media.Brushes.Black;
        }


        #region Properties

        /// <summary>
        /// Prefixo de tradução do objeto no arquivo de idioma padrão
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override string NamePrefix
        {
            get
            {
                return StringTable.GCheckBox_NamePrefix;
            }
        }

        #endregion

        protected override FrameworkElement CreateComponent()
        {
            if (disposed)
                return null;

            // The controls are built only on the first call; later calls reuse them and only
            // reapply font and brushes.
            if (grid == null)
            {
                grid = new Grid();
                checkBox = new CheckBox();
                captionLabel = new Label();
                grid.Children.Add(checkBox);
                grid.Children.Add(captionLabel);
            }

            checkBox.FontFamily = fontFormat.GetFontFamily();
            fontFormat.Load(checkBox);

            Tag.IsEnabled = true;

            if (Foreground != null)
                checkBox.Foreground = Foreground.SelectedBrush;

            if (Background != null)
            {
                grid.Background = Background.SelectedBrush;

                Background.CreateGifBackground(grid);
            }

            if (SelectionBorder != null)
            {
                checkBox.Background = Background.SelectedBrush;
                Background.CreateGifBackground(checkBox);
            }

            return (grid);
        }

        public override void LoadContainer()
        {
            // Returns before any container links are set when the current thread is named
            // "SaveHTMLThread".
            if (Thread.CurrentThread.Name == "SaveHTMLThread")
                return;

            base.LoadContainer();
            foregroundBrush.Expression.Container = this;
            backgroundBrush.Expression.Container = this;

            // The selection border brush is null-checked here, unlike the other two brushes.
            if (selectionBorderBrush != null)
                selectionBorderBrush.Expression.Container = this;

            expressionTag.Container = this;
            textExpression.Container = this;
        }

        public override void CleanContainer()
        {
            base.CleanContainer();
            foregroundBrush.Expression.Container = null;
            backgroundBrush.Expression.Container = null;

            if (selectionBorderBrush != null)
                selectionBorderBrush.Expression.Container = null;

            expressionTag.Container = null;

            textExpression.Container = null;
        }

        protected override void LoadComponentData()
        {
            // Nothing is loaded unless CheckViability returns true.
            if (CheckViability())
            {
                textExpression.AcceptReservedWords = true;
                base.LoadComponentData();

                // The subscribed branch styles Component and hooks events; otherwise, outside
                // runtime, only ContentControlComponent is styled.
                if (IsSubscribed)
                {
                    // A brush whose DynamicChanged flag is set is skipped, so a value that was set
                    // dynamically is not overwritten by the configured brush.
                    if (!foregroundBrush.DynamicChanged)
                        ((CheckBox)((Grid)Component).Children[0]).Foreground = foregroundBrush.SelectedBrush;

                    if (!backgroundBrush.DynamicChanged)
                    {
                        ((Grid)Component).Background = backgroundBrush.SelectedBrush;
                        backgroundBrush.CreateGifBackground((Grid)Component);
                    }

                    if ((selectionBorderBrush != null) && (!selectionBorderBrush.DynamicChanged))
                        ((CheckBox)((Grid)Component).Children[0]).Background = selectionBorderBrush.SelectedBrush;

                    // Both Checked and Unchecked go to the same handler, so either direction of
                    // toggle can be reverted.
                    checkBox.Checked += OnCheckChanged;
                    checkBox.Unchecked += OnCheckChanged;
                    // The snapshot is taken here, after the handlers are attached, and becomes the
                    // value OnCheckChanged restores.
                    checkedState = checkBox.IsChecked;
                }
                else if (!Program.IsRuntime && ContentControlComponent != null)
                {
                    if (!foregroundBrush.DynamicChanged)
                        ((CheckBox)((Grid)ContentControlComponent).Children[0]).Foreground = foregroundBrush.SelectedBrush;

                    if (!backgroundBrush.DynamicChanged)
                    {
                        ((Grid)ContentControlComponent).Background = backgroundBrush.SelectedBrush;
                        backgroundBrush.CreateGifBackground((Grid)ContentControlComponent);
                    }

                    if ((selectionBorderBrush != null) && (!selectionBorderBrush.DynamicChanged))
                    {
                        ((CheckBox)((Grid)ContentControlComponent).Children[0]).Background = selectionBorderBrush.SelectedBrush;
                    }
                }

                UpdateText();

                if (IsSubscribed)
                {
                    checkBox.IsThreeState = IsThreeState.Value;

                    // An OnOpenValue is applied once and then cleared, so a later load does not
                    // apply it again.
                    if (Expression.OnOpenValue != null)
                    {
                        Expression.Expression = Expression.OnOpenValue;
                        Expression.OnOpenValue = null;
                    }

                    if (Tag.OnOpenValue != null)
                    {
                        Tag.Expression = Tag.OnOpenValue;
                        Tag.OnOpenValue = null;
                    }
                }

                // Image sources are refreshed whether or not the object is subscribed.
                Background.UpdateImageSource();
                Foreground.UpdateImageSource();

                if (SelectionBorder != null)
                    SelectionBorder.UpdateImageSource();
            }
        }

        /// <summary>
        /// In read-only mode, writes the snapshot back. For example, with checkedState true, a user
        /// uncheck raises Unchecked, and IsChecked is reset to true; that raises Checked, whose
        /// handler sets true again, and since the value no longer changes, no further events
        /// follow.
        /// </summary>
        private void OnCheckChanged(object sender, RoutedEventArgs e)
        {
            if ((PermissionHandler.IsReadOnly()))
                checkBox.IsChecked = checkedState;
        }


        /// <summary>
        /// Toggles the box only when edit permission allows it and IsEnabled evaluates true, and
        /// only on KeyDown. Negating a bool? leaves null as null, so true becomes false but
        /// indeterminate stays indeterminate.
        /// </summary>
        public override void ExecuteHotKey(GHotKeys hotKey, HotKeyExecuteAction action)
        {
            if (PermissionHandler.CanEditDoAction(this))
            {
                if (IsEnabled.ExpressionBool)
                {
                    base.ExecuteHotKey(hotKey, action);

                    if (action == HotKeyExecuteAction.KeyDown)
                    {
                        checkBox.IsChecked = !checkBox.IsChecked;
                    }
                }
            }
        }

        /// <summary>
        /// When read-only, queues CaptureCheckedState on the object's dispatcher with BeginInvoke;
        /// it runs later on that dispatcher's thread, not inside this call.
        /// </summary>
        public override void UpdateReadOnlyComponents()
        {
            if (PermissionHandler.IsReadOnly())
            {
                ((System.Windows.Threading.Dispatcher)DispatcherObject).BeginInvoke(new Action(CaptureCheckedState));
            }
        }

        /// <summary>
        /// Adds the font's logical units after the base class has added its own.
        /// </summary>
        public override void GetLogics(IList<ILogicalUnit> units)
        {
            base.GetLogics(units);
            fontFormat.GetLogics(units);
        }
    }
}
