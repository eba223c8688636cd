/*
 * Connects a screen document to its window and six bitmap objects, which the Document setter looks
 * up by name. It also turns screen tag expressions into runtime call strings and keeps two tag
 * events whose handlers are registered without duplicates. The window is held in a static field,
 * so the static window helpers work only after a Document has been set on some instance and before
 * Dispose clears it. Dispose frees the bitmaps and drops the window reference.
 */
namespace ValroVo.CustomLogic
{  
    using System;
    using System.Linq;


    using Graphics;
    using Graphics.Objects.ScriptObjects;
    using Kernel.Tag;

    public class ScrArchitecture02 : IDocumentLogic, IDisposable { 

        /// <summary>
        /// This field is static and so shared by every instance: the last Document set wins, and
        /// Dispose on any instance clears it for all of them.
        /// </summary>
        static IGWindow m_oWindow;
        static bool IsRunningWeb;
        
        IBitmap m_Bitmap2;
        IBitmap m_Bitmap3;
        IBitmap m_Bitmap4;
        IBitmap m_Bitmap1;
        IBitmap m_Bitmap6;
        IBitmap m_Bitmap5;
        
        /// <summary>
        /// This property is write-only. Each bitmap is found by its exact name and cast to IBitmap,
        /// and the cast throws if the named object is of some other type.
        /// </summary>
        public IGDocumentWrapper Document {
            set {
                m_oWindow = value.getWindow();
                m_Bitmap2 = ( IBitmap ) value.getScriptGraphicObjectByName("Bitmap2");
                m_Bitmap3 = ( IBitmap ) value.getScriptGraphicObjectByName("Bitmap3");
                m_Bitmap4 = ( IBitmap ) value.getScriptGraphicObjectByName("Bitmap4");
                m_Bitmap1 = ( IBitmap ) value.getScriptGraphicObjectByName("Bitmap1");
                m_Bitmap6 = ( IBitmap ) value.getScriptGraphicObjectByName("Bitmap6");
                m_Bitmap5 = ( IBitmap ) value.getScriptGraphicObjectByName("Bitmap5");
            }
        }
        
        static IGWindow Window { get {return m_oWindow;} } 
        
        /// <summary>
        /// Like the other window helpers, this forwards to the shared window and throws
        /// NullReferenceException if no Document has been set yet or Dispose has already run.
        /// </summary>
        static double Width { 
            get {return m_oWindow.Width;}
            set {m_oWindow.Width = value;}
        } 
        
        static double Height { 
            get {return m_oWindow.Height;}
            set {m_oWindow.Height = value;}
        } 
        
        static double Left { 
            get {return m_oWindow.Left;}
            set {m_oWindow.Left = value;}
        } 
        
        static double Top { 
            get {return m_oWindow.Top;}
            set {m_oWindow.Top = value;}
        } 
        
        static string Title { 
            get {return m_oWindow.Title;}
            set {m_oWindow.Title = value;}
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
        
        IBitmap Bitmap2 {
            get { return m_Bitmap2; }
        }
        
        IBitmap Bitmap3 {
            get { return m_Bitmap3; }
        }
        
        IBitmap Bitmap4 {
            get { return m_Bitmap4; }
        }
        
        IBitmap Bitmap1 {
            get { return m_Bitmap1; }
        }
        
        IBitmap Bitmap6 {
            get { return m_Bitmap6; }
        }
        
        IBitmap Bitmap5 {
            get { return m_Bitmap5; }
        }
        
        public void setScreenTag(string varName, ScriptTagWrapper tag) {
        }
       
        public ScriptTagWrapper getScreenTag(string varName) {
            return null;
        }

        /// <summary>
        /// Example: "#Tank.Level" splits into "#Tank" and "Level". The '#' is removed to give
        /// "Tank", and the last '/' segment of that tag's name (for a name "Area/Tank", that is
        /// "Tank") gets ".Level" appended. "Tank.Level" is then normalised.
        /// </summary>
        public object getScreenTagValue(string screenTagExpr)
        {
            try 
            {
                string[] obj = {screenTagExpr};
                // An expression without a dot stays a one-element array, so only the tag name
                // itself is resolved.
                if (screenTagExpr.Contains('.')) obj = screenTagExpr.Split('.');              
                // Replace removes every '#' in the first segment, not just a leading one.
                string value = getScreenTag(obj[0].Replace('#'.ToString(), ""))._Name.Split('/').Last();
           
                if (obj.Length > 1)
                {
                    for (int i = 1; i < obj.Length; i++)
                    {
                        value += "." + obj[i];
                    }
                } 
                
                return ScreenTagItem.NormalizeRuntimeCall(value);
            }
            catch
            {}

            return null;            
        }
 
        public event ScreenTagChangingHandler ScreenTagChanging;

        /// <summary>
        /// Any existing entry for the same method and target is removed first, so registering the
        /// same handler twice still leaves only one entry.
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
                // GetInvocationList returns a separate array, so removing handlers inside this
                // loop does not disturb the iteration.
                foreach (Delegate h in ScreenTagChanging.GetInvocationList()) 
                {
                    // Handlers are matched by method and target rather than by delegate identity,
                    // so a freshly created delegate for the same method on the same object still
                    // counts as a match.
                    if ((h.Method == handler.Method) && (h.Target == handler.Target))
                    {
                        ScreenTagChanging -= (ScreenTagChangingHandler) h;
                    }
                }
            }
        }
 
        /// <summary>
        /// Handlers run one after another on the calling thread. If one throws, the handlers after
        /// it are not called.
        /// </summary>
        void OnScreenTagChanging(string screenTag) {
            if (ScreenTagChanging != null) {
                ScreenTagChanging.Invoke(screenTag);
            }
        }

        public event ScreenTagChangedHandler ScreenTagChanged;

        /// <summary>
        /// This works like RegisterOnScreenTagChanging: a matching handler is removed before it is
        /// added again, so it is stored only once.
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
                foreach (Delegate h in ScreenTagChanged.GetInvocationList()) 
                {
                    if ((h.Method == handler.Method) && (h.Target == handler.Target))
                    {
                        ScreenTagChanged -= (ScreenTagChangedHandler) h;
                    }
                }
            }
        }
 
        void OnScreenTagChanged(string screenTag) {
            if (ScreenTagChanged != null) {
                ScreenTagChanged.Invoke(screenTag);
            }
        }

        /// <summary>
        /// Each bitmap is disposed and then set to null, so a second Dispose call skips it. The
        /// window itself is not disposed; only the shared reference is cleared.
        /// </summary>
        public void Dispose() 
        {
            if (m_Bitmap2 != null) { 
                m_Bitmap2.Dispose(); 
                m_Bitmap2 = null; 
            }
            
            if (m_Bitmap3 != null) { 
                m_Bitmap3.Dispose(); 
                m_Bitmap3 = null; 
            }
            
            if (m_Bitmap4 != null) { 
                m_Bitmap4.Dispose(); 
                m_Bitmap4 = null; 
            }
            
            if (m_Bitmap1 != null) { 
                m_Bitmap1.Dispose(); 
                m_Bitmap1 = null; 
            }
            
            if (m_Bitmap6 != null) { 
                m_Bitmap6.Dispose(); 
                m_Bitmap6 = null; 
            }
            
            if (m_Bitmap5 != null) { 
                m_Bitmap5.Dispose(); 
                m_Bitmap5 = null; 
            }
            
            if (m_oWindow != null) { 
                m_oWindow = null; 
            }
        }
        
        /// <summary>
        /// The sender is ignored, and the service client is started with the fixed name "Startup".
        /// </summary>
        public void Startup(Kernel.Logic.ILogicalUnit sender) {
            Kernel.AppClient.RunServiceClientHelper.RunServiceClient("Startup");
        }
    }
}
