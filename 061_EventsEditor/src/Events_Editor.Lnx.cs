/*
 * Provides the editor for event documents, stored with the "events" extension under the Events
 * directory and listed in the logical tree with documents first. CheckVersion reports whether the
 * stored configuration version compares below the running assembly's file version. UpgradeVersion
 * migrates the documents when the stored version compares below 0.16, then hands off to the base
 * upgrade.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using ConfigSuite.Configuration;
using ConfigSuite.Internationalization;
using Editors;

namespace EventsEditor
{
    public class Events_Editor : AbstractEditor
    {
        public override string Name => StringTable.EventsEditor_Name;

        public override string Extention => "events";

        public override string DocDirectory => "Events";

        public override bool IncludeInLogicalTree => true;

        public override ELogicalTreeOrder getLogicalTreeOrder => ELogicalTreeOrder.Documents_First;

        public override bool IncludeDocsInLogicalTree => true;

        public override bool CheckVersion()
        {
            int num = global::ConfigSuite.Configuration.Version.CompareVersion(FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion);
            return num < 0;
        }

        public override void UpgradeVersion()
        {
            int num = global::ConfigSuite.Configuration.Version.CompareVersion("0.16");
            if (num < 0)
            {
                try
                {
                    IEnumerable<IDocument> enumerable = LoadAllDocuments();
                    if (enumerable != null)
                    {
                        foreach (IDocument item in enumerable)
                        {
                            // Each document's migration notice is raised before its rebuild
                            // starts.
                            OnUpdateMigratingDocument(item.FullNameDocument);
                            item.BuildDll(buildFlag: false);
                        }
                    }
                }
                catch (Exception)
                {
                    // A failure while loading or rebuilding ends the upgrade here, so the base
                    // upgrade below does not run.
                    throw;
                }
            }
            // Reached after a successful migration and also when no migration was needed.
            base.UpgradeVersion();
        }
    }
}
