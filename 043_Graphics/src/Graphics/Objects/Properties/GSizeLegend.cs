/*
 * Holds a legend's width and height as two validated double editors and shows them in a property
 * grid, where each setter reports the change through SetChanged. Data-contract serialization
 * stores both editors, and a post-deserialization hook rebuilds missing ones and sets their
 * baselines. Clone copies the editors deeply, while SetValue shares one editor taken from another
 * instance. HasError and Validate combine the results of the two editors, and Dispose releases
 * both editors and sets them to null.
 */
namespace Graphics.Objects.Properties;

[System.Runtime.Serialization.DataContract(Name = "GSizeLegend", Namespace = "Graphics.Objects.Properties")]
public class GSizeLegend : Editors.AbstractPropertyContainer, System.ComponentModel.INotifyPropertyChanged, System.ComponentModel.INotifyPropertyChanging, System.ICloneable, System.IComparable, IGraphicProperty, Kernel.Helpers.ICommonProperty
{
    /// <summary>
    /// The serialized key is "Weight" although the field holds the width, so existing data is read
    /// only while this key name stays the same.
    /// </summary>
    [System.Runtime.Serialization.DataMember(Name = "Weight")]
    private GValidatedPropEditDouble _width;

    [System.Runtime.Serialization.DataMember(Name = "Height")]
    private GValidatedPropEditDouble _height;

    #region properties

    /// <summary>
    /// Width of legend
    /// </summary>
    /// <value>The w.</value>
    [ConfigSuite.AttributeHelper.AttributeDisplayName("DisplayName_Width")]
    [ConfigSuite.AttributeHelper.OrderAttribute(0)]
    [ConfigSuite.AttributeHelper.AttributeCategory("Misc")]
    [ConfigSuite.AttributeHelper.AttributeTooltip("PropertyGrid_Config_LegendSize_Width")]
    [ConfigSuite.AttributeHelper.AttributeDescription("Description_Width")]
    public virtual GValidatedPropEditDouble Width
    {
        
        get 
        {
            return _width;
        }
        set 
        {
            _width = value;

            // The string passed must match the property name exactly so that bound views refresh,
            // and the setter notifies even when the same editor is assigned again.
            SetChanged("Width"); // automatically evaluated
        }
    }

    /// <summary>
    /// Height of legend
    /// </summary>
    /// <value>The h.</value>
    [ConfigSuite.AttributeHelper.AttributeTooltip("PropertyGrid_Config_LegendSize_Height")]
    [ConfigSuite.AttributeHelper.AttributeDescription("Description_Height")]
    [ConfigSuite.AttributeHelper.AttributeDisplayName("DisplayName_Height")]
    [ConfigSuite.AttributeHelper.AttributeCategory("Misc")]
    [ConfigSuite.AttributeHelper.OrderAttribute(1)]
    public virtual GValidatedPropEditDouble Height
    {

        get
        {
            return _height;
        }
        set
        {
            _height = value;

            SetChanged("Height"); // automatically evaluated
        }
    }

    #endregion

    public GSizeLegend()
    {
        // New instances start as common-equal, and this includes every instance that Clone or
        // Clone(object) creates, because neither copies the flag.
        m_bCommonEqual = true;

        _height = new GValidatedPropEditDouble();
        _width = new GValidatedPropEditDouble();
    }

    public override string ToString()
    {
        // Both values are formatted with no decimals and rounded, so a width of 120.6 and a height
        // of 40 gives "(121, 40)", and both Values must be set.
        return $"({_width.Value.Value:F0}, {_height.Value.Value:F0})";
    }

    [System.Runtime.Serialization.OnDeserialized]
    private void MakeInitiallyValid(System.Runtime.Serialization.StreamingContext st)
    {
        if (_width == null)
        {
            _width = new GValidatedPropEditDouble();
        }

        if (_height == null)
        {
            _height = new GValidatedPropEditDouble();
        }
        // The loaded value becomes the initial value, so the editors compare later edits against
        // what was read rather than against a default.
        _width.InitialValue = _width.Value;
        _height.InitialValue = _height.Value;
    }

    #region ICloneable Members

    public object Clone()
    {
        // The constructor's fresh editors are replaced by clones, so the copy and the source never
        // share an editor, and a clone of another type becomes null through as.
        return new GSizeLegend
        {
            _height = _height.Clone() as GValidatedPropEditDouble, // clone object instead copying reference to it
            _width = _width.Clone() as GValidatedPropEditDouble
        };
    }

    public object Clone(object obj)
    {
        // Both null and any other type return null here rather than throwing.
        if ((obj is not GSizeLegend))
            return null;

        return new GSizeLegend
        {
            _height = ((GSizeLegend)obj)._height.Clone() as GValidatedPropEditDouble, // clone object instead copying reference to it
            _width = ((GSizeLegend)obj)._width.Clone() as GValidatedPropEditDouble
        };
    }

    #endregion

    #region IComparable Members

    public int CompareTo(object obj)
    {
        GSizeLegend cObj = obj as GSizeLegend;
        if ((cObj == null))
            return 1;

        // Returns 0 only when both fields compare equal with == and returns 1 otherwise, never a
        // negative value, so this answers only whether the two are equal and gives no ordering.
        if (((cObj._height == _height) 
                    && cObj._width == _width))
        {
            return 0;
        }

        return 1;
    }

    #endregion

    #region ICommonProperty Members

    public void SetValue(object newValue, string propertyName)
    {
        GSizeLegend cSource = newValue as GSizeLegend;

        // A source that is not a GSizeLegend, or any property name other than Width or Height,
        // leaves this instance unchanged.
        if (cSource == null)
            return;
        if (propertyName == "Width")
        {
            {
                // The source's editor object is assigned itself rather than cloned, so afterwards
                // both instances edit the same width.
                _width = cSource._width;
                SetChanged("Width");
                return;
            }
        }

        if (propertyName == "Height")
        {
            _height = cSource._height;
            SetChanged("Height");
            return;
        }
    }

    private bool m_bCommonEqual;

    [System.ComponentModel.Browsable(false)]
    public bool IsCommonPropertyEqual
    {

        get { return m_bCommonEqual; }
        set
        {
            // Notifies only on an actual change, so setting the same flag repeatedly raises no
            // events.
            if (m_bCommonEqual != value)
            {
                m_bCommonEqual = value;
                SetChanged("IsCommonPropertyEqual"); // automatically evaluated
            }
        }
    }

    #endregion

    #region ICommonValidationEvents Members

    public virtual void CloneValidationEvents(object oTargetObject)
    {
    }

    #endregion

    #region ICommonValidation Members

    [System.ComponentModel.Browsable(false)]
    public bool HasError
    {
        get
        {
            // A height error returns at once, and the width is checked only when the height has no
            // error.
            if (_height.HasError)
                return true;

            return Width.HasError;
        }
    }

    /// <summary>
    /// Validates the values of height and width.
    /// </summary>
    /// <param name="propertyName"></param>
    /// <param name="text"></param>
    /// <param name="errors"></param>
    public virtual bool Validate(string text, ref System.Collections.Generic.List<Kernel.Messages.MessageData> errors, string propertyName= "", string objectName = "", string fileName = "", string filePath = "")
    {
        // The text and propertyName arguments are ignored, because each editor validates its own
        // current value under a fixed name. The &= operator still evaluates the width, so a
        // failing height returns false and the list also receives any width errors.
        bool bCheck = _height.Validate(_height.Value.Value.ToString(), ref errors, "Height", objectName, fileName, "");
        bCheck &=_width.Validate(_width.Value.Value.ToString(),ref errors, "Width",objectName, fileName, "");
        return bCheck;
    }

    #endregion

    #region IDisposable Members

    private bool m_bDisposed = false;

    protected override void Dispose(bool disposing)
    {
        // Check to see if Dispose has already been called.         
        if (!m_bDisposed)
        {
            // If disposing equals true, dispose all managed resources.
            if (disposing)
            {
                // Release managed resources.
                if (_height != null)
                {
                    // Setting each field to null after disposing it makes a repeated call skip it
                    // through the null checks.
                    _height.Dispose();
                    _height = null;
                }
                if (_width != null)
                {
                    _width.Dispose();
                    _width = null;
                }
            }
        }
    }

    #endregion
}
