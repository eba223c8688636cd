/*
 * Describes the Tunneling editor: its name, file extension, document folder, logical-tree
 * settings, version check and document migration. A static list of supported editors, filled by
 * InitializeSupportedEditors, is searched by name without regard to case to resolve an editor
 * type. CheckVersion compares the running assembly's file version with the stored configuration
 * version. UpgradeVersion runs two gated migration steps in order, rebuilding each loaded
 * document's DLL, and in the second step also saving it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Resources;
using ConfigSuite.Configuration;
using DocumentTools;
using Editors;
using TunnelingEditor.FakeEditors;

namespace TunnelingEditor
{
    public class TunEditor : AbstractEditor
    {
   
        /// <summary>
        /// Shared by all instances and null until InitializeSupportedEditors runs;
        /// CreateSupportedEditor enumerates it, so that call must come first.
        /// </summary>
        public static IList<IEditor> SupportedEditors;

        /// <summary>
        /// Clears an existing list instead of replacing it, so repeated calls leave the two entries
        /// without duplicates.
        /// </summary>
        public static void InitializeSupportedEditors()
        {
            if (SupportedEditors == null)
                SupportedEditors  = new List<IEditor>();
            else
                SupportedEditors.Clear();
            SupportedEditors.Add(new NoneEditor());
            SupportedEditors.Add(new AllEditor());
          
        }

        public override string Name => "Tunneling";

        public override string Extention => "tun";

        public override string DocDirectory => "Tunneling";

        /// <summary>
        /// Returns the first supported editor whose Name matches without regard to case, or null
        /// when none does; "Tags" in any case returns null before the search.
        /// </summary>
        private IEditor CreateSupportedEditor(string typeEditor)
        {
            IEditor foundEditor = null;
            if (String.Compare(typeEditor, "Tags", true) == 0)
                return null;
            foreach(IEditor editor in SupportedEditors )
            {
                if (string.Compare(editor.Name, typeEditor, true) == 0)
                {
                    foundEditor = editor;
                    break;
                }
            }
            return foundEditor;
        }
        public override Uri DocumentIconUri => null;

        public override bool CheckVersion()
        {
            // The executing assembly's file version is passed to the configuration's
            // CompareVersion, and a negative result makes this return true.
            string progVersion = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
            return ConfigSuite.Configuration.Version.CompareVersion(progVersion) < 0;
        }

        public override bool IncludeInLogicalTree => true;

        public override ELogicalTreeOrder getLogicalTreeOrder => ELogicalTreeOrder.ANY;

        public override bool IncludeDocsInLogicalTree => true;

       
        public override void UpgradeVersion()
        {
            // The base upgrade runs before the Tunneling-specific steps.
            base.UpgradeVersion();
            #region Upgrade from version to 0.9
            // Each region checks its own comparison separately, so one upgrade can run both, in
            // this order.
            if (ConfigSuite.Configuration.Version.CompareVersion("0.9") < 0)
            {
                bool retry = true;
                IList<IDocument> docs = null;
                while (retry)
                {
                    try
                    {
                        if (docs == null)
                            docs = LoadAllDocuments();
                        if (docs != null && docs.Count > 0)
                        {
                            foreach (IDocument doc in docs)
                            {
                                // Reports each document's full name to the base class before its
                                // DLL is rebuilt.
                                base.OnUpdateMigratingDocument(doc.FullNameDocument);
                                doc.BuildDll(false);
                            }

                        }
                        retry = false;
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }


            }
            #endregion
            #region Upgrade from version 0.11
            if (ConfigSuite.Configuration.Version.CompareVersion("0.11") < 0)
            {
                bool retry = true;
                IList<IDocument> docs = null;
                while (retry)
                {
                    try
                    {
                        if (docs == null)
                            docs = LoadAllDocuments();
                        if (docs != null && docs.Count > 0)
                        {
                            foreach (IDocument doc in docs)
                            {
                                doc.BuildDll(false);
                                // Unlike the 0.9 step, this one saves each document after
                                // rebuilding its DLL.
                                doc.Save();
                            }

                        }
                        retry = false;
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }


            }
            #endregion
        }
    }
}
