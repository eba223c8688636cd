/*
 * Exposes a video source browser as a serializable graphic property and reports changes to the
 * browser or its SourceFile expression as changes to "SrcFile" on this container. At runtime,
 * SetNotificationChange attaches the change handlers. Dispose detaches the browser handlers and
 * releases the browser. Clone and CompareTo both work through the browser.
 */
using ConfigSuite;
using ConfigSuite.RuntimeConfiguration;
using Editors;
using Kernel;
using Kernel.Helpers;
using Kernel.Logic;
using System;
using System.ComponentModel;
using System.Runtime;
using System.Runtime.Serialization;
using System.Windows;

namespace Graphics.Objects.Properties;

[DataContract(Name = "GVideoFileConfig", Namespace = "Graphics.Objects.ChartObjects")]
public partial class GVideoFileConfig : AbstractPropertyContainer, ICloneable, IComparable, IGraphicProperty, ICommonProperty
{
    /// <summary>
    /// Serialized under the name "SrcFile", so the data contract name matches the public property
    /// rather than the field.
    /// </summary>
    [DataMember(Name = "SrcFile")] private GVideoBrowser videoBrowser;

    private bool isCommonPropertyEqual;

    private bool disposed;

    public GVideoFileConfig()
    {
        videoBrowser = new GVideoBrowser();
        isCommonPropertyEqual = true;
    }

    public bool SetNotificationChange()
    {
        // Handlers are attached only at runtime, outside validation, when not already subscribed
        // and a browser exists; a null SourceFile leaves just the browser watched.
        if (!LogicalCompiler.ValidatingApplication && !base.IsSubscribed && RuntimeConfiguration.Program.IsRuntime && videoBrowser != null)
        {
            videoBrowser.RegisterOnPropertyChanging(ProcessPropertyChanging);
            GExpr sourceFile = videoBrowser.SourceFile;
            if (sourceFile != null)
            {
                sourceFile.RegisterOnPropertyChanging(ProcessPropertyChanging);
            }

            videoBrowser.RegisterOnPropertyChanged(ProcessPropertyChanged);
            sourceFile = videoBrowser.SourceFile;
            if (sourceFile != null)
            {
                sourceFile.RegisterOnPropertyChanged(ProcessPropertyChanged);
            }
        }

        return true;
    }

    protected void ProcessPropertyChanging(object obj, PropertyChangingEventArgs e)
    {
        // Changing notices from SourceFile are ignored; only the browser itself raises a "SrcFile"
        // changing notice.
        if (obj == videoBrowser)
        {
            SetChanging("SrcFile");
        }
    }

    protected void ProcessPropertyChanged(object obj, PropertyChangedEventArgs e)
    {
        // Changed notices from either the browser or its SourceFile map to one "SrcFile" change;
        // other senders are ignored.
        if (obj != videoBrowser)
        {
            if (obj == videoBrowser.SourceFile)
            {
                SetChanged("SrcFile");
            }
        }
        else
        {
            SetChanged("SrcFile");
        }
    }

    public override bool InUndoRedo
    {
        get
        {
            return base.m_bInUndoRedo;
        }
        set
        {
            base.m_bInUndoRedo = value;
        }
    }

    public GVideoBrowser SrcFile
    {
        get
        {
            return videoBrowser;
        }
        set
        {
            // Reference comparison, so assigning the same browser instance raises no change
            // notice.
            if (videoBrowser != value)
            {
                videoBrowser = value;
                SetChanged("SrcFile");
            }
        }
    }

    public Visibility DynamicVisibility
    {
        get
        {
            // Always Collapsed; the value never varies.
            return Visibility.Collapsed;
        }
    }

    public void SetValue(object newValue, string propertyName)
    {
        // Only another GVideoFileConfig is accepted, and its browser is passed to the current
        // browser's SetValue instead of replacing the reference; names other than "SrcFile", null
        // or empty are ignored.
        if (newValue is GVideoFileConfig { SrcFile: var srcFile })
        {
            if (propertyName == "SrcFile")
            {
                SrcFile.SetValue(srcFile, propertyName);
            }
            else if (propertyName == null || propertyName.Length == 0)
            {
                SrcFile.SetValue(srcFile, propertyName);
            }
        }
    }

    [Browsable(false)]
    public bool IsCommonPropertyEqual
    {
        get
        {
            return isCommonPropertyEqual;
        }
        set
        {
            if (isCommonPropertyEqual != value)
            {
                isCommonPropertyEqual = value;
                SetChanged("IsCommonPropertyEqual");
            }
        }
    }

    public virtual void CloneValidationEvents(object oTargetObject)
    {
    }

    public int CompareTo(object obj)
    {
        // Gives 0 only for another GVideoFileConfig whose browser compares equal, otherwise 1, so
        // it tests equality rather than ordering.
        if (obj is GVideoFileConfig gVideoFileConfig && gVideoFileConfig.SrcFile.CompareTo(SrcFile) == 0)
        {
            return 0;
        }

        return 1;
    }

    public object Clone()
    {
        // Copies only the browser; IsCommonPropertyEqual returns to true from the constructor.
        return new GVideoFileConfig
        {
            SrcFile = SrcFile.Clone() as GVideoBrowser
        };
    }

    protected override void Dispose(bool disposing)
    {
        // The flag makes repeated calls do nothing, and the base class is disposed whether or not
        // disposing is true.
        if (!disposed)
        {
            if (disposing && videoBrowser != null)
            {
                videoBrowser.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                videoBrowser.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                videoBrowser.Dispose();
                videoBrowser = null;
            }

            base.Dispose(disposing);
            disposed = true;
        }
    }
}
