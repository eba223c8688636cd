using System;
using System.Linq;
using System.Linq.Expressions;

using Graphics;
using Graphics.Objects;
using Graphics.Objects.ScriptObjects;
using Kernel.AppClient;
using Kernel.History;
using Kernel.Logic;
using Kernel.Security;
using Kernel.Tag;

using LanguageEditor; 

// *************************************************************************************************
// Project  : SCADAControls
// File     : ScrArchitecture03.cs
// *************************************************************************************************

namespace ValroVo.CustomLogic
{
    /// <summary>
    /// Event handler class for document.
    /// </summary>
    public class ScrArchitecture03 : IDocumentLogic, IDisposable
    {
    /// <summary>
    /// Call the function to setup a Screen tag referenced by some script variable in the document,
    /// and make an event to notify when the value of the referenced screen tag changes,
    /// so that this script variable is able to access its value but not tag object any more.
    /// </summary>
    /// <param name="varName">
    /// A script variable referenced a Screen tag.
    /// </param>
    /// <param name="tag">
    /// The Screen tag referenced by the script variable which is specified by varName.
    /// </param>
    public void setScreenTag(string varName, ScriptTagWrapper tag)
    {
    }

    /// <summary>
    /// Get Screen tag referenced by a script variable.
    /// </summary>
    /// <param name="varName">
    /// The script variable referenced a Screen tag.
    /// </param>
    /// <returns>
    /// Return Screen tag object referenced by the script variable which is specified by varName.
    /// </returns>
    public ScriptTagWrapper getScreenTag(string varName)
    {
        return null;
    }

    /*
    Because screen tag methods have existed in scrips incompatible with current build-method 
    and VS can't refer to a screen tag object in function code, SC provide a function-
    getScreenTagValue-to get screen tag value
    */

    /// <summary>
    /// get the screen tag value.
    /// </summary>
    /// <param name="screenTagExpr">
    ///The screen tag expression. 
    /// </param>
    /// <returns>
    /// The value of the screen tag. 
    /// </returns>
    public object getScreenTagValue(string screenTagExpr)
    {
        // Any exception ends in the catch below and the method returns null, so a bad expression
        // and a lookup that yields no tag look the same to the caller. This includes a null
        // expression or getScreenTag returning null.
        try
        {
            string[] parts = new string[] { screenTagExpr };
            // Without a dot the single-element array is kept, so parts[0] is the whole expression
            // and the loop below does not run.
            if (screenTagExpr.Contains('.'))
            {
                parts = screenTagExpr.Split('.');
            }
            
            // The leading '#' is stripped before lookup and only the text after the last '/' of
            // the tag's _Name is kept; the remaining dot parts are appended unchanged. For
            // example, "#Speed.Value" splits into "#Speed" and "Value", looks up "Speed", and a
            // tag named "Area/Speed" yields "Speed.Value".
            string varName = getScreenTag(parts[0].Replace('#'.ToString(), ""))._Name.Split('/').Last();
            if (parts.Length > 1)
            {
                // The loop starts at 1 because parts[0] has already been replaced by the resolved
                // tag name.
                for (int i = 1; i < parts.Length; i++)
                {
                    varName = varName + "." + parts[i];
                }
            }
            
            // The rebuilt name, not the original expression, is what gets resolved at runtime.
            return ScreenTagItem.NormalizeRuntimeCall(varName);
        }
        catch{}

        return null;
    }

    /// <summary>
    ///An event will be fired when the value of a screen tag which is referenced by a script variable will change 
    /// so that its new value can be set as the value of the script variable if required.
    /// </summary>
    public event ScreenTagChangingHandler ScreenTagChanging;

    /// <summary>
    /// The function will be called when dowork registers the event.
    /// </summary>
    /// <param name="handler">
    /// Add ScreenTagChanging event in dowork.
    /// </param>
    public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler)
    {
        // The existing-subscriber branch removes any copy of this handler before adding it, so
        // registering the same handler twice still leaves only one subscription.
        if (this.ScreenTagChanging == null)
        {
           this.ScreenTagChanging += handler;
        }
        else
        {
           // Removal matches on method and target, so a handler wrapped in a new delegate instance
           // is still recognised as already registered.
           this.UnregisterOnScreenTagChanging(handler);
           this.ScreenTagChanging += handler;
        }
    }

    /// <summary>
    /// The function will be called when dowrok unregisters the event.
    /// </summary>
    /// <param name="handler">
    /// Remove ScreenTagChanging event in dowork.
    /// </param>
    public void UnregisterOnScreenTagChanging(ScreenTagChangingHandler handler)
    {
        if (this.ScreenTagChanging != null)
        {
            // GetInvocationList returns a separate array and delegates are immutable, so removing
            // from the event while looping does not disturb the iteration.
            foreach (Delegate ScreenTagChangingItem in this.ScreenTagChanging.GetInvocationList())
            {
                // Both method and target must match. The same method on a different instance is a
                // different subscriber and stays attached.
                if (ScreenTagChangingItem.Method == handler.Method && ScreenTagChangingItem.Target == handler.Target)
                {
                    // Every matching entry is removed, not just the first.
                    this.ScreenTagChanging -= (ScreenTagChangingHandler)ScreenTagChangingItem;
                }
            }
        }
    }

    /// <summary>
    /// The function will be called when the value of a screen tag referenced by a script variable is changing.
    /// </summary>
    /// <param name="screenTag">The screenTag is the screen tag referenced by a script variable in the document.</param>
    private void OnScreenTagChanging(String screenTag)
    {
       // The event field is null when nothing is subscribed, so raising it unguarded would throw.
       if (this.ScreenTagChanging != null)
       {
          this.ScreenTagChanging(screenTag);
       }
    }

    /// <summary>
    /// An event will be fired when the value of a screen tag which is referenced by a script variable has changed
    /// so that its new value can be set as the value of the script variable if required.
    /// </summary>
    public event ScreenTagChangedHandler ScreenTagChanged;

    /// <summary>
    /// The function will be called when dowork registers the event.
    /// </summary>
    /// <param name="handler">
    /// Add ScreenTagChanged event in dowork.
    /// </param>
    public void RegisterOnScreenTagChanged(ScreenTagChangedHandler handler)
    {
        // This follows the same rule as RegisterOnScreenTagChanging, so a handler is attached at
        // most once.
        if (this.ScreenTagChanged == null)
        {
            this.ScreenTagChanged += handler;
        }
        else
        {
            this.UnregisterOnScreenTagChanged(handler);
            this.ScreenTagChanged += handler;
        }
    }

    /// <summary>
    /// The function will be called when dowork unregisters the event.
    /// </summary>
    /// <param name="handler">
    /// Remove ScreenTagChanged event in dowork.
    /// </param>
    public void UnregisterOnScreenTagChanged(ScreenTagChangedHandler handler)
    {
        if (this.ScreenTagChanged != null)
        {
           // The same snapshot iteration as for ScreenTagChanging, so removing inside the loop is
           // permitted.
           foreach (Delegate ScreenTagChangedItem in this.ScreenTagChanged.GetInvocationList())
           {
               if (ScreenTagChangedItem.Method == handler.Method && ScreenTagChangedItem.Target == handler.Target)
               {
                   this.ScreenTagChanged -= (ScreenTagChangedHandler)ScreenTagChangedItem;
               }
           }
        }
    }

    /// <summary>
    /// The function will be called when the value of a screen tag referenced by a script variable has changed.
    /// </summary>
    /// <param name="screenTag">The screenTag is the screen tag referenced by a script variable in the document.</param>
    private void OnScreenTagChanged(String screenTag)
    {
       // The event is null with no subscribers, and the guard keeps the raise from throwing.
       if (this.ScreenTagChanged != null)
       {
          this.ScreenTagChanged(screenTag);
       }
    }

    /// <summary>
    /// Member for Window object.
    /// </summary>
    private static IGWindow m_oWindow;

    /// <summary>
    /// Document members.
    /// </summary>
    /// <param name="value">IGDocumentWrapper object</param>
    public IGDocumentWrapper Document
    {
        set
        {
            // m_oWindow is static, so every instance of this class shares one window. The most
            // recent Document assignment wins, and Dispose on any instance clears it for all.
            m_oWindow = value.getWindow();
            // Each object is found by its name in the document, and the cast assumes the drawn
            // type. An object of another type throws InvalidCastException here, and a null result
            // stays null until first use.
            m_Group1 = (IGrouping)value.getScriptGraphicObjectByName("Group1");
            m_Group2 = (IGrouping)value.getScriptGraphicObjectByName("Group2");
            m_Bitmap10 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap10");
            m_Group3 = (IGrouping)value.getScriptGraphicObjectByName("Group3");
            m_Line2 = (ILine)value.getScriptGraphicObjectByName("Line2");
            m_Line3 = (ILine)value.getScriptGraphicObjectByName("Line3");
            m_Bitmap14 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap14");
            m_Bitmap7 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap7");
            m_Label1 = (ILabel)value.getScriptGraphicObjectByName("Label1");
            m_Bitmap15 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap15");
            m_Label3 = (ILabel)value.getScriptGraphicObjectByName("Label3");
            m_Bitmap20 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap20");
            m_Label16 = (ILabel)value.getScriptGraphicObjectByName("Label16");
            m_Label17 = (ILabel)value.getScriptGraphicObjectByName("Label17");
            m_Label19 = (ILabel)value.getScriptGraphicObjectByName("Label19");
            m_Label2 = (ILabel)value.getScriptGraphicObjectByName("Label2");
            m_Group4 = (IGrouping)value.getScriptGraphicObjectByName("Group4");
            m_Label7 = (ILabel)value.getScriptGraphicObjectByName("Label7");
            m_Label8 = (ILabel)value.getScriptGraphicObjectByName("Label8");
            m_Label9 = (ILabel)value.getScriptGraphicObjectByName("Label9");
            m_Label10 = (ILabel)value.getScriptGraphicObjectByName("Label10");
            m_Group6 = (IGrouping)value.getScriptGraphicObjectByName("Group6");
            m_Bitmap4 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap4");
            m_Label4 = (ILabel)value.getScriptGraphicObjectByName("Label4");
            m_Label11 = (ILabel)value.getScriptGraphicObjectByName("Label11");
            m_Label12 = (ILabel)value.getScriptGraphicObjectByName("Label12");
            m_Label13 = (ILabel)value.getScriptGraphicObjectByName("Label13");
            m_Label14 = (ILabel)value.getScriptGraphicObjectByName("Label14");
            m_Bitmap17 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap17");
            m_Bitmap18 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap18");
            m_Group5 = (IGrouping)value.getScriptGraphicObjectByName("Group5");
            m_Bitmap23 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap23");
            m_Symbol1 = (ISymbol)value.getScriptGraphicObjectByName("Symbol1");
            m_Bitmap24 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap24");
            m_Bitmap25 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap25");
            m_Bitmap26 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap26");
            m_Bitmap27 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap27");
            m_Bitmap28 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap28");
            m_Bitmap29 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap29");
            m_Bitmap30 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap30");
            m_Bitmap31 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap31");
            m_Bitmap16 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap16");
            m_Label5 = (ILabel)value.getScriptGraphicObjectByName("Label5");
            m_Label6 = (ILabel)value.getScriptGraphicObjectByName("Label6");
            m_Symbol2 = (ISymbol)value.getScriptGraphicObjectByName("Symbol2");
            m_Symbol3 = (ISymbol)value.getScriptGraphicObjectByName("Symbol3");
            m_Symbol4 = (ISymbol)value.getScriptGraphicObjectByName("Symbol4");
            m_Symbol5 = (ISymbol)value.getScriptGraphicObjectByName("Symbol5");
            m_Symbol6 = (ISymbol)value.getScriptGraphicObjectByName("Symbol6");
            m_Bitmap32 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap32");
            m_Bitmap33 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap33");
        }
    }

    /// <summary>
    /// Static properties of the Window object.
    /// </summary>
    private static IGWindow Window
    {
        get
        {
            return m_oWindow;
        }
    }

    /// <summary>
    /// Static property of the Window object.
    /// </summary>
    private static double Width
    {
        get
        {
            // All window members go through the static m_oWindow. Before Document is set or after
            // Dispose, it is null and these calls throw NullReferenceException.
            return m_oWindow.Width;
        }
        set
        {
            m_oWindow.Width = value;
        }
    }

    /// <summary>
    /// Static property of the Window object.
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
    /// Static property of the Window object.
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
    /// Static property of the Window object.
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
    /// Static property of the Window object.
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
    /// Static method of the Window object.
    /// </summary>
    private static void Maximize()
    {
        // This uses the same shared window as the properties above, so it acts on whichever window
        // was assigned last.
        m_oWindow.Maximize();
    }

    /// <summary>
    /// Static method of the Window object.
    /// </summary>
    private static void Minimize()
    {
        m_oWindow.Minimize();
    }

    /// <summary>
    /// Static method of the Window object.
    /// </summary>
    private static void Restore()
    {
        m_oWindow.Restore();
    }
    
    /// <summary>
    /// Static method of the Window object.
    /// </summary>
    private static void Close()
    {
        m_oWindow.Close();
    }

    /// <summary>
    /// Static method of the Window object.
    /// </summary>
    private static void Print(String title)
    {
        m_oWindow.Print(title);
    }

    /// <summary>
    /// Member for Group1 object.
    /// </summary>
    private IGrouping m_Group1;

    /// <summary>
    /// Members for Group1 object.
    /// </summary>
    private IGrouping Group1
    {

        get
        {
            return m_Group1;
        }
    }

    /// <summary>
    /// Members for Group1 object.
    /// </summary>
    private IEllipse Ellipse2
    {

        get
        {
            // Child accessors depend on the fixed order of the group's children. Reordering the
            // group in the document changes which object each index returns, or makes the cast
            // fail.
            return (IEllipse)this.Group1.Children[0];
        }
    }

    /// <summary>
    /// Members for Group1 object.
    /// </summary>
    private IBitmap Bitmap3
    {

        get
        {
            // Index 1 of Group1 must be a bitmap for this cast to succeed.
            return (IBitmap)this.Group1.Children[1];
        }
    }

    /// <summary>
    /// Members for Group1 object.
    /// </summary>
    private IBitmap Bitmap8
    {

        get
        {
            return (IBitmap)this.Group1.Children[2];
        }
    }

    /// <summary>
    /// Member for Group2 object.
    /// </summary>
    private IGrouping m_Group2;

    /// <summary>
    /// Members for Group2 object.
    /// </summary>
    private IGrouping Group2
    {

        get
        {
            return m_Group2;
        }
    }

    /// <summary>
    /// Members for Group2 object.
    /// </summary>
    private IEllipse Ellipse1
    {

        get
        {
            // Group2 children are read by position from 0 to 3, so this group must hold at least
            // four children in this order.
            return (IEllipse)this.Group2.Children[0];
        }
    }

    /// <summary>
    /// Members for Group2 object.
    /// </summary>
    private IBitmap Bitmap5
    {

        get
        {
            return (IBitmap)this.Group2.Children[1];
        }
    }

    /// <summary>
    /// Members for Group2 object.
    /// </summary>
    private IBitmap Bitmap6
    {

        get
        {
            return (IBitmap)this.Group2.Children[2];
        }
    }

    /// <summary>
    /// Members for Group2 object.
    /// </summary>
    private IBitmap Bitmap9
    {

        get
        {
            return (IBitmap)this.Group2.Children[3];
        }
    }

    /// <summary>
    /// Member for Bitmap10 object.
    /// </summary>
    private IBitmap m_Bitmap10;

    /// <summary>
    /// Members for Bitmap10 object.
    /// </summary>
    private IBitmap Bitmap10
    {

        get
        {
            return m_Bitmap10;
        }
    }

    /// <summary>
    /// Member for Group3 object.
    /// </summary>
    private IGrouping m_Group3;

    /// <summary>
    /// Members for Group3 object.
    /// </summary>
    private IGrouping Group3
    {

        get
        {
            return m_Group3;
        }
    }

    /// <summary>
    /// Members for Group3 object.
    /// </summary>
    private IEllipse Ellipse3
    {

        get
        {
            // Group3 follows the same positional layout as Group2, with an ellipse first and then
            // three bitmaps.
            return (IEllipse)this.Group3.Children[0];
        }
    }

    /// <summary>
    /// Members for Group3 object.
    /// </summary>
    private IBitmap Bitmap11
    {

        get
        {
            return (IBitmap)this.Group3.Children[1];
        }
    }

    /// <summary>
    /// Members for Group3 object.
    /// </summary>
    private IBitmap Bitmap12
    {

        get
        {
            return (IBitmap)this.Group3.Children[2];
        }
    }

    /// <summary>
    /// Members for Group3 object.
    /// </summary>
    private IBitmap Bitmap13
    {

        get
        {
            return (IBitmap)this.Group3.Children[3];
        }
    }

    /// <summary>
    /// Member for Line2 object.
    /// </summary>
    private ILine m_Line2;

    /// <summary>
    /// Members for Line2 object.
    /// </summary>
    private ILine Line2
    {

        get
        {
            return m_Line2;
        }
    }

    /// <summary>
    /// Member for Line3 object.
    /// </summary>
    private ILine m_Line3;

    /// <summary>
    /// Members for Line3 object.
    /// </summary>
    private ILine Line3
    {

        get
        {
            return m_Line3;
        }
    }

    /// <summary>
    /// Member for Bitmap14 object.
    /// </summary>
    private IBitmap m_Bitmap14;

    /// <summary>
    /// Members for Bitmap14 object.
    /// </summary>
    private IBitmap Bitmap14
    {

        get
        {
            return m_Bitmap14;
        }
    }

    /// <summary>
    /// Member for Bitmap7 object.
    /// </summary>
    private IBitmap m_Bitmap7;

    /// <summary>
    /// Members for Bitmap7 object.
    /// </summary>
    private IBitmap Bitmap7
    {

        get
        {
            return m_Bitmap7;
        }
    }

    /// <summary>
    /// Member for Label1 object.
    /// </summary>
    private ILabel m_Label1;

    /// <summary>
    /// Members for Label1 object.
    /// </summary>
    private ILabel Label1
    {

        get
        {
            return m_Label1;
        }
    }

    /// <summary>
    /// Member for Bitmap15 object.
    /// </summary>
    private IBitmap m_Bitmap15;

    /// <summary>
    /// Members for Bitmap15 object.
    /// </summary>
    private IBitmap Bitmap15
    {

        get
        {
            return m_Bitmap15;
        }
    }

    /// <summary>
    /// Member for Label3 object.
    /// </summary>
    private ILabel m_Label3;

    /// <summary>
    /// Members for Label3 object.
    /// </summary>
    private ILabel Label3
    {

        get
        {
            return m_Label3;
        }
    }

    /// <summary>
    /// Member for Bitmap20 object.
    /// </summary>
    private IBitmap m_Bitmap20;

    /// <summary>
    /// Members for Bitmap20 object.
    /// </summary>
    private IBitmap Bitmap20
    {

        get
        {
            return m_Bitmap20;
        }
    }

    /// <summary>
    /// Member for Label16 object.
    /// </summary>
    private ILabel m_Label16;

    /// <summary>
    /// Members for Label16 object.
    /// </summary>
    private ILabel Label16
    {

        get
        {
            return m_Label16;
        }
    }

    /// <summary>
    /// Member for Label17 object.
    /// </summary>
    private ILabel m_Label17;

    /// <summary>
    /// Members for Label17 object.
    /// </summary>
    private ILabel Label17
    {

        get
        {
            return m_Label17;
        }
    }

    /// <summary>
    /// Member for Label19 object.
    /// </summary>
    private ILabel m_Label19;

    /// <summary>
    /// Members for Label19 object.
    /// </summary>
    private ILabel Label19
    {

        get
        {
            return m_Label19;
        }
    }

    /// <summary>
    /// Member for Label2 object.
    /// </summary>
    private ILabel m_Label2;

    /// <summary>
    /// Members for Label2 object.
    /// </summary>
    private ILabel Label2
    {

        get
        {
            return m_Label2;
        }
    }

    /// <summary>
    /// Member for Group4 object.
    /// </summary>
    private IGrouping m_Group4;

    /// <summary>
    /// Members for Group4 object.
    /// </summary>
    private IGrouping Group4
    {

        get
        {
            return m_Group4;
        }
    }

    /// <summary>
    /// Members for Group4 object.
    /// </summary>
    private IBitmap Bitmap1
    {

        get
        {
            // Group4 holds only bitmaps, at positions 0 and 1.
            return (IBitmap)this.Group4.Children[0];
        }
    }

    /// <summary>
    /// Members for Group4 object.
    /// </summary>
    private IBitmap Bitmap2
    {

        get
        {
            return (IBitmap)this.Group4.Children[1];
        }
    }

    /// <summary>
    /// Member for Label7 object.
    /// </summary>
    private ILabel m_Label7;

    /// <summary>
    /// Members for Label7 object.
    /// </summary>
    private ILabel Label7
    {

        get
        {
            return m_Label7;
        }
    }

    /// <summary>
    /// Member for Label8 object.
    /// </summary>
    private ILabel m_Label8;

    /// <summary>
    /// Members for Label8 object.
    /// </summary>
    private ILabel Label8
    {

        get
        {
            return m_Label8;
        }
    }

    /// <summary>
    /// Member for Label9 object.
    /// </summary>
    private ILabel m_Label9;

    /// <summary>
    /// Members for Label9 object.
    /// </summary>
    private ILabel Label9
    {

        get
        {
            return m_Label9;
        }
    }

    /// <summary>
    /// Member for Label10 object.
    /// </summary>
    private ILabel m_Label10;

    /// <summary>
    /// Members for Label10 object.
    /// </summary>
    private ILabel Label10
    {

        get
        {
            return m_Label10;
        }
    }

    /// <summary>
    /// Member for Group6 object.
    /// </summary>
    private IGrouping m_Group6;

    /// <summary>
    /// Members for Group6 object.
    /// </summary>
    private IGrouping Group6
    {

        get
        {
            return m_Group6;
        }
    }

    /// <summary>
    /// Members for Group6 object.
    /// </summary>
    private IBitmap Bitmap19
    {

        get
        {
            // Group6 mixes types, with a bitmap at position 0 and a label at position 1. Swapping
            // them breaks both casts.
            return (IBitmap)this.Group6.Children[0];
        }
    }

    /// <summary>
    /// Members for Group6 object.
    /// </summary>
    private ILabel Label15
    {

        get
        {
            return (ILabel)this.Group6.Children[1];
        }
    }

    /// <summary>
    /// Member for Bitmap4 object.
    /// </summary>
    private IBitmap m_Bitmap4;

    /// <summary>
    /// Members for Bitmap4 object.
    /// </summary>
    private IBitmap Bitmap4
    {

        get
        {
            return m_Bitmap4;
        }
    }

    /// <summary>
    /// Member for Label4 object.
    /// </summary>
    private ILabel m_Label4;

    /// <summary>
    /// Members for Label4 object.
    /// </summary>
    private ILabel Label4
    {

        get
        {
            return m_Label4;
        }
    }

    /// <summary>
    /// Member for Label11 object.
    /// </summary>
    private ILabel m_Label11;

    /// <summary>
    /// Members for Label11 object.
    /// </summary>
    private ILabel Label11
    {

        get
        {
            return m_Label11;
        }
    }

    /// <summary>
    /// Member for Label12 object.
    /// </summary>
    private ILabel m_Label12;

    /// <summary>
    /// Members for Label12 object.
    /// </summary>
    private ILabel Label12
    {

        get
        {
            return m_Label12;
        }
    }

    /// <summary>
    /// Member for Label13 object.
    /// </summary>
    private ILabel m_Label13;

    /// <summary>
    /// Members for Label13 object.
    /// </summary>
    private ILabel Label13
    {

        get
        {
            return m_Label13;
        }
    }

    /// <summary>
    /// Member for Label14 object.
    /// </summary>
    private ILabel m_Label14;

    /// <summary>
    /// Members for Label14 object.
    /// </summary>
    private ILabel Label14
    {

        get
        {
            return m_Label14;
        }
    }

    /// <summary>
    /// Member for Bitmap17 object.
    /// </summary>
    private IBitmap m_Bitmap17;

    /// <summary>
    /// Members for Bitmap17 object.
    /// </summary>
    private IBitmap Bitmap17
    {

        get
        {
            return m_Bitmap17;
        }
    }

    /// <summary>
    /// Member for Bitmap18 object.
    /// </summary>
    private IBitmap m_Bitmap18;

    /// <summary>
    /// Members for Bitmap18 object.
    /// </summary>
    private IBitmap Bitmap18
    {

        get
        {
            return m_Bitmap18;
        }
    }

    /// <summary>
    /// Member for Group5 object.
    /// </summary>
    private IGrouping m_Group5;

    /// <summary>
    /// Members for Group5 object.
    /// </summary>
    private IGrouping Group5
    {

        get
        {
            return m_Group5;
        }
    }

    /// <summary>
    /// Members for Group5 object.
    /// </summary>
    private IBitmap Bitmap21
    {

        get
        {
            // Group5 children are read by position, with bitmaps at 0 and 1.
            return (IBitmap)this.Group5.Children[0];
        }
    }

    /// <summary>
    /// Members for Group5 object.
    /// </summary>
    private IBitmap Bitmap22
    {

        get
        {
            return (IBitmap)this.Group5.Children[1];
        }
    }

    /// <summary>
    /// Member for Bitmap23 object.
    /// </summary>
    private IBitmap m_Bitmap23;

    /// <summary>
    /// Members for Bitmap23 object.
    /// </summary>
    private IBitmap Bitmap23
    {

        get
        {
            return m_Bitmap23;
        }
    }

    /// <summary>
    /// Member for Symbol1 object.
    /// </summary>
    private ISymbol m_Symbol1;

    /// <summary>
    /// Members for Symbol1 object.
    /// </summary>
    private ISymbol Symbol1
    {

        get
        {
            return m_Symbol1;
        }
    }

    /// <summary>
    /// Member for Bitmap24 object.
    /// </summary>
    private IBitmap m_Bitmap24;

    /// <summary>
    /// Members for Bitmap24 object.
    /// </summary>
    private IBitmap Bitmap24
    {

        get
        {
            return m_Bitmap24;
        }
    }

    /// <summary>
    /// Member for Bitmap25 object.
    /// </summary>
    private IBitmap m_Bitmap25;

    /// <summary>
    /// Members for Bitmap25 object.
    /// </summary>
    private IBitmap Bitmap25
    {

        get
        {
            return m_Bitmap25;
        }
    }

    /// <summary>
    /// Member for Bitmap26 object.
    /// </summary>
    private IBitmap m_Bitmap26;

    /// <summary>
    /// Members for Bitmap26 object.
    /// </summary>
    private IBitmap Bitmap26
    {

        get
        {
            return m_Bitmap26;
        }
    }

    /// <summary>
    /// Member for Bitmap27 object.
    /// </summary>
    private IBitmap m_Bitmap27;

    /// <summary>
    /// Members for Bitmap27 object.
    /// </summary>
    private IBitmap Bitmap27
    {

        get
        {
            return m_Bitmap27;
        }
    }

    /// <summary>
    /// Member for Bitmap28 object.
    /// </summary>
    private IBitmap m_Bitmap28;

    /// <summary>
    /// Members for Bitmap28 object.
    /// </summary>
    private IBitmap Bitmap28
    {

        get
        {
            return m_Bitmap28;
        }
    }

    /// <summary>
    /// Member for Bitmap29 object.
    /// </summary>
    private IBitmap m_Bitmap29;

    /// <summary>
    /// Members for Bitmap29 object.
    /// </summary>
    private IBitmap Bitmap29
    {

        get
        {
            return m_Bitmap29;
        }
    }

    /// <summary>
    /// Member for Bitmap30 object.
    /// </summary>
    private IBitmap m_Bitmap30;

    /// <summary>
    /// Members for Bitmap30 object.
    /// </summary>
    private IBitmap Bitmap30
    {

        get
        {
            return m_Bitmap30;
        }
    }

    /// <summary>
    /// Member for Bitmap31 object.
    /// </summary>
    private IBitmap m_Bitmap31;

    /// <summary>
    /// Members for Bitmap31 object.
    /// </summary>
    private IBitmap Bitmap31
    {

        get
        {
            return m_Bitmap31;
        }
    }

    /// <summary>
    /// Member for Bitmap16 object.
    /// </summary>
    private IBitmap m_Bitmap16;

    /// <summary>
    /// Members for Bitmap16 object.
    /// </summary>
    private IBitmap Bitmap16
    {

        get
        {
            return m_Bitmap16;
        }
    }

    /// <summary>
    /// Member for Label5 object.
    /// </summary>
    private ILabel m_Label5;

    /// <summary>
    /// Members for Label5 object.
    /// </summary>
    private ILabel Label5
    {

        get
        {
            return m_Label5;
        }
    }

    /// <summary>
    /// Member for Label6 object.
    /// </summary>
    private ILabel m_Label6;

    /// <summary>
    /// Members for Label6 object.
    /// </summary>
    private ILabel Label6
    {

        get
        {
            return m_Label6;
        }
    }

    /// <summary>
    /// Member for Symbol2 object.
    /// </summary>
    private ISymbol m_Symbol2;

    /// <summary>
    /// Members for Symbol2 object.
    /// </summary>
    private ISymbol Symbol2
    {

        get
        {
            return m_Symbol2;
        }
    }

    /// <summary>
    /// Member for Symbol3 object.
    /// </summary>
    private ISymbol m_Symbol3;

    /// <summary>
    /// Members for Symbol3 object.
    /// </summary>
    private ISymbol Symbol3
    {

        get
        {
            return m_Symbol3;
        }
    }

    /// <summary>
    /// Member for Symbol4 object.
    /// </summary>
    private ISymbol m_Symbol4;

    /// <summary>
    /// Members for Symbol4 object.
    /// </summary>
    private ISymbol Symbol4
    {

        get
        {
            return m_Symbol4;
        }
    }

    /// <summary>
    /// Member for Symbol5 object.
    /// </summary>
    private ISymbol m_Symbol5;

    /// <summary>
    /// Members for Symbol5 object.
    /// </summary>
    private ISymbol Symbol5
    {

        get
        {
            return m_Symbol5;
        }
    }

    /// <summary>
    /// Member for Symbol6 object.
    /// </summary>
    private ISymbol m_Symbol6;

    /// <summary>
    /// Members for Symbol6 object.
    /// </summary>
    private ISymbol Symbol6
    {

        get
        {
            return m_Symbol6;
        }
    }

    /// <summary>
    /// Member for Bitmap32 object.
    /// </summary>
    private IBitmap m_Bitmap32;

    /// <summary>
    /// Members for Bitmap32 object.
    /// </summary>
    private IBitmap Bitmap32
    {

        get
        {
            return m_Bitmap32;
        }
    }

    /// <summary>
    /// Member for Bitmap33 object.
    /// </summary>
    private IBitmap m_Bitmap33;

    /// <summary>
    /// Members for Bitmap33 object.
    /// </summary>
    private IBitmap Bitmap33
    {

        get
        {
            return m_Bitmap33;
        }
    }




    /// <summary>
    /// This is a static flag shared by all instances. Nothing shown here changes it from false.
    /// </summary>
    private static bool IsRunningWeb = false;


    /// <summary>
    /// Only the objects held in fields are disposed here. Group children reached through the
    /// positional accessors are not disposed one by one. Each field is nulled after disposal, so a
    /// second Dispose call skips it.
    /// </summary>
    public void Dispose()
    {
        // The null check also covers names that were not found when Document was set.
        if (m_Group1 != null)
        {
            ((IAbstractGObject)m_Group1).Dispose();
            m_Group1 = null;
        }

        if (m_Group2 != null)
        {
            ((IAbstractGObject)m_Group2).Dispose();
            m_Group2 = null;
        }

        if (m_Bitmap10 != null)
        {
            ((IAbstractGObject)m_Bitmap10).Dispose();
            m_Bitmap10 = null;
        }

        if (m_Group3 != null)
        {
            ((IAbstractGObject)m_Group3).Dispose();
            m_Group3 = null;
        }

        if (m_Line2 != null)
        {
            ((IAbstractGObject)m_Line2).Dispose();
            m_Line2 = null;
        }

        if (m_Line3 != null)
        {
            ((IAbstractGObject)m_Line3).Dispose();
            m_Line3 = null;
        }

        if (m_Bitmap14 != null)
        {
            ((IAbstractGObject)m_Bitmap14).Dispose();
            m_Bitmap14 = null;
        }

        if (m_Bitmap7 != null)
        {
            ((IAbstractGObject)m_Bitmap7).Dispose();
            m_Bitmap7 = null;
        }

        if (m_Label1 != null)
        {
            ((IAbstractGObject)m_Label1).Dispose();
            m_Label1 = null;
        }

        if (m_Bitmap15 != null)
        {
            ((IAbstractGObject)m_Bitmap15).Dispose();
            m_Bitmap15 = null;
        }

        if (m_Label3 != null)
        {
            ((IAbstractGObject)m_Label3).Dispose();
            m_Label3 = null;
        }

        if (m_Bitmap20 != null)
        {
            ((IAbstractGObject)m_Bitmap20).Dispose();
            m_Bitmap20 = null;
        }

        if (m_Label16 != null)
        {
            ((IAbstractGObject)m_Label16).Dispose();
            m_Label16 = null;
        }

        if (m_Label17 != null)
        {
            ((IAbstractGObject)m_Label17).Dispose();
            m_Label17 = null;
        }

        if (m_Label19 != null)
        {
            ((IAbstractGObject)m_Label19).Dispose();
            m_Label19 = null;
        }

        if (m_Label2 != null)
        {
            ((IAbstractGObject)m_Label2).Dispose();
            m_Label2 = null;
        }

        if (m_Group4 != null)
        {
            ((IAbstractGObject)m_Group4).Dispose();
            m_Group4 = null;
        }

        if (m_Label7 != null)
        {
            ((IAbstractGObject)m_Label7).Dispose();
            m_Label7 = null;
        }

        if (m_Label8 != null)
        {
            ((IAbstractGObject)m_Label8).Dispose();
            m_Label8 = null;
        }

        if (m_Label9 != null)
        {
            ((IAbstractGObject)m_Label9).Dispose();
            m_Label9 = null;
        }

        if (m_Label10 != null)
        {
            ((IAbstractGObject)m_Label10).Dispose();
            m_Label10 = null;
        }

        if (m_Group6 != null)
        {
            ((IAbstractGObject)m_Group6).Dispose();
            m_Group6 = null;
        }

        if (m_Bitmap4 != null)
        {
            ((IAbstractGObject)m_Bitmap4).Dispose();
            m_Bitmap4 = null;
        }

        if (m_Label4 != null)
        {
            ((IAbstractGObject)m_Label4).Dispose();
            m_Label4 = null;
        }

        if (m_Label11 != null)
        {
            ((IAbstractGObject)m_Label11).Dispose();
            m_Label11 = null;
        }

        if (m_Label12 != null)
        {
            ((IAbstractGObject)m_Label12).Dispose();
            m_Label12 = null;
        }

        if (m_Label13 != null)
        {
            ((IAbstractGObject)m_Label13).Dispose();
            m_Label13 = null;
        }

        if (m_Label14 != null)
        {
            ((IAbstractGObject)m_Label14).Dispose();
            m_Label14 = null;
        }

        if (m_Bitmap17 != null)
        {
            ((IAbstractGObject)m_Bitmap17).Dispose();
            m_Bitmap17 = null;
        }

        if (m_Bitmap18 != null)
        {
            ((IAbstractGObject)m_Bitmap18).Dispose();
            m_Bitmap18 = null;
        }

        if (m_Group5 != null)
        {
            ((IAbstractGObject)m_Group5).Dispose();
            m_Group5 = null;
        }

        if (m_Bitmap23 != null)
        {
            ((IAbstractGObject)m_Bitmap23).Dispose();
            m_Bitmap23 = null;
        }

        if (m_Symbol1 != null)
        {
            ((IAbstractGObject)m_Symbol1).Dispose();
            m_Symbol1 = null;
        }

        if (m_Bitmap24 != null)
        {
            ((IAbstractGObject)m_Bitmap24).Dispose();
            m_Bitmap24 = null;
        }

        if (m_Bitmap25 != null)
        {
            ((IAbstractGObject)m_Bitmap25).Dispose();
            m_Bitmap25 = null;
        }

        if (m_Bitmap26 != null)
        {
            ((IAbstractGObject)m_Bitmap26).Dispose();
            m_Bitmap26 = null;
        }

        if (m_Bitmap27 != null)
        {
            ((IAbstractGObject)m_Bitmap27).Dispose();
            m_Bitmap27 = null;
        }

        if (m_Bitmap28 != null)
        {
            ((IAbstractGObject)m_Bitmap28).Dispose();
            m_Bitmap28 = null;
        }

        if (m_Bitmap29 != null)
        {
            ((IAbstractGObject)m_Bitmap29).Dispose();
            m_Bitmap29 = null;
        }

        if (m_Bitmap30 != null)
        {
            ((IAbstractGObject)m_Bitmap30).Dispose();
            m_Bitmap30 = null;
        }

        if (m_Bitmap31 != null)
        {
            ((IAbstractGObject)m_Bitmap31).Dispose();
            m_Bitmap31 = null;
        }

        if (m_Bitmap16 != null)
        {
            ((IAbstractGObject)m_Bitmap16).Dispose();
            m_Bitmap16 = null;
        }

        if (m_Label5 != null)
        {
            ((IAbstractGObject)m_Label5).Dispose();
            m_Label5 = null;
        }

        if (m_Label6 != null)
        {
            ((IAbstractGObject)m_Label6).Dispose();
            m_Label6 = null;
        }

        if (m_Symbol2 != null)
        {
            ((IAbstractGObject)m_Symbol2).Dispose();
            m_Symbol2 = null;
        }

        if (m_Symbol3 != null)
        {
            ((IAbstractGObject)m_Symbol3).Dispose();
            m_Symbol3 = null;
        }

        if (m_Symbol4 != null)
        {
            ((IAbstractGObject)m_Symbol4).Dispose();
            m_Symbol4 = null;
        }

        if (m_Symbol5 != null)
        {
            ((IAbstractGObject)m_Symbol5).Dispose();
            m_Symbol5 = null;
        }

        if (m_Symbol6 != null)
        {
            ((IAbstractGObject)m_Symbol6).Dispose();
            m_Symbol6 = null;
        }

        if (m_Bitmap32 != null)
        {
            ((IAbstractGObject)m_Bitmap32).Dispose();
            m_Bitmap32 = null;
        }

        if (m_Bitmap33 != null)
        {
            ((IAbstractGObject)m_Bitmap33).Dispose();
            m_Bitmap33 = null;
        }

        // The window is only released, not disposed, and because the field is static this clears
        // it for every instance.
        if (m_oWindow != null)
        {
            m_oWindow = null;
        }
    }
    /// <summary>
    /// The suffix ties this caption function to a drawn object. The tag array argument is not read,
    /// and the result is the translation looked up by the fixed key.
    /// </summary>
    public object Func____4f21ce67_8b93_4132_a2a3_c12b0abdd96c(ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
        return LanguageRuntime.GetValue("Cloud Solutions");
    }
    
    /// <summary>
    /// An empty array means the caption depends on no tags, so no tag change needs to refresh it.
    /// </summary>
    public ITagProperty[] GetTags4f21ce67_8b93_4132_a2a3_c12b0abdd96c()
    {
        ITagProperty[] returnValue = new ITagProperty[]{};
            
        return returnValue;
    }
    
    /// <summary>
    /// An empty array means this caption also depends on no screen tags.
    /// </summary>
    public ITagProperty[] GetScreenTags4f21ce67_8b93_4132_a2a3_c12b0abdd96c()
    {
        ITagProperty[] returnValue = new ITagProperty[]{};
            
        return returnValue;
    }
    /// <summary>
    /// This caption function ignores its argument and returns the translation for its fixed key.
    /// </summary>
    public object Func____9904763e_03d7_406c_b9d1_94933257944b(ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
        return LanguageRuntime.GetValue("QUAMELIN KnowledgeView");
    }
    
    public ITagProperty[] GetTags9904763e_03d7_406c_b9d1_94933257944b()
    {
        ITagProperty[] returnValue = new ITagProperty[]{};
            
        return returnValue;
    }
    
    public ITagProperty[] GetScreenTags9904763e_03d7_406c_b9d1_94933257944b()
    {
        ITagProperty[] returnValue = new ITagProperty[]{};
            
        return returnValue;
    }
    /// <summary>
    /// This caption function ignores its argument and returns the translation for its fixed key.
    /// </summary>
    public object Func____1b6e77ec_d8d6_4396_b8b5_f0136782f1d3(ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
        return LanguageRuntime.GetValue("Predictive Maintenance");
    }
    
    public ITagProperty[] GetTags1b6e77ec_d8d6_4396_b8b5_f0136782f1d3()
    {
        ITagProperty[] returnValue = new ITagProperty[]{};
            
        return returnValue;
    }
    
    public ITagProperty[] GetScreenTags1b6e77ec_d8d6_4396_b8b5_f0136782f1d3()
    {
        ITagProperty[] returnValue = new ITagProperty[]{};
            
        return returnValue;
    }
    /// <summary>
    /// The leading '-' is part of the lookup key, so it must match the translation entry exactly.
    /// </summary>
    public object Func____599f692c_9d08_42ba_a3d5_c28bc11eef1c(ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
        return LanguageRuntime.GetValue("-Dashboards");
    }
    
    public ITagProperty[] GetTags599f692c_9d08_42ba_a3d5_c28bc11eef1c()
    {
        ITagProperty[] returnValue = new ITagProperty[]{};
            
        return returnValue;
    }
    
    public ITagProperty[] GetScreenTags599f692c_9d08_42ba_a3d5_c28bc11eef1c()
    {
        ITagProperty[] returnValue = new ITagProperty[]{};
            
        return returnValue;
    }
    /// <summary>
    /// The leading '-' is part of the key passed to the lookup.
    /// </summary>
    public object Func____fab535b2_386a_48ce_8830_1df2d04542af(ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
        return LanguageRuntime.GetValue("-Analytics");
    }
    
    public ITagProperty[] GetTagsfab535b2_386a_48ce_8830_1df2d04542af()
    {
        ITagProperty[] returnValue = new ITagProperty[]{};
            
        return returnValue;
    }
    
    public ITagProperty[] GetScreenTagsfab535b2_386a_48ce_8830_1df2d04542af()
    {
        ITagProperty[] returnValue = new ITagProperty[]{};
            
        return returnValue;
    }
    /// <summary>
    /// This caption function ignores its argument and returns the translation for its fixed key.
    /// </summary>
    public object Func____bafd2f39_5bd9_41b6_9a30_50f74fe66866(ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
        return LanguageRuntime.GetValue("QUAMELIN InsightView");
    }
    
    public ITagProperty[] GetTagsbafd2f39_5bd9_41b6_9a30_50f74fe66866()
    {
        ITagProperty[] returnValue = new ITagProperty[]{};
            
        return returnValue;
    }
    
    public ITagProperty[] GetScreenTagsbafd2f39_5bd9_41b6_9a30_50f74fe66866()
    {
        ITagProperty[] returnValue = new ITagProperty[]{};
            
        return returnValue;
    }
    /// <summary>
    /// The leading '-' belongs to the key.
    /// </summary>
    public object Func____37ac3fb1_3d29_4ec1_8ebb_b4f3ce28a4f8(ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
        return LanguageRuntime.GetValue("-Edge Devices");
    }
    
    public ITagProperty[] GetTags37ac3fb1_3d29_4ec1_8ebb_b4f3ce28a4f8()
    {
        ITagProperty[] returnValue = new ITagProperty[]{};
            
        return returnValue;
    }
    
    public ITagProperty[] GetScreenTags37ac3fb1_3d29_4ec1_8ebb_b4f3ce28a4f8()
    {
        ITagProperty[] returnValue = new ITagProperty[]{};
            
        return returnValue;
    }
    /// <summary>
    /// The leading '-' belongs to the key.
    /// </summary>
    public object Func____263acf07_d2fc_4eaa_b293_cd62ca495703(ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
        return LanguageRuntime.GetValue("-Workstations");
    }
    
    public ITagProperty[] GetTags263acf07_d2fc_4eaa_b293_cd62ca495703()
    {
        ITagProperty[] returnValue = new ITagProperty[]{};
            
        return returnValue;
    }
    
    public ITagProperty[] GetScreenTags263acf07_d2fc_4eaa_b293_cd62ca495703()
    {
        ITagProperty[] returnValue = new ITagProperty[]{};
            
        return returnValue;
    }
    /// <summary>
    /// The leading '-' belongs to the key.
    /// </summary>
    public object Func____e8d995ed_59b4_47ed_880e_614a82edaa44(ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
        return LanguageRuntime.GetValue("-Servers");
    }
    
    public ITagProperty[] GetTagse8d995ed_59b4_47ed_880e_614a82edaa44()
    {
        ITagProperty[] returnValue = new ITagProperty[]{};
            
        return returnValue;
    }
    
    public ITagProperty[] GetScreenTagse8d995ed_59b4_47ed_880e_614a82edaa44()
    {
        ITagProperty[] returnValue = new ITagProperty[]{};
            
        return returnValue;
    }
    /// <summary>
    /// The leading '-' belongs to the key.
    /// </summary>
    public object Func____42efb118_0e4b_4c39_9f58_27d27b4beac2(ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
        return LanguageRuntime.GetValue("-Redundant Servers");
    }
    
    public ITagProperty[] GetTags42efb118_0e4b_4c39_9f58_27d27b4beac2()
    {
        ITagProperty[] returnValue = new ITagProperty[]{};
            
        return returnValue;
    }
    
    public ITagProperty[] GetScreenTags42efb118_0e4b_4c39_9f58_27d27b4beac2()
    {
        ITagProperty[] returnValue = new ITagProperty[]{};
            
        return returnValue;
    }
    /// <summary>
    /// This caption function ignores its argument and returns the translation for its fixed key.
    /// </summary>
    public object Func____29ab96fa_45b7_4c64_b44f_582d90ab3af7(ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
        return LanguageRuntime.GetValue("Windows OS");
    }
    
    public ITagProperty[] GetTags29ab96fa_45b7_4c64_b44f_582d90ab3af7()
    {
        ITagProperty[] returnValue = new ITagProperty[]{};
            
        return returnValue;
    }
    
    public ITagProperty[] GetScreenTags29ab96fa_45b7_4c64_b44f_582d90ab3af7()
    {
        ITagProperty[] returnValue = new ITagProperty[]{};
            
        return returnValue;
    }
    /// <summary>
    /// This caption function ignores its argument and returns the translation for its fixed key.
    /// </summary>
    public object Func____24c18e4f_16d4_42a1_a675_3cff716d7766(ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
        return LanguageRuntime.GetValue("QUAMELIN ValroVo");
    }
    
    public ITagProperty[] GetTags24c18e4f_16d4_42a1_a675_3cff716d7766()
    {
        ITagProperty[] returnValue = new ITagProperty[]{};
            
        return returnValue;
    }
    
    public ITagProperty[] GetScreenTags24c18e4f_16d4_42a1_a675_3cff716d7766()
    {
        ITagProperty[] returnValue = new ITagProperty[]{};
            
        return returnValue;
    }
    /// <summary>
    /// The leading '-' belongs to the key.
    /// </summary>
    public object Func____56bd3439_a911_4059_82e6_b66cb073b233(ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
        return LanguageRuntime.GetValue("-Panel PCs");
    }
    
    public ITagProperty[] GetTags56bd3439_a911_4059_82e6_b66cb073b233()
    {
        ITagProperty[] returnValue = new ITagProperty[]{};
            
        return returnValue;
    }
    
    public ITagProperty[] GetScreenTags56bd3439_a911_4059_82e6_b66cb073b233()
    {
        ITagProperty[] returnValue = new ITagProperty[]{};
            
        return returnValue;
    }
    /// <summary>
    /// The leading '-' and the space belong to the key.
    /// </summary>
    public object Func____908b9393_24bd_4d94_b816_be75e133498e(ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
        return LanguageRuntime.GetValue("-HTML 5");
    }
    
    public ITagProperty[] GetTags908b9393_24bd_4d94_b816_be75e133498e()
    {
        ITagProperty[] returnValue = new ITagProperty[]{};
            
        return returnValue;
    }
    
    public ITagProperty[] GetScreenTags908b9393_24bd_4d94_b816_be75e133498e()
    {
        ITagProperty[] returnValue = new ITagProperty[]{};
            
        return returnValue;
    }
    /// <summary>
    /// The leading '-' belongs to the key.
    /// </summary>
    public object Func____8226759f_b6a6_4b3a_b1d3_c209d3f1c63a(ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
        return LanguageRuntime.GetValue("-Web");
    }
    
    public ITagProperty[] GetTags8226759f_b6a6_4b3a_b1d3_c209d3f1c63a()
    {
        ITagProperty[] returnValue = new ITagProperty[]{};
            
        return returnValue;
    }
    
    public ITagProperty[] GetScreenTags8226759f_b6a6_4b3a_b1d3_c209d3f1c63a()
    {
        ITagProperty[] returnValue = new ITagProperty[]{};
            
        return returnValue;
    }
    /// <summary>
    /// The leading '-' belongs to the key.
    /// </summary>
    public object Func____b607e7b2_34e4_4b17_8e00_ec7034571758(ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
        return LanguageRuntime.GetValue("-Mobile");
    }
    
    public ITagProperty[] GetTagsb607e7b2_34e4_4b17_8e00_ec7034571758()
    {
        ITagProperty[] returnValue = new ITagProperty[]{};
            
        return returnValue;
    }
    
    public ITagProperty[] GetScreenTagsb607e7b2_34e4_4b17_8e00_ec7034571758()
    {
        ITagProperty[] returnValue = new ITagProperty[]{};
            
        return returnValue;
    }
    /// <summary>
    /// The leading '-' belongs to the key.
    /// </summary>
    public object Func____2c611138_f02d_4138_b15b_17527ea2053f(ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
        return LanguageRuntime.GetValue("-OEE");
    }
    
    public ITagProperty[] GetTags2c611138_f02d_4138_b15b_17527ea2053f()
    {
        ITagProperty[] returnValue = new ITagProperty[]{};
            
        return returnValue;
    }
    
    public ITagProperty[] GetScreenTags2c611138_f02d_4138_b15b_17527ea2053f()
    {
        ITagProperty[] returnValue = new ITagProperty[]{};
            
        return returnValue;
    }
    /// <summary>
    /// The leading '-' belongs to the key.
    /// </summary>
    public object Func____5fe387d9_e726_4238_8a58_b27a869d4e7d(ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
        return LanguageRuntime.GetValue("-KPIs");
    }
    
    public ITagProperty[] GetTags5fe387d9_e726_4238_8a58_b27a869d4e7d()
    {
        ITagProperty[] returnValue = new ITagProperty[]{};
            
        return returnValue;
    }
    
    public ITagProperty[] GetScreenTags5fe387d9_e726_4238_8a58_b27a869d4e7d()
    {
        ITagProperty[] returnValue = new ITagProperty[]{};
            
        return returnValue;
    }
    /// <summary>
    /// The sender is not read. Startup only hands the fixed name "Startup" to the service client
    /// helper.
    /// </summary>
    public void Startup(ILogicalUnit sender)
    {
            RunServiceClientHelper.RunServiceClient("Startup");
    }
    }
}
