/*
 * Binds a screen document's window, a scatter graph and two labels by name, and keeps three named
 * screen-tag slots that the host sets and reads by case-insensitive name. Replacing a slot with a
 * tag of a different name raises ScreenTagChanging before the swap and ScreenTagChanged after it.
 * getScreenTagValue turns a dotted expression, whose first part names a slot, into a runtime
 * expression built from the last path segment of that slot's tag name. The Func____, GetTags and
 * GetScreenTags members return the date tag values or a language lookup, together with the
 * subscribed properties those values depend on. The Document setter must run before the window
 * helpers or Dispose have anything to act on.
 */
using System;
using System.Linq;
using Graphics.Objects.ScriptObjects;
using Kernel.Tag;
using ZentaDex.Libs;
using System.Windows;
using Graphics;

namespace ValroVo.CustomLogic
{
    public class ScrChartHistTpl01 : IDocumentLogic, IDisposable
    {
        /// <summary>
        /// Static, so every instance shares one window: the most recently assigned document's
        /// window is the one all instances use, and Dispose on any instance clears it for all.
        /// </summary>
        private static IGWindow m_oWindow;
        private static bool IsRunningWeb;
        private IScatterGraph m_LineChart1;
        private ILabel m_Label1;
        private ILabel m_Label2;

        public IGDocumentWrapper Document
        {
            set
            {
                // An explicit cast leaves a field null when the lookup returns null, and throws if
                // the object found is of another type.
                m_oWindow = value.getWindow();
                m_LineChart1 = (IScatterGraph)value.getScriptGraphicObjectByName("LineChart1");
                m_Label1 = (ILabel)value.getScriptGraphicObjectByName("Label1");
                m_Label2 = (ILabel)value.getScriptGraphicObjectByName("Label2");
            }
        }

        /// <summary>
        /// These helpers dereference the shared window directly, so they throw
        /// NullReferenceException when called before Document is set or after Dispose.
        /// </summary>
        private static IGWindow Window
        {
            get { return m_oWindow; }
        }
        private static double Width
        {
            get { return m_oWindow.Width; }
            set { m_oWindow.Width = value; }
        }
        private static double Height
        {
            get { return m_oWindow.Height; }
            set { m_oWindow.Height = value; }
        }
        private static double Left
        {
            get { return m_oWindow.Left; }
            set { m_oWindow.Left = value; }
        }
        private static double Top
        {
            get { return m_oWindow.Top; }
            set { m_oWindow.Top = value; }
        }
        private static string Title
        {
            get { return m_oWindow.Title; }
            set { m_oWindow.Title = value; }
        }
        private static void Maximize()
        {
            m_oWindow.Maximize();
        }
        private static void Minimize()
        {
            m_oWindow.Minimize();
        }
        private static void Restore()
        {
            m_oWindow.Restore();
        }
        private static void Close()
        {
            m_oWindow.Close();
        }
        private static void Print(String title)
        {
            m_oWindow.Print(title);
        }

        private IScatterGraph LineChart1 { get { return m_LineChart1; } }
        private ILabel Label1 { get { return m_Label1; } }
        private ILabel Label2 { get { return m_Label2; } }
        #region Image Outside
        private ScriptTagWrapper m_tagTrend = ScriptTagWrapper.Default;
        private ScriptTagWrapper m_startDate = ScriptTagWrapper.Default;
        private ScriptTagWrapper m_endDate = ScriptTagWrapper.Default;
        /// <summary>
        /// Only _Name is compared, so assigning another wrapper with the same name keeps the old
        /// instance and raises no events; a name change raises Changing, swaps, then raises
        /// Changed.
        /// </summary>
        private ScriptTagWrapper tagTrend { get { return m_tagTrend; } set { if (m_tagTrend._Name != value._Name) { OnScreenTagChanging("tagTrend"); m_tagTrend = value; OnScreenTagChanged("tagTrend"); } } }
        private ScriptTagWrapper startDate { get { return m_startDate; } set { if (m_startDate._Name != value._Name) { OnScreenTagChanging("startDate"); m_startDate = value; OnScreenTagChanged("startDate"); } } }
        private ScriptTagWrapper endDate { get { return m_endDate; } set { if (m_endDate._Name != value._Name) { OnScreenTagChanging("endDate"); m_endDate = value; OnScreenTagChanged("endDate"); } } }

        public void setScreenTag(String varName, ScriptTagWrapper tag)
        {
            // Upper-casing makes "startdate" and "StartDate" match the same slot; unknown names
            // are ignored without error.
            switch (varName.ToUpper())
            {
                case "TAGTREND": tagTrend = tag; break;
                case "STARTDATE": startDate = tag; break;
                case "ENDDATE": endDate = tag; break;
                default: break;
            }
        }

        public ScriptTagWrapper getScreenTag(String varName)
        {
            switch (varName.ToUpper())
            {
                case "TAGTREND": return tagTrend;
                case "STARTDATE": return startDate;
                case "ENDDATE": return endDate;
            }
            // Unknown names yield null, which makes getScreenTagValue's ._Name access throw and
            // return null.
            return null;
        }
        #endregion

        /// <summary>
        /// Get Screen Tag Value
        /// </summary>
        /// <param name="screenTagExpr">Screen Tag Full Expression</param>
        /// <returns></returns>
        public object getScreenTagValue(string screenTagExpr)
        {
            try
            {
                // Example: "#tagTrend.Value" splits into ["#tagTrend","Value"]; every '#' is
                // stripped from the first part, and if the tagTrend slot's _Name is "Area/Pump1"
                // the result is "Pump1.Value".
                string[] names = new string[] { screenTagExpr };
                if (screenTagExpr.Contains('.'))
                {
                    names = screenTagExpr.Split('.');
                }
                var tagExpr = this.getScreenTag(names[0].Replace('#'.ToString(), ""))._Name.Split('/').Last();
                if (names.Length > 1)
                {
                    for (var i = 1; i < names.Length; i++)
                    {
                        tagExpr += string.Format(".{0}", names[i]);
                    }
                }
                // The rebuilt expression is handed to ScreenTagItem.NormalizeRuntimeCall and its
                // result is returned as is; any exception along the way is swallowed and null is
                // returned.
                object val = ScreenTagItem.NormalizeRuntimeCall(tagExpr);
                return val;
            }
            catch { }
            return null;
        }

        #region ScreenTagChanging event handling
        //definition
        public event ScreenTagChangingHandler ScreenTagChanging;
        /// <summary>
        /// Removing any matching handler before adding keeps a handler from being registered twice,
        /// so repeated registration still invokes it once per event.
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
                foreach (var d in ScreenTagChanging.GetInvocationList())
                {
                    // Comparing Method and Target matches a separately created delegate for the
                    // same method on the same object, not just the identical delegate instance.
                    if (d.Method == handler.Method && d.Target == handler.Target)
                    {
                        ScreenTagChanging -= (ScreenTagChangingHandler)d;
                    }
                }
            }
        }

        //raise event
        private void OnScreenTagChanging(String screenTag)
        {
            // Handlers run synchronously inside the property setter, so an exception from one
            // escapes before the slot is reassigned.
            if (ScreenTagChanging != null)
                ScreenTagChanging(screenTag);
        }
        #endregion

        #region ScreenTagChanged event handling
        //definition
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
                foreach (var d in ScreenTagChanged.GetInvocationList())
                {
                    if (d.Method == handler.Method && d.Target == handler.Target)
                    {
                        ScreenTagChanged -= (ScreenTagChangedHandler)d;
                    }
                }
            }
        }

        //raise event
        private void OnScreenTagChanged(String screenTag)
        {
            // Raised after the new tag is stored, so handlers reading the slot see the new
            // wrapper.
            if (ScreenTagChanged != null)
                ScreenTagChanged(screenTag);
        }
        #endregion

        #region IDisposable Image
        /// <summary>
        /// Each graphic object is disposed through IAbstractGObject and its field nulled, so a
        /// second call does nothing; the window is only detached, not closed.
        /// </summary>
        public void Dispose()
        {
            if (m_LineChart1 != null)
            {
                ((IAbstractGObject)m_LineChart1).Dispose();
                m_LineChart1 = null;
            }
            if (m_Label1 != null)
            {
                ((IAbstractGObject)m_Label1).Dispose();
                m_Label1 = null;
            }
            if (m_Label2 != null)
            {
                ((IAbstractGObject)m_Label2).Dispose();
                m_Label2 = null;
            }
            if(m_oWindow != null)
            {
                m_oWindow = null;
            }
        }
        #endregion

        public void OnOpen(Kernel.Logic.ILogicalUnit sender)
        {
            // Writes both date tag values to SVApplications.Output, then reads them as DateTime to
            // take the span from start to end.
            SVApplications.Output((string)startDate.Value);
            SVApplications.Output((string)endDate.Value);
            DateTime start = (DateTime)startDate.Value;
            TimeSpan diff = (DateTime)endDate.Value - start;
        }
        public ITagProperty[] GetTagscd8003d4_140a_4c08_82cb_aec5bdbad072() { return new ITagProperty[] { }; }
        public ITagProperty[] GetScreenTagscd8003d4_140a_4c08_82cb_aec5bdbad072()
        {
            // The array always has two entries; an exception from startDate leaves both null, one
            // from endDate leaves only the second null, and the exception is not rethrown.
            ITagProperty[] tags = new ITagProperty[2];
            try
            {
                tags[0] = startDate.GetSubscribedProperty();
                tags[1] = endDate.GetSubscribedProperty();
            }
            catch (Exception) { }
            return tags;
        }
        /// <summary>
        /// Returns the runtime language value stored under the key "Line Chart"; it depends on no
        /// tags, so its companion arrays are empty.
        /// </summary>
        public object Func____a94e8e0b_4077_4ab5_91ad_d00b0676a61a(ITagProperty[] Dynamic_Tag_Var_For_Script) { return LanguageEditor.LanguageRuntime.GetValue("Line Chart"); }
        public ITagProperty[] GetTagsa94e8e0b_4077_4ab5_91ad_d00b0676a61a() { return new ITagProperty[] { }; }
        public ITagProperty[] GetScreenTagsa94e8e0b_4077_4ab5_91ad_d00b0676a61a() { return new ITagProperty[] { }; }
        /// <summary>
        /// Returns the current endDate value; the matching GetScreenTags member lists endDate's
        /// subscribed property so the value can be refreshed when that tag changes.
        /// </summary>
        public object Func____b3a010be_8a26_4549_91ed_4d37a9dc23ad(ITagProperty[] Dynamic_Tag_Var_For_Script) { return endDate.Value; }
        public ITagProperty[] GetTagsb3a010be_8a26_4549_91ed_4d37a9dc23ad() { return new ITagProperty[] { }; }
        public ITagProperty[] GetScreenTagsb3a010be_8a26_4549_91ed_4d37a9dc23ad() { return new ITagProperty[] { endDate.GetSubscribedProperty() }; }
        /// <summary>
        /// Same pattern as the endDate function, for startDate.
        /// </summary>
        public object Func____b033760d_7280_42e7_9a49_ac51c61510b0(ITagProperty[] Dynamic_Tag_Var_For_Script) { return startDate.Value; }
        public ITagProperty[] GetTagsb033760d_7280_42e7_9a49_ac51c61510b0() { return new ITagProperty[] { }; }
        public ITagProperty[] GetScreenTagsb033760d_7280_42e7_9a49_ac51c61510b0() { return new ITagProperty[] { startDate.GetSubscribedProperty() }; }
        /// <summary>
        /// Passes "Startup" to RunServiceClientHelper.RunServiceClient and does nothing else.
        /// </summary>
        public void Startup(Kernel.Logic.ILogicalUnit sender)
        {
            Kernel.AppClient.RunServiceClientHelper.RunServiceClient("Startup");
        }
    }
}
