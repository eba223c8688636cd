/*
 * Connects one screen document to code: the host assigns Document, which caches the window and
 * named graphic objects, and the private properties then read those cached fields. The window is
 * kept in a static field, so every instance of this class shares the last window assigned. Screen
 * tag expressions are resolved through getScreenTag and then normalized, and the two tag events
 * let each handler register at most once. Dispose releases the cached objects, and the scripts
 * region holds text lookups, each paired with empty tag lists, plus a startup hook.
 */
using System;
using Kernel.Logic;
using System.Linq;
using Graphics.Objects;
using Graphics.Objects.ScriptObjects;
using Kernel.AppClient;
using Graphics;
using Kernel.Tag;
using Microsoft.CSharp;
using System.CodeDom;
using System.CodeDom.Compiler;


namespace ValroVo.CustomLogic
{
    /// <summary>
    /// Instance fields hold this screen's graphic objects. The window field above is static and
    /// lives outside any single instance.
    /// </summary>
    public class ScrArchitecture04 : Graphics.IDocumentLogic, IDisposable
    {
        /// <summary>
        /// window object 
        /// </summary>
        private static IGWindow m_oWindow = null;
        private static bool IsRunningWeb;
        private IGrouping m_Group12 = null;
        private ILabel m_Label26 = null;
        private ISymbol m_Symbol2 = null;
        private ISymbol m_Symbol3 = null;
        private ISymbol m_Symbol4 = null;
        private IBitmap m_Image17 = null;
        private ILabel m_Label29 = null;
        private IBitmap m_Image6 = null;
        private ILabel m_Label30 = null;
        private IBitmap m_Image18 = null;
        private ILabel m_Label31 = null;
        private IBitmap m_Image19 = null;
        private ILabel m_Label32 = null;
        private ISymbol m_Symbol5 = null;
        private ILabel m_Label1 = null;

        /// <summary>
        /// Write-only property that caches every object right away, so it must be set before any
        /// property below is read. Each explicit cast throws InvalidCastException if the named
        /// object has another type. A null lookup result leaves that field null.
        /// </summary>
        public IGDocumentWrapper Document
        {
            set
            {

                // This overwrites the static window for all instances, not just this one.
                m_oWindow = value.getWindow();
                m_Group12 = (IGrouping)value.getScriptGraphicObjectByName("Group12");
                m_Label26 = (ILabel)value.getScriptGraphicObjectByName("Label26");
                m_Symbol2 = (ISymbol)value.getScriptGraphicObjectByName("Symbol2");
                m_Symbol3 = (ISymbol)value.getScriptGraphicObjectByName("Symbol3");
                m_Symbol4 = (ISymbol)value.getScriptGraphicObjectByName("Symbol4");
                m_Image17 = (IBitmap)value.getScriptGraphicObjectByName("Image17");
                m_Label29 = (ILabel)value.getScriptGraphicObjectByName("Label29");
                m_Image6 = (IBitmap)value.getScriptGraphicObjectByName("Image6");
                m_Label30 = (ILabel)value.getScriptGraphicObjectByName("Label30");
                m_Image18 = (IBitmap)value.getScriptGraphicObjectByName("Image18");
                m_Label31 = (ILabel)value.getScriptGraphicObjectByName("Label31");
                m_Image19 = (IBitmap)value.getScriptGraphicObjectByName("Image19");
                m_Label32 = (ILabel)value.getScriptGraphicObjectByName("Label32");
                m_Symbol5 = (ISymbol)value.getScriptGraphicObjectByName("Symbol5");
                m_Label1 = (ILabel)value.getScriptGraphicObjectByName("Label1");

            }
        }
        /// <summary>
        /// Returns the shared static window, which is null before Document is set or after Dispose.
        /// </summary>
        private static IGWindow Window
        {
            get
            {
                return m_oWindow;
            }
        }
        /// <summary>
        /// window width
        /// </summary>
        private static Double Width
        {
            // This and the other window wrappers below dereference m_oWindow directly, so they
            // throw NullReferenceException until Document has been set and again after Dispose.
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
        /// window height
        /// </summary>
        private static Double Height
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
        /// window left position 
        /// </summary>
        private static Double Left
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
        /// window top position
        /// </summary>
        private static Double Top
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
        /// window title
        /// </summary>
        private static String Title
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
        /// maximize window
        /// </summary>
        private static void Maximize()
        {
            // Forwards to the shared window, so the call affects the window last assigned by any
            // instance.
            m_oWindow.Maximize();
        }
        /// <summary>
        /// minimize window
        /// </summary>
        private static void Minimize()
        {
            m_oWindow.Minimize();
        }
        /// <summary>
        /// restore window in maximized or minimized state
        /// </summary>
        private static void Restore()
        {
            m_oWindow.Restore();
        }
        /// <summary>
        /// close window
        /// </summary>
        private static void Close()
        {
            m_oWindow.Close();
        }
        /// <summary>
        /// print
        /// <param name="title">title</param>
        /// </summary>
        private static void Print(String title)
        {
            // The title argument is handed on to the window's Print unchanged.
            m_oWindow.Print(title);
        }

        /// <summary>
        /// Returns the field cached by the Document setter. It does not look the object up again.
        /// </summary>
        private IGrouping Group12
        {
            get { return m_Group12; }
        }

        private IBitmap Image15
        {
            // Not cached: each read indexes the group's current Children, so the result depends on
            // child order. It throws if Group12 is null or has no children, and throws
            // InvalidCastException if child 0 is not a bitmap.
            get { return (IBitmap)Group12.Children[0]; }
        }

        private IBitmap Image16
        {
            // Same as Image15, but with child index 1, so the group needs at least two children.
            get { return (IBitmap)Group12.Children[1]; }
        }

        private ILabel Label26
        {
            get { return m_Label26; }
        }

        private ISymbol Symbol2
        {
            get { return m_Symbol2; }
        }

        private ISymbol Symbol3
        {
            get { return m_Symbol3; }
        }

        private ISymbol Symbol4
        {
            get { return m_Symbol4; }
        }

        private IBitmap Image17
        {
            get { return m_Image17; }
        }

        private ILabel Label29
        {
            get { return m_Label29; }
        }

        private IBitmap Image6
        {
            get { return m_Image6; }
        }

        private ILabel Label30
        {
            get { return m_Label30; }
        }

        private IBitmap Image18
        {
            get { return m_Image18; }
        }

        private ILabel Label31
        {
            get { return m_Label31; }
        }

        private IBitmap Image19
        {
            get { return m_Image19; }
        }

        private ILabel Label32
        {
            get { return m_Label32; }
        }

        private ISymbol Symbol5
        {
            get { return m_Symbol5; }
        }

        private ILabel Label1
        {
            get { return m_Label1; }
        }


        /// <summary>
        /// The body is empty, so the name and tag passed in are not stored anywhere.
        /// </summary>
        public void setScreenTag(string varName, ScriptTagWrapper tag)
        {
        }

        /// <summary>
        /// Returns null for every varName.
        /// </summary>
        public ScriptTagWrapper getScreenTag(string varName)
        {
            return null;
        }

        /// <summary>
        /// Turns an expression such as "#Motor.Speed" into a runtime call. It splits on '.',
        /// resolves the first segment as a screen tag, keeps the part of that tag's _Name after the
        /// last '/', then adds the remaining segments back. Example: _Name "Screens/Motor" gives
        /// "Motor", then "Motor.Speed".
        /// </summary>
        public object getScreenTagValue(string screenTagExpr)
        {
            try
            {

                string[] screenTagExprs = { screenTagExpr };
                // Without a '.', the one-element array set above is used, so the whole expression
                // is treated as the tag name.
                if (screenTagExpr.Contains('.'))
                {
                    screenTagExprs = screenTagExpr.Split('.');
                }

                // Every '#' is stripped from the first segment before the lookup, and only the
                // last '/'-separated part of the resolved name is kept. A null tag or null _Name
                // throws here and is caught below.
                var sExpr = this.getScreenTag(screenTagExprs[0].Replace('#'.ToString(), ""))._Name.Split('/').Last();

                if (screenTagExprs.Length > 1)
                {
                    // Rejoins segments 1 and later with '.', so "a.b.c" with tag short name "X"
                    // becomes "X.b.c".
                    for (int i = 1; i < screenTagExprs.Length; i++)
                    {
                        sExpr += (".") + screenTagExprs[i];
                    }
                }

                return Kernel.Tag.ScreenTagItem.NormalizeRuntimeCall(sExpr);
            }
            catch { }
            // Reached only when an exception, including one from a null screenTagExpr, was
            // swallowed by the empty catch.
            return null;
        }
        /// <summary>
        /// Handlers run through OnScreenTagChanging with the tag name as the argument.
        /// </summary>
        public event ScreenTagChangingHandler ScreenTagChanging;

        /// <summary>
        /// Keeps a handler registered at most once. If the list is not empty, any entry with the
        /// same method and target is removed before adding, so registering the same handler twice
        /// leaves one entry.
        /// </summary>
        public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler)
        {
            if (this.ScreenTagChanging == null)
            {
                this.ScreenTagChanging += handler;
            }
            else
            {
                this.UnregisterOnScreenTagChanging(handler);
                this.ScreenTagChanging += handler;
            }
        }

        /// <summary>
        /// Matches on Method and Target instead of delegate equality, so a new delegate built over
        /// the same method and object still removes the old entry. Every match is removed. The loop
        /// walks a GetInvocationList snapshot, so unsubscribing inside it is fine.
        /// </summary>
        public void UnregisterOnScreenTagChanging(ScreenTagChangingHandler handler)
        {
            if (this.ScreenTagChanging != null)
            {
                Delegate[] delegates = this.ScreenTagChanging.GetInvocationList();

                foreach (Delegate del in delegates)
                {
                    if (del.Method == handler.Method && del.Target == handler.Target)
                    {
                        this.ScreenTagChanging -= (ScreenTagChangingHandler)del;
                    }
                }
            }
        }
        /// <summary>
        /// The null check avoids a NullReferenceException when there are no subscribers.
        /// </summary>
        void OnScreenTagChanging(string screenTag)
        {
            if (this.ScreenTagChanging != null)
            {
                this.ScreenTagChanging(screenTag);
            }
        }
        /// <summary>
        /// Same registration rules as ScreenTagChanging, raised through OnScreenTagChanged.
        /// </summary>
        public event ScreenTagChangedHandler ScreenTagChanged;

        /// <summary>
        /// Removes any existing entry for the same method and target before adding, so each handler
        /// appears once.
        /// </summary>
        public void RegisterOnScreenTagChanged(ScreenTagChangedHandler handler)
        {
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
        /// Compares Method and Target and removes all matching entries, working over a snapshot of
        /// the invocation list.
        /// </summary>
        public void UnregisterOnScreenTagChanged(ScreenTagChangedHandler handler)
        {
            if (this.ScreenTagChanged != null)
            {
                Delegate[] delegates = this.ScreenTagChanged.GetInvocationList();

                foreach (Delegate del in delegates)
                {
                    if (del.Method == handler.Method && del.Target == handler.Target)
                    {
                        this.ScreenTagChanged -= (ScreenTagChangedHandler)del;
                    }
                }
            }
        }
        /// <summary>
        /// Raises ScreenTagChanged only when at least one handler is attached.
        /// </summary>
        void OnScreenTagChanged(string screenTag)
        {
            if (this.ScreenTagChanged != null)
            {
                this.ScreenTagChanged(screenTag);
            }
        }

        /// <summary>
        /// Disposes each cached object through IAbstractGObject and nulls its field. The null
        /// checks make a second call skip objects already released. Image15 and Image16 have no
        /// fields of their own and are reached only through Group12.
        /// </summary>
        public void Dispose()
        {
            if (m_Group12 != null)
            {
                ((IAbstractGObject)m_Group12).Dispose();
                m_Group12 = null;
            }

            if (m_Label26 != null)
            {
                ((IAbstractGObject)m_Label26).Dispose();
                m_Label26 = null;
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

            if (m_Image17 != null)
            {
                ((IAbstractGObject)m_Image17).Dispose();
                m_Image17 = null;
            }

            if (m_Label29 != null)
            {
                ((IAbstractGObject)m_Label29).Dispose();
                m_Label29 = null;
            }

            if (m_Image6 != null)
            {
                ((IAbstractGObject)m_Image6).Dispose();
                m_Image6 = null;
            }

            if (m_Label30 != null)
            {
                ((IAbstractGObject)m_Label30).Dispose();
                m_Label30 = null;
            }

            if (m_Image18 != null)
            {
                ((IAbstractGObject)m_Image18).Dispose();
                m_Image18 = null;
            }

            if (m_Label31 != null)
            {
                ((IAbstractGObject)m_Label31).Dispose();
                m_Label31 = null;
            }

            if (m_Image19 != null)
            {
                ((IAbstractGObject)m_Image19).Dispose();
                m_Image19 = null;
            }

            if (m_Label32 != null)
            {
                ((IAbstractGObject)m_Label32).Dispose();
                m_Label32 = null;
            }
            if (m_Symbol5 != null)
            {
                ((IAbstractGObject)m_Symbol5).Dispose();
                m_Symbol5 = null;
            }
            if (m_Label1 != null)
            {
                ((IAbstractGObject)m_Label1).Dispose();
                m_Label1 = null;
            }

            // The window is neither closed nor disposed here, only dropped. Because the field is
            // static, this also clears it for every other instance.
            if (m_oWindow != null)
            {
                m_oWindow = null;
            }
        }
        #region scripts
        /// <summary>
        /// Returns the value LanguageRuntime.GetValue gives for this fixed text. The tag array
        /// parameter is not read.
        /// </summary>
        public object Func____1861af7b_f33d_4e5a_8ea9_d1bb65e8f79e(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return global::LanguageEditor.LanguageRuntime.GetValue("Engineering Workstation");
        }
        /// <summary>
        /// Shares its GUID suffix with the Func____ method above. The empty array lists no tags for
        /// that script.
        /// </summary>
        public ITagProperty[] GetTags1861af7b_f33d_4e5a_8ea9_d1bb65e8f79e()
        {
            return new ITagProperty[]
            {

            };
        }
        /// <summary>
        /// The empty array lists no screen tags for the matching Func____ script.
        /// </summary>
        public ITagProperty[] GetScreenTags1861af7b_f33d_4e5a_8ea9_d1bb65e8f79e()
        {
            return new ITagProperty[]
            {

            };
        }
        /// <summary>
        /// Looks up its fixed text through LanguageRuntime.GetValue. The tag parameter is ignored.
        /// </summary>
        public object Func____602a4844_48a9_481f_a65e_0fdd7556281e(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return global::LanguageEditor.LanguageRuntime.GetValue("ValroVo RunTime");
        }
        /// <summary>
        /// Empty tag list for the script that shares this GUID suffix.
        /// </summary>
        public ITagProperty[] GetTags602a4844_48a9_481f_a65e_0fdd7556281e()
        {
            return new ITagProperty[]
            {

            };
        }
        public ITagProperty[] GetScreenTags602a4844_48a9_481f_a65e_0fdd7556281e()
        {
            return new ITagProperty[]
            {

            };
        }
        /// <summary>
        /// Looks up its fixed text through LanguageRuntime.GetValue. The tag parameter is ignored.
        /// </summary>
        public object Func____0bef76fa_3d47_4839_9b44_e1cba27bef58(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return global::LanguageEditor.LanguageRuntime.GetValue("ValroVo Mobile Viewer");
        }
        public ITagProperty[] GetTags0bef76fa_3d47_4839_9b44_e1cba27bef58()
        {
            return new ITagProperty[]
            {

            };
        }
        public ITagProperty[] GetScreenTags0bef76fa_3d47_4839_9b44_e1cba27bef58()
        {
            return new ITagProperty[]
            {

            };
        }
        /// <summary>
        /// Looks up its fixed text through LanguageRuntime.GetValue. The tag parameter is ignored.
        /// </summary>
        public object Func____a6de65d7_c3e6_4cec_8270_eb937f4ef669(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return global::LanguageEditor.LanguageRuntime.GetValue("ValroVo Web Viewer");
        }
        public ITagProperty[] GetTagsa6de65d7_c3e6_4cec_8270_eb937f4ef669()
        {
            return new ITagProperty[]
            {

            };
        }
        public ITagProperty[] GetScreenTagsa6de65d7_c3e6_4cec_8270_eb937f4ef669()
        {
            return new ITagProperty[]
            {

            };
        }
        /// <summary>
        /// Looks up its fixed text through LanguageRuntime.GetValue. The tag parameter is ignored.
        /// </summary>
        public object Func____04a5f06e_4e73_423b_9367_719f132d01b4(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return global::LanguageEditor.LanguageRuntime.GetValue("ValroVo Viewer (Win)");
        }
        public ITagProperty[] GetTags04a5f06e_4e73_423b_9367_719f132d01b4()
        {
            return new ITagProperty[]
            {

            };
        }
        public ITagProperty[] GetScreenTags04a5f06e_4e73_423b_9367_719f132d01b4()
        {
            return new ITagProperty[]
            {

            };
        }
        /// <summary>
        /// Looks up its fixed text through LanguageRuntime.GetValue. The tag parameter is ignored.
        /// Its GetTags and GetScreenTags pair below also return empty arrays.
        /// </summary>
        public object Func____465176b3_3749_4a80_a11b_5b6d1c2be7ae(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return global::LanguageEditor.LanguageRuntime.GetValue("Local or Remote");
        }
        public ITagProperty[] GetTags465176b3_3749_4a80_a11b_5b6d1c2be7ae()
        {
            return new ITagProperty[]
            {

            };
        }
        public ITagProperty[] GetScreenTags465176b3_3749_4a80_a11b_5b6d1c2be7ae()
        {
            return new ITagProperty[]
            {

            };
        }

        /// <summary>
        /// The sender is not used. The only work is handing the name "Startup" to
        /// RunServiceClientHelper.RunServiceClient.
        /// </summary>
        public void Startup(ILogicalUnit sender)
        {
            RunServiceClientHelper.RunServiceClient("Startup");
        }
        #endregion
    }
}
