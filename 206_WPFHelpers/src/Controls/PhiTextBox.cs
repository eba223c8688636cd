/*
 * A tag-aware text entry control that keeps a committed string, Valor, apart from the text being
 * typed, and commits it through UpdateValue and SetValor on Enter, Ctrl+S or loss of focus. Text
 * is bound to Valor. Valor's own bindings use an explicit trigger, so OnValorChanged pushes each
 * commit to the source and may read it back; a bound view model therefore sees edits at commit
 * time. SetValor logs a warning for values that fail the reserved-word check, can leave a stored
 * null in place, and turns the inner text black when TagManager resolves it to a tag. The
 * tb-prefixed properties and the Focus, SelectAll and length members forward settings to ACBox's
 * inner TextBox when it exists. Otherwise they stage them on ACBox Start properties or on a
 * one-shot IsVisibleChanged handler. Escape restores the last committed value, and
 * ValorChangedEvent and PropertyChanged notify listeners.
 */
using ConfigSuite.Internationalization;
using Kernel.Helpers;
using ConfigSuite.ProjectSettings;
using Kernel.Messages;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Kernel.Tag;

namespace WPFHelpers.Controls
{
    [Serializable]
    public partial class PhiTextBox : TagAutoCompleteBox, INotifyPropertyChanged
    {
        #region DDepProp

        /// <summary>
        /// Defaults to true, so a plain Enter that commits is marked handled in OnKeyDown and does
        /// not reach later handlers; set it false to let the key continue after the commit.
        /// </summary>
        public static readonly DependencyProperty EventHandledOnEnterProperty =
            DependencyProperty.Register("EventHandledOnEnter", typeof(bool), typeof(PhiTextBox), new FrameworkPropertyMetadata(true , new PropertyChangedCallback(OnEventHandledOnEnterChanged))
                {
                    DefaultUpdateSourceTrigger = UpdateSourceTrigger.Explicit, BindsTwoWayByDefault = true 
                }
            );

        public bool EventHandledOnEnter
        {
            get
            {
                return (bool)GetValue(EventHandledOnEnterProperty);
            }
            set
            {
                SetValue(EventHandledOnEnterProperty, value);
            }
        }

        private static void OnEventHandledOnEnterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PhiTextBox ptb = (PhiTextBox)d;
            if (ptb.EventHandledOnEnter == (bool)e.NewValue) return;
            ptb.EventHandledOnEnter = (bool)e.NewValue;
            ptb.RaisePropertyChangedEvent("EventHandledOnEnter");
        }
        #region RoutedEvent

        public delegate void ValorChanged(object sender);

        private event ValorChanged valorChanged;

        /// <summary>
        /// Add and remove swap the delegate with Interlocked.CompareExchange in a retry loop: each
        /// pass combines or removes against a snapshot and loops again if another thread replaced
        /// the field meanwhile, so concurrent subscriptions are not lost. UpdateValue raises it
        /// after every commit attempt.
        /// </summary>
        public event ValorChanged ValorChangedEvent
        {
            add
            {
                ValorChanged valorChangedEvent = valorChanged;
                ValorChanged e;
                do
                {
                    e = valorChangedEvent;
                    valorChangedEvent = System.Threading.Interlocked.CompareExchange(ref valorChanged, (ValorChanged)Delegate.Combine(e, value), e);
                }
                while ((object)valorChangedEvent != e);
            }
            remove
            {
                ValorChanged valorChangedEvent = valorChanged;
                ValorChanged e;
                do
                {
                    e = valorChangedEvent;
                    valorChangedEvent = System.Threading.Interlocked.CompareExchange(ref valorChanged, (ValorChanged)Delegate.Remove(e, value), e);
                }
                while ((object)valorChangedEvent != e);
            }
        }
        #endregion

        /// <summary>
        /// Lets Shift+Enter insert a line break even when AcceptsReturn is false; OnKeyUp resets
        /// TextBox.AcceptsReturn to false on every key release.
        /// </summary>
        public static readonly DependencyProperty OverrideAcceptsReturnProperty =
            DependencyProperty.Register("OverrideAcceptsReturn", typeof(bool), typeof(PhiTextBox), new FrameworkPropertyMetadata(false)
            );

        public bool OverrideAcceptsReturn
        {
            get
            {
                return (bool)GetValue(OverrideAcceptsReturnProperty);
            }
            set
            {
                SetValue(OverrideAcceptsReturnProperty, value);
            }
        }
        /// <summary>
        /// Text that the Loaded handler writes into the control once, when CanSet has been armed by
        /// ForceFirstChar.
        /// </summary>
        private string toLoad = "";
        private bool canSet;
        /// <summary>
        /// When true, clicking or tabbing into the control selects all of its text; OnActiveChanged
        /// attaches or detaches the handlers that do this.
        /// </summary>
        public static readonly DependencyProperty ActiveProperty = DependencyProperty.Register("Active",
       typeof(bool), typeof(PhiTextBox), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnActiveChanged, CoerceActive
           ));
        #endregion

        public PhiTextBox()
        {
            // Text follows Valor through this binding whose source is the control itself, so
            // committed values, including those restored by Escape, show up in Text.
            Binding b = new Binding();
            b.Path = new PropertyPath("Valor");
            b.Source = this as object;
            this.SetBinding(TextProperty, b);

            // Deferred to Loaded so the ToLoad text and the tooltip are applied once the control
            // is in the tree.
            this.Loaded += new RoutedEventHandler(PhiTextBox_Loaded);
        }

        #region Loaded

        public void PhiTextBox_Loaded(object sender, RoutedEventArgs e)
        {
            // Only a control named ptbTagName consumes ToLoad. Select(1, 0) puts the caret after
            // the first character with nothing selected, e.g. ToLoad "A" gives text "A" with caret
            // at 1. CanSet is cleared so later Loaded events do not overwrite the text.
            if (this.Name == "ptbTagName")
            {
                if (CanSet)
                {
                    Text = ToLoad;

                    if (this.Text.Length > 0)
                        Select(1, 0);

                    CanSet = false;
                }
            }
            
            if (!string.IsNullOrEmpty(Text))
            {
                this.ToolTip = Text;
            }
        }

        #endregion

        #region Active

        /// <summary>
        /// Maps a null base value to false and passes any other value through unchanged;
        /// AcceptReservedWords, AcceptNullValue and KeepOldName use the same pattern.
        /// </summary>
        private static object CoerceActive(DependencyObject d, object baseValue)
        {
            if (baseValue != null)
                return baseValue;

            return false;
        }

        public bool Active
        {
            get
            {
                return (bool)GetValue(ActiveProperty);
            }
            set
            {
                SetValue(ActiveProperty, value);
            }
        }

        /// <summary>
        /// WPF runs this only when the effective value changes, so repeated true assignments do not
        /// attach the handlers twice. Removal builds new delegates, which still match the attached
        /// ones because delegate equality compares target and method. A null or non-bool new value
        /// counts as false.
        /// </summary>
        private static void OnActiveChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is PhiTextBox)
            {
                PhiTextBox ptb = d as PhiTextBox;
                bool? isActive = e.NewValue as bool?;

                if (isActive.GetValueOrDefault(false))
                {
                    ptb.GotKeyboardFocus += new KeyboardFocusChangedEventHandler(OnActiveGotKeyboardFocus);
                    ptb.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(OnActivePreviewMouseLeftButtonDown);
                }
                else
                {
                    ptb.GotKeyboardFocus -= new KeyboardFocusChangedEventHandler(OnActiveGotKeyboardFocus);
                    ptb.PreviewMouseLeftButtonDown -= new MouseButtonEventHandler(OnActivePreviewMouseLeftButtonDown);
                }
            }
        }

        /// <summary>
        /// Uses OriginalSource, the element that actually took focus, rather than sender, which is
        /// the PhiTextBox the handler was attached to.
        /// </summary>
        private static void OnActiveGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            TextBox textBox = e.OriginalSource as TextBox;

            if (textBox != null)
                textBox.SelectAll();
        }

        /// <summary>
        /// The first click into an unfocused text box focuses it, selects everything and is marked
        /// handled, so the click does not go on to place the caret and collapse the selection. Once
        /// focus is within, clicks pass through and position the caret normally.
        /// </summary>
        private static void OnActivePreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DependencyObject parent = FindParentTextBox(e.OriginalSource);

            if (parent == null)
                return;

            TextBox textBox = (TextBox)parent;

            if (!textBox.IsKeyboardFocusWithin)
            {
                textBox.Focus();
                textBox.SelectAll();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Walks up the visual tree from the click source to the nearest TextBox, counting the
        /// source itself. Returns null if the source is not a UIElement or has no TextBox ancestor.
        /// </summary>
        private static DependencyObject FindParentTextBox(object source)
        {
            DependencyObject parent = source as UIElement;

            while (parent != null && !(parent is TextBox))
            {
                parent = VisualTreeHelper.GetParent(parent);
            }

            return parent;
        }

        #endregion
       
        #region Properties
        
        /// <summary>
        /// The tb-prefixed properties are registered as attached but exposed as instance
        /// properties. Their callbacks copy the values onto ACBox's inner TextBox, or onto ACBox's
        /// Start staging properties while that TextBox does not exist.
        /// </summary>
        public static readonly DependencyProperty tbBorderThicknessProperty = DependencyProperty.RegisterAttached("tbBorderThickness", typeof(Thickness), typeof(PhiTextBox), new PropertyMetadata(new PropertyChangedCallback(OnTextBoxPropertyChanged)));
        public Thickness tbBorderThickness
        {
            get
            {
                return (Thickness)GetValue(tbBorderThicknessProperty);
            }
            set
            {
                SetValue(tbBorderThicknessProperty, value);
              
            }
        }
       

        /// <summary>
        /// Defaults to white, and tbForeground below defaults to black; both route through
        /// OnTextBoxColorChanged, which applies the pair together.
        /// </summary>
        public static readonly DependencyProperty tbBackgroundProperty = DependencyProperty.RegisterAttached("tbBackground", typeof(Brush), typeof(PhiTextBox), new PropertyMetadata(Brushes.White, new PropertyChangedCallback(OnTextBoxColorChanged)));
        
        public Brush tbBackground
        {
            get
            {
                return (Brush)GetValue(tbBackgroundProperty);
            }
            set
            {
                SetValue(tbBackgroundProperty, value);              
            }
        }


        public static readonly DependencyProperty tbForegroundProperty = DependencyProperty.RegisterAttached("tbForeground", typeof(Brush), typeof(PhiTextBox), new PropertyMetadata(Brushes.Black, new PropertyChangedCallback(OnTextBoxColorChanged)));
        
        public Brush tbForeground
        {
            get
            {
                return (Brush)GetValue(tbForegroundProperty);
            }
            set
            {
                SetValue(tbForegroundProperty, value);                
            }
        }

        public static readonly DependencyProperty tbBorderBrushProperty = DependencyProperty.RegisterAttached("tbBorderBrush", typeof(Brush), typeof(PhiTextBox), new PropertyMetadata(new PropertyChangedCallback(OnTextBoxPropertyChanged)));
        
        public Brush tbBorderBrush
        {
            get
            {
                return (Brush)GetValue(tbBorderBrushProperty);
            }
            set
            {
                SetValue(tbBorderBrushProperty, value);
            }
        }

        public static readonly DependencyProperty tbIsHitTestVisibleProperty = DependencyProperty.RegisterAttached("tbIsHitTestVisible", typeof(bool), typeof(PhiTextBox), new PropertyMetadata(new PropertyChangedCallback(OnTextBoxPropertyChanged)));

        public bool tbIsHitTestVisible
        {
            get
            {
                return (bool)GetValue(tbIsHitTestVisibleProperty);
            }
            set
            {
                SetValue(tbIsHitTestVisibleProperty, value);
            }
        }


        public static readonly DependencyProperty tbIsReadOnlyProperty = DependencyProperty.RegisterAttached("tbIsReadOnly", typeof(bool), typeof(PhiTextBox), new PropertyMetadata(new PropertyChangedCallback(OnTextBoxPropertyChanged)));

        public bool tbIsReadOnly
        {
            get
            {
                return (bool)GetValue(tbIsReadOnlyProperty);
            }
            set
            {
                SetValue(tbIsReadOnlyProperty, value);
            }
        }

        /// <summary>
        /// Defaults to true, unlike the other boolean tb properties, which fall back to false.
        /// </summary>
        public static readonly DependencyProperty tbFocusableProperty = DependencyProperty.RegisterAttached("tbFocusable", typeof(bool), typeof(PhiTextBox), new PropertyMetadata(true, new PropertyChangedCallback(OnTextBoxPropertyChanged)));

        public bool tbFocusable
        {
            get
            {
                return (bool)GetValue(tbFocusableProperty);
            }
            set
            {
                SetValue(tbFocusableProperty, value);
            }
        }

        public static readonly DependencyProperty tbStartWithFocusProperty = DependencyProperty.RegisterAttached("tbStartWithFocus", typeof(bool), typeof(PhiTextBox), new PropertyMetadata(new PropertyChangedCallback(OnTextBoxPropertyChanged)));

        public bool tbStartWithFocus
        {
            get
            {
                return (bool)GetValue(tbStartWithFocusProperty);
            }
            set
            {
                SetValue(tbStartWithFocusProperty, value);
            }
        }

        /// <summary>
        /// Applied only while the inner TextBox exists; unlike MaxLength below, nothing is staged
        /// for later. The default of 0 means no length limit on a WPF TextBox.
        /// </summary>
        public static readonly DependencyProperty tbMaxLengthProperty = DependencyProperty.RegisterAttached("tbMaxLength", typeof(int), typeof(PhiTextBox), new PropertyMetadata(new PropertyChangedCallback(OnTbMaxLengthChanged)));

        public int tbMaxLength
        {
            get
            {
                return (int)GetValue(tbMaxLengthProperty);
            }
            set
            {
                SetValue(tbMaxLengthProperty, value);
            }
        }

        /// <summary>
        /// Reapplies every forwarded setting whenever any one of them changes. Writing one property
        /// therefore also pushes the current tbIsHitTestVisible (default false) and
        /// tbBorderThickness (default zero) onto the inner TextBox. While tbStartWithFocus is set,
        /// each such change also moves keyboard focus into the text box.
        /// </summary>
        private static void OnTextBoxPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PhiTextBox ptb = (PhiTextBox)d;
            if (ptb == null) return;

            if (ptb.ACBox.TextBox != null)
            {
                ptb.ACBox.TextBox.IsReadOnly = ptb.tbIsReadOnly;
                ptb.ACBox.TextBox.Focusable = ptb.tbFocusable;
                ptb.ACBox.StartWithFocus = ptb.tbStartWithFocus;

                if (ptb.tbStartWithFocus)
                    ptb.ACBox.TextBox.Focus();

                ptb.ACBox.TextBox.IsHitTestVisible = ptb.tbIsHitTestVisible;
                ptb.ACBox.TextBox.BorderThickness = ptb.tbBorderThickness;

                // A null brush leaves the current border brush as it is, so this property cannot
                // clear it.
                if (ptb.tbBorderBrush != null)
                    ptb.ACBox.TextBox.BorderBrush = ptb.tbBorderBrush;
            }
            else
            {
                // Without an inner TextBox only read-only, focusable, start-with-focus and border
                // brush are staged; hit testing and border thickness are not carried over.
                ptb.ACBox.IsReadOnly = ptb.tbIsReadOnly;
                ptb.ACBox.Focusable = ptb.tbFocusable;
                ptb.ACBox.StartWithFocus = ptb.tbStartWithFocus;

                if (ptb.tbBorderBrush != null)
                    ptb.ACBox.StartBorderBrush = ptb.tbBorderBrush;
            }
        }

        /// <summary>
        /// Null brushes are skipped on a live TextBox but passed through unchanged to the Start
        /// properties when none exists.
        /// </summary>
        private static void OnTextBoxColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PhiTextBox ptb = (PhiTextBox)d;
            if (ptb == null) return;

            if (ptb.ACBox.TextBox != null)
            {
                if (ptb.tbForeground != null)
                    ptb.ACBox.TextBox.Foreground = ptb.tbForeground;

                if (ptb.tbBackground != null)
                    ptb.ACBox.TextBox.Background = ptb.tbBackground;
            }
            else
            {
                ptb.ACBox.StartForeground = ptb.tbForeground;
                ptb.ACBox.StartBackground = ptb.tbBackground;
            }
        }

        private static void OnTbMaxLengthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PhiTextBox ptb = (PhiTextBox)d;

            if (ptb != null)
            {
                if (ptb.ACBox.TextBox != null)
                    ptb.ACBox.TextBox.MaxLength = ptb.tbMaxLength;
            }
        }

        /// <summary>
        /// Mirrors into the base ShowPopup property. The explicit trigger means a two-way binding's
        /// source is not written automatically when this value changes.
        /// </summary>
        public static readonly DependencyProperty PtbShowPopupProperty = DependencyProperty.Register("PtbShowPopup", typeof(bool), typeof(PhiTextBox), new FrameworkPropertyMetadata(false , new PropertyChangedCallback(OnPtbShowPopupChanged))
                {
                    DefaultUpdateSourceTrigger = UpdateSourceTrigger.Explicit, BindsTwoWayByDefault = true 
                }
            );

        public bool PtbShowPopup
        {
            get
            {
                return (bool)GetValue(PtbShowPopupProperty);
            }
            set
            {
                SetValue(PtbShowPopupProperty, value);
            }
        }

        private static void OnPtbShowPopupChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PhiTextBox ptb = d as PhiTextBox;

            if (ptb != null)
                ptb.ShowPopup = ptb.PtbShowPopup;
        }
 
        #endregion

        #region Implementaçao de PropertyChanged

        /// <summary>
        /// NonSerialized keeps subscribers out of serialization of this Serializable type. Add and
        /// remove use the same CompareExchange retry loop as ValorChangedEvent.
        /// </summary>
        [field: NonSerialized]
        private event PropertyChangedEventHandler propertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler h = propertyChanged;
                PropertyChangedEventHandler h2;
                do
                {
                    h2 = h;
                    h = System.Threading.Interlocked.CompareExchange(ref propertyChanged, (PropertyChangedEventHandler)System.Delegate.Combine(h2, value), h2);
                } while (h != h2);
            }
            remove
            {
                PropertyChangedEventHandler h = propertyChanged;
                PropertyChangedEventHandler h2;
                do
                {
                    h2 = h;
                    h = System.Threading.Interlocked.CompareExchange(ref propertyChanged, (PropertyChangedEventHandler)System.Delegate.Remove(h2, value), h2);
                } while (h != h2);
            }
        }
        /// <summary>
        /// Raises PropertyChanged only when at least one subscriber exists.
        /// </summary>
        private void RaisePropertyChangedEvent(string propertyName)
        {
            if (this.propertyChanged != null)
            {
                PropertyChangedEventArgs args = new PropertyChangedEventArgs(propertyName);
                this.propertyChanged(this, args);
            }
        }
        
        /// <summary>
        /// When false, SetValor runs non-empty values through ReservedWords.IsValid and logs a
        /// warning for any value that fails.
        /// </summary>
        public static readonly DependencyProperty AcceptReservedWordsProperty = DependencyProperty.Register("AcceptReservedWords", typeof(bool), typeof(PhiTextBox), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, new PropertyChangedCallback(OnAcceptReservedWordsChanged), CoerceAcceptReservedWords));

        private static object CoerceAcceptReservedWords(DependencyObject d, object baseValue)
        {
            if (baseValue != null)
                return baseValue;

            return false;
        }

        /// <summary>
        /// Writing the new value back is a no-op because SetAcceptReservedWords returns when the
        /// stored value already equals it; the callback's effect is the PropertyChanged
        /// notification.
        /// </summary>
        private static void OnAcceptReservedWordsChanged(object d, DependencyPropertyChangedEventArgs e)
        {
            PhiTextBox pTB = (PhiTextBox)d;
            pTB.AcceptReservedWords = (bool)e.NewValue;
            pTB.RaisePropertyChangedEvent("AcceptReservedWords");
        }

        public bool AcceptReservedWords
        {
            get
            {
                return PhiTextBox.GetAcceptReservedWords(this);
            }
            set
            {
                PhiTextBox.SetAcceptReservedWords(this, value);
            }
        }

        /// <summary>
        /// Returns without writing when the stored value already equals value, so an equal
        /// assignment causes no SetValue.
        /// </summary>
        public static void SetAcceptReservedWords(UIElement element, bool value)
        {
            if (element.GetValue(AcceptReservedWordsProperty) == null)
            {
                element.SetValue(AcceptReservedWordsProperty, value);
                return;
            }
            if ((bool)element.GetValue(AcceptReservedWordsProperty) == value) return;

            element.SetValue(AcceptReservedWordsProperty, value);
        }
        
        public static bool GetAcceptReservedWords(UIElement element)
        {
            return (bool)element.GetValue(AcceptReservedWordsProperty);
        }
        
        /// <summary>
        /// When true, SetValor leaves a stored null Valor in place for an empty entry instead of
        /// replacing it with an empty string.
        /// </summary>
        public static readonly DependencyProperty AcceptNullValueProperty =
            DependencyProperty.Register("AcceptNullValue", typeof(bool), typeof(PhiTextBox),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, new PropertyChangedCallback(OnAcceptNullValueChanged), CoerceAcceptNullValue));

        private static object CoerceAcceptNullValue(DependencyObject d, object baseValue)
        {
            if (baseValue != null)
                return baseValue;

            return false;
        }

        private static void OnAcceptNullValueChanged(object d, DependencyPropertyChangedEventArgs e)
        {
            PhiTextBox pTB = (PhiTextBox)d;
            pTB.AcceptNullValue = (bool)e.NewValue;
            pTB.RaisePropertyChangedEvent("AcceptNullValue");
        }

        public bool AcceptNullValue
        {
            get
            {
                return PhiTextBox.GetAcceptNullValue(this);
            }
            set
            {
                PhiTextBox.SetAcceptNullValue(this, value);
            }
        }

        public static void SetAcceptNullValue(UIElement element, bool value)
        {
            if (element.GetValue(AcceptNullValueProperty) == null)
            {
                element.SetValue(AcceptNullValueProperty, value);
                return;
            }
            if ((bool)element.GetValue(AcceptNullValueProperty) == value) return;
            element.SetValue(AcceptNullValueProperty, value);
        }
        
        public static bool GetAcceptNullValue(UIElement element)
        {
            return (bool)element.GetValue(AcceptNullValueProperty);
        }
     
        /// <summary>
        /// The field is named KeepOldNameIfError but the property is registered, and bound, as
        /// KeepOldName. When true, OnValorChanged copies every committed Valor into the inner
        /// TextBox text.
        /// </summary>
        public static DependencyProperty KeepOldNameIfError = DependencyProperty.Register("KeepOldName", typeof(bool), typeof(PhiTextBox), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnKeepOldNameChanged, CoerceKeepOldName));

        private static object CoerceKeepOldName(DependencyObject d, object baseValue)
        {
            if (baseValue != null)
                return baseValue;

            return false;
        }

        private static void OnKeepOldNameChanged(object d, DependencyPropertyChangedEventArgs e)
        {
            PhiTextBox pTB = (PhiTextBox)d;
            pTB.KeepOldName = (bool)e.NewValue;
            pTB.RaisePropertyChangedEvent("KeepOldName");
        }

        public bool KeepOldName
        {
            get
            {
                return PhiTextBox.GetKeepOldName(this);
            }
            set
            {
                PhiTextBox.SetKeepOldName(this, value);
            }
        }

        public static void SetKeepOldName(UIElement element, bool value)
        {
            if (element.GetValue(KeepOldNameIfError) == null)
            {
                element.SetValue(KeepOldNameIfError, value);
                return;
            }
            if ((bool)element.GetValue(KeepOldNameIfError) == value) return;
            element.SetValue(KeepOldNameIfError, value);

        }
        
        public static bool GetKeepOldName(UIElement element)
        {
            return (bool)element.GetValue(KeepOldNameIfError);
        }
       
        /// <summary>
        /// The committed string, defaulting to empty. Its explicit update trigger means a two-way
        /// binding's source is written only by the UpdateSource call in OnValorChanged.
        /// </summary>
        public static readonly DependencyProperty ValorProperty =
            DependencyProperty.Register("Valor", typeof(string), typeof(PhiTextBox),
                new FrameworkPropertyMetadata("", new PropertyChangedCallback(OnValorChanged)) { DefaultUpdateSourceTrigger = UpdateSourceTrigger.Explicit, BindsTwoWayByDefault = true }
                );

        /// <summary>
        /// WPF invokes this on a real change, and SetValor also calls it directly when the value is
        /// unchanged. A commit of identical text therefore still re-pushes it to the binding source
        /// and refreshes the target, which a SetValue of an equal value would not trigger.
        /// </summary>
        private static void OnValorChanged(object d, DependencyPropertyChangedEventArgs e)
        {
            PhiTextBox ptb = (PhiTextBox)d;

            ptb.RaisePropertyChangedEvent("Valor");

            BindingExpressionBase binding = ptb.GetBindingExpression(PhiTextBox.ValorProperty);

            if (binding != null)
            {
                // Pushes the committed value to the source, then, if CanUpdateTarget allows, reads
                // it back so any conversion or change made by the source shows in the control. The
                // read-back is skipped while the binding has no data item.
                binding.UpdateSource();

                if (((BindingExpression)binding).DataItem != null)
                {
                    if (ptb.CanUpdateTarget)
                        binding.UpdateTarget();
                }
            } 
            else
            {
                // With a MultiBinding no single data item is checked, so only CanUpdateTarget
                // gates the read-back.
                binding = BindingOperations.GetMultiBindingExpression(ptb, PhiTextBox.ValorProperty);

                if (binding != null)
                {
                    binding.UpdateSource();

                    if (ptb.CanUpdateTarget)
                        binding.UpdateTarget();
                }
            }
           
            // Keeps the inner TextBox tooltip in step with the committed value; an empty or null
            // Valor clears it.
            if (ptb.ACBox.TextBox != null)
            {
                if (ptb.KeepOldName)
                {
                    ptb.ACBox.TextBox.Text = ptb.Valor;
                }

                if (string.IsNullOrEmpty(ptb.Valor))
                    ptb.ACBox.TextBox.ToolTip = null;
                else
                    ptb.ACBox.TextBox.ToolTip = ptb.Valor;
            }
        }

        /// <summary>
        /// Runs for commits made through the Valor property or UpdateValue. Bindings and XAML set
        /// ValorProperty directly and bypass this method, so the reserved-word check, null handling
        /// and tag colouring happen only on those code paths.
        /// </summary>
        public static void SetValor(UIElement element, string value)
        {
            PhiTextBox me = (element as PhiTextBox);
            var reservedWords = new ReservedWords();

            // Because Valor defaults to an empty string, oldValue is null only after null itself
            // was stored. An unchanged value, including null over null, skips validation and the
            // write and only reruns the change handler.
            var oldValue = element.GetValue(ValorProperty);

            if (oldValue != null)
            {
                if (oldValue.ToString() == value)
                {
                    OnValorChanged(element, new DependencyPropertyChangedEventArgs(ValorProperty, value, value));
                    return;
                }
            }
            else if (value == null)
            {
                OnValorChanged(element, new DependencyPropertyChangedEventArgs(ValorProperty, value, value));
                return;
            }

            // An invalid value is still stored, a warning naming it is logged against the active
            // view, and the method returns before the tag colouring step. Empty and null values
            // are never checked.
            if (me.AcceptReservedWords == false && string.IsNullOrEmpty(value) == false)
            {
                if (!reservedWords.IsValid(value, false))
                {
                    element.SetValue(ValorProperty, value);
                    Logger.Log(LogLevel.MessageSeverity.Warning, new MessageData(string.Format(StringTable.Log_InvalidTokenMessage, value), WPFHelper.GetActiveView(), null, WPFHelper.GetActiveViewPath()));
                    return;
                }
            }

            // When nothing is stored yet, AcceptNullValue is set and the entry is empty, the change
            // handler runs directly and the property is not written. In that case Valor itself stays unset.
            if (oldValue == null && (bool)element.GetValue(AcceptNullValueProperty) && string.IsNullOrEmpty(value))
            {
                // Reached only for an empty string over a stored null, since null over null
                // already returned above.
                OnValorChanged(element, new DependencyPropertyChangedEventArgs(ValorProperty, value, value));
            }
            else
            {
                element.SetValue(ValorProperty, value);
            }

            // When the inner TextBox text resolves through TagManager to a tag, the foreground
            // becomes black, replacing any tbForeground brush; text that resolves to no tag keeps
            // its colour.
            if (element is TagAutoCompleteBox)
            {
                if ((element as TagAutoCompleteBox).TextBox == null)
                    return;

                if (TagManager.GetITag((element as TagAutoCompleteBox).TextBox.Text) == null)
                    return;
                
                (element as TagAutoCompleteBox).TextBox.Foreground = new SolidColorBrush(Colors.Black);
            }
        }

        public static string GetValor(UIElement element)
        {
            return (string)element.GetValue(ValorProperty);
        }

        /// <summary>
        /// Defaults to true. Set it false to stop OnValorChanged from reading values back from the
        /// binding source after each commit.
        /// </summary>
        public static readonly DependencyProperty CanUpdateTargetProperty =
            DependencyProperty.Register("CanUpdateTarget", typeof(bool), typeof(PhiTextBox),
                new FrameworkPropertyMetadata(true , new PropertyChangedCallback(OnCanUpdateTargetChanged)) { DefaultUpdateSourceTrigger = UpdateSourceTrigger.Explicit, BindsTwoWayByDefault = true }
                );

        private static void OnCanUpdateTargetChanged(object d, DependencyPropertyChangedEventArgs e)
        {
            PhiTextBox me = (PhiTextBox)d;
            if (me.CanUpdateTarget == (bool)e.NewValue) return;
            me.CanUpdateTarget = (bool)e.NewValue;
            me.RaisePropertyChangedEvent("CanUpdateTarget");
        }

        public static void SetCanUpdateTarget(UIElement element, bool value)
        {
            if (element.GetValue(CanUpdateTargetProperty) == null)
            {
                element.SetValue(CanUpdateTargetProperty, value);
                return;
            }
            if ((bool)element.GetValue(CanUpdateTargetProperty) == value) return;
            element.SetValue(CanUpdateTargetProperty, value);
        }

        public static bool GetCanUpdateTarget(UIElement element)
        {
            return (bool)element.GetValue(CanUpdateTargetProperty);
        }

        /// <summary>
        /// Reads go straight to the dependency property; writes go through SetValor and its checks.
        /// </summary>
        public string Valor
        {
            get
            {
                return GetValor(this);
            }
            set
            {
                SetValor(this, value);
            }
        }

        public bool CanUpdateTarget
        {
            get
            {
                return GetCanUpdateTarget(this);
            }
            set
            {
                SetCanUpdateTarget(this, value);
            }
        }
        #endregion

        #region Key único

        /// <summary>
        /// After base handling, commits the typed text whenever keyboard focus leaves. Two targets
        /// are exempt: a ListBoxItem inside a ListBox named Selector, and a TextBox named Text that
        /// is this control's TextBox or acTextBox's TextBox. Focus moving to either does not
        /// trigger a commit.
        /// </summary>
        protected override void OnPreviewLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnPreviewLostKeyboardFocus(e);

            bool flag = true;

            ListBoxItem box = (e.NewFocus as ListBoxItem);
            if (box != null)
            {
                ListBox parent = WPFHelper.GetVisualParent<ListBox>(box);
                if (parent != null && parent.Name == "Selector")
                {
                    flag = false;
                }
            }

            TextBox textBox = e.NewFocus as TextBox;
            if (textBox != null && textBox.Name == "Text")
            {
                if (textBox.Equals(TextBox))
                {
                    flag = false;
                }
                else if (acTextBox.TextBox != null && textBox.Equals(acTextBox.TextBox))
                {
                    flag = false;
                }
            }

            if (flag)
            {
                UpdateValue();
            }
        }
        #endregion

        #region ENTER KEY

        /// <summary>
        /// When true, OnKeyDown leaves Enter and Escape alone and commits only on Ctrl+S.
        /// </summary>
        public static readonly DependencyProperty DontTreatEscEnterProperty =
            DependencyProperty.Register("DontTreatEscEnter", typeof(bool), typeof(PhiTextBox), new FrameworkPropertyMetadata(false)
            );

        public bool DontTreatEscEnter
        {
            get
            {
                return (bool)GetValue(DontTreatEscEnterProperty);
            }
            set
            {
                SetValue(DontTreatEscEnterProperty, value);
            }
        }

        /// <summary>
        /// After each key release, turns AcceptsReturn off on TextBox and mirrors the current inner
        /// text into both tooltips, clearing them when the text is empty.
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            this.TextBox.AcceptsReturn = false;

            if (string.IsNullOrEmpty(this.ACBox.TextBox.Text))
            {
                this.ACBox.TextBox.ToolTip = null;
                this.ToolTip = null;
            }
            else
            {
                this.ToolTip = ACBox.TextBox.Text;
                this.ACBox.TextBox.ToolTip = ACBox.TextBox.Text;
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // With DontTreatEscEnter set, Ctrl+S with either Ctrl key commits and refocuses; every
            // key returns here before the Enter and Escape handling.
            if (DontTreatEscEnter)
            {
                if (e.Key == Key.S)
                {
                    if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                    {
                        UpdateValue();
                        Focus();
                    }
                }

                return;
            }

            if (e.Key == Key.Enter)
            {
                // Only Shift alone, not Ctrl+Shift or Alt+Shift, takes this branch, and a line
                // break is inserted only when AcceptsReturn or OverrideAcceptsReturn is true.
                if (Keyboard.Modifiers == ModifierKeys.Shift)
                {
                    if ((AcceptsReturn || OverrideAcceptsReturn) && TextBox != null)
                    {
                        int pos = TextBox.CaretIndex;

                        // A caret at 0 inserts nothing. With text "ab" and caret 2, the newline is
                        // inserted at 2 and the caret is set to IndexOf(newline, 2) + 1 = 3.
                        if (pos > 0)
                        {
                            TextBox.Text = TextBox.Text.Insert(pos, Environment.NewLine);
                            TextBox.CaretIndex = TextBox.Text.IndexOf(Environment.NewLine, pos) + 1;
                        }
                    }
                }
                else
                {
                    // Any other Enter commits. EventHandledOnEnter decides whether the key is
                    // marked handled, so later handlers still receive it when that is false.
                    UpdateValue();

                    if (EventHandledOnEnter)
                    {
                        e.Handled = true;
                    }
                }

                return;
            }

            if (e.Key == Key.Escape)
            {
                // Escape discards the typed text by restoring the last committed Valor into Text
                // and the inner TextBox, and is always marked handled.
                Text = GetValor(this);

                if (ACBox != null && ACBox.TextBox != null)
                {
                    ACBox.TextBox.Text = Text;
                }

                e.Handled = true;
            }
        }
        #endregion

        #region UpdateValue Metodo

        /// <summary>
        /// Reads the inner TextBox text when present, else Text, commits it through SetValor, then
        /// raises ValorChangedEvent. The event fires after every call, even when the value was
        /// unchanged or failed the reserved-word check.
        /// </summary>
        public void UpdateValue()
        {
            SetValor(this, TextBox != null ? TextBox.Text : Text);

            if (this.valorChanged != null)
                this.valorChanged(this);
        }
        #endregion

        #region Funçoes Comuns as Text Box
        /// <summary>
        /// If the inner TextBox is hidden or not yet created, the request is staged on
        /// StartWithSeletAll, and a hidden box also gets a one-shot IsVisibleChanged handler. The
        /// immediate SelectAll on a hidden box still runs.
        /// </summary>
        public void SelectAll()
        {
            if (ACBox != null)
            {
                if (ACBox.TextBox != null)
                {
                    if (WPFHelpers.MockHelper.Mock.GetElementIsVisible(ACBox.TextBox))
                    {
                        this.ACBox.StartWithSeletAll = null;
                        this.ACBox.TextBox.SelectAll();
                    }
                    else
                    {
                        this.ACBox.StartWithSeletAll = true;

                        this.ACBox.TextBox.IsVisibleChanged += new DependencyPropertyChangedEventHandler(OnTextBoxIsVisibleChanged);
                        this.ACBox.TextBox.SelectAll();
                    }
                }
                else
                {
                    this.ACBox.StartWithSeletAll = true;
                }
            }
        }

        public void Select(int start, int length)
        {
            this.ACBox.TextBox.Select(start , length);
        }

        /// <summary>
        /// Stores theString as ToLoad and arms CanSet so that the Loaded handler writes it into
        /// Text for a control named ptbTagName.
        /// </summary>
        public void ForceFirstChar(int pos, string theString)
        {
            this.ACBox.TextBox.Text.Insert(pos, theString);
            ToLoad = theString;
            CanSet = true;
        }

        public string ToLoad
        {
            get
            {
                return toLoad;
            }
            set
            {
                toLoad = value;
            }
        }

        public bool CanSet
        {
            get
            {
                return canSet;
            }
            set
            {
                canSet = value;
            }
        }

        /// <summary>
        /// Hides the inherited Focus and targets the inner TextBox. A hidden TextBox gets
        /// StartWithFocus staged plus a one-shot IsVisibleChanged handler, and focus is tried
        /// anyway, with its result returned. With no inner TextBox the request is only staged and
        /// false is returned. False is also returned when ACBox is null or any exception is thrown.
        /// </summary>
        public bool Focus()
        {
            bool toReturn = false;

            try
            {
                if (ACBox != null)
                {
                    if (ACBox.TextBox != null)
                    {
                        if (WPFHelpers.MockHelper.Mock.GetElementIsVisible(ACBox.TextBox))
                        {
                            ACBox.StartWithFocus = null;

                            toReturn = ACBox.TextBox.Focus();
                        }
                        else
                        {
                            ACBox.StartWithFocus = true;

                            this.ACBox.TextBox.IsVisibleChanged += new DependencyPropertyChangedEventHandler(OnTextBoxIsVisibleChanged);
                            toReturn = ACBox.TextBox.Focus();
                        }

                        return toReturn;
                    }

                    ACBox.StartWithFocus = true;
                }
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// Detaches itself after running, so it fires once per subscription. It acts only when
        /// ACBox.StartWithFocus is true, focusing and then selecting all of the inner text.
        /// </summary>
        private void OnTextBoxIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.ACBox != null)
            {
                if (this.ACBox.StartWithFocus == true)
                {
                    if (this.ACBox.TextBox != null)
                    {
                        this.ACBox.TextBox.Focus();
                    }
                }

                if (this.ACBox.StartWithFocus == true)
                {
                    if (this.ACBox.TextBox != null)
                    {
                        this.ACBox.TextBox.SelectAll();
                    }
                }
            }

            this.ACBox.TextBox.IsVisibleChanged -= new DependencyPropertyChangedEventHandler(OnTextBoxIsVisibleChanged);
        }

        /// <summary>
        /// Hides the inherited IsFocused and reports only whether TextBox has focus; false when it
        /// does not exist.
        /// </summary>
        public bool IsFocused
        {
            get
            {
                if (TextBox != null)
                    return TextBox.IsFocused;

                return false;
            }
        }

        /// <summary>
        /// Reads and writes ACBox's staged StartsWithMaxLines. Reads give int.MaxValue when nothing
        /// is staged or ACBox is null, and writes are dropped without ACBox.
        /// </summary>
        public int MaxLines
        {
            get
            {
                if (ACBox != null)
                    if (ACBox.StartsWithMaxLines != null)
                        return (int)ACBox.StartsWithMaxLines;

                return int.MaxValue;
            }
            set
            {
                if (ACBox != null)
                    ACBox.StartsWithMaxLines = value;
            }
        }

        /// <summary>
        /// Uses the same staging as MaxLines but reads 0 when unset; separate from tbMaxLength,
        /// which sets the live TextBox directly.
        /// </summary>
        public int MaxLength
        {
            get
            {
                if (ACBox != null)
                    if (ACBox.StartsWithMaxLength != null)
                        return (int)ACBox.StartsWithMaxLength;

                return 0;
            }
            set
            {
                if (ACBox != null)
                    ACBox.StartsWithMaxLength = value;
            }
        }

        /// <summary>
        /// The setter ignores values while no TextBox exists.
        /// </summary>
        public int CaretIndex
        {
            get
            {
                return TextBox.CaretIndex;
            }
            set
            {
                if (TextBox != null)
                    TextBox.CaretIndex = value;
            }
        }

        private bool completeFunctions;
        public bool CompleteFunctions
        {
            get
            {
                return completeFunctions;
            }
            set
            {
                completeFunctions = value;
            }
        }

        /// <summary>
        /// Defaults to true, while CompleteFunctions defaults to false.
        /// </summary>
        private bool completeScreenTags = true;
        public bool CompleteScreenTags
        {
            get
            {
                return completeScreenTags;
            }
            set
            {
                completeScreenTags = value;
            }
        }

        private List<string> blockedTagDocuments = new List<string>();
        /// <summary>
        /// Null assignments are ignored, so the getter never returns null.
        /// </summary>
        public List<string> BlockedTagDocuments
        {
            get
            {
                return blockedTagDocuments;
            }
            set
            {
                if (value != null)
                    blockedTagDocuments = value;
            }
        }
        #endregion
    }
}
