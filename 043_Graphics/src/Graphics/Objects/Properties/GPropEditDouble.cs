/*
 * Holds one double for a property editor and controls when a new value is stored and announced.
 * Assigning Value compares the old and new values as text, then Validate runs the registered
 * accept handler, which may fill m_error. If the value is accepted, the optional
 * gAngle_dValueEvent transform runs, then SetChanging (unless vetoed or in undo/redo) and
 * SetChanged fire. The Register methods keep at most one entry per handler method. The serialized
 * error flag is refreshed before serialization.
 */
using ConfigSuite.Internationalization;
using Editors;
using Kernel;
using Kernel.Helpers;
using Kernel.Messages;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.Serialization;
using WPFHelpers.Converters;

namespace Graphics.Objects.Properties;

public class GPropEditDouble : AbstractPropertyContainer, ICloneable, IComparable, IGraphicProperty, ICommonProperty
{
    public delegate double gAngle_dValue(double value);

    private double m_value;

    public GPropEditDouble()
    {
        m_canChange = true;
        m_isEnabled = true;
        m_canValidate = true;
        m_isCommonPropertyEqual = true;
    }

    [HidePropertyAttribute]
    public virtual double Value
    {
        get
        {
            return m_value;
        }

        set
        {
            // Differing counts from the helper count as a change on their own; the text
            // comparisons below run only when the counts match.
            int newDecimalCount = WPFHelpers.Converters.ExponentialToDoubleConverter.getDecimalCount(value, CultureInfo.CurrentCulture);
            int oldDecimalCount = WPFHelpers.Converters.ExponentialToDoubleConverter.getDecimalCount(m_value, CultureInfo.CurrentCulture);
            bool changed = newDecimalCount != oldDecimalCount;
            if (!changed)
            {
                // With equal positive counts, both values are formatted in exponential form at
                // that precision, so digits beyond it are ignored: with a count of 2, both 1.234
                // and 1.2341 format as 1.23e+000. If the helper returns a negative count, changed
                // stays false and the assignment is dropped.
                if (newDecimalCount > 0)
                    changed = !m_value.ToString("e" + oldDecimalCount, CultureInfo.InvariantCulture).Equals(value.ToString("e" + newDecimalCount, CultureInfo.InvariantCulture));
                else if (newDecimalCount == 0)
                    changed = !m_value.ToString().Equals(value.ToString());
            }

            if (!changed)
                return;

            List<MessageData> errors = new();
            // Validation runs on the current-culture text of the value, which matches the culture
            // double.TryParse uses in Validate. A rejected value leaves m_value untouched, and the
            // rejection stays visible through AcceptValue and the indexer.
            m_acceptValue = Validate(value.ToString(), ref errors);
            // The result decides whether the change is announced through SetChanging; the value
            // is stored either way.
            m_canChange = OnCanChanging();
            if (m_acceptValue)
            {
                // The transform runs after validation, so the stored value can differ from the one
                // that was validated.
                if (gAngle_dValueEvent != null)
                    value = gAngle_dValueEvent(value);

                // SetChanged below still fires when SetChanging is skipped.
                if (m_canChange && !InUndoRedo)
                    SetChanging("Value");

                m_value = value;
                SetChanged("Value");
            }
        }
    }

    [HidePropertyAttribute]
    public bool AcceptValue
    {
        get
        {
            return m_acceptValue;
        }
    }

    [HidePropertyAttribute]
    public string Error
    {
        get
        {
            // Always null; per-property error text comes from the string indexer instead.
            return null;
        }
    }

    /// <summary>
    /// When an error is flagged, validation is re-run before writing so the serialized HasError
    /// reflects the current handler result. The collected messages are discarded.
    /// </summary>
    [OnSerializing]
    private void OnSerializingMethod(StreamingContext context)
    {
        if (m_hasError)
        {
            List<MessageData> errors = new();
            Validate(m_value.ToString(), ref errors);
            errors.Clear();
            errors = null;
        }
    }

    [DataMember(Name = "HasError")]
    private bool m_hasError;
    private bool m_acceptValue;

    [BrowsableAttribute(false)]
    public bool HasError
    {
        get
        {
            return m_hasError;
        }
    }

    private string m_error;

    /// <summary>
    /// If parsing fails, newValue stays 0 and that 0 goes to the handler. The handler's return
    /// value is ignored, and exceptions it throws are swallowed. The outcome rests only on m_error.
    /// Only the handler assigns m_error, so with no handler registered, the text from the last call
    /// stays in place. m_minValue is passed by reference, so the handler can update it.
    /// </summary>
    public bool Validate(string text, ref List<MessageData> errors, string propertyName = "", string objectName = "", string fileName = "", string filePath = "")
    {
        try
        {
            double newValue;
            double.TryParse(text, out newValue);
            OnAcceptValueDouble(this, ref m_minValue, newValue, ref m_error);
        }
        catch (Exception)
        {
        }
        if (!string.IsNullOrEmpty(m_error))
        {
            // The localized format combines the error text with the object and property names, and
            // the message is tagged with fileName.
            errors.Add(new MessageData(string.Format(StringTable.GeneralValidation_Error, m_error, objectName, propertyName), fileName));
            m_hasError = true;
        }
        else
            m_hasError = false;
        return !m_hasError;
    }

    private double m_minValue;
    private bool m_canChange;

    public bool OnCanChanging()
    {
        // No handler means the change is allowed. With several handlers, a multicast call returns
        // the last handler's result.
        return CanChangingEvent == null || CanChangingEvent();
    }

    public delegate bool canChanging();
    public delegate bool AcceptValueDoubleHandler(GPropEditDouble property, ref double minValue, double? newValue, ref string m_sError);

    public bool OnAcceptValueDouble(GPropEditDouble property, ref double minValue, double? newValue, ref string m_sError)
    {
        // As above, a missing handler accepts the value, and with several handlers the last one's
        // result wins.
        return AcceptValueDoubleEvent2 == null || AcceptValueDoubleEvent2(property, ref minValue, newValue, ref m_sError);
    }

    public string this[string columnName]
    {
        get
        {
            string result = null;
            // Error text is reported only for "Value", only when an accept handler is registered,
            // and only after a rejection. Every other case yields an empty string, never null.
            if (columnName == "Value" && AcceptValueDoubleEvent2 != null)
            {
                try
                {
                    if (!m_acceptValue)
                        result = m_error;
                }
                catch (Exception error)
                {
                    result = error.Message;
                }
            }
            return result ?? "";
        }
    }

    private bool m_isEnabled;

    public bool IsEnabled
    {
        get
        {
            return m_isEnabled;
        }

        set
        {
            if (m_isEnabled == value) 
                return;
            m_isEnabled = value;
            SetChanged("IsEnabled");
        }
    }

    public int CompareTo(object obj)
    {
        // This is an equality test, not an ordering: 0 only for another GPropEditDouble with an
        // equal Value, 1 otherwise. Two NaN values give 1, because NaN != NaN is true.
        if (obj == null) return 1;
        GPropEditDouble p = obj as GPropEditDouble;
        if (p != null)
        { if (p.Value != Value) return 1; }
        else return 1;
        return 0;
    }

    public object Clone()
    {
        // Creates the runtime type through its parameterless constructor. Value is set through the
        // setter, so change detection and validation run on the copy. Event registrations are not
        // copied.
        GPropEditDouble result = (GPropEditDouble)Activator.CreateInstance(GetType());
        result.Value = Value;
        result.IsEnabled = IsEnabled;
        return result;
    }

    private event canChanging CanChangingEvent;

    public void RegisterCanChanging(canChanging handler)
    {
        // Entries are matched by method alone, ignoring the target instance. Any entry with the
        // same method is removed before adding, leaving exactly one entry for that method.
        if (CanChangingEvent != null)
        {
            Delegate[] array = CanChangingEvent.GetInvocationList();
            for (int i = 0; i < array.Length; i++)
            {
                Delegate inst = array[i];
                if (inst.Method == handler.Method)
                {
                    CanChangingEvent -= (canChanging)inst;
                }
            }
        }
        CanChangingEvent += handler;
    }

    public void UnregisterCanChanging(canChanging handler)
    {
        if (CanChangingEvent != null)
        {
            Delegate[] array = CanChangingEvent.GetInvocationList();
            for (int i = 0; i < array.Length; i++)
            {
                Delegate inst = array[i];
                if (inst.Method == handler.Method)
                {
                    CanChangingEvent -= (canChanging)inst;
                }
            }
        }
    }

    public event AcceptValueDoubleHandler AcceptValueDoubleEvent2;

    public void RegisterOnAcceptValueDouble(AcceptValueDoubleHandler handler)
    {
        if (AcceptValueDoubleEvent2 != null)
        {
            // Removing first keeps a repeated registration of the same method from stacking.
            UnregisterOnAcceptValueDouble(handler);
        }
        AcceptValueDoubleEvent2 += handler;
    }

    public void UnregisterOnAcceptValueDouble(AcceptValueDoubleHandler handler)
    {
        if (AcceptValueDoubleEvent2 != null)
        {
            Delegate[] array = AcceptValueDoubleEvent2.GetInvocationList();
            for (int i = 0; i < array.Length; i++)
            {
                Delegate inst = array[i];
                if (inst.Method == handler.Method)
                {
                    // Removes the matched entry, including one bound to another instance.
                    AcceptValueDoubleEvent2 -= (AcceptValueDoubleHandler)inst;
                }
            }
        }
    }

    public bool IsOnAcceptValueRegistered(AcceptValueDoubleHandler handler)
    {
        bool flag = false;
        if (AcceptValueDoubleEvent2 != null)
        {
            Delegate[] array = AcceptValueDoubleEvent2.GetInvocationList();
            for (int i = 0; i < array.Length; i++)
            {
                // Matches by method only, so a handler bound to a different instance of the same
                // method counts as registered.
                if (((AcceptValueDoubleHandler)array[i]).Method == handler.Method)
                {
                    flag = true;
                    break;
                }
            }
        }
        return flag;
    }

    public virtual void RegisterGAngleDouble(gAngle_dValue handler)
    {
        // Same replace-then-add rule as the other Register methods. A transform method can
        // therefore be applied only once per assignment.
        if (gAngle_dValueEvent != null)
        {
            UnregisteraGAngleDouble(handler);
        }
        gAngle_dValueEvent += handler;
    }

    public void UnregisteraGAngleDouble(gAngle_dValue handler)
    {
        if (gAngle_dValueEvent != null)
        {
            Delegate[] array = gAngle_dValueEvent.GetInvocationList();
            for (int i = 0; i < array.Length; i++)
            {
                Delegate inst = array[i];
                if (inst.Method == handler.Method)
                {
                    gAngle_dValueEvent -= (gAngle_dValue)inst;
                }
            }
        }
    }

    public bool IsGAngleDoubleRegistered(gAngle_dValue handler)
    {
        bool flag = false;
        if (gAngle_dValueEvent != null)
        {
            Delegate[] array = gAngle_dValueEvent.GetInvocationList();
            for (int i = 0; i < array.Length; i++)
            {
                if (((gAngle_dValue)array[i]).Method == handler.Method)
                {
                    flag = true;
                    break;
                }
            }
        }
        return flag;
    }

    public event gAngle_dValue gAngle_dValueEvent;

    private bool m_canValidate;

    public bool CanValidate
    {
        get { return m_canValidate; }
        set { m_canValidate = value; }
    }

    public void SetValue(object newValue, string propertyName)
    {
        // Only another GPropEditDouble is copied; any other object is ignored. SetChanged is
        // raised even when the setter found no change and returned early.
        if (newValue is GPropEditDouble tmpPropBrush)
        {
            m_canValidate = false;
            Value = tmpPropBrush.Value;
            m_canValidate = true;
            SetChanged("Value");
        }
    }

    private bool m_isCommonPropertyEqual;

    [BrowsableAttribute(false)]
    public bool IsCommonPropertyEqual
    {
        get
        {
            return m_isCommonPropertyEqual;
        }

        set
        {
            // Notification fires only on an actual change of the flag.
            if (m_isCommonPropertyEqual == value) 
                return;
            m_isCommonPropertyEqual = value;
            SetChanged("IsCommonPropertyEqual");
        }
    }

    public virtual void CloneValidationEvents(object oTargetObject) { }

    private bool m_disposed;
    protected override void Dispose(bool disposing)
    {
        // The guard makes base.Dispose run at most once, however often Dispose is called.
        if (m_disposed)
            return;
        base.Dispose(disposing);
        m_disposed = true;
    }
}
