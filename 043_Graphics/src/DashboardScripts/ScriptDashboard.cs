/*
 * Exposes a GDashboard to scripts through IGDashboard by forwarding each call unchanged to the
 * wrapped dashboard, which is also passed to the ScriptAbstracGObject base.
 */
using Graphics.Objects;
using Graphics.Objects.ScriptObjects;
using System.Collections.Generic;

namespace DashboardScripts
{
    internal class ScriptDashboard : ScriptAbstracGObject, IGDashboard, IAbstractGObject
    {
        private GDashboard dashboard;

        public ScriptDashboard(GDashboard gObject) : base(gObject)
        {
            dashboard = gObject;
        }

        public void ShowConfigDialog()
        {
            // Always passes true to the dashboard's ShowConfigDialog, so scripts cannot choose the
            // other value of that flag.
            dashboard.ShowConfigDialog(true);
        }

        public void ChangeButtonsVisibility(bool visible)
        {
            dashboard.ChangeButtonsVisibility(visible);
        }

        public void ChangeLock()
        {
            dashboard.ChangeLock();
        }

        public bool InsertTemplate(string name, Dictionary<string, string> values)
        {
            // Returns the dashboard's own success result unchanged.
            return dashboard.InsertTemplate(name, values);
        }

        public void SaveTemplates()
        {
            dashboard.SaveTemplates();
        }

        public void ClearTemplates()
        {
            dashboard.ClearTemplates();
        }
    }
}
