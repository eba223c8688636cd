/*
 * Holds a nullable double property value that an optional external handler can check, and reports
 * that handler's verdict through IDataErrorInfo. The Value setter asks the AcceptValueDoubleEvent
 * handler for a verdict and error text, then stores both in fields that the indexer later reads
 * for WPF binding validation. An accepted value is stored, with change notifications, only when
 * its decimal count or formatted text differs from the current one. Name and Foreground are extra
 * display properties; Name also takes part in Clone and CompareTo.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Kernel.Helpers;
using System.Windows.Media;
using System.Runtime.Serialization;
using WPFHelpers;
using WPFHelpers.Converters;
using ConfigSuite;
using ConfigSuite.ProjectSettings;
using ConfigSuite.Internationalization;

namespace Editors.PropertyObjects
{
    [DataContract(Name = "ValidatedPropEditDouble", Namespace = "Editors.PropertyObjects")]
    public class ValidatedPropEditDouble : PropEditDouble, IDataErrorInfo
    {
        /// <summary>
        /// Null until Value is first assigned; after that it holds the last verdict, which the
        /// indexer reads.
        /// </summary>
        private bool? m_bValidValue;
        private string m_sName;
        private Brush m_colForeground;
        private bool m_bAcceptNullValue;
        /// <summary>
        /// Passed by ref to the handler, which may fill it in; it is logged on rejection and
        /// returned by the indexer.
        /// </summary>
        private string m_sError;

        [HideProperty]
        public override double? Value
        {
            get
            {
                return m_dValue;
            }
            set
            {
                if (!m_dValue.Equals(value))
                {
                    // With no handler registered, every value counts as valid.
                    if (AcceptValueDoubleEvent != null)
                        m_bValidValue = AcceptValueDoubleEvent(this, value, ref m_sError);
                    else
                        m_bValidValue = true;

                    if (m_bValidValue.Value)
                    {
                        // A value is stored only if its decimal count differs from the current
                        // one, or both counts are zero and the plain ToString texts differ, or
                        // both counts are positive and the exponential texts differ. For example,
                        // a count of 2 gives format "e2", so 1234.5 becomes "1.23e+003"; equal
                        // counts that fit neither the zero case nor the positive case leave the
                        // value unchanged.
                        int iDecimalCountValue = ExponentialToDoubleConverter.getDecimalCount(value, CultureInfo.CurrentCulture);
                        int iDecimalCount_m_dValue = ExponentialToDoubleConverter.getDecimalCount(m_dValue, CultureInfo.CurrentCulture);
                        if (iDecimalCountValue != iDecimalCount_m_dValue || 
                                (iDecimalCountValue==0 && iDecimalCount_m_dValue==0 && (!m_dValue.ToString().Equals(value.ToString()))) || 
                                (iDecimalCountValue>0 && iDecimalCount_m_dValue>0 && !m_dValue.Value.ToString("e" + iDecimalCount_m_dValue.ToString(), CultureInfo.CurrentCulture).Equals(value.Value.ToString("e" + iDecimalCountValue.ToString(), CultureInfo.CurrentCulture))))
                        {
                            // During undo or redo only SetChanged is raised, not SetChanging.
                            if (!InUndoRedo)
                                SetChanging("Value");
                            m_dValue = value;
                            SetChanged("Value");
                        }
                    }
                    else
                        Logger.Log(LogLevel.MessageSeverity.Error, m_sError);
                }
                else if (m_bValidValue == null)
                {
                    // Marks the first unchanged assignment as valid.
                    m_bValidValue = true;
                    m_sError = "";
                }
            }
        }
        
        public string Name
        {
            get
            {
                return m_sName;
            }
            set
            {
                if (m_sName != value)
                {
                    m_sName = value;
                    SetChanged("Name");
                }
            }
        }

        public Brush Foreground
        {
            get
            {
                return m_colForeground;
            }
            set
            {
                if (m_colForeground != value)
                {
                    m_colForeground = value;
                    SetChanged("Foreground");
                }
            }
        }
        public event AcceptValueDoubleHandler AcceptValueDoubleEvent;
        /// <summary>
        /// Handlers with the same method are removed before adding, so a method is subscribed once.
        /// </summary>
        public virtual void RegisteAcceptValueDoubleEvent(AcceptValueDoubleHandler handler)
        {
            if (AcceptValueDoubleEvent != null)
                UnregisterAcceptValueDoubleEvent(handler);
            AcceptValueDoubleEvent += handler;
        }
        public virtual void UnregisterAcceptValueDoubleEvent(AcceptValueDoubleHandler handler)
        {
            if (AcceptValueDoubleEvent == null)
                return;
            // The match is on Method alone, so a handler with the same method but a different
            // target object is removed as well. GetInvocationList returns a separate array, so
            // removing entries inside the loop is allowed.
            foreach (AcceptValueDoubleHandler h in AcceptValueDoubleEvent.GetInvocationList())
                if (h.Method == handler.Method)
                    AcceptValueDoubleEvent -= h;
        }
        /// <summary>
        /// Set by the second constructor; the Value setter shown does not read it.
        /// </summary>
        public bool AcceptNullValue
        {
            get
            {
                return m_bAcceptNullValue;
            }
            set
            {
                m_bAcceptNullValue = value;
            }
        }
        /// <summary>
        /// Starts with an empty name, a black foreground and no error text; m_bValidValue stays
        /// null.
        /// </summary>
        public ValidatedPropEditDouble()
            :base()
        {
            m_sName= "";
            m_colForeground = Brushes.Black;
            m_sError = "";
        }
        public ValidatedPropEditDouble(bool acceptNullValue)
            : base()
        {
            m_sName = "";
            m_colForeground = Brushes.Black;
            m_sError = "";
            m_bAcceptNullValue = acceptNullValue;
        }
        #region IDataErrorInfo Members
        /// <summary>
        /// Always null, so errors are reported only per property through the indexer.
        /// </summary>
        [Browsable(false)]
        public string Error
        {
            get 
            {
                return null;
            }
        }
        public string this[string columnName]
        {
            get 
            {
                string result = null;

                // Only the "Value" column can report an error; any other name returns null.
                if (columnName == "Value")
                {
                    // Without a handler no error is reported, because m_bValidValue only becomes
                    // false through a handler.
                    if (AcceptValueDoubleEvent != null)
                    {
                        try
                        {
                            // m_bValidValue stays null until Value is first assigned; null
                            // reports no error.
                            if (m_bValidValue == false)
                            {
                                // Falls back to a resource text when the handler left the error
                                // message empty.
                                if (m_sError != null && m_sError.Length > 0)
                                    result = m_sError;
                                else
                                    result = StringTable.InvalidTagRagerException_Number;
                            }
                        }
                        catch (Exception ex)
                        {
                            result = ex.Message;
                        }
                    }
                    else if (Error != null)
                        result = Error;
                }
                return result;
            }
        }
        #endregion
        /// <summary>
        /// Besides the base clone, this override copies only Name; Foreground, the validity state
        /// and handlers are not copied here.
        /// </summary>
        public override object Clone()
        {
            object Result = base.Clone();
            ((ValidatedPropEditDouble)Result).Name = Name;
            return Result;
        }
        /// <summary>
        /// Returns 0 only when the base comparison and the names both match, otherwise 1 and never
        /// -1, so it works as an equality test rather than an ordering.
        /// </summary>
        public override int CompareTo(object obj)
        {
            ValidatedPropEditDouble validated = obj as ValidatedPropEditDouble;
            if (validated == null)
                return 1;
            
            if (base.CompareTo(obj) == 0)
            {
                if (validated.Name.CompareTo(Name) == 0)
                {
                    return 0;
                }
            }
            return 1;
        }
        /// <summary>
        /// Input that is not a ValidatedPropEditDouble is ignored. Value goes through the
        /// validating setter, so the handler runs and notifications follow.
        /// </summary>
        public override void SetValue(object newValue, string propertyName)
        {
            ValidatedPropEditDouble treshold = newValue as ValidatedPropEditDouble;
            if (treshold == null)
                return;

            if (propertyName != "Value")
            {
                base.SetValue(newValue, propertyName);
            }
            else
            {
                Value = treshold.Value;
            }
        }
        /// <summary>
        /// Overridden only to add Browsable(false), which hides the property in property grids.
        /// </summary>
        [Browsable(false)]
        public override bool IsCommonPropertyEqual
        {
            get
            {
                return base.IsCommonPropertyEqual;
            }
            set
            {
                base.IsCommonPropertyEqual = value;
            }
        }
        /// <summary>
        /// Same purpose: only hides the property in property grids.
        /// </summary>
        [Browsable(false)]
        public override bool IsSampleProperty
        {
            get
            {
                return base.IsSampleProperty;
            }
            set
            {
                base.IsSampleProperty = value;
            }
        }
        protected override void Dispose(bool disposing)
        {
            // The _disposed flag makes repeated calls do nothing; the base is disposed before the
            // flag is set.
            if (!_disposed)
            {
                if (disposing)
                {
                    // managed object cleanup
                    m_sName = null;
                    m_colForeground = null;
                }
                base.Dispose(disposing);
                _disposed = true;
            }
        }
    }
}
