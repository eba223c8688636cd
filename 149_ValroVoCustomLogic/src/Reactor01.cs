/*
 * Connects one screen's script logic to its host document. The Document setter captures the window
 * and three named graphic objects, and the window is kept in a static field, so every instance
 * shares whichever window was assigned last. The single screen variable fLevel is set and read by
 * name, and its setter raises the changing and changed events around each replacement. The
 * generated expression function and its tag lists read or expose fLevel, and Dispose releases the
 * graphic objects and clears the window reference.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media.Effects;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Collections.Concurrent;

using Graphics;
using Graphics.Objects.ScriptObjects;

using Kernel;
using Kernel.AppClient;
using Kernel.Tag;
using Kernel.Logic;

namespace ValroVo.CustomLogic
{
    //@{Helper Function Declarations}
//#{Helper Function Declarations} Begin
//#{Helper Function Declarations} End

    public class Reactor01 :
        IDocumentLogic,
        IDisposable
    {

    //#{_Custom} Begin
    //#{_Custom} End

    //@{Helper Function Definitions}
//#{Helper Function Definitions} Begin
//#{Helper Function Definitions} End
    
        //
        // ValroVo window 
        //
        private static IGWindow m_oWindow;
        private static bool IsRunningWeb;
        /// <summary>
        /// Returns null until the Document setter has run, and after Dispose has cleared it.
        /// </summary>
        private static IGWindow Window
        {
            get { return m_oWindow; }
        }

        //s1:: Functions and subroutines for the Window
        // s1_Begin
        private static double Width { get { return m_oWindow.Width; } set { m_oWindow.Width = value; } }
        /// <summary>
        /// Like Width, these properties read and write straight through to the shared window, so
        /// using them before Document is assigned dereferences a null m_oWindow and throws
        /// NullReferenceException.
        /// </summary>
        private static double Height { get { return m_oWindow.Height; } set { m_oWindow.Height = value; } }
        private static double Left { get { return m_oWindow.Left; } set { m_oWindow.Left = value; } }
        private static double Top { get { return m_oWindow.Top; } set { m_oWindow.Top = value; } }
        private static string Title { get { return m_oWindow.Title; } set { m_oWindow.Title = value; } }
        
        /// <summary>
        /// Each action is forwarded unchanged to the shared window and carries the same
        /// precondition as the properties above.
        /// </summary>
        private static void Maximize() { m_oWindow.Maximize(); }
        private static void Minimize() { m_oWindow.Minimize(); }
        private static void Restore() { m_oWindow.Restore(); }
        private static void Close() { m_oWindow.Close(); }
        private static void Print(string title) { m_oWindow.Print(title); }
        // s1_End


    
    //*{Object Private}
//#{Object Private} Begin
//#{Object Private} End
        private IBitmap m_Image1;
        /// <summary>
        /// Filled by the Document setter through an as-cast, so a field stays null when the named
        /// object is missing or has a different type.
        /// </summary>
        private IRectangle m_Rectangle1;
        private ILabel m_Label1;

        //@Object:Image1
        /// <summary>
        /// Refers to the Image1 named graphic object on ValroVo screen.
        /// </summary>
        private IBitmap Image1
        {
            get { return m_Image1; }
        }

        //@Object:Rectangle1
        /// <summary>
        /// Refers to the Rectangle1 named graphic object on ValroVo screen.
        /// </summary>
        private IRectangle Rectangle1
        {
            get { return m_Rectangle1; }
        }

        //@Object:Label1
        /// <summary>
        /// Refers to the Label1 named graphic object on ValroVo screen.
        /// </summary>
        private ILabel Label1
        {
            get { return m_Label1; }
        }



        //@{Declaration}
        // Refer to fLevel as es screen variable.
        private ScriptTagWrapper m_fLevel = ScriptTagWrapper.Default;
        private ScriptTagWrapper fLevel
        {
            get
            {
                return m_fLevel;
            }
            set
            {
                // Wrappers are compared only by _Name, so assigning another wrapper with the same
                // name keeps the old one and raises no events. The changing event fires before the
                // swap and the changed event after it. A null value throws here when _Name is
                // read.
                if(m_fLevel._Name != value._Name)
                {
                    OnScreenTagChanging("fLevel");
                    m_fLevel = value;
                    OnScreenTagChanged("fLevel");
                }
            }
        }



        //@{LogicBlocks}
        //@{Overridden Methods}

        //#{Overridden Methods} Begin
//#{Overridden Methods} End

        //@{Public Methods}

        //#{Public Methods} Begin

//#{Public Methods} End


        //@{Properties}
        public IGDocumentWrapper Document
        {
            set
            {
                // Because m_oWindow is static, assigning a new document also changes the window
                // seen by every other instance.
                m_oWindow = value.getWindow();
                m_Image1 = value.getScriptGraphicObjectByName("Image1") as IBitmap;
                m_Rectangle1 = value.getScriptGraphicObjectByName("Rectangle1") as IRectangle;
                m_Label1 = value.getScriptGraphicObjectByName("Label1") as ILabel;
            }
        }
        //
        // Screen Variables
        //
        public void setScreenTag(string varName, ScriptTagWrapper tag)
        {
            // The name is upper-cased, so "flevel" and "fLevel" both match. Any other name is
            // ignored without error.
            if(varName.ToUpper() == "FLEVEL")
            {
                fLevel = tag;
            }
        }

        public ScriptTagWrapper getScreenTag(string varName)
        {
            if(varName.ToUpper() == "FLEVEL")
            {
                return fLevel;
            }
            // Callers get null for any name other than fLevel.
            return null;
        }
        //
        // Screen constants/properties
        //
        public object getScreenTagValue(string screenTagExpr)
        {
            try 
            {
                string[] parts = {screenTagExpr};
                // Without a dot, parts keeps the whole expression as its only element.
                if (screenTagExpr.Contains('.'))
                    parts = screenTagExpr.Split('.');
                // Example: "#fLevel.Value" splits into "#fLevel" and "Value". Removing '#' gives
                // "fLevel". If the tag's _Name were "Area/Tank1", the last path segment "Tank1" is
                // taken, and the loop below builds "Tank1.Value".
                string refString = getScreenTag(parts[0].Replace('#'.ToString(), ""))._Name.Split('/').Last();
                if(parts.Length > 1)
                {
                    for (int i = 1; i < parts.Length; i++)
                    {
                        refString = refString + "." + parts[i];
                    }
                }
                // The rebuilt reference is passed on for normalization, and its result is returned
                // as is.
                return ScreenTagItem.NormalizeRuntimeCall(refString);
            }
            catch{}
            // Reached whenever a step throws. For example, an unknown variable makes getScreenTag
            // return null, and reading _Name then throws inside the try.
            return null;
        }

        //
        // Screen variable events
        //
        public event ScreenTagChangingHandler ScreenTagChanging;
        public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler)
        {
            if (ScreenTagChanging == null)
            {
                ScreenTagChanging += handler;
            }
            else
            {
                // Any existing entry for the same method and target is removed first, so
                // registering one handler twice still leaves a single subscription.
                UnregisterOnScreenTagChanging(handler);
                ScreenTagChanging += handler;
            }
        }
        public void UnregisterOnScreenTagChanging(ScreenTagChangingHandler handler)
        {
            if (ScreenTagChanging != null)
            {
                // GetInvocationList returns an array, so removing delegates from the event inside
                // the loop does not disturb the iteration. Matching on Method and Target also
                // catches a separately created delegate for the same method on the same object.
                foreach(Delegate d in ScreenTagChanging.GetInvocationList())
                {
                    if(d.Method == handler.Method && d.Target == handler.Target)
                    {
                        ScreenTagChanging -= (ScreenTagChangingHandler)d;
                    }
                }
            }
        }
        private void OnScreenTagChanging(string screenTag)
        {
            if (ScreenTagChanging != null)
            {
                // Listeners receive only the variable's name, not its old or new wrapper.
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
                // Same deduplicating registration as for ScreenTagChanging.
                UnregisterOnScreenTagChanged(handler);
                ScreenTagChanged += handler;
            }
        }
        public void UnregisterOnScreenTagChanged(ScreenTagChangedHandler handler)
        {
            if (ScreenTagChanged != null)
            {
                // Same matching by method and target as UnregisterOnScreenTagChanging.
                foreach(Delegate d in ScreenTagChanged.GetInvocationList())
                {
                    if(d.Method == handler.Method && d.Target == handler.Target)
                    {
                        ScreenTagChanged -= (ScreenTagChangedHandler)d;
                    }
                }
            }
        }
        private void OnScreenTagChanged(string screenTag)
        {
            if (ScreenTagChanged != null)
            {
                // Raised after m_fLevel has been replaced, so handlers read the new wrapper.
                ScreenTagChanged(screenTag);
            }
        }

        //*{Cleanup}
        public void Dispose()
        {
            if (m_Image1 != null)
            {
                // Each field is set to null after disposal, so a second Dispose call skips objects
                // already released.
                m_Image1.Dispose();            
                m_Image1 = null;
            }
            if (m_Rectangle1 != null)
            {
                m_Rectangle1.Dispose();            
                m_Rectangle1 = null;
            }
            if (m_Label1 != null)
            {
                m_Label1.Dispose();            
                m_Label1 = null;
            }
            if (m_oWindow != null)
            {
                // The window itself is not disposed; only the shared static reference is cleared,
                // which affects every instance.
                m_oWindow = null;
            }

            //#{Cleanup} Begin

            //#{Cleanup} End
        }

//#{_Reserved} Begin
//#{_Reserved} End
        //@ExpressionText: No Text Defined
        public object Func____10edcd0c_d21d_4d67_a6e8_b979e90f537d(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            // The expression evaluates to fLevel's current value, whatever is passed in.
            return fLevel.Value;
        }
        
        public ITagProperty[] GetTags10edcd0c_d21d_4d67_a6e8_b979e90f537d()
        {
            // An empty array means the expression depends on no tags outside the screen.
            ITagProperty[] tagProperties = new ITagProperty[0];
            return tagProperties;
        }

        public ITagProperty[] GetScreenTags10edcd0c_d21d_4d67_a6e8_b979e90f537d()
        {
            ITagProperty[] tagProperties = new ITagProperty[1];
            // fLevel's subscribed property is listed as the expression's only screen-tag
            // dependency.
            tagProperties[0] = fLevel.GetSubscribedProperty();
            
            return tagProperties;
        }
        
        //s2:: Function or Subroutine au for Window_Startup
        //@Window:Startup
        public void Startup(ILogicalUnit sender)
        {
            //@{Startup}
            //s2_Begin
            RunServiceClientHelper.RunServiceClient("Startup");
            //s2_End
        }


    }
}
