/*
 * Declares a script dashboard with a config dialog, button visibility, a lock toggle and template
 * insert, save and clear.
 */
using System.Collections.Generic;

namespace Graphics.Objects.ScriptObjects
{
    public interface IGDashboard : IAbstractGObject
    {
        void ShowConfigDialog();
        void ChangeButtonsVisibility(bool isVisible);
        void ChangeLock();
        bool InsertTemplate(string templateName, Dictionary<string, string> dicTags);
        void SaveTemplates();
        void ClearTemplates();
    }
}
