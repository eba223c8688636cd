/*
 * Holds a line's two end points as four coordinates, each rounded to two decimals, and keeps them
 * in step with four validated editor objects that a property grid shows. Changes arrive in two
 * ways. Code writes the underscore properties, which update the backing field and push the value
 * to its editor. Editor changes reach PropChangedCallback, which writes back through the same
 * setters and raises SetChanged. The editors are not serialized, so the constructor and the
 * post-deserialization hook both seed them from the stored doubles before SetNotificationChange
 * attaches the callbacks.
 */
namespace Graphics.Objects.Properties;

using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel;

using ConfigSuite;
using Editors;
using Kernel;
using Kernel.Logic;
using Kernel.Messages;
using ConfigSuite.AttributeHelper;
using Kernel.Helpers;


public class GLinePosition : AbstractPropertyContainer, ICloneable, IComparable, IGraphicProperty, ICommonProperty
{
    #region serialization data

    /// <summary>
    /// Only these four doubles are persisted; the editor fields below are rebuilt from them after
    /// loading.
    /// </summary>
    [DataMember(Name = "LineX1")]
    private double m_LineX1;

    [DataMember(Name = "LineY1")]
    private double m_LineY1;

    [DataMember(Name = "LineX2")]
    private double m_LineX2;

    [DataMember(Name = "LineY2")]
    private double m_LineY2;
            
    #endregion

    /// <summary>
    /// Editor wrappers whose nullable Value mirrors the matching double; a null Value is read back
    /// as 0.
    /// </summary>
    private GValidatedPropEditDouble m_pLineX1;

    private GValidatedPropEditDouble m_pLineY1;

    private GValidatedPropEditDouble m_pLineX2;

    private GValidatedPropEditDouble m_pLineY2;

    protected bool m_bMovePoint;

    private bool m_IsCommonPropertyEqual = true;

    #region public properites

    [HideProperty]
    [Browsable(false)]
    public double _LineX1
    {
        get { return m_LineX1; }
        // Rounds first, so 3.14159 is stored as 3.14. A value equal to the current one after
        // rounding returns early without touching the editor. The editor is written only when its
        // current value differs, and it is updated before the backing field.
        set
        {
            value = Math.Round(value, 2);

            if (m_LineX1 == value)
                return;

            var oldValue = m_pLineX1.Value;
            if (oldValue != value)
                m_pLineX1.Value = value;

            m_LineX1 = value;
        }
    }

    [HideProperty]
    [Browsable(false)]
    public double _LineY1
    {
        get { return m_LineY1; }
        // Same rounding and editor sync rules as _LineX1.
        set
        {
            value = Math.Round(value, 2);

            if (m_LineY1 == value)
                return;

            var oldValue = m_pLineY1.Value;
            if (oldValue != value)
                m_pLineY1.Value = value;

            m_LineY1 = value;
        }
    }

    [HideProperty]
    [Browsable(false)]
    public double _LineX2
    {
        get { return m_LineX2; }
        // Same rounding and editor sync rules as _LineX1.
        set
        {
            value = Math.Round(value, 2);

            if (m_LineX2 == value)
                return;

            var oldValue = m_pLineX2.Value;
            if (oldValue != value)
                m_pLineX2.Value = value;

            m_LineX2 = value;
        }
    }

    [HideProperty]
    [Browsable(false)]
    public double _LineY2
    {
        get { return m_LineY2; }
        // Same rounding and editor sync rules as _LineX1.
        set
        {
            value = Math.Round(value, 2);

            if (m_LineY2 == value)
                return;

            var oldValue = m_pLineY2.Value;
            if (oldValue != value)
                m_pLineY2.Value = value;

            m_LineY2 = value;
        }
    }

    /// <summary>
    /// The grid-facing members expose the editor objects rather than the doubles, so grid edits
    /// reach the doubles only through PropChangedCallback.
    /// </summary>
    [Order(0)]
    [AttributeTooltip("PropertyGrid_Info_LinePosition_X1")]
    [AttributeDescription("Description_X1")]
    [AttributeDisplayName("DisplayName_X1")]
    public GValidatedPropEditDouble LineX1 => m_pLineX1;

    [Order(1)]
    [AttributeDisplayName("DisplayName_Y1")]
    [AttributeDescription("Description_Y1")]
    [AttributeTooltip("PropertyGrid_Info_LinePosition_Y1")]
    public GValidatedPropEditDouble LineY1 => m_pLineY1;

    [Order(2)]
    [AttributeDisplayName("DisplayName_X2")]
    [AttributeDescription("Description_X2")]
    [AttributeTooltip("PropertyGrid_Info_LinePosition_X2")]
    public GValidatedPropEditDouble LineX2 => m_pLineX2;

    [Order(3)]
    [AttributeDisplayName("DisplayName_Y2")]
    [AttributeDescription("Description_Y2")]
    [AttributeTooltip("PropertyGrid_Info_LinePosition_Y2")]
    public GValidatedPropEditDouble LineY2 => m_pLineY2;


    [HideProperty]
    [Browsable(false)]
    public virtual bool MovePoint { get => m_bMovePoint; set => m_bMovePoint = value; }

    /// <summary>
    /// Editors start at the backing fields' default of zero. Callbacks are registered last, so
    /// these initial assignments are not routed through PropChangedCallback.
    /// </summary>
    public GLinePosition()
    {
        m_pLineX1 = new GValidatedPropEditDouble();
        m_pLineX1.Value = _LineX1;

        m_pLineY1 = new GValidatedPropEditDouble();
        m_pLineY1.Value = _LineY1;

        m_pLineX2 = new GValidatedPropEditDouble();
        m_pLineX2.Value = _LineX2;

        m_pLineY2 = new GValidatedPropEditDouble();
        m_pLineY2.Value = _LineY2;

        this.SetNotificationChange();
    }

    /// <summary>
    /// Editor fields are not data members and can be absent after loading. Each missing one is
    /// created, then seeded from the restored doubles before callbacks are attached.
    /// </summary>
    [OnDeserialized]
    private void OnDeserialized(StreamingContext context)
    {
        if (this.m_pLineX1 == null)
            this.m_pLineX1 = new GValidatedPropEditDouble();
        if (this.m_pLineY1 == null)
            this.m_pLineY1 = new GValidatedPropEditDouble();
        if (this.m_pLineX2 == null)
            this.m_pLineX2 = new GValidatedPropEditDouble();
        if (this.m_pLineY2 == null)
            this.m_pLineY2 = new GValidatedPropEditDouble();

        this.m_pLineX1.Value = this._LineX1;
        this.m_pLineY1.Value = this._LineY1;
        this.m_pLineX2.Value = this._LineX2;
        this.m_pLineY2.Value = this._LineY2;

        SetNotificationChange();
    }

    /// <summary>
    /// Runs after an editor's value changed. It compares the value with the double and, on a
    /// difference, stores it through the rounding setter, with null becoming 0. It then reports the
    /// change under the grid property name. Example: setting the X1 editor to 2.456 stores 2.46,
    /// writes 2.46 back to the editor, and raises SetChanged for LineX1. Senders other than the
    /// four editors are ignored.
    /// </summary>
    private void PropChangedCallback(object sender, System.ComponentModel.PropertyChangedEventArgs pArgs)
    {
        if (sender == this.m_pLineX1)
        {
            if (this._LineX1 != this.m_pLineX1.Value)
            {
                this._LineX1 = this.m_pLineX1.Value == null ? 0 : Convert.ToDouble(this.m_pLineX1.Value);
                updateStatus("LineX1");
            }
        }
        else if (sender == this.m_pLineY1)
        {
            if (this._LineY1 != this.m_pLineY1.Value)
            {
                this._LineY1 = this.m_pLineY1.Value == null ? 0 : Convert.ToDouble(this.m_pLineY1.Value);
                updateStatus("LineY1");
            }
        }
        else if (sender == this.m_pLineX2)
        {
            if (this._LineX2 != this.m_pLineX2.Value)
            {
                this._LineX2 = this.m_pLineX2.Value == null ? 0 : Convert.ToDouble(this.m_pLineX2.Value);
                updateStatus("LineX2");
            }
        }
        else if (sender == this.m_pLineY2)
        {
            if (this._LineY2 != this.m_pLineY2.Value)
            {
                this._LineY2 = this.m_pLineY2.Value == null ? 0 : Convert.ToDouble(this.m_pLineY2.Value);
                updateStatus("LineY2");
            }
        }

        // Reports the grid member name, such as LineX1, rather than the underscore property name.
        void updateStatus(string propertyName)
        {
            this.SetChanged(propertyName);
        }
    }

    /// <summary>
    /// Overload for the changing event: forwards the grid property name to SetChanging before the
    /// value moves, without comparing any values.
    /// </summary>
    private void PropChangedCallback(object sender, System.ComponentModel.PropertyChangingEventArgs pArgs)
    {
        if (sender == this.m_pLineX1)
        {
            this.SetChanging("LineX1");
        }
        else if (sender == this.m_pLineY1)
        {
            this.SetChanging("LineY1");
        }
        else if (sender == this.m_pLineX2)
        {
            this.SetChanging("LineX2");
        }
        else if (sender == this.m_pLineY2)
        {
            this.SetChanging("LineY2");
        }
    }

    /// <summary>
    /// Nothing is attached while ValidatingApplication is set. Otherwise changed handlers are
    /// always attached, and changing handlers only when the object is not yet subscribed and the
    /// program is not at runtime. Every path returns true.
    /// </summary>
    public bool SetNotificationChange()
    {
        if (LogicalCompiler.ValidatingApplication)
        {
            return true;
        }

        m_pLineX1.RegisterOnPropertyChanged(PropChangedCallback);
        m_pLineY1.RegisterOnPropertyChanged(PropChangedCallback);
        m_pLineX2.RegisterOnPropertyChanged(PropChangedCallback);
        m_pLineY2.RegisterOnPropertyChanged(PropChangedCallback);

        if (this.IsSubscribed || RuntimeConfiguration.Program.IsRuntime)
        {
            return true;
        }

        m_pLineX1.RegisterOnPropertyChanging(PropChangedCallback);
        m_pLineY1.RegisterOnPropertyChanging(PropChangedCallback);
        m_pLineX2.RegisterOnPropertyChanging(PropChangedCallback);
        m_pLineY2.RegisterOnPropertyChanging(PropChangedCallback);


        return true;
    }

    #endregion

    #region clonning

    /// <summary>
    /// The initializer setters run after the constructor has created fresh editors, so the copy
    /// gets its own editors seeded with the same values. MovePoint and IsCommonPropertyEqual are
    /// not copied.
    /// </summary>
    public object Clone()
    {
        return new GLinePosition()
        {
            _LineX1 = this._LineX1,
            _LineY1 = this._LineY1,
            _LineX2 = this._LineX2,
            _LineY2 = this._LineY2,
        };
    }

    #endregion

    #region Comparable

    /// <summary>
    /// Works as an equality test rather than an ordering: it returns 0 only when obj is a
    /// GLinePosition with all four coordinates equal, and 1 otherwise, never -1.
    /// </summary>
    public int CompareTo(object obj)
    {
        GLinePosition pZoomPosition = obj as GLinePosition;

        if (pZoomPosition == null) return 1;

        else if (pZoomPosition._LineX1 != this._LineX1) return 1;
        else if (pZoomPosition._LineY1 != this._LineY1) return 1;
        else if (pZoomPosition._LineX2 != this._LineX2) return 1;
        else if (pZoomPosition._LineY2 != this._LineY2) return 1;

        else return 0;
    }

    /// <summary>
    /// Copies from another GLinePosition either one coordinate named by its grid property, or all
    /// four when the name is null or empty. Other types and unknown names change nothing.
    /// SetChanged is raised even when the copied value equals the current one, because the setter's
    /// early return does not skip it.
    /// </summary>
    public void SetValue(object newValue, string propertyName)
    {
        var selectedPlacementView = newValue as GLinePosition;
        if (selectedPlacementView == null) return;

        if (propertyName == "LineX1")
        {
            this._LineX1 = selectedPlacementView._LineX1;
            this.SetChanged("LineX1");
        }
        else if (propertyName == "LineY1")
        {
            this._LineY1 = selectedPlacementView._LineY1;
            this.SetChanged("LineY1");
        }
        else if (propertyName == "LineX2")
        {
            this._LineX2 = selectedPlacementView._LineX2;
            this.SetChanged("LineX2");
        }
        else if (propertyName == "LineY2")
        {
            this._LineY2 = selectedPlacementView._LineY2;
            this.SetChanged("LineY2");
        }
        else if (propertyName == null || propertyName.Length == 0)
        {
            this._LineX1 = selectedPlacementView._LineX1;
            this._LineY1 = selectedPlacementView._LineY1;
            this._LineX2 = selectedPlacementView._LineX2;
            this._LineY2 = selectedPlacementView._LineY2;

            this.SetChanged("LineX1");
            this.SetChanged("LineY1");
            this.SetChanged("LineX2");
            this.SetChanged("LineY2");
        }
    }
    #endregion Comparable

    #region ICommonProperty Members


    [Browsable(false)]
    public bool IsCommonPropertyEqual
    {
        get { return m_IsCommonPropertyEqual; }
        // Raises a change notification only when the flag actually flips.
        set
        {
            if (m_IsCommonPropertyEqual != value)
            {
                m_IsCommonPropertyEqual = value;
                this.SetChanged("IsCommonPropertyEqual");
            }
        }
    }

    public virtual void CloneValidationEvents(object oTargetObject)
    {
    }

    /// <summary>
    /// True when any of the four editors reports an error.
    /// </summary>
    [Browsable(false)]
    public bool HasError
    {
        get
        {
            if (this.m_pLineX1.HasError || this.m_pLineY1.HasError || this.m_pLineX2.HasError || this.m_pLineY2.HasError)
            {
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// The text and filePath arguments are not used. Each editor validates its own value, with null
    /// turned into 0 and then into a string. The non-short-circuit &amp; runs all four validations
    /// so every editor can add its messages to errors. The result is true only if all four pass.
    /// </summary>
    public virtual bool Validate(string text, ref List<MessageData> errors, string propertyName = "", string objectName = "", string fileName = "", string filePath = "")
    {
        return this.m_pLineX1.Validate(this.m_pLineX1.Value.GetValueOrDefault().ToString(), ref errors, propertyName, objectName, fileName)
            &  this.m_pLineY1.Validate(this.m_pLineY1.Value.GetValueOrDefault().ToString(), ref errors, propertyName, objectName, fileName)
            &  this.m_pLineX2.Validate(this.m_pLineX2.Value.GetValueOrDefault().ToString(), ref errors, propertyName, objectName, fileName)
            &  this.m_pLineY2.Validate(this.m_pLineY2.Value.GetValueOrDefault().ToString(), ref errors, propertyName, objectName, fileName);
    }

    #endregion ICommonProperty
}
