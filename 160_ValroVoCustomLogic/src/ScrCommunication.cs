using Graphics;
using Graphics.Objects.ScriptObjects;
using Kernel.Tag;
using Kernel.Alarm;
using Kernel.Logic;
using Graphics.Objects;
using Kernel.Security;
using System.Linq;
using System;
using Kernel.AppClient;

namespace ValroVo.CustomLogic
{
    public class ScrCommunication : IDocumentLogic, IDisposable
    {
        /// <summary>
        /// Static, so all instances share one window. Setting Document on any instance replaces the
        /// window for all of them.
        /// </summary>
        private static IGWindow m_oWindow;
        /// <summary>
        /// Returns the current window object.
        /// </summary>
        private static IGWindow Window { get { return m_oWindow; } }
        /// <summary>Gets or sets the Width.</summary>
        private static double Width
        { get { return m_oWindow.Width; } set { m_oWindow.Width = value; } }
        /// <summary>Gets or sets the Height.</summary>
        private static double Height
        { get { return m_oWindow.Height; } set { m_oWindow.Height = value; } }
        /// <summary>Gets or sets the Left.</summary>
        private static double Left
        { get { return m_oWindow.Left; } set { m_oWindow.Left = value; } }
        /// <summary>Gets or sets the Top.</summary>
        private static double Top
        { get { return m_oWindow.Top; } set { m_oWindow.Top = value; } }
        /// <summary>Gets or sets the Title.</summary>
        private static string Title
        { get { return m_oWindow.Title; } set { m_oWindow.Title = value; } }
        /// <summary>Maximizes the window.</summary>
        private static void Maximize() { m_oWindow.Maximize(); }
        /// <summary>Minimizes the window.</summary>
        private static void Minimize() { m_oWindow.Minimize(); }
        /// <summary>Restores the window to the previous state.</summary>
        private static void Restore() { m_oWindow.Restore(); }
        /// <summary>Closes the window.</summary>
        private static void Close() { m_oWindow.Close(); }
        /// <summary>Prints the window with title.</summary>
        private static void Print(string title) { m_oWindow.Print(title); }
        /// <summary>Prints the window to the printer.</summary>
        private static void PrintTo(string printerName) { m_oWindow.PrintTo(printerName); }
        /// <summary>
        /// Gets the Group Box 2.
        /// </summary>
        private IGroupbox GroupBox2 { get { return m_GroupBox2; } }
        /// <summary>
        /// The group box is bound and disposed along with the other screen objects below.
        /// </summary>
        private IGroupbox m_GroupBox2;
        /// <summary>
        /// Gets the Bitmap 17.
        /// </summary>
        private IBitmap Bitmap17 { get { return m_Bitmap17; } }
        /// <summary>
        /// Gets the image Bitmap 1.
        /// </summary>
        private IBitmap Bitmap1 { get { return m_Bitmap1; } }
        /// <summary>
        /// Gets the image Bitmap 2.
        /// </summary>
        private IBitmap Bitmap2 { get { return m_Bitmap2; } }
        /// <summary>
        /// Gets the image Bitmap 3.
        /// </summary>
        private IBitmap Bitmap3 { get { return m_Bitmap3; } }
        /// <summary>
        /// Gets the image Bitmap 4.
        /// </summary>
        private IBitmap Bitmap4 { get { return m_Bitmap4; } }
        /// <summary>
        /// Gets the image Bitmap 5.
        /// </summary>
        private IBitmap Bitmap5 { get { return m_Bitmap5; } }
        /// <summary>
        /// Gets the image Bitmap 6.
        /// </summary>
        private IBitmap Bitmap6 { get { return m_Bitmap6; } }
        /// <summary>
        /// Gets the image Bitmap 7.
        /// </summary>
        private IBitmap Bitmap7 { get { return m_Bitmap7; } }
        /// <summary>
        /// Gets the image Bitmap 9.
        /// </summary>
        private IBitmap Bitmap9 { get { return m_Bitmap9; } }
        /// <summary>
        /// Gets the image Bitmap 10.
        /// </summary>
        private IBitmap Bitmap10 { get { return m_Bitmap10; } }
        /// <summary>
        /// Gets the image Bitmap 11.
        /// </summary>
        private IBitmap Bitmap11 { get { return m_Bitmap11; } }
        /// <summary>
        /// Gets the label Label 5.
        /// </summary>
        private ILabel Label5 { get { return m_Label5; } }
        /// <summary>
        /// Gets the label Label 7.
        /// </summary>
        private ILabel Label7 { get { return m_Label7; } }
        /// <summary>
        /// Gets the image Bitmap 12.
        /// </summary>
        private IBitmap Bitmap12 { get { return m_Bitmap12; } }
        /// <summary>
        /// Gets the label Label 3.
        /// </summary>
        private ILabel Label3 { get { return m_Label3; } }
        /// <summary>
        /// Gets the image Bitmap 14.
        /// </summary>
        private IBitmap Bitmap14 { get { return m_Bitmap14; } }
        /// <summary>
        /// Gets the image Bitmap 15.
        /// </summary>
        private IBitmap Bitmap15 { get { return m_Bitmap15; } }
        /// <summary>
        /// Gets the label Label 8.
        /// </summary>
        private ILabel Label8 { get { return m_Label8; } }
        /// <summary>
        /// Gets the image Bitmap 16.
        /// </summary>
        private IBitmap Bitmap16 { get { return m_Bitmap16; } }
        /// <summary>
        /// Gets the label Label 1.
        /// </summary>
        private ILabel Label1 { get { return m_Label1; } }
        /// <summary>
        /// Gets the image Bitmap 19.
        /// </summary>
        private IBitmap Bitmap19 { get { return m_Bitmap19; } }
        /// <summary>
        /// Gets the image Bitmap 21.
        /// </summary>
        private IBitmap Bitmap21 { get { return m_Bitmap21; } }
        /// <summary>
        /// Gets the image Bitmap 22.
        /// </summary>
        private IBitmap Bitmap22 { get { return m_Bitmap22; } }
        /// <summary>
        /// Gets the image Bitmap 23.
        /// </summary>
        private IBitmap Bitmap23 { get { return m_Bitmap23; } }
        /// <summary>
        /// Gets the image Bitmap 24.
        /// </summary>
        private IBitmap Bitmap24 { get { return m_Bitmap24; } }
        /// <summary>
        /// Gets the label Label 2.
        /// </summary>
        private ILabel Label2 { get { return m_Label2; } }
        /// <summary>
        /// Gets the label Label 10.
        /// </summary>
        private ILabel Label10 { get { return m_Label10; } }
        /// <summary>
        /// Gets the image Bitmap 26.
        /// </summary>
        private IBitmap Bitmap26 { get { return m_Bitmap26; } }
        /// <summary>
        /// Gets the image Bitmap 25.
        /// </summary>
        private IBitmap Bitmap25 { get { return m_Bitmap25; } }
        /// <summary>
        /// Gets the label Label 11.
        /// </summary>
        private ILabel Label11 { get { return m_Label11; } }
        /// <summary>
        /// Gets the image Bitmap 18.
        /// </summary>
        private IBitmap Bitmap18 { get { return m_Bitmap18; } }
        /// <summary>
        /// Gets the image Image 1.
        /// </summary>
        private IBitmap Image1 { get { return m_Image1; } }
        /// <summary>
        /// Gets the image Image 2.
        /// </summary>
        private IBitmap Image2 { get { return m_Image2; } }
        /// <summary>
        /// Gets the ellipse Ellipse 1.
        /// </summary>
        private IEllipse Ellipse1 { get { return m_Ellipse1; } }
        /// <summary>
        /// Gets the image Image 3.
        /// </summary>
        private IBitmap Image3 { get { return m_Image3; } }
        /// <summary>
        /// Gets the image Image 4.
        /// </summary>
        private IBitmap Image4 { get { return m_Image4; } }
        private IBitmap m_Bitmap17;
        private IBitmap m_Bitmap1;
        private IBitmap m_Bitmap2;
        private IBitmap m_Bitmap3;
        private IBitmap m_Bitmap4;
        private IBitmap m_Bitmap5;
        private IBitmap m_Bitmap6;
        private IBitmap m_Bitmap7;
        private IBitmap m_Bitmap9;
        private IBitmap m_Bitmap10;
        private IBitmap m_Bitmap11;
        private ILabel m_Label5;
        private ILabel m_Label7;
        private IBitmap m_Bitmap12;
        private ILabel m_Label3;
        private IBitmap m_Bitmap14;
        private IBitmap m_Bitmap15;
        private ILabel m_Label8;
        private IBitmap m_Bitmap16;
        private ILabel m_Label1;
        private IBitmap m_Bitmap19;
        private IBitmap m_Bitmap21;
        private IBitmap m_Bitmap22;
        private IBitmap m_Bitmap23;
        private IBitmap m_Bitmap24;
        private ILabel m_Label2;
        private ILabel m_Label10;
        private IBitmap m_Bitmap26;
        private IBitmap m_Bitmap25;
        private ILabel m_Label11;
        private IBitmap m_Bitmap18;
        private IBitmap m_Image1;
        private IBitmap m_Image2;
        private IEllipse m_Ellipse1;
        private IBitmap m_Image3;
        private IBitmap m_Image4;

        private static bool IsRunningWeb = false;

        public IGDocumentWrapper Document
        {
            // Binds every object by its name on the screen. Each cast is direct, so an object
            // whose actual type differs from the field's type throws InvalidCastException and
            // stops the remaining bindings.
            set
            {
                // The window is taken first, so it is set even if a later lookup fails.
                m_oWindow = value.getWindow();
                m_GroupBox2 = (IGroupbox)value.getScriptGraphicObjectByName("GroupBox2");
                m_Bitmap17 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap17");
                m_Bitmap1 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap1");
                m_Bitmap2 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap2");
                m_Bitmap3 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap3");
                m_Bitmap4 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap4");
                m_Bitmap5 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap5");
                m_Bitmap6 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap6");
                m_Bitmap7 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap7");
                m_Bitmap9 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap9");
                m_Bitmap10 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap10");
                m_Bitmap11 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap11");
                m_Label5 = (ILabel)value.getScriptGraphicObjectByName("Label5");
                m_Label7 = (ILabel)value.getScriptGraphicObjectByName("Label7");
                m_Bitmap12 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap12");
                m_Label3 = (ILabel)value.getScriptGraphicObjectByName("Label3");
                m_Bitmap14 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap14");
                m_Bitmap15 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap15");
                m_Label8 = (ILabel)value.getScriptGraphicObjectByName("Label8");
                m_Bitmap16 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap16");
                m_Label1 = (ILabel)value.getScriptGraphicObjectByName("Label1");
                m_Bitmap19 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap19");
                m_Bitmap21 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap21");
                m_Bitmap22 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap22");
                m_Bitmap23 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap23");
                m_Bitmap24 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap24");
                m_Label2 = (ILabel)value.getScriptGraphicObjectByName("Label2");
                m_Label10 = (ILabel)value.getScriptGraphicObjectByName("Label10");
                m_Bitmap26 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap26");
                m_Bitmap25 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap25");
                m_Label11 = (ILabel)value.getScriptGraphicObjectByName("Label11");
                m_Bitmap18 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap18");
                m_Image1 = (IBitmap)value.getScriptGraphicObjectByName("Image1");
                m_Image2 = (IBitmap)value.getScriptGraphicObjectByName("Image2");
                m_Ellipse1 = (IEllipse)value.getScriptGraphicObjectByName("Ellipse1");
                m_Image3 = (IBitmap)value.getScriptGraphicObjectByName("Image3");
                m_Image4 = (IBitmap)value.getScriptGraphicObjectByName("Image4");
            }
        }

        /// <summary>Sets the screen tag value.</summary>
        /// <param name="varName">Variable Name</param>
        /// <param name="tag">Tag value</param>
        public void setScreenTag(string varName, ScriptTagWrapper tag)
        {
        }
        /// <summary>Gets screen tag value by ITagProperty interface.</summary>
        /// <param name="varName">Variable Name.</param>
        /// <returns>The screen tag value.</returns>
        public ScriptTagWrapper getScreenTag(string varName)
        {
            // Returns no tag for any name, so lookups that depend on it fall through to their null
            // handling.
            return null;
        }
        /// <summary>Gets screen tag value by key name.</summary>
        /// <param name="screenTagExpr">Variable Name.</param>
        /// <returns>The tag value.</returns>
        public object getScreenTagValue(string screenTagExpr)
        {
            // Any failure on the way, such as a missing lookup result or a null expression, is
            // swallowed, and the method then returns null. Callers therefore cannot tell "no such
            // tag" apart from "lookup failed".
            try
            {
                // With no dot, the whole expression is the single part, so parts[0] is always
                // present.
                var parts = new string[] { screenTagExpr };
                if (screenTagExpr.Contains('.'))
                    parts = screenTagExpr.Split('.');

                // Only the first part is looked up, with every '#' removed. For "#Motor.Speed" the
                // lookup key is "Motor". The result's _Name is read directly, so a null result
                // throws and ends up in the catch below.
                var screenTag = getScreenTag(parts[0].Replace('#'.ToString(), ""))._Name;
                if (String.IsNullOrEmpty(screenTag))
                    return null;

                // Keeps only the text after the last '/'. A name such as "Area/Motor" becomes
                // "Motor", and a name with no '/' is kept whole.
                screenTag = screenTag.Split('/').Last();

                // Adds the remaining member parts back in their original order. "Motor" plus the
                // part "Speed" gives "Motor.Speed" before normalization.
                if (parts.Length > 1)
                    for (int i = 1; i < parts.Length; i++)
                        screenTag = screenTag + "." + parts[i];

                return ScreenTagItem.NormalizeRuntimeCall(screenTag);
            }
            catch
            {
            }

            return null;
        }
        /// <summary>Occurs when [screen tag changing].</summary>
        public event ScreenTagChangingHandler ScreenTagChanging;
        /// <summary>Registers the on screen tag changing event.</summary>
        public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler)
        {
            // Registering is idempotent. If any handlers exist, every copy with the same method
            // and target is removed first, so this handler ends up subscribed exactly once.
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
        /// <summary>Unregisters the on screen tag changing event.</summary>
        public void UnregisterOnScreenTagChanging(ScreenTagChangingHandler handler)
        {
            if (ScreenTagChanging != null)
            {
                // GetInvocationList returns an array, so removing delegates inside the loop does
                // not change the sequence being iterated.
                foreach (var del in ScreenTagChanging.GetInvocationList())
                {
                    // Handlers are matched by method and target, not by delegate instance. A
                    // separately created delegate for the same method on the same object therefore
                    // still matches, and all duplicates are removed.
                    if (del.Method == handler.Method && del.Target == handler.Target)
                    {
                        ScreenTagChanging -= ((ScreenTagChangingHandler)del);
                    }
                }
            }
        }
        /// <summary>Executes when [screen tag changing].</summary>
        private void OnScreenTagChanging(string screenTag)
        {
            // Raising an event that has no subscribers would throw NullReferenceException, hence
            // the check.
            if (ScreenTagChanging != null)
            {
                ScreenTagChanging(screenTag);
            }
        }
        /// <summary>Occurs when [screen tag changed].</summary>
        public event ScreenTagChangedHandler ScreenTagChanged;
        /// <summary>Registers the on screen tag changed event.</summary>
        public void RegisterOnScreenTagChanged(ScreenTagChangedHandler handler)
        {
            // Same rule as for ScreenTagChanging: any earlier copies of this handler are removed
            // before it is added, so it is never invoked twice per change.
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
        /// <summary>Unregisters the on screen tag changed event.</summary>
        public void UnregisterOnScreenTagChanged(ScreenTagChangedHandler handler)
        {
            if (ScreenTagChanged != null)
            {
                // Iterates a copy of the invocation list, so removals in the loop are allowed.
                foreach (var del in ScreenTagChanged.GetInvocationList())
                {
                    if (del.Method == handler.Method && del.Target == handler.Target)
                    {
                        ScreenTagChanged -= ((ScreenTagChangedHandler)del);
                    }
                }
            }
        }
        /// <summary>Executes when [screen tag changed].</summary>
        private void OnScreenTagChanged(string screenTag)
        {
            // Skips the call when no handler is registered, since invoking a null delegate throws.
            if (ScreenTagChanged != null)
            {
                ScreenTagChanged(screenTag);
            }
        }
        /// <summary>
        /// Releases every bound graphic object. Each field is checked for null and then set to
        /// null, so a second call does nothing and objects that were never bound are skipped.
        /// </summary>
        public void Dispose()
        {
            if (m_GroupBox2 != null)
            {
                m_GroupBox2.Dispose();
                m_GroupBox2 = null;
            }
            if (m_Bitmap17 != null)
            {
                m_Bitmap17.Dispose();
                m_Bitmap17 = null;
            }
            if (m_Bitmap1 != null)
            {
                m_Bitmap1.Dispose();
                m_Bitmap1 = null;
            }
            if (m_Bitmap2 != null)
            {
                m_Bitmap2.Dispose();
                m_Bitmap2 = null;
            }
            if (m_Bitmap3 != null)
            {
                m_Bitmap3.Dispose();
                m_Bitmap3 = null;
            }
            if (m_Bitmap4 != null)
            {
                m_Bitmap4.Dispose();
                m_Bitmap4 = null;
            }
            if (m_Bitmap5 != null)
            {
                m_Bitmap5.Dispose();
                m_Bitmap5 = null;
            }
            if (m_Bitmap6 != null)
            {
                m_Bitmap6.Dispose();
                m_Bitmap6 = null;
            }
            if (m_Bitmap7 != null)
            {
                m_Bitmap7.Dispose();
                m_Bitmap7 = null;
            }
            if (m_Bitmap9 != null)
            {
                m_Bitmap9.Dispose();
                m_Bitmap9 = null;
            }
            if (m_Bitmap10 != null)
            {
                m_Bitmap10.Dispose();
                m_Bitmap10 = null;
            }
            if (m_Bitmap11 != null)
            {
                m_Bitmap11.Dispose();
                m_Bitmap11 = null;
            }
            if (m_Label5 != null)
            {
                m_Label5.Dispose();
                m_Label5 = null;
            }
            if (m_Label7 != null)
            {
                m_Label7.Dispose();
                m_Label7 = null;
            }
            if (m_Bitmap12 != null)
            {
                m_Bitmap12.Dispose();
                m_Bitmap12 = null;
            }
            if (m_Label3 != null)
            {
                m_Label3.Dispose();
                m_Label3 = null;
            }
            if (m_Bitmap14 != null)
            {
                m_Bitmap14.Dispose();
                m_Bitmap14 = null;
            }
            if (m_Bitmap15 != null)
            {
                m_Bitmap15.Dispose();
                m_Bitmap15 = null;
            }
            if (m_Label8 != null)
            {
                m_Label8.Dispose();
                m_Label8 = null;
            }
            if (m_Bitmap16 != null)
            {
                m_Bitmap16.Dispose();
                m_Bitmap16 = null;
            }
            if (m_Label1 != null)
            {
                m_Label1.Dispose();
                m_Label1 = null;
            }
            if (m_Bitmap19 != null)
            {
                m_Bitmap19.Dispose();
                m_Bitmap19 = null;
            }
            if (m_Bitmap21 != null)
            {
                m_Bitmap21.Dispose();
                m_Bitmap21 = null;
            }
            if (m_Bitmap22 != null)
            {
                m_Bitmap22.Dispose();
                m_Bitmap22 = null;
            }
            if (m_Bitmap23 != null)
            {
                m_Bitmap23.Dispose();
                m_Bitmap23 = null;
            }
            if (m_Bitmap24 != null)
            {
                m_Bitmap24.Dispose();
                m_Bitmap24 = null;
            }
            if (m_Label2 != null)
            {
                m_Label2.Dispose();
                m_Label2 = null;
            }
            if (m_Label10 != null)
            {
                m_Label10.Dispose();
                m_Label10 = null;
            }
            if (m_Bitmap26 != null)
            {
                m_Bitmap26.Dispose();
                m_Bitmap26 = null;
            }
            if (m_Bitmap25 != null)
            {
                m_Bitmap25.Dispose();
                m_Bitmap25 = null;
            }
            if (m_Label11 != null)
            {
                m_Label11.Dispose();
                m_Label11 = null;
            }
            if (m_Bitmap18 != null)
            {
                m_Bitmap18.Dispose();
                m_Bitmap18 = null;
            }
            if (m_Image1 != null)
            {
                m_Image1.Dispose();
                m_Image1 = null;
            }
            if (m_Image2 != null)
            {
                m_Image2.Dispose();
                m_Image2 = null;
            }
            if (m_Ellipse1 != null)
            {
                m_Ellipse1.Dispose();
                m_Ellipse1 = null;
            }
            if (m_Image3 != null)
            {
                m_Image3.Dispose();
                m_Image3 = null;
            }
            if (m_Image4 != null)
            {
                m_Image4.Dispose();
                m_Image4 = null;
            }
            // The window is only released here, not disposed. The field is static, so clearing it
            // affects every instance of this class, and the window helpers such as Width or Close
            // would then throw until Document is set again.
            if (m_oWindow != null)
            {
                m_oWindow = null;
            }
        }
        /// <summary>
        /// Builds the display text: the fixed prefix "ValroVo " followed by the value of the
        /// first tag passed in. The array is expected in the order that
        /// GetTags7a0dd129_3c66_48a3_ac23_70750589efaf returns, so index 0 is the version tag. For
        /// example, a tag value of 5.2 gives "ValroVo 5.2". An empty array throws
        /// IndexOutOfRangeException here.
        /// </summary>
        public object Func____7a0dd129_3c66_48a3_ac23_70750589efaf(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            // The cast to ScriptVar comes first so that + uses ScriptVar's operator on the tag's
            // script value, not plain string concatenation.
            return (ScriptVar)"ValroVo " + Dynamic_Tag_Var_For_Script[0].ValueScript;
        }

        /// <summary>
        /// Supplies the tags for the matching Func____ method, which shares the same suffix. Their
        /// order here fixes the indexes that method reads, so adding a tag in front of this one
        /// would shift the version tag off index 0.
        /// </summary>
        public ITagProperty[] GetTags7a0dd129_3c66_48a3_ac23_70750589efaf()
        {
            return new ITagProperty[] {
				
				ViewerTagManager.GetTagProperty("ADISRAVALROVOVERSION;0",true)
				
			};
        }
        /// <summary>
        /// The matching expression uses no screen tags, so this returns an empty array, not null.
        /// </summary>
        public ITagProperty[] GetScreenTags7a0dd129_3c66_48a3_ac23_70750589efaf()
        {
            return new ITagProperty[] {
			};
        }

        /// <summary>
        /// Starts the service client once the screen's logical unit starts, passing "Startup" as
        /// the caller label.
        /// </summary>
        public void Startup(ILogicalUnit sender)
        {
            RunServiceClientHelper.RunServiceClient("Startup");
        }
    }
}
