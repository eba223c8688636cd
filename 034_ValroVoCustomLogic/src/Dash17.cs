/*
 * Runs the logic behind one screen: it binds the host window and seven named graphic objects,
 * keeps four screen tags (iColor, fValue, sTitle, sUnit), and exposes callbacks that read those
 * tags. When Document is set, the window and objects are fetched by name. The host then assigns
 * tags by name through setScreenTag, which raises ScreenTagChanging and ScreenTagChanged around
 * each real change. Each Func/GetTags/GetScreenTags trio shares a GUID suffix, and its
 * GetScreenTags lists the tag properties that its Func reads. Dispose releases the graphics and
 * clears the window reference.
 */
using System;
using System.Linq;
using Kernel;
using Kernel.Tag;
using Kernel.Logic;
using Graphics;
using Graphics.Objects.ScriptObjects;
using Kernel.AppClient;

namespace ValroVo.CustomLogic
{
   /// <summary>
   /// The window field is static, so every instance shares one window reference: the last Document
   /// assignment wins, and Dispose on any instance clears it for all of them.
   /// </summary>
   public class Dash17: IDocumentLogic, IDisposable
  {
    // Position And Size Of Window.
    private static IGWindow m_oWindow; 

	
    // All graphic object variables.
    private IBitmap m_Image1;
    private IRectangle m_Rectangle1;
    private ILabel m_Label1;
    private IBitmap m_Image2;
    private ILabel m_Label2;
    private ILabel m_Label3;
    private ILabel m_Label4;
	
    /// <summary>
    /// Static and read only by the Label1 formatting callback, where it chooses between the two
    /// text-building branches; its default is false.
    /// </summary>
    private static bool IsRunningWeb;
	
	public IGDocumentWrapper Document{
			set
			{
		           // Stored in the static field, so this replaces the window for every instance of
		           // the class, not just this one.
		           m_oWindow = value.getWindow();

		// Each object is looked up by name and cast directly, so an object of a different type
		// under that name makes the cast throw InvalidCastException and stops the remaining
		// lookups.
		m_Image1 = (IBitmap)value.getScriptGraphicObjectByName("Image1"); 
		m_Rectangle1 = (IRectangle)value.getScriptGraphicObjectByName("Rectangle1"); 
		m_Label1 = (ILabel)value.getScriptGraphicObjectByName("Label1"); 
		m_Image2 = (IBitmap)value.getScriptGraphicObjectByName("Image2"); 
		m_Label2 = (ILabel)value.getScriptGraphicObjectByName("Label2"); 
		m_Label3 = (ILabel)value.getScriptGraphicObjectByName("Label3"); 
		m_Label4 = (ILabel)value.getScriptGraphicObjectByName("Label4"); 
	}
}
	
 	// Properties for the window to use.
 	static IGWindow Window
 	{
 		get
 		{
 			return m_oWindow;
 		}
 	}
 
 	/// <summary>
 	/// These static wrappers forward straight to m_oWindow, so they throw NullReferenceException
 	/// before Document has been set or after Dispose has nulled the window.
 	/// </summary>
 	static Double Width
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
 
 	static Double Height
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
 
 	static Double Left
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

	static Double Top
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
 
 	static String Title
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
 
 	// Methods for the window to use.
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
 
 	static void Print(String title)
 	{
 		m_oWindow.Print(title);
 	}
 
 
    // Properties for All graphic object.


        IBitmap Image1
        {
            get
            {
                return m_Image1;
            }
        }
        IRectangle Rectangle1
        {
            get
            {
                return m_Rectangle1;
            }
        }
        ILabel Label1
        {
            get
            {
                return m_Label1;
            }
        }
        IBitmap Image2
        {
            get
            {
                return m_Image2;
            }
        }
        ILabel Label2
        {
            get
            {
                return m_Label2;
            }
        }
        ILabel Label3
        {
            get
            {
                return m_Label3;
            }
        }
        ILabel Label4
        {
            get
            {
                return m_Label4;
            }
        }

    /// <summary>
    /// Every tag starts as ScriptTagWrapper.Default until setScreenTag assigns a real tag.
    /// </summary>
    private ScriptTagWrapper m_iColor = ScriptTagWrapper.Default;
    private ScriptTagWrapper iColor{
        get { return m_iColor; }
        set{
            // Change detection compares only _Name, so a new wrapper with the same name is dropped
            // without replacing the field or raising events. Changing fires before the field is
            // updated and Changed fires after, so Changing handlers still see the old tag.
            if (m_iColor._Name != value._Name)
            {
                OnScreenTagChanging("iColor");
            m_iColor = value;
                OnScreenTagChanged("iColor");
            }
        }
    }
    private ScriptTagWrapper m_fValue = ScriptTagWrapper.Default;
    private ScriptTagWrapper fValue{
        get { return m_fValue; }
        set{
            if (m_fValue._Name != value._Name)
            {
                OnScreenTagChanging("fValue");
            m_fValue = value;
                OnScreenTagChanged("fValue");
            }
        }
    }
    private ScriptTagWrapper m_sTitle = ScriptTagWrapper.Default;
    private ScriptTagWrapper sTitle{
        get { return m_sTitle; }
        set{
            if (m_sTitle._Name != value._Name)
            {
                OnScreenTagChanging("sTitle");
            m_sTitle = value;
                OnScreenTagChanged("sTitle");
            }
        }
    }
    private ScriptTagWrapper m_sUnit = ScriptTagWrapper.Default;
    private ScriptTagWrapper sUnit{
        get { return m_sUnit; }
        set{
            if (m_sUnit._Name != value._Name)
            {
                OnScreenTagChanging("sUnit");
            m_sUnit = value;
                OnScreenTagChanged("sUnit");
            }
        }
    }

    public void setScreenTag(String varName, ScriptTagWrapper tag)
    {
        // Matching is case-insensitive through ToUpper, so "fvalue" and "FValue" both set fValue.
        // An unknown name matches no case and is ignored without error.
        switch (varName.ToUpper())
        {
            case "ICOLOR":
                iColor = tag;
                break;
            case "FVALUE":
                fValue = tag;
                break;
            case "STITLE":
                sTitle = tag;
                break;
            case "SUNIT":
                sUnit = tag;
                break;
        }
    }
    
    public ScriptTagWrapper getScreenTag(String varName)
    {
        // Unknown names return null, which getScreenTagValue relies on reaching its catch block.
        switch (varName.ToUpper())
        {
            case "ICOLOR":
                return iColor;
            case "FVALUE":
                return fValue;
            case "STITLE":
                return sTitle;
            case "SUNIT":
                return sUnit;
            default:
                return null;
        }
    }

    /// <summary>
    /// Builds a runtime tag path from an expression. For "#fValue.MinValue", the split gives
    /// ["#fValue","MinValue"] and "#" is stripped. It then looks up fValue and keeps the part of
    /// its _Name after the last '/', so a name "Area/Tank1" gives "Tank1". It appends ".MinValue"
    /// to make "Tank1.MinValue" before normalising it. Any exception is swallowed and null is
    /// returned, including the one from an unknown name.
    /// </summary>
    public object getScreenTagValue(String screenTagExpr)
    {
        try
        {
            String[] nameSplit = new String[] { screenTagExpr };
            if (screenTagExpr.Contains('.'))
                nameSplit = screenTagExpr.Split('.');
            String tagName = getScreenTag(nameSplit[0].Replace("#", ""))._Name.Split('/').Last();
            if (nameSplit.Length > 1)
                for(int i = 1;i<nameSplit.Length;i++)
                    tagName += "." + nameSplit[i];
            return ScreenTagItem.NormalizeRuntimeCall(tagName);
        }
        catch
        {
        }
        return null;
    }

    public event ScreenTagChangingHandler ScreenTagChanging;
    public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler)
    {
        // If the same method and target are already subscribed, they are removed before being
        // added again, so registering a handler twice leaves one subscription.
        if (ScreenTagChanging == null)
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
        if (ScreenTagChanging != null)
        {
            // GetInvocationList returns a snapshot array, so removing entries from the event
            // inside the loop does not disturb the iteration. Matching on Method and Target
            // removes equivalent delegates, not only the same instance.
            foreach (Delegate item in ScreenTagChanging.GetInvocationList())
            {
                if (item.Method == handler.Method && item.Target == handler.Target)
                {
                    ScreenTagChanging -= (ScreenTagChangingHandler)item;
                }
            }
        }
    }

    void OnScreenTagChanging(string screenTag)
    {
        // The null check skips raising the event when no handler is registered.
        if (ScreenTagChanging != null)
        {
            ScreenTagChanging(screenTag);
        }
    }

    public event ScreenTagChangedHandler ScreenTagChanged;
    public void RegisterOnScreenTagChanged(ScreenTagChangedHandler handler)
    {
        if (ScreenTagChanged == null)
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
        if (ScreenTagChanged != null)
        {
            // Works the same way as the Changing unsubscribe: the loop runs over a snapshot and
            // matches on method and target.
            foreach (Delegate item in ScreenTagChanged.GetInvocationList())
            {
                if (item.Method == handler.Method && item.Target == handler.Target)
                {
                    ScreenTagChanged -= (ScreenTagChangedHandler)item;
                }
            }
        }
    }

    void OnScreenTagChanged(string screenTag)
    {
        if (ScreenTagChanged != null)
        {
            ScreenTagChanged(screenTag);
        }
    }

    public void Dispose()
    {
        // Each object is disposed through IAbstractGObject and then nulled, so a second Dispose
        // call skips it.
        if (m_Image1 != null){
		
			( (IAbstractGObject) m_Image1).Dispose();
			
			m_Image1 = null;
							}
        if (m_Rectangle1 != null){
		
			( (IAbstractGObject) m_Rectangle1).Dispose();
			
			m_Rectangle1 = null;
							}
        if (m_Label1 != null){
		
			( (IAbstractGObject) m_Label1).Dispose();
			
			m_Label1 = null;
							}
        if (m_Image2 != null){
		
			( (IAbstractGObject) m_Image2).Dispose();
			
			m_Image2 = null;
							}
        if (m_Label2 != null){
		
			( (IAbstractGObject) m_Label2).Dispose();
			
			m_Label2 = null;
							}
        if (m_Label3 != null){
		
			( (IAbstractGObject) m_Label3).Dispose();
			
			m_Label3 = null;
							}
        if (m_Label4 != null){
		
			( (IAbstractGObject) m_Label4).Dispose();
			
			m_Label4 = null;
							}

		// Clearing the static window affects every instance, and afterwards the static window
		// wrappers throw.
		if (m_oWindow != null)
			{
				m_oWindow = null;
			}
    }

/// <summary>
/// Writes the value as text in Label1 and turns Image2 by that value. "F0" rounds to whole numbers,
/// so 42.6 with unit "bar" shows "43 bar". In the non-web branch a blank unit shows just "43".
/// </summary>
public void Func____01e79053_13a3_4929_8874_170956ff9df9(ILogicalUnit sender)
	{
		Double fVal = (double)fValue.Value;
		String unit = (String)sUnit.Value;
		string f1 = "F0";
		
		if (!IsRunningWeb)
		{
			if (string.IsNullOrWhiteSpace(unit))
			{
				Label1.Text = fVal.ToString(f1);
			}
			else
			{
				Label1.Text = fVal.ToString(f1)+" "+unit;
			}
		}
		else
		{
 			// The web branch always adds a space and the unit, even when the unit is blank.
 			Label1.Text = fVal.ToString(f1)+" "+unit;
		}
		
		// The angle is the percentage of the min–max range times 1.8, minus 90, so the range maps
		// to −90..90 degrees. With min 0, max 200 and value 50, step is 0.5, step2 is 25, step3 is
		// 45 and the angle is −45.
		double minVal = (double)fValue.GetMember(".MinValue").Value;
		fVal=(double)(fValue.Value-minVal);
		double step = (double)(100.0/(fValue.GetMember(".MaxValue").Value-fValue.GetMember(".MinValue").Value));
		double step2 = fVal*step;
		double step3 = step2*1.8;
		Image2.Angle = step3-90;
		
	}
	/// <summary>
	/// This callback lists no plain tags; its dependencies are all screen tags, returned by the
	/// matching GetScreenTags.
	/// </summary>
	public ITagProperty[] GetTags01e79053_13a3_4929_8874_170956ff9df9()
	{
		return new ITagProperty[] { };
	}
	public ITagProperty[] GetScreenTags01e79053_13a3_4929_8874_170956ff9df9()
	{
		// Lists the four properties the callback reads: value, unit, minimum and maximum. If any
		// call throws, the catch returns the partly filled array, and the slots after the failure
		// stay null.
		ITagProperty[] set = new ITagProperty[4];
		try {
		set[0]=fValue.GetSubscribedProperty();
		set[1]=sUnit.GetSubscribedProperty();
		set[2]=fValue.GetMember(".MinValue").GetSubscribedProperty();
		set[3]=fValue.GetMember(".MaxValue").GetSubscribedProperty();
		}
		catch (Exception)
		{
		}
		return set;
	}
		/// <summary>
		/// Returns iColor's current value whatever the argument; the matching GetScreenTags
		/// declares iColor as its only dependency. The other iColor trios below follow the same
		/// pattern.
		/// </summary>
		public object Func____e8e63c7f_c7b1_4959_bf6a_beb20ca94e36(ITagProperty[] Dynamic_Tag_Var_For_Script)
	{
		return iColor.Value;
	}
	public ITagProperty[] GetTagse8e63c7f_c7b1_4959_bf6a_beb20ca94e36()
	{
		return new ITagProperty[] { };
	}
	public ITagProperty[] GetScreenTagse8e63c7f_c7b1_4959_bf6a_beb20ca94e36()
	{
		return new ITagProperty[] { iColor.GetSubscribedProperty() };
	}
	public object Func____6165a549_530b_4339_ac8d_2fcbd0973859(ITagProperty[] Dynamic_Tag_Var_For_Script)
	{
		return iColor.Value;
	}
	public ITagProperty[] GetTags6165a549_530b_4339_ac8d_2fcbd0973859()
	{
		return new ITagProperty[] { };
	}
	public ITagProperty[] GetScreenTags6165a549_530b_4339_ac8d_2fcbd0973859()
	{
		return new ITagProperty[] { iColor.GetSubscribedProperty() };
	}
	public object Func____14154a1a_9dc4_4e87_949f_882e11f1ac4e(ITagProperty[] Dynamic_Tag_Var_For_Script)
	{
		return iColor.Value;
	}
	public ITagProperty[] GetTags14154a1a_9dc4_4e87_949f_882e11f1ac4e()
	{
		return new ITagProperty[] { };
	}
	public ITagProperty[] GetScreenTags14154a1a_9dc4_4e87_949f_882e11f1ac4e()
	{
		return new ITagProperty[] { iColor.GetSubscribedProperty() };
	}
	public object Func____8572aa68_08ae_4836_9145_2d8c26bb376e(ITagProperty[] Dynamic_Tag_Var_For_Script)
	{
		return iColor.Value;
	}
	public ITagProperty[] GetTags8572aa68_08ae_4836_9145_2d8c26bb376e()
	{
		return new ITagProperty[] { };
	}
	public ITagProperty[] GetScreenTags8572aa68_08ae_4836_9145_2d8c26bb376e()
	{
		return new ITagProperty[] { iColor.GetSubscribedProperty() };
	}
	public object Func____33735ff6_73e1_48cd_b46f_583f48aa720d(ITagProperty[] Dynamic_Tag_Var_For_Script)
	{
		return iColor.Value;
	}
	public ITagProperty[] GetTags33735ff6_73e1_48cd_b46f_583f48aa720d()
	{
		return new ITagProperty[] { };
	}
	public ITagProperty[] GetScreenTags33735ff6_73e1_48cd_b46f_583f48aa720d()
	{
		return new ITagProperty[] { iColor.GetSubscribedProperty() };
	}
	/// <summary>
	/// Returns fValue's MinValue member, and its screen tag list subscribes to that member rather
	/// than to fValue itself.
	/// </summary>
	public object Func____e357171a_adcb_469d_bcf8_cf05487cbd53(ITagProperty[] Dynamic_Tag_Var_For_Script)
	{
		return fValue.GetMember(".MinValue").Value;
	}
	public ITagProperty[] GetTagse357171a_adcb_469d_bcf8_cf05487cbd53()
	{
		return new ITagProperty[] { };
	}
	public ITagProperty[] GetScreenTagse357171a_adcb_469d_bcf8_cf05487cbd53()
	{
		return new ITagProperty[] { fValue.GetMember(".MinValue").GetSubscribedProperty() };
	}
	public object Func____8b911798_8adf_4c12_bf6e_2942edb1605e(ITagProperty[] Dynamic_Tag_Var_For_Script)
	{
		return iColor.Value;
	}
	public ITagProperty[] GetTags8b911798_8adf_4c12_bf6e_2942edb1605e()
	{
		return new ITagProperty[] { };
	}
	public ITagProperty[] GetScreenTags8b911798_8adf_4c12_bf6e_2942edb1605e()
	{
		return new ITagProperty[] { iColor.GetSubscribedProperty() };
	}
	/// <summary>
	/// Returns the MaxValue member in the same way, with the matching subscription on that member.
	/// </summary>
	public object Func____32a2bef3_0ce5_4598_b62c_b571182dfd36(ITagProperty[] Dynamic_Tag_Var_For_Script)
	{
		return fValue.GetMember(".MaxValue").Value;
	}
	public ITagProperty[] GetTags32a2bef3_0ce5_4598_b62c_b571182dfd36()
	{
		return new ITagProperty[] { };
	}
	public ITagProperty[] GetScreenTags32a2bef3_0ce5_4598_b62c_b571182dfd36()
	{
		return new ITagProperty[] { fValue.GetMember(".MaxValue").GetSubscribedProperty() };
	}
	public object Func____f1d41757_954e_4c58_9461_0a18acfdc0a3(ITagProperty[] Dynamic_Tag_Var_For_Script)
	{
		return iColor.Value;
	}
	public ITagProperty[] GetTagsf1d41757_954e_4c58_9461_0a18acfdc0a3()
	{
		return new ITagProperty[] { };
	}
	public ITagProperty[] GetScreenTagsf1d41757_954e_4c58_9461_0a18acfdc0a3()
	{
		return new ITagProperty[] { iColor.GetSubscribedProperty() };
	}
	/// <summary>
	/// Returns the title tag's value; the only dependency it declares is sTitle.
	/// </summary>
	public object Func____46e73bae_0b59_43a8_a2e5_cfe08b9bd307(ITagProperty[] Dynamic_Tag_Var_For_Script)
	{
		return sTitle.Value;
	}
	public ITagProperty[] GetTags46e73bae_0b59_43a8_a2e5_cfe08b9bd307()
	{
		return new ITagProperty[] { };
	}
	public ITagProperty[] GetScreenTags46e73bae_0b59_43a8_a2e5_cfe08b9bd307()
	{
		return new ITagProperty[] { sTitle.GetSubscribedProperty() };
	}

		/// <summary>
		/// Passes the literal "Startup" to RunServiceClientHelper.RunServiceClient when this logic
		/// unit starts up.
		/// </summary>
		public void Startup(ILogicalUnit sender)
	   {

			RunServiceClientHelper.RunServiceClient("Startup"); 
		}
}
}
