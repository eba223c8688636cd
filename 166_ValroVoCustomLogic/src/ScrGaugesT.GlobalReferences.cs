/*
 * Holds the screen's window and its named controls, fetched from the document by name, plus the
 * screen-tag value lookup and the two screen-tag events. The window is kept in a static field, and
 * the static Width, Height, Left, Top, Title, Maximize, Minimize, Restore, Close and Print members
 * forward straight to it. Each control field is assigned only by the Document setter, so that
 * setter has to run before any control or window member is used. Handlers are added through the
 * Register methods, which keep each handler subscribed once. Dispose releases every control that
 * was found and then clears the shared window.
 */
using Graphics;
using Graphics.Objects.ScriptObjects;
using Kernel.Tag;
using System;
using System.Linq;

namespace ValroVo.CustomLogic
{
    // *** NOTE: any modification to this file is allowed but it will not be taken into consideration, since this file will not be regenerated.

    /// <summary>
    /// Main class for logic scripting
    /// </summary>
    public partial class ScrGaugesT : IDocumentLogic
    {
        #region Referenced Objects definitions

        /// <summary>
        /// Static, so one window is shared by every instance of ScrGaugesT. Setting Document on any
        /// instance replaces it for all of them, and Dispose on any instance clears it for all. The
        /// static window wrappers read this field directly, so they throw NullReferenceException
        /// until Document has been set and again after Dispose.
        /// </summary>
        private static IGWindow m_oWindow;
        private static bool IsRunningWeb;

        /// <summary>
        /// Gets the current window
        /// </summary>
        private static IGWindow Window { get { return m_oWindow; } }

        /// <summary>
        /// Gets or sets the width size
        /// </summary>
        private static double Width { get { return m_oWindow.Width; } set { m_oWindow.Width = value; } }

        /// <summary>
        /// Gets or sets the height size
        /// </summary>
        private static double Height { get { return m_oWindow.Height; } set { m_oWindow.Height = value; } }

        /// <summary>
        /// Gets or sets the left position
        /// </summary>
        private static double Left { get { return m_oWindow.Left; } set { m_oWindow.Left = value; } }

        /// <summary>
        /// Gets or sets the top position
        /// </summary>
        private static double Top { get { return m_oWindow.Top; } set { m_oWindow.Top = value; } }

        /// <summary>
        /// Gets or sets the window title
        /// </summary>
        private static string Title { get { return m_oWindow.Title; } set { m_oWindow.Title = value; } }

        /// <summary>
        /// Maximize the window
        /// </summary>
        private static void Maximize() { m_oWindow.Maximize(); }

        /// <summary>
        /// Minimize the window
        /// </summary>
        private static void Minimize() { m_oWindow.Minimize(); }

        /// <summary>
        /// Restore the window state
        /// </summary>
        private static void Restore() { m_oWindow.Restore(); }

        /// <summary>
        /// Close the window
        /// </summary>
        private static void Close() { m_oWindow.Close(); }

        /// <summary>
        /// Print the window
        /// </summary>
        /// <param name="title">Printer tile job</param>
        private static void Print(string title) { m_oWindow.Print(title); }
        /// <summary>
        /// Each control field starts as null and is written only by the Document setter. Its
        /// read-only property simply returns the field, so code that runs before Document is
        /// assigned, or whose name was not found on the screen, gets null back.
        /// </summary>
        private IBitmap m_Bitmap16;
        private IBitmap Bitmap16
        {
            get { return m_Bitmap16; }
        }

        private IBitmap m_Bitmap31;
        private IBitmap Bitmap31
        {
            get { return m_Bitmap31; }
        }

        private ITextBox m_TextBox1;
        private ITextBox TextBox1
        {
            get { return m_TextBox1; }
        }

        private IButton m_Button1;
        private IButton Button1
        {
            get { return m_Button1; }
        }

        private IButton m_Button2;
        private IButton Button2
        {
            get { return m_Button2; }
        }

        private IBitmap m_Bitmap37;
        private IBitmap Bitmap37
        {
            get { return m_Bitmap37; }
        }

        private ILabel m_Label4;
        private ILabel Label4
        {
            get { return m_Label4; }
        }

        private ILabel m_Label5;
        private ILabel Label5
        {
            get { return m_Label5; }
        }

        private ILabel m_Label6;
        private ILabel Label6
        {
            get { return m_Label6; }
        }

        private IButton m_Button3;
        private IButton Button3
        {
            get { return m_Button3; }
        }

        private IBitmap m_Bitmap7;
        private IBitmap Bitmap7
        {
            get { return m_Bitmap7; }
        }

        private IBitmap m_Bitmap26;
        private IBitmap Bitmap26
        {
            get { return m_Bitmap26; }
        }

        private IBitmap m_Bitmap24;
        private IBitmap Bitmap24
        {
            get { return m_Bitmap24; }
        }

        private IBitmap m_Bitmap25;
        private IBitmap Bitmap25
        {
            get { return m_Bitmap25; }
        }

        private IBitmap m_Bitmap3;
        private IBitmap Bitmap3
        {
            get { return m_Bitmap3; }
        }

        private IBitmap m_Bitmap4;
        private IBitmap Bitmap4
        {
            get { return m_Bitmap4; }
        }

        private IBitmap m_Bitmap23;
        private IBitmap Bitmap23
        {
            get { return m_Bitmap23; }
        }

        private IBitmap m_Bitmap32;
        private IBitmap Bitmap32
        {
            get { return m_Bitmap32; }
        }

        private IBitmap m_Bitmap17;
        private IBitmap Bitmap17
        {
            get { return m_Bitmap17; }
        }

        private IBitmap m_Bitmap10;
        private IBitmap Bitmap10
        {
            get { return m_Bitmap10; }
        }

        private IBitmap m_Bitmap9;
        private IBitmap Bitmap9
        {
            get { return m_Bitmap9; }
        }

        private IBitmap m_Bitmap21;
        private IBitmap Bitmap21
        {
            get { return m_Bitmap21; }
        }

        private IBitmap m_Bitmap14;
        private IBitmap Bitmap14
        {
            get { return m_Bitmap14; }
        }

        private ILabel m_Label1;
        private ILabel Label1
        {
            get { return m_Label1; }
        }

        private IBitmap m_Bitmap15;
        private IBitmap Bitmap15
        {
            get { return m_Bitmap15; }
        }

        private IBitmap m_Bitmap33;
        private IBitmap Bitmap33
        {
            get { return m_Bitmap33; }
        }

        private IBitmap m_Bitmap18;
        private IBitmap Bitmap18
        {
            get { return m_Bitmap18; }
        }

        private ILabel m_Label3;
        private ILabel Label3
        {
            get { return m_Label3; }
        }

        private IBitmap m_Bitmap13;
        private IBitmap Bitmap13
        {
            get { return m_Bitmap13; }
        }

        private IBitmap m_Bitmap22;
        private IBitmap Bitmap22
        {
            get { return m_Bitmap22; }
        }

        private IBitmap m_Bitmap29;
        private IBitmap Bitmap29
        {
            get { return m_Bitmap29; }
        }

        private IBitmap m_Bitmap30;
        private IBitmap Bitmap30
        {
            get { return m_Bitmap30; }
        }

        private IBitmap m_Bitmap20;
        private IBitmap Bitmap20
        {
            get { return m_Bitmap20; }
        }

        private IBitmap m_Bitmap8;
        private IBitmap Bitmap8
        {
            get { return m_Bitmap8; }
        }

        private IBitmap m_Bitmap1;
        private IBitmap Bitmap1
        {
            get { return m_Bitmap1; }
        }

        private IBitmap m_Bitmap2;
        private IBitmap Bitmap2
        {
            get { return m_Bitmap2; }
        }

        private IBitmap m_Bitmap11;
        private IBitmap Bitmap11
        {
            get { return m_Bitmap11; }
        }

        private IBitmap m_Bitmap12;
        private IBitmap Bitmap12
        {
            get { return m_Bitmap12; }
        }

        private IBitmap m_Bitmap27;
        private IBitmap Bitmap27
        {
            get { return m_Bitmap27; }
        }

        private IBitmap m_Bitmap28;
        private IBitmap Bitmap28
        {
            get { return m_Bitmap28; }
        }

        private IBitmap m_Bitmap5;
        private IBitmap Bitmap5
        {
            get { return m_Bitmap5; }
        }

        private IBitmap m_Image1;
        private IBitmap Image1
        {
            get { return m_Image1; }
        }

        /// <summary>
        /// Sets the document this logic belongs to
        /// </summary>
        public IGDocumentWrapper Document
        {
            // Write-only: nothing reads the document back. The window is taken first, and then
            // each control is looked up by its name string. A name the document does not return
            // leaves the field null, because casting a null reference gives null. An object of a
            // different type makes the cast throw InvalidCastException. In that case the
            // assignments after it are skipped, and those fields keep their earlier values.
            set
            { 
               m_oWindow = value.getWindow();
               m_Bitmap16 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap16");
               m_Bitmap31 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap31");
               m_TextBox1 = (ITextBox)value.getScriptGraphicObjectByName("TextBox1");
               m_Button1 = (IButton)value.getScriptGraphicObjectByName("Button1");
               m_Button2 = (IButton)value.getScriptGraphicObjectByName("Button2");
               m_Bitmap37 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap37");
               m_Label4 = (ILabel)value.getScriptGraphicObjectByName("Label4");
               m_Label5 = (ILabel)value.getScriptGraphicObjectByName("Label5");
               m_Label6 = (ILabel)value.getScriptGraphicObjectByName("Label6");
               m_Button3 = (IButton)value.getScriptGraphicObjectByName("Button3");
               m_Bitmap7 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap7");
               m_Bitmap26 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap26");
               m_Bitmap24 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap24");
               m_Bitmap25 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap25");
               m_Bitmap3 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap3");
               m_Bitmap4 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap4");
               m_Bitmap23 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap23");
               m_Bitmap32 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap32");
               m_Bitmap17 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap17");
               m_Bitmap10 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap10");
               m_Bitmap9 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap9");
               m_Bitmap21 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap21");
               m_Bitmap14 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap14");
               m_Label1 = (ILabel)value.getScriptGraphicObjectByName("Label1");
               m_Bitmap15 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap15");
               m_Bitmap33 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap33");
               m_Bitmap18 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap18");
               m_Label3 = (ILabel)value.getScriptGraphicObjectByName("Label3");
               m_Bitmap13 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap13");
               m_Bitmap22 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap22");
               m_Bitmap29 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap29");
               m_Bitmap30 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap30");
               m_Bitmap20 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap20");
               m_Bitmap8 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap8");
               m_Bitmap1 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap1");
               m_Bitmap2 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap2");
               m_Bitmap11 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap11");
               m_Bitmap12 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap12");
               m_Bitmap27 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap27");
               m_Bitmap28 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap28");
               m_Bitmap5 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap5");
               m_Image1 = (IBitmap)value.getScriptGraphicObjectByName("Image1");
            }
        }

        #endregion

        /// <summary>
        /// Sets the specified tag to the variable
        /// </summary>
        /// <param name="varName">Referenced name of the tag</param>
        /// <param name="tag">Tag object</param>
        public void setScreenTag(string varName, ScriptTagWrapper tag)
        {
        }

        /// <summary>
        /// Gets the current tag
        /// </summary>
        /// <param name="varName">Referenced Name of the tag</param>
        public ScriptTagWrapper getScreenTag(string varName)
        {
            return null;
        }

        /// <summary>
        /// Gets a tag runtime value
        /// </summary>
        /// <param name="screenTagExpr">The referenced Tag name</param>
        public object getScreenTagValue(string screenTagExpr)
        {
            // Any exception inside the try, including a null screenTagExpr failing at Contains, is
            // swallowed, and the method returns null.
            try
            {
                // A name without a dot stays a single segment. For example, "#Speed" gives
                // ["#Speed"], while "#Speed.Value" is split into ["#Speed", "Value"]. Splitting on
                // every dot means "a.b.c" yields three segments.
                string[] arrName = new[] { screenTagExpr };
                if (screenTagExpr.Contains('.'))
                {
                    arrName = screenTagExpr.Split('.');
                }
                // Only the first segment is resolved. Every '#' in it is removed, so "#Speed"
                // becomes "Speed". The resolved tag's _Name is then cut at '/', and only the last
                // piece is kept: a name "Folder/Sub/Tag9" becomes "Tag9". An empty or null result
                // from getScreenTag, or a name without '/', follows the same path, and any
                // exception falls to the catch.
                var runtimeName = getScreenTag(arrName[0].Replace('#'.ToString(), ""))._Name.Split('/').Last();
                // The remaining segments are put back in order with dots. Tracing
                // "#Speed.Value.Raw" with a tag named "Folder/Tag9" gives "Tag9.Value.Raw". A
                // single-segment input adds nothing here.
                if (arrName.Length > 1) for (int i = 1; i < arrName.Length; i++) runtimeName += "." + arrName[i];
                // The rebuilt runtime name is handed to ScreenTagItem.NormalizeRuntimeCall, and
                // its result is returned unchanged as object.
                return Kernel.Tag.ScreenTagItem.NormalizeRuntimeCall(runtimeName);
            }
            catch { }
            // Reached only when the try block threw, so callers cannot tell a failed lookup from a
            // tag whose value is null.
            return null;
        }

        /// <summary>
        /// Occurs when a screen tag changes
        /// </summary>
        public event ScreenTagChangingHandler ScreenTagChanging;

        /// <summary>
        /// Register for the ScreenTagChanging event
        /// </summary>
        /// <param name="handler">the handler method</param>
        public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler)
        {
            // With no subscribers, the handler is added directly. Otherwise, any earlier copy with
            // the same method and target is removed first. Registering the same handler twice
            // therefore leaves it subscribed once, and moves it to the end of the invocation
            // order.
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

        /// <summary>
        /// Unregister for the ScreenTagChanging event
        /// </summary>
        /// <param name="handler">The handler method</param>
        public void UnregisterOnScreenTagChanging(ScreenTagChangingHandler handler)
        {
            if (ScreenTagChanging != null)
            {
                // GetInvocationList returns a separate array, so removing handlers from the event
                // inside the loop does not disturb the iteration. Each matching entry in the array
                // is visited, so every duplicate of the handler is removed, not only the first.
                // Matching is by method and target, so a handler for the same method on another
                // object stays subscribed.
                Delegate[] dels = ScreenTagChanging.GetInvocationList();
                foreach (Delegate del in dels)
                {
                    if (del.Method == handler.Method && del.Target == handler.Target)
                    {
                        // The entry is removed by casting it back to the event's delegate type.
                        // Removing a delegate that occurs more than once takes out one occurrence
                        // per call, which the loop repeats for each match.
                        ScreenTagChanging -= (ScreenTagChangingHandler)del;
                    }
                }
            }
        }

        /// <summary>
        /// Raise the ScreenTagChanging event
        /// </summary>
        private void OnScreenTagChanging(string screenTag)
        {
            // Does nothing when no handler is registered. Otherwise every subscriber receives the
            // tag name in registration order, and an exception from one subscriber stops the rest.
            if (ScreenTagChanging != null)
                ScreenTagChanging(screenTag);
        }

        /// <summary>
        /// Occurs when a screen tag has been changed
        /// </summary>
        public event ScreenTagChangedHandler ScreenTagChanged;

        /// <summary>
        /// Register for the ScreenTagChanged event
        /// </summary>
        /// <param name="handler">The handler method</param>
        public void RegisterOnScreenTagChanged(ScreenTagChangedHandler handler)
        {
            // Same rule as RegisterOnScreenTagChanging, but for the changed event: at most one
            // copy of a given method and target pair, placed last.
            if (ScreenTagChanged == null)
            {
                ScreenTagChanged += handler;
            }
            else
            {
                UnregisterOnScreenTagChanged(handler);
               // Runs after the removal, so the handler ends up subscribed exactly once even if it
               // was already present.
               ScreenTagChanged += handler;
            }
        }

        /// <summary>
        /// Unregister for the ScreenTagChanged event
        /// </summary>
        /// <param name="handler">The handler method</param>
        public void UnregisterOnScreenTagChanged(ScreenTagChangedHandler handler)
        {
            if (ScreenTagChanged != null)
            {
                // Works on a snapshot array of subscribers, so removing entries while looping is
                // allowed. Every entry whose method and target equal the handler's is dropped.
                Delegate[] dels = ScreenTagChanged.GetInvocationList();
                foreach (Delegate del in dels)
                {
                    if (del.Method == handler.Method && del.Target == handler.Target)
                    {
                        ScreenTagChanged -= (ScreenTagChangedHandler)del;
                    }
                }
            }
        }

        /// <summary>
        /// Raise the ScreenTagChanged event
        /// </summary>
        private void OnScreenTagChanged(string screenTag)
        {
            // Raised with the tag name only when at least one handler is subscribed.
            if (ScreenTagChanged != null)
                ScreenTagChanged(screenTag);
        }

		/// <summary>
		/// Release all resources used by this logic.
		/// It called by the presentation system once this logic is not in longer scope.
		/// </summary>
        public void Dispose()
        {   
			// Disposes the controls in the same order the Document setter fetched them, skipping
			// any that were never found. The fields still hold their references afterwards. A
			// second call therefore calls Dispose on the same objects again, unless Document is
			// set in between.
			if (Bitmap16 != null)
			    Bitmap16.Dispose();
			if (Bitmap31 != null)
			    Bitmap31.Dispose();
			if (TextBox1 != null)
			    TextBox1.Dispose();
			if (Button1 != null)
			    Button1.Dispose();
			if (Button2 != null)
			    Button2.Dispose();
			if (Bitmap37 != null)
			    Bitmap37.Dispose();
			if (Label4 != null)
			    Label4.Dispose();
			if (Label5 != null)
			    Label5.Dispose();
			if (Label6 != null)
			    Label6.Dispose();
			if (Button3 != null)
			    Button3.Dispose();
			if (Bitmap7 != null)
			    Bitmap7.Dispose();
			if (Bitmap26 != null)
			    Bitmap26.Dispose();
			if (Bitmap24 != null)
			    Bitmap24.Dispose();
			if (Bitmap25 != null)
			    Bitmap25.Dispose();
			if (Bitmap3 != null)
			    Bitmap3.Dispose();
			if (Bitmap4 != null)
			    Bitmap4.Dispose();
			if (Bitmap23 != null)
			    Bitmap23.Dispose();
			if (Bitmap32 != null)
			    Bitmap32.Dispose();
			if (Bitmap17 != null)
			    Bitmap17.Dispose();
			if (Bitmap10 != null)
			    Bitmap10.Dispose();
			if (Bitmap9 != null)
			    Bitmap9.Dispose();
			if (Bitmap21 != null)
			    Bitmap21.Dispose();
			if (Bitmap14 != null)
			    Bitmap14.Dispose();
			if (Label1 != null)
			    Label1.Dispose();
			if (Bitmap15 != null)
			    Bitmap15.Dispose();
			if (Bitmap33 != null)
			    Bitmap33.Dispose();
			if (Bitmap18 != null)
			    Bitmap18.Dispose();
			if (Label3 != null)
			    Label3.Dispose();
			if (Bitmap13 != null)
			    Bitmap13.Dispose();
			if (Bitmap22 != null)
			    Bitmap22.Dispose();
			if (Bitmap29 != null)
			    Bitmap29.Dispose();
			if (Bitmap30 != null)
			    Bitmap30.Dispose();
			if (Bitmap20 != null)
			    Bitmap20.Dispose();
			if (Bitmap8 != null)
			    Bitmap8.Dispose();
			if (Bitmap1 != null)
			    Bitmap1.Dispose();
			if (Bitmap2 != null)
			    Bitmap2.Dispose();
			if (Bitmap11 != null)
			    Bitmap11.Dispose();
			if (Bitmap12 != null)
			    Bitmap12.Dispose();
			if (Bitmap27 != null)
			    Bitmap27.Dispose();
			if (Bitmap28 != null)
			    Bitmap28.Dispose();
			if (Bitmap5 != null)
			    Bitmap5.Dispose();
			// The last control fetched by the Document setter. It is typed as a bitmap, like most
			// of the controls here.
			if (Image1 != null)
			    Image1.Dispose();
            // Clearing the static window affects every instance of ScrGaugesT. The window wrappers
            // throw NullReferenceException from then until Document is assigned again.
            m_oWindow = null;
        }
    }
}
