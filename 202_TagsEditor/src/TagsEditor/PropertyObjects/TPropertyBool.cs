/*
 * Wraps a boolean tag for a property grid and exposes its false-state and true-state alarm
 * settings as two expandable child objects. The constructor builds both alarm wrappers from the
 * tag and then subscribes to their change events. ProcessPropertyChanged turns events from either
 * wrapper into a named change on this object or passes them to the base class. copiaDados and
 * Dispose both work through these same subscriptions.
 */
using System.ComponentModel;

namespace TagsEditor.PropertyObjects;

public class TPropertyBool : TPropertyTag
{
    TPropertyBooleanAlarmFalse _boolalarmFalse;
    TPropertyBooleanAlarmTrue _boolalarmTrue;

    #region Contrutores


    public TPropertyBool(string sTagName, Kernel.Tag.ITagBool tagBool, bool IsUDT) : base(sTagName, tagBool, IsUDT)
    {
        // The wrappers are built only when the base class stored a tag that implements ITagBool;
        // otherwise both stay null, and the later members check for that.
        var tagboo = m_Tag as Kernel.Tag.ITagBool;
        if (tagboo != null)
        {
            _boolalarmFalse = new TPropertyBooleanAlarmFalse(tagboo, Kernel.Alarm.AlarmFields.False);
            _boolalarmTrue = new TPropertyBooleanAlarmTrue(tagboo, Kernel.Alarm.AlarmFields.True);
        }
        // Subscribing runs last, so both wrappers already exist when their events are hooked.
        SetNotificationChanges();
    }

    #endregion

    #region Propriedades

    [AttributeHelper.AttributeDescription("Description_AlarmFalse")]
    [AttributeHelper.AttributeDisplayName("DisplayName_AlarmFalse")]
    [AttributeHelper.AttributeCategory("Category_Alarm")]
    [AttributeHelper.OrderCategory(AttributeHelper.CategoryIndex.Alarmes)]
    [AttributeHelper.IsChildCategorized(false)]
    [AttributeHelper.OrderAttribute(10)]
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    [Browsable(false)]
    [Microsoft.Windows.Controls.PropertyGrid.Attributes.ExpandableObject()]
    public TPropertyBooleanAlarm False
    {
        get => _boolalarmFalse;
        // Assignments are discarded, so only the constructor and Dispose ever change the wrapper
        // field.
        set { }
    }

    [AttributeHelper.AttributeDescription("Description_AlarmTrue")]
    [AttributeHelper.AttributeDisplayName("DisplayName_AlarmTrue")]
    [AttributeHelper.AttributeCategory("Category_Alarm")]
    [AttributeHelper.OrderCategory(AttributeHelper.CategoryIndex.Alarmes)]
    [AttributeHelper.IsChildCategorized(false)]
    [AttributeHelper.OrderAttribute(20)]
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    [Browsable(false)]
    [Microsoft.Windows.Controls.PropertyGrid.Attributes.ExpandableObject()]
    public TPropertyBooleanAlarm True
    {
        get => _boolalarmTrue;
        set { }
    }

    #endregion

    #region Metodos Publicos

    /// <summary>
    /// A wrapper event is reported as "AlarmTrue" or "AlarmFalse" only while
    /// m_bNotifyPropertyChanges is set. When the flag is clear, the same event falls through: it is
    /// dropped if its name is "IsCommonPropertyEqual" and forwarded to the base class otherwise.
    /// </summary>
    public override void ProcessPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (m_bNotifyPropertyChanges && sender == _boolalarmTrue)
        {
            base.SetChanged("AlarmTrue");
        }
        else if (m_bNotifyPropertyChanges && sender == _boolalarmFalse)
        {
            base.SetChanged("AlarmFalse");
        }
        else if (e.PropertyName == "IsCommonPropertyEqual")
        {
            //nothing
        }
        else
        {
            base.ProcessPropertyChanged(sender, e);
        }
    }

    public override void SetNotificationChanges()
    {
        // The base class subscribes first, then this override hooks the two alarm wrappers.
        base.SetNotificationChanges();

        if (_boolalarmTrue != null)
        {
            _boolalarmTrue.PropertyChanged += ProcessPropertyChanged;
        }
        if (_boolalarmFalse != null)
        {
            _boolalarmFalse.PropertyChanged += ProcessPropertyChanged;
        }
    }

    /// <summary>
    /// Input of any other type is ignored. The flag is raised only while the base copies, so
    /// wrapper changes during the copy are reported under the alarm names.
    /// </summary>
    public override void copiaDados(TProperty tProp)
    {
        if (tProp is TPropertyBool)
        {
            TPropertyBool temp = (TPropertyBool)tProp;
            m_bNotifyPropertyChanges = true;
            base.copiaDados(tProp);
            m_bNotifyPropertyChanges = false;
        }
    }

    public override string getIndex()
    {
        // Returns the fixed key for this property kind.
        return "boolean";
    }


    #endregion

    #region Metodos Protegidos

    protected override void Dispose(bool disposing)
    {
        if (!_disposed)
        {
            if (disposing)
            {
                if (_boolalarmFalse != null)
                {
                    // Handlers are removed before each wrapper is disposed and set to null, so a
                    // disposed wrapper can no longer call back into this object.
                    _boolalarmFalse.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                    _boolalarmFalse.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                    _boolalarmFalse.Dispose();
                    _boolalarmFalse = null;
                }
                if (_boolalarmTrue != null)
                {
                    _boolalarmTrue.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                    _boolalarmTrue.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                    _boolalarmTrue.Dispose();
                    _boolalarmTrue = null;
                }
            }
            base.Dispose(disposing);
        }
    }


    #endregion

}
