using System;
using Graphics;
using Graphics.Objects.ScriptObjects;

namespace ValroVo.CustomLogic
{
 using Kernel;
 using Kernel.Tag;
 using Kernel.Logic;
 using Kernel.AppClient;
 using System.Linq;


public class GaugeBMinToMaxL : IDocumentLogic, IDisposable
{
    private Kernel.Tag.ScriptTagWrapper m_fValue = Kernel.Tag.ScriptTagWrapper.Default;
    private Kernel.Tag.ScriptTagWrapper m_sTitle = Kernel.Tag.ScriptTagWrapper.Default;
    private Kernel.Tag.ScriptTagWrapper m_iColor = Kernel.Tag.ScriptTagWrapper.Default;
    private Kernel.Tag.ScriptTagWrapper m_iTitleColor = Kernel.Tag.ScriptTagWrapper.Default;
    private Kernel.Tag.ScriptTagWrapper m_fMin = Kernel.Tag.ScriptTagWrapper.Default;
    private Kernel.Tag.ScriptTagWrapper m_fMax = Kernel.Tag.ScriptTagWrapper.Default;
    private Kernel.Tag.ScriptTagWrapper m_sSpecifier = Kernel.Tag.ScriptTagWrapper.Default;
    /// <summary>
    /// Static, so every instance of this logic shares one window. The most recent Document
    /// assignment wins, and Dispose on any instance clears it for all of them.
    /// </summary>
    private static Graphics.Objects.ScriptObjects.IGWindow m_oWindow = null;
    private static bool IsRunningWeb = false;
    /// <summary>
    /// Bitmap7 control.
    /// </summary>
    private Graphics.Objects.ScriptObjects.IBitmap m_Bitmap7 = null;
    /// <summary>
    /// Label1 control.
    /// </summary>
    private Graphics.Objects.ScriptObjects.ILabel m_Label1 = null;
    /// <summary>
    /// Label3 control.
    /// </summary>
    private Graphics.Objects.ScriptObjects.ILabel m_Label3 = null;
    /// <summary>
    /// Label4 control.
    /// </summary>
    private Graphics.Objects.ScriptObjects.ILabel m_Label4 = null;
    /// <summary>
    /// Needle control.
    /// </summary>
    private Graphics.Objects.ScriptObjects.IBitmap m_Needle = null;
    /// <summary>
    /// Label5 control.
    /// </summary>
    private Graphics.Objects.ScriptObjects.ILabel m_Label5 = null;
    /// <summary>
    /// Label2 control.
    /// </summary>
    private Graphics.Objects.ScriptObjects.ILabel m_Label2 = null;
    /// <summary>
    /// Document property.
    /// </summary>
    public Graphics.Objects.ScriptObjects.IGDocumentWrapper Document 
    { 
        set
        {
            // The window is captured before the controls. Each lookup below is cast directly, so a
            // missing name gives null, while an object of another type throws
            // InvalidCastException. The names must match the object names in the screen design.
            m_oWindow = value.getWindow();
            m_Bitmap7 = (Graphics.Objects.ScriptObjects.IBitmap)value.getScriptGraphicObjectByName("Bitmap7");
            m_Label1 = (Graphics.Objects.ScriptObjects.ILabel)value.getScriptGraphicObjectByName("Label1");
            m_Label3 = (Graphics.Objects.ScriptObjects.ILabel)value.getScriptGraphicObjectByName("Label3");
            m_Label4 = (Graphics.Objects.ScriptObjects.ILabel)value.getScriptGraphicObjectByName("Label4");
            m_Needle = (Graphics.Objects.ScriptObjects.IBitmap)value.getScriptGraphicObjectByName("Needle");
            m_Label5 = (Graphics.Objects.ScriptObjects.ILabel)value.getScriptGraphicObjectByName("Label5");
            m_Label2 = (Graphics.Objects.ScriptObjects.ILabel)value.getScriptGraphicObjectByName("Label2");
        }
    }
    /// <summary>
    /// Window that contains the document
    /// </summary>
    private static Graphics.Objects.ScriptObjects.IGWindow Window 
    { 
        get{ return m_oWindow; }
    }
    /// <summary>
    /// Width of window that contains the document
    /// </summary>
    private static double Width
    {
        get
        {
            return m_oWindow.Width;
        }
        set
        {
            m_oWindow.Width = value;
        }
    }
    /// <summary>
    /// Height of window that contains the document
    /// </summary>
    private static double Height
    {
        get
        {
            return m_oWindow.Height;
        }
        set
        {
            m_oWindow.Height = value;
        }
    }
    /// <summary>
    /// Left of window that contains the document
    /// </summary>
    private static double Left
    {
        get
        {
            return m_oWindow.Left;
        }
        set
        {
            m_oWindow.Left = value;
        }
    }
    /// <summary>
    /// Top of window that contains the document
    /// </summary>
    private static double Top
    {
        get
        {
            return m_oWindow.Top;
        }
        set
        {
            m_oWindow.Top = value;
        }
    }
    /// <summary>
    /// Window Title
    /// </summary>
    private static string Title
    {
        get
        {
            return m_oWindow.Title;
        }
        set
        {
            m_oWindow.Title = value;
        }
    }
    /// <summary>
    /// Maximize window that contains the document
    /// </summary>
    private static void Maximize()
    {
        m_oWindow.Maximize();
    }
    /// <summary>
    /// Minimize window that contains the document
    /// </summary>
    private static void Minimize()
    {
        m_oWindow.Minimize();
    }
    /// <summary>
    /// Restore window that contains the document
    /// </summary>
    private static void Restore()
    {
        m_oWindow.Restore();
    }
    /// <summary>
    /// Close window that contains the document
    /// </summary>
    private static void Close()
    {
        m_oWindow.Close();
    }
    /// <summary>
    /// Prints the document
    /// </summary>
    /// <param name="title">print title</param>
    private static void Print(string title)
    {
        m_oWindow.Print(title);
    }
    /// <summary>
    /// Bitmap7 object property
    /// </summary>
    private Graphics.Objects.ScriptObjects.IBitmap Bitmap7 
    { 
        get{ return (Graphics.Objects.ScriptObjects.IBitmap) m_Bitmap7; }
    }
    /// <summary>
    /// Label1 object property
    /// </summary>
    private Graphics.Objects.ScriptObjects.ILabel Label1 
    { 
        get{ return (Graphics.Objects.ScriptObjects.ILabel) m_Label1; }
    }
    /// <summary>
    /// Label3 object property
    /// </summary>
    private Graphics.Objects.ScriptObjects.ILabel Label3 
    { 
        get{ return (Graphics.Objects.ScriptObjects.ILabel) m_Label3; }
    }
    /// <summary>
    /// Label4 object property
    /// </summary>
    private Graphics.Objects.ScriptObjects.ILabel Label4 
    { 
        get{ return (Graphics.Objects.ScriptObjects.ILabel) m_Label4; }
    }
    /// <summary>
    /// Needle object property
    /// </summary>
    private Graphics.Objects.ScriptObjects.IBitmap Needle 
    { 
        get{ return (Graphics.Objects.ScriptObjects.IBitmap) m_Needle; }
    }
    /// <summary>
    /// Label5 object property
    /// </summary>
    private Graphics.Objects.ScriptObjects.ILabel Label5 
    { 
        get{ return (Graphics.Objects.ScriptObjects.ILabel) m_Label5; }
    }
    /// <summary>
    /// Label2 object property
    /// </summary>
    private Graphics.Objects.ScriptObjects.ILabel Label2 
    { 
        get{ return (Graphics.Objects.ScriptObjects.ILabel) m_Label2; }
    }
    /// <summary>
    /// Tag that is attached to the document
    /// </summary>
    private Kernel.Tag.ScriptTagWrapper fValue
    {
        get
        {
            return m_fValue;
        }
        set
        {
            // Only a change of tag name counts as a change. Assigning a different wrapper with the
            // same _Name is ignored entirely: the field keeps the old wrapper and no events fire.
            if (m_fValue._Name != value._Name)
            {
                // Changing fires before the field is replaced, so handlers still read the old tag.
                // Changed fires after, so handlers read the new one.
                OnScreenTagChanging("fValue");
                m_fValue = value;
                OnScreenTagChanged("fValue");
            }
        }
    }
    /// <summary>
    /// Tag that is attached to the document
    /// </summary>
    private Kernel.Tag.ScriptTagWrapper sTitle
    {
        get
        {
            return m_sTitle;
        }
        set
        {
            if (m_sTitle._Name != value._Name)
            {
                OnScreenTagChanging("sTitle");
                m_sTitle = value;
                OnScreenTagChanged("sTitle");
            }
        }
    }
    /// <summary>
    /// Tag that is attached to the document
    /// </summary>
    private Kernel.Tag.ScriptTagWrapper iColor
    {
        get
        {
            return m_iColor;
        }
        set
        {
            if (m_iColor._Name != value._Name)
            {
                OnScreenTagChanging("iColor");
                m_iColor = value;
                OnScreenTagChanged("iColor");
            }
        }
    }
    /// <summary>
    /// Tag that is attached to the document
    /// </summary>
    private Kernel.Tag.ScriptTagWrapper iTitleColor
    {
        get
        {
            return m_iTitleColor;
        }
        set
        {
            if (m_iTitleColor._Name != value._Name)
            {
                OnScreenTagChanging("iTitleColor");
                m_iTitleColor = value;
                OnScreenTagChanged("iTitleColor");
            }
        }
    }
    /// <summary>
    /// Tag that is attached to the document
    /// </summary>
    private Kernel.Tag.ScriptTagWrapper fMin
    {
        get
        {
            return m_fMin;
        }
        set
        {
            if (m_fMin._Name != value._Name)
            {
                OnScreenTagChanging("fMin");
                m_fMin = value;
                OnScreenTagChanged("fMin");
            }
        }
    }
    /// <summary>
    /// Tag that is attached to the document
    /// </summary>
    private Kernel.Tag.ScriptTagWrapper fMax
    {
        get
        {
            return m_fMax;
        }
        set
        {
            if (m_fMax._Name != value._Name)
            {
                OnScreenTagChanging("fMax");
                m_fMax = value;
                OnScreenTagChanged("fMax");
            }
        }
    }
    /// <summary>
    /// Tag that is attached to the document
    /// </summary>
    private Kernel.Tag.ScriptTagWrapper sSpecifier
    {
        get
        {
            return m_sSpecifier;
        }
        set
        {
            if (m_sSpecifier._Name != value._Name)
            {
                OnScreenTagChanging("sSpecifier");
                m_sSpecifier = value;
                OnScreenTagChanged("sSpecifier");
            }
        }
    }

    /// <summary>
    /// Sets the tag of a given variable.
    /// </summary>
    /// <param name="varName">the variable's name</param>
    /// <param name="tag">the tag</param>
    public void setScreenTag(string varName, Kernel.Tag.ScriptTagWrapper tag)
    {
        // Matching ignores case. A name that is not listed is silently ignored. A null name throws
        // NullReferenceException from ToUpper.
        switch(varName.ToUpper())
        {
            case "FVALUE":
                fValue = tag;
                break;
            case "STITLE":
                sTitle = tag;
                break;
            case "ICOLOR":
                iColor = tag;
                break;
            case "ITITLECOLOR":
                iTitleColor = tag;
                break;
            case "FMIN":
                fMin = tag;
                break;
            case "FMAX":
                fMax = tag;
                break;
            case "SSPECIFIER":
                sSpecifier = tag;
                break;
        }
    }

    /// <summary>
    /// Gets the tag of a given variable.
    /// </summary>
    /// <param name="varName">the variable's name</param>
    public Kernel.Tag.ScriptTagWrapper getScreenTag(string varName)
    {
        // Matching ignores case the same way as setScreenTag. An unknown name returns null, not
        // the Default wrapper.
        switch(varName.ToUpper())
        {
            case "FVALUE":
                return fValue;
            case "STITLE":
                return sTitle;
            case "ICOLOR":
                return iColor;
            case "ITITLECOLOR":
                return iTitleColor;
            case "FMIN":
                return fMin;
            case "FMAX":
                return fMax;
            case "SSPECIFIER":
                return sSpecifier;
        }
        return null;
    }

    /// <summary>
    /// Gets the tag or tag property value of a given script expression.
    /// </summary>
    /// <param name="screenTagExpr">the script expression whose value we want to retrieve</param>
    public object getScreenTagValue(string screenTagExpr)
    {
        try
        {
            // An expression without a dot is kept as a single segment. An expression such as
            // "#fValue.Quality" splits into the tag name and its property path.
            var dotSplit = new string[] { screenTagExpr };
            if (screenTagExpr.Contains('.'))
                dotSplit = screenTagExpr.Split('.');
            // Any '#' is removed from the first segment, which is then resolved through
            // getScreenTag. Only the part of the bound tag's name after its last '/' is kept. An
            // unknown name makes getScreenTag return null, so reading _Name throws. The catch
            // below turns that into a null result.
            var runtimeCall = getScreenTag(dotSplit[0].Replace('#'.ToString(), ""))._Name.Split('/').Last();
            // The property segments are appended back onto the runtime tag name in their original
            // order.
            if (dotSplit.Length > 1)
                for (int i = 1; i < dotSplit.Length; i++)
                    runtimeCall += "." + dotSplit[i];
            return ScreenTagItem.NormalizeRuntimeCall(runtimeCall);
        }
        catch
        {

        }
        // Reached only when any step above threw, including a null expression, so callers must
        // accept null.
        return null;
    }

    public event ScreenTagChangingHandler ScreenTagChanging;
    
    /// <summary>
    /// Registers a remote client handler to the ScreenTagChanging event handler. Useful in cases when the ScreenTagChanging handler must be dynamically (un)associated on demand.
    /// </summary>
    /// <param name="handler">client handler to be registered for the ScreenTagChanging event</param>
    public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler)
    {
        // When handlers already exist, any copy with the same method and target is removed first.
        // This keeps a repeatedly registered handler at most once in the list.
        if (ScreenTagChanging == null)
            ScreenTagChanging += handler;
        else
        {
            UnregisterOnScreenTagChanging(handler);
            ScreenTagChanging += handler;
        }
    }
    
    /// <summary>
    /// Unregisters a remote client handler from the ScreenTagChanging event handler. Useful in cases when the ScreenTagChanging handler must be dynamically (un)associated on demand.
    /// </summary>
    /// <param name="handler">client handler to be unregistered from the ScreenTagChanging event</param>
    public void UnregisterOnScreenTagChanging(ScreenTagChangingHandler handler)
    {
        if (ScreenTagChanging != null)
        {
            // The invocation list is a snapshot, so removing entries while looping over it does
            // not disturb the loop. Matching is by method and target, so an equivalent delegate
            // instance also counts as the same handler.
            Delegate[] clients = ScreenTagChanging.GetInvocationList();
            foreach (Delegate del in clients) {
                if ((del.Method == handler.Method) && (del.Target == handler.Target))
                    ScreenTagChanging -= (ScreenTagChangingHandler)del;
            }
        }
    }

    private void OnScreenTagChanging(string screenTag)
    {
        if (ScreenTagChanging != null)            
            ScreenTagChanging(screenTag);
    }

    public event ScreenTagChangedHandler ScreenTagChanged;

    /// <summary>
    /// Registers a remote client handler to the ScreenTagChanged event handler. Useful in cases when the ScreenTagChanged handler must be dynamically (un)associated on demand.
    /// </summary>
    /// <param name="handler">client handler to be registered for the ScreenTagChanged event</param>
    public void RegisterOnScreenTagChanged(ScreenTagChangedHandler handler)
    {
        // Same rule as RegisterOnScreenTagChanging: registering the same method and target again
        // leaves a single copy.
        if (ScreenTagChanged == null)
            ScreenTagChanged += handler;
        else
        {
            UnregisterOnScreenTagChanged(handler);
            ScreenTagChanged += handler;
        }
    }
    
    /// <summary>
    /// Unregisters a remote client handler from the ScreenTagChanged event handler. Useful in cases when the ScreenTagChanged handler must be dynamically (un)associated on demand.
    /// </summary>
    /// <param name="handler">client handler to be unregistered from the ScreenTagChanged event</param>
    public void UnregisterOnScreenTagChanged(ScreenTagChangedHandler handler)
    {
        if (ScreenTagChanged != null)
        {
            // Iterates a snapshot of the invocation list, so removal inside the loop is allowed.
            Delegate[] clients = ScreenTagChanged.GetInvocationList();
            foreach (Delegate del in clients) {
                if ((del.Method == handler.Method) && (del.Target == handler.Target))
                    ScreenTagChanged -= (ScreenTagChangedHandler)del;
            }
        }
    }

    private void OnScreenTagChanged(string screenTag)
    {
        if (ScreenTagChanged != null)            
            ScreenTagChanged(screenTag);
    }
    
    
    /// <summary>
    /// Disposes all SCADA runtime objects.
    /// </summary>
    public void Dispose()
    {
        // Each control is disposed once and then nulled, so a second Dispose call skips it.
        if (m_Bitmap7 != null)
        {
            m_Bitmap7.Dispose();
            m_Bitmap7 = null;
        }
        if (m_Label1 != null)
        {
            m_Label1.Dispose();
            m_Label1 = null;
        }
        if (m_Label3 != null)
        {
            m_Label3.Dispose();
            m_Label3 = null;
        }
        if (m_Label4 != null)
        {
            m_Label4.Dispose();
            m_Label4 = null;
        }
        if (m_Needle != null)
        {
            m_Needle.Dispose();
            m_Needle = null;
        }
        if (m_Label5 != null)
        {
            m_Label5.Dispose();
            m_Label5 = null;
        }
        if (m_Label2 != null)
        {
            m_Label2.Dispose();
            m_Label2 = null;
        }
        // Only drops the shared window reference and does not close the window. Because the field
        // is static, this also affects other live instances.
        if (m_oWindow != null) 
        {
            m_oWindow = null;
        }
    }
    /// <summary>
    /// Script fd33f5e8-8ed3-4b67-a0da-adef452a53eb, invoked depending on the chosen script type.
    /// </summary>
    public void Func____fd33f5e8_8ed3_4b67_a0da_adef452a53eb(ILogicalUnit sender)
    {
        // Runs whenever the subscribed limits, value or format change, as listed by
        // GetScreenTagsfd33f5e8_8ed3_4b67_a0da_adef452a53eb. Each tag Value is unboxed straight to
        // double, so the boxed value must be a double: a boxed int or float throws
        // InvalidCastException here, before any control is updated.
        double a = (double)fMin.Value;
        double b = (double)fMax.Value;
                
        double valourGauche = (double)fValue.Value;
        
        // Offset of the live value above the minimum. It is negative below fMin and larger than
        // the span above fMax; nothing clamps it, so the needle can swing past either end of the
        // scale.
        double Hauteur = (valourGauche - a);
        
        // Percent per unit of span, so Hauteur * ratio gives the position as 0 to 100 percent.
        // Example: min 0, max 200 gives ratio 0.5. If max equals min this is a division of doubles
        // by zero, so ratio becomes infinity and the angle becomes infinity, or NaN when the value
        // also equals min. No exception is raised.
        double ratio = 100/ (b - a) ;

        // 1.8 maps 0..100 percent onto 0..180 degrees of sweep. Example: min 0, max 200, value 50
        // gives 50 * 0.5 = 25 percent, then 25 * 1.8 = 45 degrees.
        double angle =  (Hauteur * ratio) * 1.8 ; 
        
        // The -143 offset places the minimum at -143 degrees and the maximum at 37 degrees, with
        // 180 degrees between them. Continuing the example, 45 - 143 = -98. The offset is tied to
        // the needle bitmap's drawn rest position, so it must change together with that artwork.
        Needle.Angle = angle - 143;
        
        // The specifier tag must hold a string, or the cast throws. It is used as a .NET numeric
        // format string, such as "F1" or "0.00". A format string that is not valid makes ToString
        // throw FormatException.
        string sp = (string) sSpecifier.Value;
        Label2.Text = valourGauche.ToString  (@sp);
        
        // The angle variable is reused here for a different quantity, the midpoint of the scale.
        // Example: min 0, max 200 gives 100. It is not affected by the specifier.
        angle = ( b + a ) / 2;
        
        // Uses the default double formatting, not the chosen specifier, so the midpoint label may
        // show more or fewer decimals than Label2.
        Label5.Text = angle.ToString();
    
    }

                /// <summary>
                /// GetTags function for the script fd33f5e8-8ed3-4b67-a0da-adef452a53eb.
                /// </summary>
                public Kernel.Tag.ITagProperty[] GetTagsfd33f5e8_8ed3_4b67_a0da_adef452a53eb()
                {
                  return new Kernel.Tag.ITagProperty[] {};
                }
                /// <summary>
                /// GetScreenTags function for the script fd33f5e8-8ed3-4b67-a0da-adef452a53eb.
                /// </summary>
                public Kernel.Tag.ITagProperty[] GetScreenTagsfd33f5e8_8ed3_4b67_a0da_adef452a53eb()
                {
            // Fixed order: min, max, value, specifier. If one GetSubscribedProperty call throws,
            // the exception is swallowed and that entry and every later entry stay null. Callers
            // may therefore receive null elements.
            Kernel.Tag.ITagProperty[] objs_ = new ITagProperty[4];
                  try
                  {
            objs_[0] = fMin.GetSubscribedProperty();
            objs_[1] = fMax.GetSubscribedProperty();
            objs_[2] = fValue.GetSubscribedProperty();
            objs_[3] = sSpecifier.GetSubscribedProperty();
                  }
                  catch (Exception)
                  {
                  }
                  return objs_;
                }
    /// <summary>
    /// Script d861be2c-6e62-46bd-a603-5098bf73a34c, invoked depending on the chosen script type.
    /// </summary>
    public object Func____d861be2c_6e62_46bd_a603_5098bf73a34c(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script) 
    {
        // Returns the title colour tag value unchanged for the screen binding. Its refresh
        // subscription is declared in GetScreenTagsd861be2c_6e62_46bd_a603_5098bf73a34c.
        return (iTitleColor.Value);
    }

                /// <summary>
                /// GetTags function for the script d861be2c-6e62-46bd-a603-5098bf73a34c.
                /// </summary>
                public Kernel.Tag.ITagProperty[] GetTagsd861be2c_6e62_46bd_a603_5098bf73a34c()
                {
                  return new Kernel.Tag.ITagProperty[] {};
                }
                /// <summary>
                /// GetScreenTags function for the script d861be2c-6e62-46bd-a603-5098bf73a34c.
                /// </summary>
                public Kernel.Tag.ITagProperty[] GetScreenTagsd861be2c_6e62_46bd_a603_5098bf73a34c()
                {
                  return new Kernel.Tag.ITagProperty[] {iTitleColor.GetSubscribedProperty()};
                }
    /// <summary>
    /// Script 34b5221b-1993-472b-861c-055311c7a44a, invoked depending on the chosen script type.
    /// </summary>
    public object Func____34b5221b_1993_472b_861c_055311c7a44a(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script) 
    {
        return (sTitle.Value);
    }

                /// <summary>
                /// GetTags function for the script 34b5221b-1993-472b-861c-055311c7a44a.
                /// </summary>
                public Kernel.Tag.ITagProperty[] GetTags34b5221b_1993_472b_861c_055311c7a44a()
                {
                  return new Kernel.Tag.ITagProperty[] {};
                }
                /// <summary>
                /// GetScreenTags function for the script 34b5221b-1993-472b-861c-055311c7a44a.
                /// </summary>
                public Kernel.Tag.ITagProperty[] GetScreenTags34b5221b_1993_472b_861c_055311c7a44a()
                {
                  return new Kernel.Tag.ITagProperty[] {sTitle.GetSubscribedProperty()};
                }
    /// <summary>
    /// Script 3d877857-5171-4e8d-9482-78973b24f865, invoked depending on the chosen script type.
    /// </summary>
    public object Func____3d877857_5171_4e8d_9482_78973b24f865(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script) 
    {
        return (iColor.Value);
    }

                /// <summary>
                /// GetTags function for the script 3d877857-5171-4e8d-9482-78973b24f865.
                /// </summary>
                public Kernel.Tag.ITagProperty[] GetTags3d877857_5171_4e8d_9482_78973b24f865()
                {
                  return new Kernel.Tag.ITagProperty[] {};
                }
                /// <summary>
                /// GetScreenTags function for the script 3d877857-5171-4e8d-9482-78973b24f865.
                /// </summary>
                public Kernel.Tag.ITagProperty[] GetScreenTags3d877857_5171_4e8d_9482_78973b24f865()
                {
                  return new Kernel.Tag.ITagProperty[] {iColor.GetSubscribedProperty()};
                }
    /// <summary>
    /// Script 0209f2f1-c66b-47d5-99e8-16f999c25302, invoked depending on the chosen script type.
    /// </summary>
    public object Func____0209f2f1_c66b_47d5_99e8_16f999c25302(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script) 
    {
        return (fMax.Value);
    }

                /// <summary>
                /// GetTags function for the script 0209f2f1-c66b-47d5-99e8-16f999c25302.
                /// </summary>
                public Kernel.Tag.ITagProperty[] GetTags0209f2f1_c66b_47d5_99e8_16f999c25302()
                {
                  return new Kernel.Tag.ITagProperty[] {};
                }
                /// <summary>
                /// GetScreenTags function for the script 0209f2f1-c66b-47d5-99e8-16f999c25302.
                /// </summary>
                public Kernel.Tag.ITagProperty[] GetScreenTags0209f2f1_c66b_47d5_99e8_16f999c25302()
                {
                  return new Kernel.Tag.ITagProperty[] {fMax.GetSubscribedProperty()};
                }
    /// <summary>
    /// Script ed3891e8-8acb-43c3-8811-7a4533741912, invoked depending on the chosen script type.
    /// </summary>
    public object Func____ed3891e8_8acb_43c3_8811_7a4533741912(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script) 
    {
        return (iColor.Value);
    }

                /// <summary>
                /// GetTags function for the script ed3891e8-8acb-43c3-8811-7a4533741912.
                /// </summary>
                public Kernel.Tag.ITagProperty[] GetTagsed3891e8_8acb_43c3_8811_7a4533741912()
                {
                  return new Kernel.Tag.ITagProperty[] {};
                }
                /// <summary>
                /// GetScreenTags function for the script ed3891e8-8acb-43c3-8811-7a4533741912.
                /// </summary>
                public Kernel.Tag.ITagProperty[] GetScreenTagsed3891e8_8acb_43c3_8811_7a4533741912()
                {
                  return new Kernel.Tag.ITagProperty[] {iColor.GetSubscribedProperty()};
                }
    /// <summary>
    /// Script 546fa17c-7bd2-4064-8487-cf4790fc28f3, invoked depending on the chosen script type.
    /// </summary>
    public object Func____546fa17c_7bd2_4064_8487_cf4790fc28f3(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script) 
    {
        return (fMin.Value);
    }

                /// <summary>
                /// GetTags function for the script 546fa17c-7bd2-4064-8487-cf4790fc28f3.
                /// </summary>
                public Kernel.Tag.ITagProperty[] GetTags546fa17c_7bd2_4064_8487_cf4790fc28f3()
                {
                  return new Kernel.Tag.ITagProperty[] {};
                }
                /// <summary>
                /// GetScreenTags function for the script 546fa17c-7bd2-4064-8487-cf4790fc28f3.
                /// </summary>
                public Kernel.Tag.ITagProperty[] GetScreenTags546fa17c_7bd2_4064_8487_cf4790fc28f3()
                {
                  return new Kernel.Tag.ITagProperty[] {fMin.GetSubscribedProperty()};
                }
    /// <summary>
    /// Script 6d109644-171f-49bc-a51a-6f151f7f01a7, invoked depending on the chosen script type.
    /// </summary>
    public object Func____6d109644_171f_49bc_a51a_6f151f7f01a7(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script) 
    {
        return (iColor.Value);
    }

                /// <summary>
                /// GetTags function for the script 6d109644-171f-49bc-a51a-6f151f7f01a7.
                /// </summary>
                public Kernel.Tag.ITagProperty[] GetTags6d109644_171f_49bc_a51a_6f151f7f01a7()
                {
                  return new Kernel.Tag.ITagProperty[] {};
                }
                /// <summary>
                /// GetScreenTags function for the script 6d109644-171f-49bc-a51a-6f151f7f01a7.
                /// </summary>
                public Kernel.Tag.ITagProperty[] GetScreenTags6d109644_171f_49bc_a51a_6f151f7f01a7()
                {
                  return new Kernel.Tag.ITagProperty[] {iColor.GetSubscribedProperty()};
                }
    /// <summary>
    /// Script d60aec8a-f910-474b-bdb8-8f355261cdc9, invoked depending on the chosen script type.
    /// </summary>
    public object Func____d60aec8a_f910_474b_bdb8_8f355261cdc9(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script) 
    {
        return (iColor.Value);
    }

                /// <summary>
                /// GetTags function for the script d60aec8a-f910-474b-bdb8-8f355261cdc9.
                /// </summary>
                public Kernel.Tag.ITagProperty[] GetTagsd60aec8a_f910_474b_bdb8_8f355261cdc9()
                {
                  return new Kernel.Tag.ITagProperty[] {};
                }
                /// <summary>
                /// GetScreenTags function for the script d60aec8a-f910-474b-bdb8-8f355261cdc9.
                /// </summary>
                public Kernel.Tag.ITagProperty[] GetScreenTagsd60aec8a_f910_474b_bdb8_8f355261cdc9()
                {
                  return new Kernel.Tag.ITagProperty[] {iColor.GetSubscribedProperty()};
                }
    /// <summary>
    /// Script startup, invoked on document startup.
    /// </summary>
    public void Startup(Kernel.Logic.ILogicalUnit sender)
    {
        // Called once when the document starts, separately from the gauge update script.
        RunServiceClientHelper.RunServiceClient("Startup");
    }
}
}
