/*
 * Links a screen document's graphic objects and seven named screen tags to script functions that
 * read those tags. The Document setter looks up the window and each graphic object by name and
 * caches them in fields. setScreenTag and getScreenTag map a variable name, in any letter case, to
 * one of seven tag-wrapper properties. Those property setters raise ScreenTagChanging before a
 * swap and ScreenTagChanged after it. Each script function returns one tag's current value and
 * reports the one property it subscribes to, while Dispose releases the cached objects and drops
 * the window reference.
 */
using System;
using System.Linq;
using Kernel.Tag;
using Kernel;
using ValroVo;
using Graphics;
using Graphics.Objects;
using Graphics.Objects.ScriptObjects;
using Kernel.AppClient;
using Kernel.Logic;
using System.Runtime.CompilerServices;

namespace ValroVo.CustomLogic
{
    public class Dash14 : IDocumentLogic, IDisposable
    {
        #region members
        /// <summary>
        /// Static, so every instance shares one window: each Document assignment overwrites it, and
        /// Dispose on any instance clears it for all. The static window helpers below dereference
        /// it directly, so calling them before Document is set or after Dispose throws
        /// NullReferenceException.
        /// </summary>
        private static IGWindow m_oWindow;
        private static bool IsRunningWeb = false;
        
        /// <summary>
        /// Each wrapper holds ScriptTagWrapper.Default until setScreenTag assigns a tag; the
        /// property setters compare only the _Name of the old and new wrapper.
        /// </summary>
        ScriptTagWrapper m_sTitle = ScriptTagWrapper.Default;
        ScriptTagWrapper m_iValue = ScriptTagWrapper.Default;
        ScriptTagWrapper m_iBkgColor = ScriptTagWrapper.Default;
        ScriptTagWrapper m_fMin = ScriptTagWrapper.Default;
        ScriptTagWrapper m_fMax = ScriptTagWrapper.Default;
        ScriptTagWrapper m_fAvr = ScriptTagWrapper.Default;
        ScriptTagWrapper m_fStdDev = ScriptTagWrapper.Default;
        /// <summary>
        /// These stay null until Document is assigned, and Dispose sets them back to null after
        /// disposing them.
        /// </summary>
        private IRectangle m_Rectangle1;
        private IGTrend m_Trend1;
        private ILabel m_Label2;
        private ILabel m_Label3;
        private ILabel m_Label4;
        private ILabel m_Label5;
        private ILabel m_Label1;
        #endregion
      

        #region ValroVo document properties (document wrapper object middleware)

        public IGDocumentWrapper Document
        {
            set
            {
                // Each lookup is cast straight to the expected interface. A lookup that yields
                // null leaves the field null, which Dispose then skips. An object of another type
                // throws InvalidCastException and leaves the later fields unset.
                IGDocumentWrapper document = value;
                m_oWindow = document.getWindow();
                m_Rectangle1 = (IRectangle)document.getScriptGraphicObjectByName("Rectangle1");
                m_Trend1 = (IGTrend)document.getScriptGraphicObjectByName("Trend1");
                m_Label2 = (ILabel)document.getScriptGraphicObjectByName("Label2");
                m_Label3 = (ILabel)document.getScriptGraphicObjectByName("Label3");
                m_Label4 = (ILabel)document.getScriptGraphicObjectByName("Label4");
                m_Label5 = (ILabel)document.getScriptGraphicObjectByName("Label5");
                m_Label1 = (ILabel)document.getScriptGraphicObjectByName("Label1");
                
            }
        }
        #endregion


        #region Window
        /// <summary>
        /// These static members pass straight through to the shared m_oWindow and add no checks of
        /// their own.
        /// </summary>
        static IGWindow Window
        {
            get { return m_oWindow; }
        }
        static double Width
        {
            get { return m_oWindow.Width; }
            set { m_oWindow.Width = value; }
        }
        static double Height
        {
            get { return m_oWindow.Height; }
            set { m_oWindow.Height = value; }
        }
        static double Left
        {
            get { return m_oWindow.Left; }
            set { m_oWindow.Left = value; }
        }
        static double Top
        {
            get { return m_oWindow.Top; }
            set { m_oWindow.Top = value; }
        }
        static string Title
        {
            get { return m_oWindow.Title; }
            set { m_oWindow.Title = value; }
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

        #endregion

        #region Rectangle1

        /// <summary>
        /// Read-only accessors over the cached graphic objects; each returns null until Document
        /// has been set.
        /// </summary>
        IRectangle Rectangle1
        {
            get { return m_Rectangle1; }
        }
        #endregion

        

        #region Trend1

        IGTrend Trend1
        {
            get { return m_Trend1; }
        }
        #endregion

        

        #region Label2

        ILabel Label2
        {
            get { return m_Label2; }
        }
        #endregion

        #region Label3

        ILabel Label3
        {
            get { return m_Label3; }
        }
        #endregion

        #region Label4

        ILabel Label4
        {
            get { return m_Label4; }
        }
        #endregion

        #region Label5

        ILabel Label5
        {
            get { return m_Label5; }
        }
        #endregion

        #region Label1

        ILabel Label1
        {
            get { return m_Label1; }
        }
        #endregion

        #region Local variables

        #region sTitle

        ScriptTagWrapper sTitle
        {
            get { return m_sTitle; }
            set {
                // Only the tag name is compared. Assigning a different wrapper with the same _Name
                // is ignored: the old instance stays and no event fires. Changing fires while the
                // old tag is still stored and Changed fires after the swap, so handlers can see
                // both states. A null value throws NullReferenceException here.
                if (!(m_sTitle._Name == value._Name))
                {
                    OnScreenTagChanging("sTitle");
                    m_sTitle = value;
                    OnScreenTagChanged("sTitle");
                }
            }
        }
        #endregion

        #region iValue

        ScriptTagWrapper iValue
        {
            get { return m_iValue; }
            set {
                // Same name-only comparison and event order as sTitle; the two events carry the
                // string "iValue".
                if (!(m_iValue._Name == value._Name))
                {
                    OnScreenTagChanging("iValue");
                    m_iValue = value;
                    OnScreenTagChanged("iValue");
                }
            }
        }
        #endregion

        #region iBkgColor

        ScriptTagWrapper iBkgColor
        {
            get { return m_iBkgColor; }
            set {
                if (!(m_iBkgColor._Name == value._Name))
                {
                    OnScreenTagChanging("iBkgColor");
                    m_iBkgColor = value;
                    OnScreenTagChanged("iBkgColor");
                }
            }
        }
        #endregion

        #region fMin

        ScriptTagWrapper fMin
        {
            get { return m_fMin; }
            set {
                if (!(m_fMin._Name == value._Name))
                {
                    OnScreenTagChanging("fMin");
                    m_fMin = value;
                    OnScreenTagChanged("fMin");
                }
            }
        }
        #endregion

        #region fMax

        ScriptTagWrapper fMax
        {
            get { return m_fMax; }
            set {
                if (!(m_fMax._Name == value._Name))
                {
                    OnScreenTagChanging("fMax");
                    m_fMax = value;
                    OnScreenTagChanged("fMax");
                }
            }
        }
        #endregion

        #region fAvr

        ScriptTagWrapper fAvr
        {
            get { return m_fAvr; }
            set {
                if (!(m_fAvr._Name == value._Name))
                {
                    OnScreenTagChanging("fAvr");
                    m_fAvr = value;
                    OnScreenTagChanged("fAvr");
                }
            }
        }
        #endregion

        #region fStdDev

        ScriptTagWrapper fStdDev
        {
            get { return m_fStdDev; }
            set {
                if (!(m_fStdDev._Name == value._Name))
                {
                    OnScreenTagChanging("fStdDev");
                    m_fStdDev = value;
                    OnScreenTagChanged("fStdDev");
                }
            }
        }
        #endregion

        #endregion

        #region Dynamo tag wrappers
        public void setScreenTag(string varName, ScriptTagWrapper tag)
        {
            // Upper-casing makes the match case-insensitive, so "fMax", "fmax" and "FMAX" all
            // assign fMax. An unrecognised name matches no case and is ignored without error.
            switch (varName.ToUpper())
            {
                case "STITLE": sTitle = tag; break;
                case "IVALUE": iValue = tag; break;
                case "IBKGCOLOR": iBkgColor = tag; break;
                case "FMIN": fMin = tag; break;
                case "FMAX": fMax = tag; break;
                case "FAVR": fAvr = tag; break;
                case "FSTDDEV": fStdDev = tag; break;
            }
        }

        public ScriptTagWrapper getScreenTag(string varName)
        {
            // Uses the same case-insensitive mapping as setScreenTag; an unknown name reaches the
            // final return null.
            switch (varName.ToUpper())
            {
                case "STITLE": return sTitle;
                case "IVALUE": return iValue;
                case "IBKGCOLOR": return iBkgColor;
                case "FMIN": return fMin;
                case "FMAX": return fMax;
                case "FAVR": return fAvr;
                case "FSTDDEV": return fStdDev;
            }

            return null;
        }

        /// <summary>
        /// Turns a screen-tag expression into a runtime call. For example, with fAvr bound to a tag
        /// named "Plant/Avr", the input "#fAvr.Value" splits into ["#fAvr", "Value"]. Stripping '#'
        /// gives "fAvr", and that tag's last '/' segment is "Avr". The rebuilt expression
        /// "Avr.Value" goes to ScreenTagItem.NormalizeRuntimeCall. Any exception, including the
        /// NullReferenceException from an unknown name, is swallowed and null is returned.
        /// </summary>
        public object getScreenTagValue(string screenTagExpr)
        {
            try
            {
                var parts = new string[] { screenTagExpr };
                if (screenTagExpr.Contains('.'))
                {
                    parts = screenTagExpr.Split('.');
                }

                // Replace removes every '#' in the first segment, not just a leading one. Only the
                // final '/' segment of the bound tag's name is kept.
                var expression = getScreenTag(parts[0].Replace('#'.ToString(), "")).
                                              _Name.Split('/').Last();

                if (parts.Length > 1)
                {
                    // Appends every later segment with its dot restored, so "a.b.c" keeps ".b.c"
                    // after the resolved tag name.
                    for (int i = 1; i < parts.Length; i++)
                    {
                        expression += "." + parts[i];
                    }
                }

                return ScreenTagItem.NormalizeRuntimeCall(expression);
            }
            catch { }
            return null;
        }

        #endregion

        #region ScriptEvents

#region Private OnScreenTagChanging event wrappers

        public event ScreenTagChangingHandler ScreenTagChanging;

        /// <summary>
        /// Registering the same method on the same target twice still leaves a single subscription,
        /// because any earlier copy is removed before the handler is added again.
        /// </summary>
        public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler)
        {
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
                // GetInvocationList returns a separate array, so removing delegates from the event
                // inside this loop does not disturb the iteration. Matching is by method and
                // target, which removes every copy of the handler.
                foreach (Delegate tempDelegate in ScreenTagChanging.GetInvocationList())
                {
                    if (tempDelegate.Method == handler.Method && tempDelegate.Target == handler.Target)
                        ScreenTagChanging -= (ScreenTagChangingHandler)tempDelegate;
                }
            }
        }

        /// <summary>
        /// Raised by the property setters with the variable name, for example "fMin", before the
        /// stored wrapper is replaced.
        /// </summary>
        private void OnScreenTagChanging(string screenTag)
        {
            if (ScreenTagChanging != null)
            {
                ScreenTagChanging(screenTag);
            }
        }

#endregion

#region Private OnScreenTagChanged event wrappers

        public event ScreenTagChangedHandler ScreenTagChanged;
        
        /// <summary>
        /// Same replace-then-add behaviour as RegisterOnScreenTagChanging, applied to the
        /// post-change event.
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

        public void UnregisterOnScreenTagChanged(ScreenTagChangedHandler handler)
        {
            if (ScreenTagChanged != null)
            {
                // Works like UnregisterOnScreenTagChanging: it iterates a snapshot of the
                // invocation list and removes each delegate with the same method and target.
                foreach (Delegate tempDelegate in ScreenTagChanged.GetInvocationList())
                {
                    if (tempDelegate.Method == handler.Method && tempDelegate.Target == handler.Target)
                        ScreenTagChanged -= (ScreenTagChangedHandler)tempDelegate;
                }
            }
        }

        /// <summary>
        /// Raised after the new wrapper is stored, so handlers that read the property get the new
        /// tag.
        /// </summary>
        private void OnScreenTagChanged(string screenTag)
        {
            if (ScreenTagChanged != null)
            {
                ScreenTagChanged(screenTag);
            }
        }
        #endregion

        #endregion





#region IDisposable Members

/// <summary>
/// Each object is disposed and then nulled, so calling Dispose again skips what was already
/// released. The window is not disposed; only the shared static reference is cleared. Tag wrappers
/// and event subscriptions are left as they are.
/// </summary>
public void Dispose()
{
    if (m_Rectangle1 != null)
    {
        m_Rectangle1.Dispose();
        m_Rectangle1 = null;
    }
    if (m_Trend1 != null)
    {
        m_Trend1.Dispose();
        m_Trend1 = null;
    }
    if (m_Label2 != null)
    {
        m_Label2.Dispose();
        m_Label2 = null;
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
    if (m_Label5 != null)
    {
        m_Label5.Dispose();
        m_Label5 = null;
    }
    if (m_Label1 != null)
    {
        m_Label1.Dispose();
        m_Label1 = null;
    }
    if (m_oWindow != null)
        m_oWindow = null;
}

#endregion


#region Scripts


        /// <summary>
        /// The three methods sharing this suffix form one binding. Func returns the bound tag's
        /// current value and ignores its argument array. GetTags lists no document tags.
        /// GetScreenTags lists the one subscribed property that Func reads, here iBkgColor.
        /// </summary>
        public object Func____8dd85c55_0125_4019_a98c_03bd2b33f24d(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return iBkgColor.Value;
        }

        public ITagProperty[] GetTags8dd85c55_0125_4019_a98c_03bd2b33f24d()
        {
            return new ITagProperty[] { };
        }

        public ITagProperty[] GetScreenTags8dd85c55_0125_4019_a98c_03bd2b33f24d()
        {
            return new ITagProperty[] { iBkgColor.GetSubscribedProperty() };
        }
        
        /// <summary>
        /// Same three-method pattern, reading and subscribing to fMin.
        /// </summary>
        public object Func____b813164c_049a_4921_bc56_b1ce3b26b556(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return fMin.Value;
        }

        public ITagProperty[] GetTagsb813164c_049a_4921_bc56_b1ce3b26b556()
        {
            return new ITagProperty[] { };
        }

        public ITagProperty[] GetScreenTagsb813164c_049a_4921_bc56_b1ce3b26b556()
        {
            return new ITagProperty[] { fMin.GetSubscribedProperty() };
        }
        
        /// <summary>
        /// Same pattern for fMax; its value comes from whatever tag was last assigned through
        /// setScreenTag("fMax", ...).
        /// </summary>
        public object Func____3b1b0b68_6b0a_45e2_abfc_797f86983275(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return fMax.Value;
        }

        public ITagProperty[] GetTags3b1b0b68_6b0a_45e2_abfc_797f86983275()
        {
            return new ITagProperty[] { };
        }

        public ITagProperty[] GetScreenTags3b1b0b68_6b0a_45e2_abfc_797f86983275()
        {
            return new ITagProperty[] { fMax.GetSubscribedProperty() };
        }
        
        /// <summary>
        /// Same pattern for fAvr. If no tag has been assigned, it reads ScriptTagWrapper.Default.
        /// </summary>
        public object Func____e751da49_eae8_40da_ba8b_0a8f2643cdbe(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return fAvr.Value;
        }

        public ITagProperty[] GetTagse751da49_eae8_40da_ba8b_0a8f2643cdbe()
        {
            return new ITagProperty[] { };
        }

        public ITagProperty[] GetScreenTagse751da49_eae8_40da_ba8b_0a8f2643cdbe()
        {
            return new ITagProperty[] { fAvr.GetSubscribedProperty() };
        }
        
        /// <summary>
        /// Same pattern for fStdDev, with one subscribed screen-tag property and no document tags.
        /// </summary>
        public object Func____84bace0c_7d1b_421b_85f6_5cf3592611da(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return fStdDev.Value;
        }

        public ITagProperty[] GetTags84bace0c_7d1b_421b_85f6_5cf3592611da()
        {
            return new ITagProperty[] { };
        }

        public ITagProperty[] GetScreenTags84bace0c_7d1b_421b_85f6_5cf3592611da()
        {
            return new ITagProperty[] { fStdDev.GetSubscribedProperty() };
        }
        
        /// <summary>
        /// Same pattern for sTitle, returning its value as an object like the others.
        /// </summary>
        public object Func____6a5c6014_e017_4b09_bdda_b11e048721eb(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return sTitle.Value;
        }

        public ITagProperty[] GetTags6a5c6014_e017_4b09_bdda_b11e048721eb()
        {
            return new ITagProperty[] { };
        }

        public ITagProperty[] GetScreenTags6a5c6014_e017_4b09_bdda_b11e048721eb()
        {
            return new ITagProperty[] { sTitle.GetSubscribedProperty() };
        }
        #endregion






        /// <summary>
        /// Ignores sender and passes the fixed name "Startup" to
        /// RunServiceClientHelper.RunServiceClient.
        /// </summary>
        public void Startup(ILogicalUnit sender)
        {
            RunServiceClientHelper.RunServiceClient("Startup");
        }
    }
}
