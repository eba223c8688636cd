/*
 * Audit trail screen logic: the host sets Document, which captures the window into a static field
 * shared by every instance and looks up an alarm viewer named "Alarm2". OnOpen sends a "Screen"
 * event naming the current user, and Startup runs a service client call. Screen tag change
 * handlers are registered so that a given method and target appear at most once per event. Dispose
 * releases the viewer and clears the shared window reference.
 */
namespace ValroVo.CustomLogic;

using Graphics;
using Graphics.Objects.ScriptObjects;
using Kernel.Logic;
using Kernel.Tag;
using ZentaDex.Libs;
using System;
using System.Linq;

public class ScrCFRAuditTrailTpl01 : IDocumentLogic, IDisposable
{
    #region Variables
    /// <summary>
    /// Static, so setting Document or calling Dispose on any instance changes it for all of them;
    /// the wrappers below throw a NullReferenceException until Document has been set.
    /// </summary>
    private static IGWindow m_oWindow;
    IGAlarmViewer m_Alarm2;
    #endregion

    #region Private Properties
    private static IGWindow Window { get => m_oWindow; }

    private static double Width { get => m_oWindow.Width; set => m_oWindow.Width = value; }

    private static double Height { get => m_oWindow.Height; set => m_oWindow.Height = value; }

    private static double Left { get => m_oWindow.Left; set => m_oWindow.Left = value; }

    private static double Top { get => m_oWindow.Top; set => m_oWindow.Top = value; }

    private static string Title { get => m_oWindow.Title; set => m_oWindow.Title = value; }

    private static void Maximize() { m_oWindow.Maximize(); }

    private static void Minimize() { m_oWindow.Minimize(); }

    private static void Restore() { m_oWindow.Restore(); }

    private static void Close() { m_oWindow.Close(); }

    private static void Print(string title) { m_oWindow.Print(title); }

    IGAlarmViewer Alarm2 => m_Alarm2;
    #endregion

    #region Constructors and Destructors
    public IGDocumentWrapper Document
    {
        set
        {
            m_oWindow = value.getWindow();
            // The cast throws InvalidCastException if the object with that name is not an
            // IGAlarmViewer; a null lookup result stays null.
            m_Alarm2 = (IGAlarmViewer)value.getScriptGraphicObjectByName("Alarm2");
        }
    }
    #endregion

    #region Public Methods and Operators

    /// <summary>
    /// setScreenTag
    /// </summary>
    /// <param name="varName"> varName </param>
    /// <param name="tag"> tag </param>
    public void setScreenTag(string varName, ScriptTagWrapper tag)
    {
    }

    /// <summary>
    /// getScreenTag
    /// </summary>
    /// <param name="varName"> varName </param>
    /// <returns> ScriptTagWrapper </returns>
    public ScriptTagWrapper getScreenTag(string varName) { return null; }
    #endregion

    /// <summary>
    /// Splits a dotted expression, resolves only its first segment as a screen tag and rebuilds the
    /// path from that tag's short name. For example, "#Recipe.Speed" looks up "Recipe"; if its
    /// _Name were "a/b/Recipe", the result would come from normalizing "Recipe.Speed".
    /// </summary>
    public object getScreenTagValue(
    string screenTagExpr)
    {
        try
        {
            var recipeVariableAccess = new[] { screenTagExpr };
            // Without a dot, the single-element array keeps the whole expression as the tag name.
            if (screenTagExpr.Contains('.')) { recipeVariableAccess = screenTagExpr.Split('.'); }
            // Only the text after the last '/' of the resolved name is kept, dropping any path
            // prefix.
            var tag = getScreenTag(recipeVariableAccess[0].Replace('#'.ToString(), ""))._Name
                .Split('/').Last();
            if (recipeVariableAccess.Length > 1)
            {
                for (var i = 1; i < recipeVariableAccess.Length; i++) { tag += "." + recipeVariableAccess[i]; }
            }

            return ScreenTagItem.NormalizeRuntimeCall(tag);
        }
        catch { }

        return null;
    }

    #region Event Definitions
    public event ScreenTagChangingHandler ScreenTagChanging;

    public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler)
    {
        // Removing every existing copy before adding keeps repeated registrations of the same
        // handler from firing it more than once.
        if (ScreenTagChanging == null) { this.ScreenTagChanging += handler; }
        else
        {
            //unregister prior to registering ensuring single assignment
            UnregisterOnScreenTagChanging(handler);
            this.ScreenTagChanging += handler;
        }
    }

    public void UnregisterOnScreenTagChanging(ScreenTagChangingHandler handler)
    {
        if (this.ScreenTagChanging != null)
        {
            foreach (var existing in this.ScreenTagChanging.GetInvocationList())
            {
                // Matching on Method and Target, not delegate identity, also catches a separately
                // created delegate for the same instance method.
                if (existing.Method == handler.Method
                    && existing.Target == handler.Target)
                {
                    // Removing inside the loop is allowed because GetInvocationList returns a
                    // snapshot array.
                    this.ScreenTagChanging -= (ScreenTagChangingHandler)existing;
                }
            }
        }
    }

    /// <summary>
    /// The null-conditional invoke makes raising the event a no-op when nobody is subscribed.
    /// </summary>
    private void OnScreenTagChanging(string screenTag) { this.ScreenTagChanging?.Invoke(screenTag); }

    public event ScreenTagChangedHandler ScreenTagChanged;

    public void RegisterOnScreenTagChanged(ScreenTagChangedHandler handler)
    {
        if (ScreenTagChanged == null) { this.ScreenTagChanged += handler; }
        else
        {
            //unregister prior to registering ensuring single assignment
            UnregisterOnScreenTagChanged(handler);
            this.ScreenTagChanged += handler;
        }
    }

    public void UnregisterOnScreenTagChanged(ScreenTagChangedHandler handler)
    {
        if (this.ScreenTagChanged != null)
        {
            foreach (var existing in this.ScreenTagChanged.GetInvocationList())
            {
                if (existing.Method == handler.Method
                    && existing.Target == handler.Target)
                {
                    this.ScreenTagChanged -= (ScreenTagChangedHandler)existing;
                }
            }
        }
    }

    private void OnScreenTagChanged(string screenTag) { this.ScreenTagChanged?.Invoke(screenTag); }
    #endregion

    #region IDisposable
    /// <summary>
    /// Disposes the alarm viewer and releases the window reference.
    /// </summary>
    public void Dispose()
    {
        // Dispose of Variables here
        if (m_Alarm2 != null)
        {
            m_Alarm2.Dispose();
            m_Alarm2 = null;
        }

        // Clears the shared static reference, so every other instance loses its window too.
        if (m_oWindow != null) { m_oWindow = null; }
    }
    #endregion

    static bool IsRunningWeb;

    public void OnOpen(ILogicalUnit sender)
    {
        // Builds a message of the form "User: <current user> - Consulting Audit Trail" from the
        // CURRENTUSER tag's script value.
        SVEvent.Send("Screen", (string)("User: " + ViewerTagManager.GetTagProperty("CURRENTUSER;0", true).ValueScript +
                                        " - Consulting Audit Trail"));
    }

    #region TAGS
    /// <summary>
    /// The array can contain null, because tCURRENTUSER returns null when the lookup throws.
    /// </summary>
    public ITagProperty[] GetTags2243259e_5658_4b3b_ac41_38e0b3493648() => new ITagProperty[]
    {
        tCURRENTUSER
    };

    ITagProperty tCURRENTUSER
    {
        get
        {
            // Any exception from the tag lookup is discarded, and the getter falls through to
            // return null.
            try { return ViewerTagManager.GetTagProperty("CURRENTUSER;0", true); }
            catch (Exception ex) { }

            return null;
        }
    }

    public ITagProperty[] GetScreenTags2243259e_5658_4b3b_ac41_38e0b3493648() => new ITagProperty[] { };
    #endregion

    public void Startup(ILogicalUnit sender)
    {
        Kernel.AppClient.RunServiceClientHelper.RunServiceClient("Startup");
    }
}
