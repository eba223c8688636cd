using Editors.Controls;
using OPCUAClientEditor.Dialogs;
using System.Collections.Generic;
using System.Linq;

namespace OPCUAClientEditor
{
    /// <summary>
    /// Browsing of an OPC UA server's items for the view's tags grid.
    /// </summary>
    public static class Communication
    {
        /// <summary>
        /// Shows the server's address space (opcUaInfo is "target:port[/server]") and returns the
        /// item picked; the current item when the dialog is cancelled or nothing is picked.
        /// </summary>
        public static string BrowseOpcUA(string opcUaInfo, string currentItem, string docName, bool isAnonymous, string username, string password, string securityMode, string securityPolicy)
        {
            OpcUaTagIntegrationDlg dlg = new OpcUaTagIntegrationDlg(new List<TagsListItem>());
            dlg.Title = docName;
            dlg.FillOpcUaInfo(opcUaInfo, isAnonymous, username, password, securityMode, securityPolicy);
            if (dlg.ShowDialog() != true || dlg.Tags == null)
                return currentItem;

            var picked = dlg.Tags.FirstOrDefault(t => !string.IsNullOrEmpty(t.Item));
            return picked != null ? picked.Item : currentItem;
        }
    }
}
