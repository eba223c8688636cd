/*
 * Hosts a Windows Forms control inside this WPF user control by making it the child of wfHost, and
 * keeps oBorder and wfHost sized to the wrapper whenever its size changes. ControlEnabled raises
 * PropertyChanged so that bindings can observe it.
 */
using System.Windows;
using System.Windows.Controls;

namespace Graphics.Dialogs;

public partial class NetControlWrapper : UserControl, System.ComponentModel.INotifyPropertyChanged
{
    private System.Windows.Forms.Control _formsControl;
    private bool _controlEnabled;

    public NetControlWrapper()
    {
        InitializeComponent();
        // The hosting constructor chains to this one, so every instance subscribes exactly once
        // and its children resize by either construction path.
        SizeChanged += NetControlWrapper_SizeChanged;
    }

    /// <summary>
    /// Hosts the Windows Forms control of the object named name (the control takes its name).
    /// </summary>
    public NetControlWrapper(System.Windows.Forms.Control control, string name) : this()
    {
        FormsControl = control;
        // The control's existing Name is overwritten with the given name.
        control.Name = name;
        wfHost.Child = control;
    }

    private void NetControlWrapper_SizeChanged(object sender, SizeChangedEventArgs e)
    {
        // Width and Height are copied from the wrapper, so both children always end up the
        // wrapper's size.
        oBorder.Width = Width;
        wfHost.Width = Width;
        oBorder.Height = Height;
        wfHost.Height = Height;
    }

    public System.Windows.Forms.Control FormsControl
    {
        get => _formsControl;
        private set => _formsControl = value;
    }

    public bool ControlEnabled
    {
        get => _controlEnabled;
        set
        {
            _controlEnabled = value;
            SetChanged("ControlEnabled");
        }
    }

    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    protected void SetChanged(string prop)
    {
        // With no subscribers the event is null, so this check avoids invoking a null delegate.
        if (PropertyChanged != null)
            PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(prop));
    }
}
