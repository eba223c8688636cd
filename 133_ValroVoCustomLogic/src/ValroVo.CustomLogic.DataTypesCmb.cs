/*
 * Screen logic that binds a window's check box, combo box and label to one screen tag, dataType.
 * The Document setter must run first: it captures the window and the three controls by name, and
 * every other member reads them. Clicking the check box while it is unchecked fills the combo box
 * with five built-in type names plus names taken from ".dt" files in the project's Data Types
 * folder, selects the first entry and writes the selection into the tag. Selection changes write
 * the selected text into the tag's ".Value" member, and any change to the tag raises the
 * ScreenTagChanging and ScreenTagChanged events.
 */
using System;
using System.Linq;
using System.ComponentModel;
using Kernel;
using Kernel.Logic;
using Graphics;
using Graphics.Objects.ScriptObjects;
using ZentaDex;
using System.Reflection;
using ZentaDex.Libs;
using Kernel.Tag;
using LanguageEditor;
using Kernel.AppClient;
using System.Reflection.Emit;

namespace ValroVo.CustomLogic
{
public class DataTypesCmb: IDocumentLogic, IDisposable
{      
    /// <summary>
    /// Static, so every instance shares one window and the last Document assignment wins; the
    /// static window helpers below throw NullReferenceException if called before Document is set or
    /// after Dispose clears it.
    /// </summary>
    private static IGWindow m_oWindow;
    static bool IsRunningWeb;
    ICheckBox m_CheckBox1;
    IComboBox m_ComboBox1;
    ILabel m_Label1;
    public IGDocumentWrapper Document
    {
        set
        {
            m_oWindow=value.getWindow();   
            // A direct cast throws InvalidCastException if the named object has another type,
            // while a null lookup result stays null.
            m_CheckBox1=(ICheckBox)value.getScriptGraphicObjectByName("CheckBox1");            
            m_ComboBox1=(IComboBox)value.getScriptGraphicObjectByName("ComboBox1");            
            m_Label1=(ILabel)value.getScriptGraphicObjectByName("Label1");            
        }
    }
    static IGWindow Window
    {
        get { return m_oWindow; }
    }
    static double Width
    {
        get { return m_oWindow.Width; }
        set { m_oWindow.Width=value; }
    }
    static double Height
    {
        get { return m_oWindow.Height; }
        set { m_oWindow.Height=value; }
    }
    static double Left
    {
        get { return m_oWindow.Left; }
        set { m_oWindow.Left=value; }
    }
    static double Top
    {
        get { return m_oWindow.Top; }
        set { m_oWindow.Top=value; }
    }
    static string Title
    {
        get { return m_oWindow.Title; }
        set { m_oWindow.Title=value; }
    }
    static void Maximize()
    {
        m_oWindow.Maximize();
    }
    static void Minimize()
    {
        m_oWindow.Minimize();
    }
    static void Restore()
    {
        m_oWindow.Restore();
    }
    static void Close()
    {
        m_oWindow.Close();
    }
    static void Print(string title)
    {
        m_oWindow.Print(title);
    }
    ICheckBox CheckBox1
    {
        get { return m_CheckBox1; }
    }
    IComboBox ComboBox1
    {
        get { return m_ComboBox1; }
    }
    ILabel Label1
    {
        get { return m_Label1; }
    }
    ScriptTagWrapper m_dataType = ScriptTagWrapper.Default;
    /// <summary>
    /// The setter compares only _Name, so a tag with the same name as the current one is ignored
    /// and raises no events; otherwise Changing fires before the field changes and Changed fires
    /// after it.
    /// </summary>
    ScriptTagWrapper dataType { [ScreenTag] get { return m_dataType; } [ScreenTag] set{ if(m_dataType._Name!=value._Name)
        {OnScreenTagChanging("dataType");m_dataType=value;OnScreenTagChanged("dataType");} } }
    public void setScreenTag(string varName, ScriptTagWrapper tag)
    {
        // The match ignores case, so "dataType" and "DATATYPE" both work; any other name is
        // ignored here, and getScreenTag returns null for it.
        if(varName.ToUpper()=="DATATYPE"){dataType=tag;;}
    }
    public ScriptTagWrapper getScreenTag(string varName)
    {
        if(varName.ToUpper()=="DATATYPE"){return dataType;;}
        return null;
    }
    /// <summary>
    /// Resolves an expression such as "#dataType.Value": the first segment, with '#' removed, picks
    /// the tag. The last '/' part of its _Name is kept (for "Folder/Tag" that is "Tag"), and the
    /// remaining segments are appended, giving "Tag.Value" for normalization. Any failure, such as
    /// an unknown tag name that yields null, is caught and returns null.
    /// </summary>
    public object getScreenTagValue(string screenTagExpr)
    {
        try
        {
            String[] splcs = new String[] {screenTagExpr};
            if (screenTagExpr.Contains('.'))
            {
                splcs = screenTagExpr.Split(new char[] { '.' }, StringSplitOptions.None);
            }
            // Replace removes every '#' in the first segment, not only a leading one.
            String lastPart = getScreenTag(splcs[0].Replace('#'.ToString(), ""))._Name.Split(new char[] { '/' }, StringSplitOptions.None).Last();
            if (splcs.Length > 1)
            {
                for (int i = 1; i < splcs.Length; i++)
                {
                    lastPart = (lastPart + ("." + splcs[i]));
                }
            }
            return ScreenTagItem.NormalizeRuntimeCall(lastPart);
        }
        catch
        {
        }
        return null;
    }
    public event ScreenTagChangingHandler ScreenTagChanging;
    /// <summary>
    /// Removing matching entries before adding means a handler registered twice stays subscribed
    /// only once.
    /// </summary>
    public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler)
    {
        if(ScreenTagChanging==null)
        {
            ScreenTagChanging += handler;
        }
        else
        {
            UnregisterOnScreenTagChanging(handler);
            ScreenTagChanging += handler;
        }
    }
    public void UnregisterOnScreenTagChanging(ScreenTagChangingHandler handler)
    {
        if(ScreenTagChanging!=null)
            foreach(Delegate d in ScreenTagChanging.GetInvocationList())
            {
                // Matches on Method and Target rather than delegate identity, so an equivalent
                // handler built separately is still removed. The loop runs over the
                // invocation-list snapshot, which makes removing entries during iteration safe.
                if(d.Method==handler.Method && d.Target==handler.Target)
                    ScreenTagChanging-=(ScreenTagChangingHandler)d;
            }
    }
    void OnScreenTagChanging(string screenTag)
    {
        // The null check avoids a NullReferenceException when no handler is subscribed.
        if(ScreenTagChanging != null)
            ScreenTagChanging(screenTag);
    }
    public event ScreenTagChangedHandler ScreenTagChanged;
    /// <summary>
    /// Same register-once rule as RegisterOnScreenTagChanging, applied to the Changed event.
    /// </summary>
    public void RegisterOnScreenTagChanged(ScreenTagChangedHandler handler)
    {
        if(ScreenTagChanged==null)
        {
            ScreenTagChanged += handler;
        }
        else
        {
            UnregisterOnScreenTagChanged(handler);
            ScreenTagChanged += handler;
        }
    }
    public void UnregisterOnScreenTagChanged(ScreenTagChangedHandler handler)
    {
        if(ScreenTagChanged!=null)
            foreach(Delegate d in ScreenTagChanged.GetInvocationList())
            {
                if(d.Method==handler.Method && d.Target==handler.Target)
                    ScreenTagChanged-=(ScreenTagChangedHandler)d;
            }
    }
    void OnScreenTagChanged(string screenTag)
    {
        if(ScreenTagChanged != null)
            ScreenTagChanged(screenTag);
    }
    /// <summary>
    /// Null checks make a second call harmless. The window is only detached, not disposed, and
    /// because the field is static this detaches it for every instance.
    /// </summary>
    public void Dispose()
    {
        if (m_CheckBox1!=null)
        {(m_CheckBox1).Dispose(); m_CheckBox1=null;}
        if (m_ComboBox1!=null)
        {(m_ComboBox1).Dispose(); m_ComboBox1=null;}
        if (m_Label1!=null)
        {(m_Label1).Dispose(); m_Label1=null;}
        if (m_oWindow!=null)
        {m_oWindow=null;}
    }
    [ScreenTag]
    [LogicalUnitMethod(MethodType.EventHandler)]
    [DisplayName("CheckBox1_Click")]
    [Description("CheckBox1_Click")]
    [EventSubscription(SubscriptionName="__3857dd0d_827f_4517_b109_e068ca13c06d",
        Description="",
        SubscriptionType = SubscriptionTypeEnum.Static)]
    [Method(
        IsSubscribed = false,
        BindingOnly = false,
        EventCategory="Click",
        PreviousVersionIdString="3857dd0d-827f-4517-b109-e068ca13c06d"
        )]
    public void Func____3857dd0d_827f_4517_b109_e068ca13c06d(ILogicalUnit sender)
    {
        // The list is rebuilt only while the box reads unchecked; the box is set to checked at the
        // end, so later clicks leave the list alone until something unchecks it.
        if(!CheckBox1.IsChecked)
        {
            // Clearing first keeps a rebuild from duplicating entries.
            ComboBox1.RemoveAllItems();
            ComboBox1.InsertItem("Boolean");
            ComboBox1.InsertItem("Integer");
            ComboBox1.InsertItem("Float");
            ComboBox1.InsertItem("String");
            ComboBox1.InsertItem("DateTime");
            int r;
            foreach( string c in ZentaDex.Libs.SVFile.FindFilesName(ZentaDex.Libs.SVApplications.ProjectPath()+"\\Data Types", null))
            {
                // IndexOf finds the first ".dt", so "Motor.dt" gives r=5 and the entry "Motor". A
                // file named only ".dt" gives r=0 and is skipped, and names without ".dt" give -1
                // and are also skipped.
                r=c.IndexOf(".dt");
                if(r>0)
                {
                    ComboBox1.InsertItem(c.Substring(0,r));
                }
            }
            // Index 0 is always "Boolean", because the five built-in names are inserted before any
            // file names.
            ComboBox1.SelectedIndex=0;
            CheckBox1.IsChecked=true;
            // This writes Value on the tag itself, while the selection handler writes through
            // GetMember(".Value").
            dataType.Value = ComboBox1.SelectedText;
        }
    }
    /// <summary>
    /// Each handler has a GetTags/GetScreenTags pair whose name ends in the handler's id. An empty
    /// array means the handler declares no plain tags.
    /// </summary>
    public ITagProperty[] GetTags3857dd0d_827f_4517_b109_e068ca13c06d()
    {
        return new ITagProperty[]{};
    }
    public ITagProperty[] GetScreenTags3857dd0d_827f_4517_b109_e068ca13c06d()
    {
        var res = new ITagProperty[1];
        // If the lookup throws, the single slot stays null and the array is still returned.
        try{res[0] = dataType.GetSubscribedProperty();}
        catch (Exception) {}
        return res;
    }
    [ScreenTag]
    [LogicalUnitMethod(MethodType.SinglePropertyGetter)]
    [DisplayName("CheckBox1_Text")]
    [Description("CheckBox1_Text")]
    [EventSubscription(SubscriptionName="__2ff96b10_2dad_41e5_b76b_bb00ddbe4ae0",
        Description="",
        SubscriptionType = SubscriptionTypeEnum.Static)]
    [Method(
        IsSubscribed = true,
        BindingOnly = true,
        EventCategory="Script",
        PreviousVersionIdString="2ff96b10-2dad-41e5-b76b-bb00ddbe4ae0"
        )]
    public object Func____2ff96b10_2dad_41e5_b76b_bb00ddbe4ae0(ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
        // The check box text comes from a LanguageRuntime lookup on this key; the tag array
        // argument is not used.
        return LanguageRuntime.GetValue("Check Box");
    }
    public ITagProperty[] GetTags2ff96b10_2dad_41e5_b76b_bb00ddbe4ae0()
    {
        return new ITagProperty[]{};
    }
    public ITagProperty[] GetScreenTags2ff96b10_2dad_41e5_b76b_bb00ddbe4ae0()
    {
        return new ITagProperty[]{};
    }
    [ScreenTag]
    [LogicalUnitMethod(MethodType.EventHandler)]
    [DisplayName("ComboBox1_SelectionChanged")]
    [Description("ComboBox1_SelectionChanged")]
    [EventSubscription(SubscriptionName="__a6a09b5f_3737_456b_8577_994fe8534066",
        Description="",
        SubscriptionType = SubscriptionTypeEnum.Static)]
    [Method(
        IsSubscribed = false,
        BindingOnly = false,
        EventCategory="Select",
        PreviousVersionIdString="a6a09b5f-3737-456b-8577-994fe8534066"
        )]
    public void ComboBox1_SelectionChanged(ILogicalUnit sender)
    {
        // Runs on every selection change and overwrites the tag's ".Value" member with the current
        // text.
        dataType.GetMember(".Value").Value = ComboBox1.SelectedText;
    }
    public ITagProperty[] GetTagsa6a09b5f_3737_456b_8577_994fe8534066()
    {
        return new ITagProperty[]{};
    }
    public ITagProperty[] GetScreenTagsa6a09b5f_3737_456b_8577_994fe8534066()
    {
        var res = new ITagProperty[1];
        // Declares the ".Value" member written above; as in the click handler, a failure leaves a
        // null slot.
        try{res[0] = dataType.GetMember(".Value").GetSubscribedProperty();}
        catch (Exception) {}
        return res;
    }
    [ScreenTag]
    [LogicalUnitMethod(MethodType.SinglePropertyGetter)]
    [DisplayName("Label1_Text")]
    [Description("Label1_Text")]
    [EventSubscription(SubscriptionName="__1bd1a869_b38f_4efb_a646_f56526483658",
        Description="",
        SubscriptionType = SubscriptionTypeEnum.Static)]
    [Method(
        IsSubscribed = true,
        BindingOnly = true,
        EventCategory="Script",
        PreviousVersionIdString="1bd1a869-b38f-4efb-a646-f56526483658"
        )]
    public object Func____1bd1a869_b38f_4efb_a646_f56526483658(ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
        // The label text comes from a LanguageRuntime lookup on this key; no tags are read.
        return LanguageRuntime.GetValue("Data Types:");
    }
    public ITagProperty[] GetTags1bd1a869_b38f_4efb_a646_f56526483658()
    {
        return new ITagProperty[]{};
    }
    public ITagProperty[] GetScreenTags1bd1a869_b38f_4efb_a646_f56526483658()
    {
        return new ITagProperty[]{};
    }
    [ScreenTag]
    [CustomAction(DisplayName="XAML_COMBOBOXSEL_1",
            Description="XAML_COMBOBOXSEL_DESC_1")]
    [Instructions(Description="This method manages the selected data type from the combo box list.")]
    [LogicalUnitMethod(MethodType.Execution)]
    [DisplayName("Startup")]
    [Description("This method manages the selected data type from the combo box list.")]
    [EventSubscription(SubscriptionName="OnStartedup",
        Description="",
        SubscriptionType = SubscriptionTypeEnum.Static)]
    [Method(
        IsSubscribed = false,
        BindingOnly = false,
        EventCategory="Update",
        PreviousVersionIdString="3033e260-19e2-4e99-9d59-702aca8a0fe1"
        )]
    public void Startup(ILogicalUnit sender)
    {
        // Passes the method name "Startup" to the service-client helper; no control or tag is
        // touched here.
        RunServiceClientHelper.RunServiceClient("Startup");
    }
};
}
