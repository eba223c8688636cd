/*
 * A view-model item that pairs a string Value with a WPF Brush, plus a picture path taken from
 * image brushes and two flags for image and gradient availability. Setters skip assignments that
 * change nothing, raise PropertyChanging before storing unless InUndoRedo is set, and raise
 * PropertyChanged after. BrushesEquals decides, by comparing brush contents, whether a new Color
 * counts as a change. User text enters through WriteValue and is checked by any CanAddValueEvent
 * handler; it reaches Value only when accepted, and a rejection is reported through
 * IDataErrorInfo. The three events subscribe without locks, and the Register helpers keep one
 * subscription per handler method.
 */
using Kernel.Logic;
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Windows.Media;
using ConfigSuite.Internationalization;
using System.Windows;

namespace WPFHelpers.Controls
{
    /// <summary>
    /// VM a usar en DynamicColorsBrushSetCtrl
    /// </summary>
    [DataContract(Namespace = "WPFHelpers.Controls", Name = "DynamicColorColumns")]
    public partial class DynamicColorColumns : INotifyPropertyChanged, INotifyPropertyChanging, ICloneable, IComparable, IDataErrorInfo, IDisposable
    {
        #region Consts

        /// <summary>
        /// Default Color Value
        /// </summary>
        public const string DefaultColorValue = "_default_";

        #endregion

        #region Private Fields

        /// <summary>
        /// Only Color, Value and PathPicture are serialized. DataContractSerializer does not run
        /// the constructor, so after deserialization the unmarked fields keep their CLR defaults:
        /// false flags, a null writeValue and an index of 0 rather than -1.
        /// </summary>
        [DataMember(Name = "Color")]
        Brush color;

        [DataMember(Name = "Value")]
        string value;

        [DataMember(Name = "PathPicture")]
        string pathPicture;

        /// <summary>
        /// Raw text from WriteValue. It may differ from value when the last validation rejected it.
        /// </summary>
        string writeValue;
        /// <summary>
        /// Result of the last CanAddValueEvent check, read by the IDataErrorInfo indexer. When no
        /// handler is registered, this flag is not recomputed and keeps its previous result.
        /// </summary>
        bool valueIsNotValid;
        /// <summary>
        /// While true, the Color and Value setters raise only PropertyChanged, not
        /// PropertyChanging.
        /// </summary>
        bool inUndoRedo;
        bool hasImage;
        bool hasGradient;
        int index;
        bool isDisposed;

        #endregion

        #region Publics Fields

        public bool HasImage
        {
            get => hasImage; 
            // Raises PropertyChanged only on a real change and never raises PropertyChanging.
            set {if (hasImage == value)
                    return;hasImage = value;OnPropertyChanged("HasImage");
                }
        }

        public bool HasGradient
        {
            get =>  hasGradient; 
            set { if (hasGradient == value)
                    return; hasGradient = value;OnPropertyChanged("HasGradient");
                }
        }

        /// <summary>
        /// Both flags start true and the index starts at -1. Color is assigned through its setter;
        /// because color is still null, IsColorEquals(White) is false, so White is stored and the
        /// events fire, though nothing can be subscribed yet.
        /// </summary>
        public DynamicColorColumns()
        {
            this.value = "";
            this.pathPicture = "";
            writeValue = "";
            hasImage = true;
            hasGradient = true;
            this.index = -1;
            this.Color = Brushes.White;
        }

        /// <summary>
        /// A plain flag with no notification. The caller sets it around replayed edits and clears
        /// it afterwards.
        /// </summary>
        public bool InUndoRedo
        {
            get => inUndoRedo; 
            set{inUndoRedo = value;}
        }

        public Brush Color
        {
            get => color;
            set
            {
                // Uses a comparison of brush contents rather than references, so assigning a new
                // brush with identical settings raises no events.
                if (this.IsColorEquals(value))
                    return;

                // Raised before the field changes, so PropertyChanging subscribers can still read
                // the old brush.
                if (!InUndoRedo)
                    OnPropertyChanging("Color");

                color = value;

                if (color is ImageBrush && ((ImageBrush)color).ImageSource != null)
                {
                    var uri = ((ImageBrush)color).ImageSource.ToString().Replace("file:///", "");
                    this.PathPicture = uri;
                }

                OnPropertyChanged("Color");
            }
        }

        /// <summary>
        /// Compares the stored brush with the argument. Two nulls are equal, one null is unequal,
        /// and two non-null brushes are passed to BrushesEquals.
        /// </summary>
        public bool IsColorEquals(Brush brush)
        {
            if (color != null && brush != null)
            {
                if (BrushesEquals(color, brush))
                    return true;
            }
            else
            {
                if (color == null && brush != null)
                    return false;
                if (color != null && brush == null)
                    return false;
                if (color == null && brush == null)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Both arguments are used without a null check; IsColorEquals only calls this when both
        /// are non-null. The runtime types must match exactly, so a subclass never equals its base
        /// type.
        /// </summary>
        public static bool BrushesEquals(Brush aBrush1, Brush aBrush2)
        {
            bool result;
            if (aBrush1.GetType() != aBrush2.GetType())
                return false;

            // A solid brush matches when both its colour and its opacity are equal.
            if (aBrush1 is SolidColorBrush)
            {
                if ((aBrush1 as SolidColorBrush).Color == (aBrush2 as SolidColorBrush).Color)
                    return (aBrush1 as SolidColorBrush).Opacity == (aBrush2 as SolidColorBrush).Opacity;
                return false;
            }

            // Each property is ANDed into result with the non-short-circuit &, so all of them are
            // read before the single early exit. The stop counts are compared here so that the
            // indexed loop below stays in range for both brushes.
            if (aBrush1 is LinearGradientBrush)
            {
                result = true;
                result = (aBrush1 as LinearGradientBrush).StartPoint == (aBrush2 as LinearGradientBrush).StartPoint & result;
                result = (aBrush1 as LinearGradientBrush).EndPoint == (aBrush2 as LinearGradientBrush).EndPoint & result;
                result = (aBrush1 as LinearGradientBrush).MappingMode == (aBrush2 as LinearGradientBrush).MappingMode & result;
                result = (aBrush1 as LinearGradientBrush).SpreadMethod == (aBrush2 as LinearGradientBrush).SpreadMethod & result;
                result = (aBrush1 as LinearGradientBrush).ColorInterpolationMode == (aBrush2 as LinearGradientBrush).ColorInterpolationMode & result;
                result = (aBrush1 as LinearGradientBrush).Opacity == (aBrush2 as LinearGradientBrush).Opacity & result;
                result = (aBrush1 as LinearGradientBrush).GradientStops.Count == (aBrush2 as LinearGradientBrush).GradientStops.Count & result;
                if (!result)
                    return result;

                // Stops are compared in order, not as a set. A gradient with stops at 0 and 1
                // listed in reverse order therefore counts as different.
                for (var i = 0; i < (aBrush1 as LinearGradientBrush).GradientStops.Count; ++i)
                {
                    result = (aBrush1 as LinearGradientBrush).GradientStops[i].Offset == (aBrush2 as LinearGradientBrush).GradientStops[i].Offset & result;
                    if (!result)
                        return result;
                    if ((aBrush1 as LinearGradientBrush).GradientStops[i].Color == (aBrush2 as LinearGradientBrush).GradientStops[i].Color)
                        continue;
                    return false;
                }
                return result;
            }

            // The radial branch checks radii, origin, mapping, spread, interpolation and opacity.
            // Unlike the linear branch, it does not compare StartPoint/EndPoint or Center.
            if (aBrush1 is RadialGradientBrush)
            {
                result = true;
                result = (aBrush1 as RadialGradientBrush).RadiusX == (aBrush2 as RadialGradientBrush).RadiusX & result;
                result = (aBrush1 as RadialGradientBrush).RadiusY == (aBrush2 as RadialGradientBrush).RadiusY & result;
                result = (aBrush1 as RadialGradientBrush).GradientOrigin == (aBrush2 as RadialGradientBrush).GradientOrigin & result;

                result = (aBrush1 as RadialGradientBrush).MappingMode == (aBrush2 as RadialGradientBrush).MappingMode & result;
                result = (aBrush1 as RadialGradientBrush).SpreadMethod == (aBrush2 as RadialGradientBrush).SpreadMethod & result;
                result = (aBrush1 as RadialGradientBrush).ColorInterpolationMode == (aBrush2 as RadialGradientBrush).ColorInterpolationMode & result;
                result = (aBrush1 as RadialGradientBrush).Opacity == (aBrush2 as RadialGradientBrush).Opacity & result;
                // Stop counts are checked only after the scalar properties match. The loop then
                // ANDs colour and offset for each stop and exits at the first mismatch.
                if (result)
                {
                    if ((aBrush1 as RadialGradientBrush).GradientStops.Count != (aBrush2 as RadialGradientBrush).GradientStops.Count)
                        return false;
                    for (var i = 0; i < (aBrush1 as RadialGradientBrush).GradientStops.Count; ++i)
                    {
                        result = (aBrush1 as RadialGradientBrush).GradientStops[i].Color == (aBrush2 as RadialGradientBrush).GradientStops[i].Color & result;
                        result = (aBrush1 as RadialGradientBrush).GradientStops[i].Offset == (aBrush2 as RadialGradientBrush).GradientStops[i].Offset & result;
                        if (!result)
                            return result;
                    }
                }

                return result;
            }

            if (aBrush1 is ImageBrush)
            {
                result = true;
                // ImageSource is compared with ==, while Viewbox and Viewport are Rect values
                // compared field by field.
                result = (aBrush1 as ImageBrush).ImageSource == (aBrush2 as ImageBrush).ImageSource & result;
                result = (aBrush1 as ImageBrush).Viewbox == (aBrush2 as ImageBrush).Viewbox & result;
                result = (aBrush1 as ImageBrush).Viewport == (aBrush2 as ImageBrush).Viewport & result;

                result = (aBrush1 as ImageBrush).Stretch == (aBrush2 as ImageBrush).Stretch & result;
                result = (aBrush1 as ImageBrush).TileMode == (aBrush2 as ImageBrush).TileMode & result;
                result = (aBrush1 as ImageBrush).AlignmentX == (aBrush2 as ImageBrush).AlignmentX & result;
                result = (aBrush1 as ImageBrush).AlignmentY == (aBrush2 as ImageBrush).AlignmentY & result;

                result = (aBrush1 as ImageBrush).ViewboxUnits == (aBrush2 as ImageBrush).ViewboxUnits & result;
                result = (aBrush1 as ImageBrush).ViewportUnits == (aBrush2 as ImageBrush).ViewportUnits & result;
                result = (aBrush1 as ImageBrush).Opacity == (aBrush2 as ImageBrush).Opacity & result;
                return result;
            }
            // Any other brush type, such as a drawing or visual brush, never compares equal, even
            // to an identical instance of the same type.
            return false;
        }

        /// <summary>
        /// Assigning the same string returns early, so no events are raised. PropertyChanging is
        /// skipped during undo/redo, but PropertyChanged is still raised.
        /// </summary>
        public string Value
        {
            get => value;
            set
            {
                if (this.value == value)
                    return;

                if (!this.InUndoRedo)
                    OnPropertyChanging("Value");

                this.value = value;

                OnPropertyChanged("Value");
            }
        }

        /// <summary>
        /// Set directly and by the Color setter. It raises no change notifications, so bindings to
        /// it do not refresh on their own.
        /// </summary>
        public string PathPicture
        {
            get => pathPicture;
            set { pathPicture = value; }
        }

        /// <summary>
        /// The text is always stored in writeValue first, so a CanAddValueEvent handler can read
        /// the candidate from the column it receives.
        /// </summary>
        public string WriteValue
        {
            get => writeValue;
            set
            {
                writeValue = value;

                // With several handlers, the multicast invocation returns only the last handler's
                // result.
                if (canAddValue != null)
                    valueIsNotValid = !canAddValue(this);

                // On rejection, Value keeps its previous content while WriteValue holds the
                // rejected text. The indexer then reports the error for "WriteValue".
                if (!valueIsNotValid)
                    Value = writeValue;
            }
        }

        public int Index { get => index; set { index = value; } }

        #endregion

        #region Publics Methods

        #region PropertyChanged

        PropertyChangedEventHandler propertyChanged;
        /// <summary>
        /// Custom accessors are used so the backing delegate can be read directly by
        /// OnPropertyChanged and by the Register and Unregister helpers.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                var propertyChangedEventHandler = propertyChanged;
                PropertyChangedEventHandler comparand;
                // A lock-free update. The combined delegate is published only if the field still
                // holds the snapshot; otherwise the loop retries with the newer value, so
                // concurrent subscriptions are not lost.
                do
                {
                    comparand = propertyChangedEventHandler;
                    PropertyChangedEventHandler value2 = (PropertyChangedEventHandler)Delegate.Combine(comparand, value);
                    propertyChangedEventHandler = System.Threading.Interlocked.CompareExchange(ref propertyChanged, value2, comparand);
                }
                while (propertyChangedEventHandler != comparand);
            }
            remove
            {
                var propertyChangedEventHandler = propertyChanged;
                PropertyChangedEventHandler comparand;
                do
                {
                    comparand = propertyChangedEventHandler;
                    var value2 = (PropertyChangedEventHandler)Delegate.Remove(comparand, value);
                    propertyChangedEventHandler = System.Threading.Interlocked.CompareExchange(ref propertyChanged, value2, comparand);
                }
                while (propertyChangedEventHandler != comparand);
            }
        }

        /// <summary>
        /// Invoca el evento PropertyChangedEventHandler.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            // Reads the field twice, once for the null test and once for the call.
            if (propertyChanged == null)
                return;

            propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Se registra un metodo para ser llamado cuando se efectua el evento PropertyChanged solo si el metodo existe.
        /// </summary>
        /// <param name="handler">Metodo de respuesta a registrar</param>
        public void RegisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            // While LogicalCompiler.ValidatingApplication is true, the handler is not attached.
            if (LogicalCompiler.ValidatingApplication)
                return;

            // Removing any existing subscription with the same method first keeps the handler from
            // being attached twice when Register is called repeatedly.
            if (propertyChanged != null)
                UnregisterOnPropertyChanged(handler);

            PropertyChanged += handler;
        }

        /// <summary>
        /// Se elimina el registro del metodo para que sea llamado cuando se efectue el evento PropertyChanged
        /// </summary>
        /// <param name="handler">Metodo de respuesta a eliminar del registro</param>
        public void UnregisterOnPropertyChanged(PropertyChangedEventHandler handler)
        {
            if (propertyChanged == null)
                return;

            var invocationList = propertyChanged.GetInvocationList();
            System.Delegate[] array = invocationList;

            for (var i = 0; i < array.Length; i++)
            {
                System.Delegate @delegate = array[i];
                // Matches by Method only and ignores the delegate's target. Every subscription to
                // that method is removed, whichever object it was bound to.
                if (@delegate.Method == handler.Method)
                {
                    PropertyChanged -= (PropertyChangedEventHandler)@delegate;
                }
            }
        }

        #endregion

        #region PropertyChanging

        PropertyChangingEventHandler propertyChanging;
        public event PropertyChangingEventHandler PropertyChanging
        {
            add
            {
                var propertyChangingEventHandler = propertyChanging;
                PropertyChangingEventHandler comparand;
                do
                {
                    comparand = propertyChangingEventHandler;
                    PropertyChangingEventHandler value2 = (PropertyChangingEventHandler)Delegate.Combine(comparand, value);
                    propertyChangingEventHandler = System.Threading.Interlocked.CompareExchange(ref propertyChanging, value2, comparand);
                }
                while (propertyChangingEventHandler != comparand);
            }
            remove
            {
                var propertyChangingEventHandler = propertyChanging;
                PropertyChangingEventHandler comparand;
                do
                {
                    comparand = propertyChangingEventHandler;
                    var value2 = (PropertyChangingEventHandler)Delegate.Remove(comparand, value);
                    propertyChangingEventHandler = System.Threading.Interlocked.CompareExchange(ref propertyChanging, value2, comparand);
                }
                while (propertyChangingEventHandler != comparand);
            }
        }

        /// <summary>
        /// Invoca el evento PropertyChangingEventHandler.
        /// </summary>
        private void OnPropertyChanging(string propertyName)
        {
            if (propertyChanging == null)
                return;

            propertyChanging(this, new PropertyChangingEventArgs(propertyName));
        }

        /// <summary>
        /// Se registra un metodo para ser llamado cuando se efectua el evento PropertyChanging solo si el metodo existe.
        /// </summary>
        /// <param name="handler">Metodo de respuesta a registrar</param>
        public void RegisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            // Same guard as RegisterOnPropertyChanged: no subscription is made during application
            // validation.
            if (LogicalCompiler.ValidatingApplication)
                return;

            if (propertyChanging != null)
                UnregisterOnPropertyChanging(handler);

            PropertyChanging += handler;
        }

        /// <summary>
        /// Se elimina el registro del metodo para que sea llamado cuando se efectue el evento PropertyChanging
        /// </summary>
        /// <param name="handler">Metodo de respuesta a eliminar del registro</param>
        public void UnregisterOnPropertyChanging(PropertyChangingEventHandler handler)
        {
            if (propertyChanging == null)
                return;

            var invocationList = propertyChanging.GetInvocationList();
            System.Delegate[] array = invocationList;

            for (var i = 0; i < array.Length; i++)
            {
                System.Delegate @delegate = array[i];
                // As with PropertyChanged, every delegate whose method equals the handler's method
                // is removed, regardless of target.
                if (@delegate.Method == handler.Method)
                {
                    PropertyChanging -= (PropertyChangingEventHandler)@delegate;
                }
            }
        }

        #endregion

        #region ICloneable

        /// <summary>
        /// Builds a new instance through its property setters, so the copy raises its own events,
        /// with no subscribers attached. The CanAddValueEvent, PropertyChanged and PropertyChanging
        /// subscriptions are not carried over.
        /// </summary>
        public object Clone()
        {
            var dynamicColorColumns = new DynamicColorColumns();
            // Skipping a null Color leaves the clone's default white brush in place.
            if (Color != null)
                dynamicColorColumns.Color = Color;

            dynamicColorColumns.Value = Value;
            dynamicColorColumns.PathPicture = PathPicture;
            // WriteValue receives Value rather than the source's writeValue, so the clone starts
            // with text that matches its Value. If no CanAddValueEvent handler is registered on
            // the clone, as is the case right after construction, valueIsNotValid stays false.
            dynamicColorColumns.WriteValue = Value;
            dynamicColorColumns.Index = Index;
            dynamicColorColumns.HasImage = HasImage;
            dynamicColorColumns.HasGradient = HasGradient;

            return dynamicColorColumns;
        }

        #endregion

        #region IComparable

        /// <summary>
        /// Acts as an equality test rather than an ordering. It returns 0 only when Index, Value
        /// and Color all match, and 1 in every other case, including a null or foreign argument; it
        /// never returns a negative number.
        /// </summary>
        public int CompareTo(object obj)
        {
            var objcond = obj as DynamicColorColumns;
            if (objcond == null)
                return 1;

            if (objcond.Index != Index)
                return 1;

            // Color equality uses the argument's IsColorEquals, so the brushes are compared by
            // content.
            if (objcond.Value.Equals(Value))
            {
                if (objcond.IsColorEquals(Color))
                    return 0;
            }

            return 1;
        }

        #endregion

        #region CanAddValueEvent

        /// <summary>
        /// Returns true when the column's pending WriteValue may become its Value.
        /// </summary>
        public delegate bool CanAddValueHandler(DynamicColorColumns column);

        CanAddValueHandler canAddValue;
        public event CanAddValueHandler CanAddValueEvent
        {
            add
            {
                var canAddValueHandler = canAddValue;
                CanAddValueHandler comparand;
                do
                {
                    comparand = canAddValueHandler;
                    CanAddValueHandler value2 = (CanAddValueHandler)Delegate.Combine(comparand, value);
                    canAddValueHandler = System.Threading.Interlocked.CompareExchange(ref canAddValue, value2, comparand);
                }
                while (canAddValueHandler != comparand);
            }
            remove
            {
                var canAddValueHandler = canAddValue;
                CanAddValueHandler comparand;
                do
                {
                    comparand = canAddValueHandler;
                    var value2 = (CanAddValueHandler)Delegate.Remove(comparand, value);
                    canAddValueHandler = System.Threading.Interlocked.CompareExchange(ref canAddValue, value2, comparand);
                }
                while (canAddValueHandler != comparand);
            }
        }

        /// <summary>
        /// Se registra un metodo para ser llamado CanAddValuesEvent solo si el metodo existe.
        /// </summary>
        /// <param name="handler">Metodo de respuesta a registrar</param>
        public void RegisterCanAddValue(CanAddValueHandler handler)
        {
            // Unlike the PropertyChanged helper, this one has no validation-mode guard, so it
            // always attaches the handler.
            if (canAddValue != null)
                UnregisterCanAddValue(handler);

            CanAddValueEvent += handler;
        }

        /// <summary>
        /// Se elimina el registro del metodo para que sea llamado CanAddValuesEvent
        /// </summary>
        /// <param name="handler">Metodo de respuesta a eliminar del registro</param>
        public void UnregisterCanAddValue(CanAddValueHandler handler)
        {
            if (canAddValue == null)
                return;

            var invocationList = canAddValue.GetInvocationList();
            var array = invocationList;

            for (var i = 0; i < array.Length; i++)
            {
                var @delegate = array[i];
                if (@delegate.Method == handler.Method)
                {
                    CanAddValueEvent -= (CanAddValueHandler)@delegate;
                }
            }
        }

        #endregion

        #region IDataErrorInfo

        /// <summary>
        /// No object-level error is ever reported; validation is per property through the indexer
        /// below.
        /// </summary>
        public string Error => null;

        /// <summary>
        /// Returns the localized StringTable.DynamicColError only for "WriteValue" when the last
        /// check failed. Every other case returns an empty string, which WPF treats as valid.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                if (valueIsNotValid)
                {
                    if (columnName == "WriteValue")
                    {
                        return StringTable.DynamicColError;
                    }
                }
                return "";
            }
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The isDisposed guard makes repeated calls harmless. Assigning the backing fields
        /// directly bypasses the setters, so disposal raises no change events. The event
        /// subscriptions are left attached.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!isDisposed)
            {
                if (disposing)
                {
                    color = null;
                    value = null;
                    pathPicture = null;
                    writeValue = null;
                }

                isDisposed = true;
            }
        }

        #endregion

        #endregion

    }
}
