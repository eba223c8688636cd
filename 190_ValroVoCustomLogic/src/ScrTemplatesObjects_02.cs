/*
 * Binds a screen's named graphic objects to typed fields, wraps the screen window in static
 * helpers, and supplies the callbacks a screen host calls on this logic object. Setting Document
 * stores the window and casts each named object into its field. The window helpers read that
 * stored window, so Document must be set before they are used, and Dispose later releases the
 * objects and clears the window. OnOpen and OnClose switch one tag's script value on and off, and
 * Startup hands off to a service-client helper. Each Func____ method returns a runtime value for a
 * fixed text key and is paired with GetTags/GetScreenTags methods that share its suffix.
 */
using System;
using System.Linq;
using Kernel.AppClient;
using Graphics;
using Graphics.Objects.ScriptObjects;
using Kernel.Logic;
using Kernel.Tag;
using Kernel.Alarm;
using LanguageEditor;

namespace ValroVo.CustomLogic
{
    /// <summary>
    /// Holds one screen's object references, screen-tag events and script callbacks. IDisposable
    /// lets the owner release every bound graphic object through Dispose.
    /// </summary>
    public class ScrTemplatesObjects_02 : IDocumentLogic, IDisposable
    {
        /// <summary>
        /// Static, so every instance of this class shares one window reference: setting Document on
        /// any instance replaces it, and Dispose on any instance clears it for all of them.
        /// </summary>
        private static IGWindow m_oWindow;

        private static bool IsRunningWeb = false;
        /// <summary>
        /// One field per named object on the screen, filled only by the Document setter. A field
        /// stays null if the setter never runs, which Dispose's null checks allow for.
        /// </summary>
        private IGroupbox m_GroupBox7;
        private IRectangle m_Rectangle1;
        private IGroupbox m_GroupBox8;
        private IGroupbox m_GroupBox6;
        private IGroupbox m_GroupBox2;
        private IGroupbox m_GroupBox5;
        private IGroupbox m_GroupBox3;
        private IUserObject m_Template21;
        private IUserObject m_Template12;
        private IUserObject m_Template24;
        private IGroupbox m_GroupBox1;
        private IGroupbox m_GroupBox4;
        private IUserObject m_Template15;
        private IUserObject m_Template11;
        private IUserObject m_Template22;
        private IUserObject m_Template23;
        private IUserObject m_Template39;
        private IUserObject m_Template41;
        private IUserObject m_Template40;
        private IUserObject m_Template42;
        private IUserObject m_Template43;
        private IUserObject m_Template44;
        private IUserObject m_Template45;
        private IUserObject m_Template46;
        private IUserObject m_Template47;
        private IUserObject m_Template48;
        private IUserObject m_Template49;
        private IUserObject m_Template50;
        private IUserObject m_Template51;
        private IUserObject m_Template52;
        private IUserObject m_Template53;
        private IUserObject m_Template33;
        private IUserObject m_Template1;
        private IUserObject m_Template3;
        private IUserObject m_Template2;
        private IUserObject m_Template5;
        private IUserObject m_Template4;
        private IUserObject m_Template8;
        private IUserObject m_Template9;
        private IUserObject m_Template10;
        private IUserObject m_Template13;
        private IUserObject m_Template14;


        /// <summary>
        /// Write-only property: it reads nothing back and exists to bind this logic to a document's
        /// window and objects.
        /// </summary>
        public IGDocumentWrapper Document
        {
            set
            {
                // Stored in the static field that every window helper below dereferences, so it
                // must be set before any of those helpers run.
                m_oWindow = value.getWindow();
                // Each direct cast throws InvalidCastException if the object found under that name
                // is of another type. A null result is simply stored, leaving that field null.
                m_GroupBox7 = (IGroupbox)value.getScriptGraphicObjectByName("GroupBox7"); 
                m_Rectangle1 = (IRectangle)value.getScriptGraphicObjectByName("Rectangle1"); 
                m_GroupBox8 = (IGroupbox)value.getScriptGraphicObjectByName("GroupBox8"); 
                m_GroupBox6 = (IGroupbox)value.getScriptGraphicObjectByName("GroupBox6"); 
                m_GroupBox2 = (IGroupbox)value.getScriptGraphicObjectByName("GroupBox2"); 
                m_GroupBox5 = (IGroupbox)value.getScriptGraphicObjectByName("GroupBox5"); 
                m_GroupBox3 = (IGroupbox)value.getScriptGraphicObjectByName("GroupBox3"); 
                // The Template objects are cast to IUserObject, while the GroupBox and Rectangle
                // objects use their own interfaces. Each lookup name matches the field suffix, so
                // renaming an object on the screen means changing its string here.
                m_Template21 = (IUserObject)value.getScriptGraphicObjectByName("Template21"); 
                m_Template12 = (IUserObject)value.getScriptGraphicObjectByName("Template12"); 
                m_Template24 = (IUserObject)value.getScriptGraphicObjectByName("Template24"); 
                m_GroupBox1 = (IGroupbox)value.getScriptGraphicObjectByName("GroupBox1"); 
                m_GroupBox4 = (IGroupbox)value.getScriptGraphicObjectByName("GroupBox4"); 
                m_Template15 = (IUserObject)value.getScriptGraphicObjectByName("Template15"); 
                m_Template11 = (IUserObject)value.getScriptGraphicObjectByName("Template11"); 
                m_Template22 = (IUserObject)value.getScriptGraphicObjectByName("Template22"); 
                m_Template23 = (IUserObject)value.getScriptGraphicObjectByName("Template23"); 
                m_Template39 = (IUserObject)value.getScriptGraphicObjectByName("Template39"); 
                m_Template41 = (IUserObject)value.getScriptGraphicObjectByName("Template41"); 
                m_Template40 = (IUserObject)value.getScriptGraphicObjectByName("Template40"); 
                m_Template42 = (IUserObject)value.getScriptGraphicObjectByName("Template42"); 
                m_Template43 = (IUserObject)value.getScriptGraphicObjectByName("Template43"); 
                m_Template44 = (IUserObject)value.getScriptGraphicObjectByName("Template44"); 
                m_Template45 = (IUserObject)value.getScriptGraphicObjectByName("Template45"); 
                m_Template46 = (IUserObject)value.getScriptGraphicObjectByName("Template46"); 
                m_Template47 = (IUserObject)value.getScriptGraphicObjectByName("Template47"); 
                m_Template48 = (IUserObject)value.getScriptGraphicObjectByName("Template48"); 
                m_Template49 = (IUserObject)value.getScriptGraphicObjectByName("Template49"); 
                m_Template50 = (IUserObject)value.getScriptGraphicObjectByName("Template50"); 
                m_Template51 = (IUserObject)value.getScriptGraphicObjectByName("Template51"); 
                m_Template52 = (IUserObject)value.getScriptGraphicObjectByName("Template52"); 
                m_Template53 = (IUserObject)value.getScriptGraphicObjectByName("Template53"); 
                m_Template33 = (IUserObject)value.getScriptGraphicObjectByName("Template33"); 
                m_Template1 = (IUserObject)value.getScriptGraphicObjectByName("Template1"); 
                m_Template3 = (IUserObject)value.getScriptGraphicObjectByName("Template3"); 
                m_Template2 = (IUserObject)value.getScriptGraphicObjectByName("Template2"); 
                m_Template5 = (IUserObject)value.getScriptGraphicObjectByName("Template5"); 
                m_Template4 = (IUserObject)value.getScriptGraphicObjectByName("Template4"); 
                m_Template8 = (IUserObject)value.getScriptGraphicObjectByName("Template8"); 
                m_Template9 = (IUserObject)value.getScriptGraphicObjectByName("Template9"); 
                m_Template10 = (IUserObject)value.getScriptGraphicObjectByName("Template10"); 
                m_Template13 = (IUserObject)value.getScriptGraphicObjectByName("Template13"); 
                m_Template14 = (IUserObject)value.getScriptGraphicObjectByName("Template14"); 

            }
        }
        /// <summary>
        /// These static helpers forward straight to the stored window. Before Document is set, or
        /// after Dispose nulls the window, any of them throws NullReferenceException.
        /// </summary>
        static IGWindow Window { get { return m_oWindow; } }
        /// <summary>
        /// Assigning Width, Height, Left or Top writes straight through to the window, with no
        /// checks or clamping here.
        /// </summary>
        static double Width { get { return m_oWindow.Width; } set { m_oWindow.Width = value; } }
        static double Height { get { return m_oWindow.Height; } set { m_oWindow.Height = value; } }
        static double Left { get { return m_oWindow.Left; } set { m_oWindow.Left = value; } }
        static double Top { get { return m_oWindow.Top; } set { m_oWindow.Top = value; } }
        static string Title { get { return m_oWindow.Title; } set { m_oWindow.Title = value; } }
        /// <summary>
        /// Maximize, Minimize, Restore, Close and Print add nothing beyond the forwarded call, so
        /// their behaviour is whatever the window object does.
        /// </summary>
        static void Maximize(){ m_oWindow.Maximize(); } 
        static void Minimize(){ m_oWindow.Minimize(); } 
        static void Restore(){ m_oWindow.Restore(); } 
        static void Close(){ m_oWindow.Close(); } 
        /// <summary>
        /// The title string goes unchanged to the window's own Print call.
        /// </summary>
        static void Print(string title){ m_oWindow.Print(title); } 
        /// <summary>
        /// Read-only accessors over the bound fields. They return null once Dispose has run, so
        /// script code using them after disposal gets null objects.
        /// </summary>
        private IGroupbox GroupBox7 { get { return m_GroupBox7; } }
        private IRectangle Rectangle1 { get { return m_Rectangle1; } }
        private IGroupbox GroupBox8 { get { return m_GroupBox8; } }
        private IGroupbox GroupBox6 { get { return m_GroupBox6; } }
        private IGroupbox GroupBox2 { get { return m_GroupBox2; } }
        private IGroupbox GroupBox5 { get { return m_GroupBox5; } }
        private IGroupbox GroupBox3 { get { return m_GroupBox3; } }
        private IUserObject Template21 { get { return m_Template21; } }
        private IUserObject Template12 { get { return m_Template12; } }
        private IUserObject Template24 { get { return m_Template24; } }
        private IGroupbox GroupBox1 { get { return m_GroupBox1; } }
        private IGroupbox GroupBox4 { get { return m_GroupBox4; } }
        private IUserObject Template15 { get { return m_Template15; } }
        private IUserObject Template11 { get { return m_Template11; } }
        private IUserObject Template22 { get { return m_Template22; } }
        private IUserObject Template23 { get { return m_Template23; } }
        private IUserObject Template39 { get { return m_Template39; } }
        private IUserObject Template41 { get { return m_Template41; } }
        private IUserObject Template40 { get { return m_Template40; } }
        private IUserObject Template42 { get { return m_Template42; } }
        private IUserObject Template43 { get { return m_Template43; } }
        private IUserObject Template44 { get { return m_Template44; } }
        private IUserObject Template45 { get { return m_Template45; } }
        private IUserObject Template46 { get { return m_Template46; } }
        private IUserObject Template47 { get { return m_Template47; } }
        private IUserObject Template48 { get { return m_Template48; } }
        private IUserObject Template49 { get { return m_Template49; } }
        private IUserObject Template50 { get { return m_Template50; } }
        private IUserObject Template51 { get { return m_Template51; } }
        private IUserObject Template52 { get { return m_Template52; } }
        private IUserObject Template53 { get { return m_Template53; } }
        private IUserObject Template33 { get { return m_Template33; } }
        private IUserObject Template1 { get { return m_Template1; } }
        private IUserObject Template3 { get { return m_Template3; } }
        private IUserObject Template2 { get { return m_Template2; } }
        private IUserObject Template5 { get { return m_Template5; } }
        private IUserObject Template4 { get { return m_Template4; } }
        private IUserObject Template8 { get { return m_Template8; } }
        private IUserObject Template9 { get { return m_Template9; } }
        private IUserObject Template10 { get { return m_Template10; } }
        private IUserObject Template13 { get { return m_Template13; } }
        private IUserObject Template14 { get { return m_Template14; } }


        /// <summary>
        /// Left empty: the arguments are ignored and nothing is stored, so a later getScreenTag
        /// call cannot return what was passed here.
        /// </summary>
        public void setScreenTag(string varName, ScriptTagWrapper tag)
        {
        }

        /// <summary>
        /// Always returns null in this class. getScreenTagValue depends on this method, so any
        /// value it returns changes that method's path.
        /// </summary>
        public ScriptTagWrapper getScreenTag(string varName)
        {
            return null;
        }
        /// <summary>
        /// Turns a screen-tag expression into a runtime call name. For "#Motor.Speed", arr becomes
        /// ["#Motor", "Speed"], "#" is stripped to look up "Motor", and the last '/' segment of the
        /// found tag's _Name gets ".Speed" appended before normalizing. Because getScreenTag
        /// returns null here, reading _Name throws, the catch swallows it, and the method returns
        /// null.
        /// </summary>
        public object getScreenTagValue(string screenTagExpr)
        {
            try
            {
                // A one-element array so that an expression with no dot still has arr[0] to look
                // up and skips the suffix loop.
                string[] arr = { screenTagExpr };
                if (screenTagExpr.Contains('.'))
                {
                    arr = screenTagExpr.Split('.');
                }
                // Every '#' in the first segment is removed, not only a leading one. Only the text
                // after the last '/' of the tag's _Name is kept, so "a/b/Motor" gives "Motor".
                string varName = getScreenTag(arr[0].Replace('#'.ToString(), string.Empty))._Name.Split('/').Last();
                if (arr.Length > 1)
                {
                    // Starts at 1 because arr[0] has already been resolved. Each later segment is
                    // re-joined with '.', keeping the original member path after the resolved
                    // name.
                    for (int i = 1; i < arr.Length; i++)
                    {
                        varName += "." + arr[i];
                    }
                }
                return ScreenTagItem.NormalizeRuntimeCall(varName);
            }
            catch { }

            return null;
        }
        /// <summary>
        /// Raised only through the private OnScreenTagChanging, which nothing in this class calls.
        /// </summary>
        public event ScreenTagChangingHandler ScreenTagChanging;

        /// <summary>
        /// Registers a handler at most once per method and target pair. If handlers already exist,
        /// any matching entries are removed first, so registering the same handler twice leaves a
        /// single copy rather than two calls per event.
        /// </summary>
        public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler)
        {
            if(ScreenTagChanging == null)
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
                // GetInvocationList returns a separate array, so removing delegates inside the
                // loop does not disturb the iteration.
                foreach (Delegate del in ScreenTagChanging.GetInvocationList())
                {
                    // Matches on method and target rather than delegate identity, so a new
                    // delegate built over the same instance method still removes the earlier
                    // registration.
                    if ((del.Method == handler.Method) && (del.Target == handler.Target))
                    {
                        ScreenTagChanging -= (ScreenTagChangingHandler)del;
                    }
                }
            }
        }
        /// <summary>
        /// Only this class can raise the event. With no subscribers it does nothing rather than
        /// throwing.
        /// </summary>
        void OnScreenTagChanging(string screenTag)
        {
            if (ScreenTagChanging != null)
            {
                ScreenTagChanging(screenTag);
            }
        }

        /// <summary>
        /// Raised only through the private OnScreenTagChanged, which nothing in this class calls.
        /// </summary>
        public event ScreenTagChangedHandler ScreenTagChanged;

        /// <summary>
        /// Same single-registration rule as RegisterOnScreenTagChanging: an existing copy of the
        /// handler is removed before it is added again.
        /// </summary>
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
        /// <summary>
        /// Removes every subscriber whose method and target both match the handler. Doing nothing
        /// when there are no subscribers makes unregistering an absent handler harmless.
        /// </summary>
        public void UnregisterOnScreenTagChanged(ScreenTagChangedHandler handler)
        {
            if (ScreenTagChanged != null)
            {
                foreach (Delegate del in ScreenTagChanged.GetInvocationList())
                {
                    if ((del.Method == handler.Method) && (del.Target == handler.Target))
                    {
                        ScreenTagChanged -= (ScreenTagChangedHandler)del;
                    }
                }
            }
        }
        /// <summary>
        /// Invokes all current ScreenTagChanged subscribers in order with the given tag text, and
        /// skips the call when there are none.
        /// </summary>
        void OnScreenTagChanged(string screenTag)
        {
            if (ScreenTagChanged != null)
            {
                ScreenTagChanged(screenTag);
            }
        }

        /// <summary>
        /// Disposes each bound object through IAbstractGObject and nulls its field. A second call
        /// finds every field null and does nothing. A cast throws InvalidCastException if a bound
        /// object does not implement that interface, leaving the remaining fields undisposed.
        /// </summary>
        public void Dispose()
        {
            if(m_GroupBox7 != null)
            {
                ((IAbstractGObject)m_GroupBox7).Dispose();
                m_GroupBox7 = null;
            }
            if(m_Rectangle1 != null)
            {
                ((IAbstractGObject)m_Rectangle1).Dispose();
                m_Rectangle1 = null;
            }
            if(m_GroupBox8 != null)
            {
                ((IAbstractGObject)m_GroupBox8).Dispose();
                m_GroupBox8 = null;
            }
            if(m_GroupBox6 != null)
            {
                ((IAbstractGObject)m_GroupBox6).Dispose();
                m_GroupBox6 = null;
            }
            if(m_GroupBox2 != null)
            {
                ((IAbstractGObject)m_GroupBox2).Dispose();
                m_GroupBox2 = null;
            }
            if(m_GroupBox5 != null)
            {
                ((IAbstractGObject)m_GroupBox5).Dispose();
                m_GroupBox5 = null;
            }
            if(m_GroupBox3 != null)
            {
                ((IAbstractGObject)m_GroupBox3).Dispose();
                m_GroupBox3 = null;
            }
            if(m_Template21 != null)
            {
                ((IAbstractGObject)m_Template21).Dispose();
                m_Template21 = null;
            }
            if(m_Template12 != null)
            {
                ((IAbstractGObject)m_Template12).Dispose();
                m_Template12 = null;
            }
            if(m_Template24 != null)
            {
                ((IAbstractGObject)m_Template24).Dispose();
                m_Template24 = null;
            }
            if(m_GroupBox1 != null)
            {
                ((IAbstractGObject)m_GroupBox1).Dispose();
                m_GroupBox1 = null;
            }
            if(m_GroupBox4 != null)
            {
                ((IAbstractGObject)m_GroupBox4).Dispose();
                m_GroupBox4 = null;
            }
            if(m_Template15 != null)
            {
                ((IAbstractGObject)m_Template15).Dispose();
                m_Template15 = null;
            }
            if(m_Template11 != null)
            {
                ((IAbstractGObject)m_Template11).Dispose();
                m_Template11 = null;
            }
            if(m_Template22 != null)
            {
                ((IAbstractGObject)m_Template22).Dispose();
                m_Template22 = null;
            }
            if(m_Template23 != null)
            {
                ((IAbstractGObject)m_Template23).Dispose();
                m_Template23 = null;
            }
            if(m_Template39 != null)
            {
                ((IAbstractGObject)m_Template39).Dispose();
                m_Template39 = null;
            }
            if(m_Template41 != null)
            {
                ((IAbstractGObject)m_Template41).Dispose();
                m_Template41 = null;
            }
            if(m_Template40 != null)
            {
                ((IAbstractGObject)m_Template40).Dispose();
                m_Template40 = null;
            }
            if(m_Template42 != null)
            {
                ((IAbstractGObject)m_Template42).Dispose();
                m_Template42 = null;
            }
            if(m_Template43 != null)
            {
                ((IAbstractGObject)m_Template43).Dispose();
                m_Template43 = null;
            }
            if(m_Template44 != null)
            {
                ((IAbstractGObject)m_Template44).Dispose();
                m_Template44 = null;
            }
            if(m_Template45 != null)
            {
                ((IAbstractGObject)m_Template45).Dispose();
                m_Template45 = null;
            }
            if(m_Template46 != null)
            {
                ((IAbstractGObject)m_Template46).Dispose();
                m_Template46 = null;
            }
            if(m_Template47 != null)
            {
                ((IAbstractGObject)m_Template47).Dispose();
                m_Template47 = null;
            }
            if(m_Template48 != null)
            {
                ((IAbstractGObject)m_Template48).Dispose();
                m_Template48 = null;
            }
            if(m_Template49 != null)
            {
                ((IAbstractGObject)m_Template49).Dispose();
                m_Template49 = null;
            }
            if(m_Template50 != null)
            {
                ((IAbstractGObject)m_Template50).Dispose();
                m_Template50 = null;
            }
            if(m_Template51 != null)
            {
                ((IAbstractGObject)m_Template51).Dispose();
                m_Template51 = null;
            }
            if(m_Template52 != null)
            {
                ((IAbstractGObject)m_Template52).Dispose();
                m_Template52 = null;
            }
            if(m_Template53 != null)
            {
                ((IAbstractGObject)m_Template53).Dispose();
                m_Template53 = null;
            }
            if(m_Template33 != null)
            {
                ((IAbstractGObject)m_Template33).Dispose();
                m_Template33 = null;
            }
            if(m_Template1 != null)
            {
                ((IAbstractGObject)m_Template1).Dispose();
                m_Template1 = null;
            }
            if(m_Template3 != null)
            {
                ((IAbstractGObject)m_Template3).Dispose();
                m_Template3 = null;
            }
            if(m_Template2 != null)
            {
                ((IAbstractGObject)m_Template2).Dispose();
                m_Template2 = null;
            }
            if(m_Template5 != null)
            {
                ((IAbstractGObject)m_Template5).Dispose();
                m_Template5 = null;
            }
            if(m_Template4 != null)
            {
                ((IAbstractGObject)m_Template4).Dispose();
                m_Template4 = null;
            }
            if(m_Template8 != null)
            {
                ((IAbstractGObject)m_Template8).Dispose();
                m_Template8 = null;
            }
            if(m_Template9 != null)
            {
                ((IAbstractGObject)m_Template9).Dispose();
                m_Template9 = null;
            }
            if(m_Template10 != null)
            {
                ((IAbstractGObject)m_Template10).Dispose();
                m_Template10 = null;
            }
            if(m_Template13 != null)
            {
                ((IAbstractGObject)m_Template13).Dispose();
                m_Template13 = null;
            }
            if(m_Template14 != null)
            {
                ((IAbstractGObject)m_Template14).Dispose();
                m_Template14 = null;
            }

            // Clears the static window shared by all instances, so window helpers on any instance
            // throw after this point until Document is set again. The events are not cleared here.
            if (m_oWindow != null) m_oWindow = null;
        }
        /// <summary>
        /// Sets the script value of the "BLINKENABLE;0" tag to true when the screen opens. OnClose
        /// sets it back to false, so the two form an on/off pair around the screen's lifetime.
        /// </summary>
        public void OnOpen(ILogicalUnit sender)
        { 
            // The second argument is passed as true here and in every other lookup of this tag in
            // the class. A failed lookup is not caught here, unlike in the GetTags methods.
            ViewerTagManager.GetTagProperty("BLINKENABLE;0", true).ValueScript = true;
 
        } 
        /// <summary>
        /// Returns a one-element array holding the same tag that OnOpen and OnClose write. If the
        /// lookup throws, the error is swallowed and the array is still returned with a null
        /// element, so callers must allow for null entries.
        /// </summary>
        public ITagProperty[] GetTags9dfd9862_c18d_497f_b725_2cf3a672641a()
        {
            ITagProperty[] tags = new ITagProperty[1];
            try
            {
                tags[0] = ViewerTagManager.GetTagProperty("BLINKENABLE;0", true);
            }
            catch (Exception )
            { }
            return tags;
        }

        /// <summary>
        /// Returns an empty array, so no screen tags are listed under this suffix.
        /// </summary>
        public ITagProperty[] GetScreenTags9dfd9862_c18d_497f_b725_2cf3a672641a()
        {
            return new ITagProperty[0];}

        /// <summary>
        /// Resets the same tag OnOpen set, switching its script value back to false.
        /// </summary>
        public void OnClose(ILogicalUnit sender)
        { 
            ViewerTagManager.GetTagProperty("BLINKENABLE;0", true).ValueScript = false;
 
        } 
        /// <summary>
        /// Same body as the other GetTags method for this tag: one element, left null if the lookup
        /// throws.
        /// </summary>
        public ITagProperty[] GetTags770dcc03_6329_45a1_9ae5_bc259b18823f()
        {
            ITagProperty[] tags = new ITagProperty[1];
            try
            {
                tags[0] = ViewerTagManager.GetTagProperty("BLINKENABLE;0", true);
            }
            catch (Exception )
            { }
            return tags;
        }

        /// <summary>
        /// Returns an empty array, so no screen tags are listed under this suffix.
        /// </summary>
        public ITagProperty[] GetScreenTags770dcc03_6329_45a1_9ae5_bc259b18823f()
        {
            return new ITagProperty[0];}

        /// <summary>
        /// The parameter is ignored. The result is whatever LanguageRuntime.GetValue returns for
        /// the fixed key, whose leading spaces are passed as written, so trimming them changes
        /// which key is looked up.
        /// </summary>
        public object Func____610f9b9f_e2a2_4577_99e7_451c5f9e5948(ITagProperty[] Dynamic_Tag_Var_For_Script) 
        { 
            return LanguageRuntime.GetValue(" Integer Tag");  
        }

        /// <summary>
        /// Empty because the matching Func____ method reads no tags. The same holds for every
        /// Func____ pair below.
        /// </summary>
        public ITagProperty[] GetTags610f9b9f_e2a2_4577_99e7_451c5f9e5948()
        {
            return new ITagProperty[0];
        }
        public ITagProperty[] GetScreenTags610f9b9f_e2a2_4577_99e7_451c5f9e5948()
        {
            return new ITagProperty[0];
        }
        /// <summary>
        /// Like the other Func____ methods, it ignores its tag array and returns the runtime value
        /// for its fixed key string, spaces included.
        /// </summary>
        public object Func____2c29f7b5_c093_41e0_848d_8b258d7d4da9(ITagProperty[] Dynamic_Tag_Var_For_Script) 
        { 
            return LanguageRuntime.GetValue("  Bits");  
        }

        public ITagProperty[] GetTags2c29f7b5_c093_41e0_848d_8b258d7d4da9()
        {
            return new ITagProperty[0];
        }
        public ITagProperty[] GetScreenTags2c29f7b5_c093_41e0_848d_8b258d7d4da9()
        {
            return new ITagProperty[0];
        }
        /// <summary>
        /// Returns the runtime value for its fixed key. The key string is the only thing that
        /// differs between these Func____ methods.
        /// </summary>
        public object Func____c77532b9_68e3_4d6a_8d1c_297e106499a3(ITagProperty[] Dynamic_Tag_Var_For_Script) 
        { 
            return LanguageRuntime.GetValue(" Gauge Meters");  
        }

        public ITagProperty[] GetTagsc77532b9_68e3_4d6a_8d1c_297e106499a3()
        {
            return new ITagProperty[0];
        }
        public ITagProperty[] GetScreenTagsc77532b9_68e3_4d6a_8d1c_297e106499a3()
        {
            return new ITagProperty[0];
        }
        /// <summary>
        /// Returns the runtime value for its fixed key. The hyphens and spaces inside the key are
        /// passed exactly as written.
        /// </summary>
        public object Func____d07dadfa_e0a0_44a5_b963_c629a2a03bdb(ITagProperty[] Dynamic_Tag_Var_For_Script) 
        { 
            return LanguageRuntime.GetValue(" Display - Int - Float");  
        }

        public ITagProperty[] GetTagsd07dadfa_e0a0_44a5_b963_c629a2a03bdb()
        {
            return new ITagProperty[0];
        }
        public ITagProperty[] GetScreenTagsd07dadfa_e0a0_44a5_b963_c629a2a03bdb()
        {
            return new ITagProperty[0];
        }
        /// <summary>
        /// Returns the runtime value for its fixed key. The tag array passed in is never read.
        /// </summary>
        public object Func____ee654309_d8f6_45dd_a958_a8d6421b827d(ITagProperty[] Dynamic_Tag_Var_For_Script) 
        { 
            return LanguageRuntime.GetValue(" Bit From Int");  
        }

        public ITagProperty[] GetTagsee654309_d8f6_45dd_a958_a8d6421b827d()
        {
            return new ITagProperty[0];
        }
        public ITagProperty[] GetScreenTagsee654309_d8f6_45dd_a958_a8d6421b827d()
        {
            return new ITagProperty[0];
        }
        /// <summary>
        /// Returns the runtime value for its fixed key, with no tag dependencies, as its empty
        /// GetTags and GetScreenTags arrays show.
        /// </summary>
        public object Func____9b64d353_af4c_4856_8bda_ba6863651358(ITagProperty[] Dynamic_Tag_Var_For_Script) 
        { 
            return LanguageRuntime.GetValue(" Boolean Tag");  
        }

        public ITagProperty[] GetTags9b64d353_af4c_4856_8bda_ba6863651358()
        {
            return new ITagProperty[0];
        }
        public ITagProperty[] GetScreenTags9b64d353_af4c_4856_8bda_ba6863651358()
        {
            return new ITagProperty[0];
        }
        /// <summary>
        /// Returns the runtime value for its fixed key string.
        /// </summary>
        public object Func____256e84a2_9266_4019_98ab_2862844d7961(ITagProperty[] Dynamic_Tag_Var_For_Script) 
        { 
            return LanguageRuntime.GetValue(" Clock");  
        }

        public ITagProperty[] GetTags256e84a2_9266_4019_98ab_2862844d7961()
        {
            return new ITagProperty[0];
        }
        public ITagProperty[] GetScreenTags256e84a2_9266_4019_98ab_2862844d7961()
        {
            return new ITagProperty[0];
        }
        /// <summary>
        /// Returns the runtime value for a key with three leading spaces, more than the other keys.
        /// Those spaces are part of the lookup text.
        /// </summary>
        public object Func____c45a96b0_d4db_4198_bb1c_1a7d99470ddc(ITagProperty[] Dynamic_Tag_Var_For_Script) 
        { 
            return LanguageRuntime.GetValue("   Close");  
        }

        public ITagProperty[] GetTagsc45a96b0_d4db_4198_bb1c_1a7d99470ddc()
        {
            return new ITagProperty[0];
        }
        public ITagProperty[] GetScreenTagsc45a96b0_d4db_4198_bb1c_1a7d99470ddc()
        {
            return new ITagProperty[0];
        }
        /// <summary>
        /// Passes the fixed string "Startup" to RunServiceClientHelper.RunServiceClient. The sender
        /// argument is not used.
        /// </summary>
        public void Startup(ILogicalUnit sender)
        { 
         RunServiceClientHelper.RunServiceClient("Startup");
        } 
    } 
}
