#region

using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Media.Imaging;
using ConfigSuite;
using ConfigSuite.Internationalization;
using Editors;
using WPFHelpers;

#endregion

namespace EventsEditor
{
    public class Events_Editor : AbstractEditor
    {
        public Events_Editor() : base(new EventsDocumentFactory(), new ViewFactories.EventsViewFactory())
        {
        }

        #region DocumentIcon

        /// <summary>
        ///     Image for the document
        /// </summary>
        public override object DocumentIcon =>
            Res.LoadBmpPackedImage(@"\Icons\docEvent.ico", "EventsEditor");

        #endregion

        #region EditorIcon

        /// <summary>
        ///     Image for the editor
        /// </summary>
        public override object EditorIcon =>
            Res.LoadBmpPackedImage(@"\Icons\EventEditor.ico", "EventsEditor");

        #endregion

        #region Name

        /// <summary>
        ///     Name of the Editor
        /// </summary>
        public override string Name => StringTable.EventsEditor_Name;

        #endregion

        #region Extention

        /// <summary>
        ///     Extention of the editor
        /// </summary>
        public override string Extention => "events";

        #endregion

        #region DocDirectory

        /// <summary>
        ///     Directory of the editor
        /// </summary>
        public override string DocDirectory => "Events";

        #endregion

        #region IncludeInLogicalTree
        public override bool IncludeInLogicalTree => true;
        #endregion IncludeInLogicalTree

        public override ELogicalTreeOrder getLogicalTreeOrder => ELogicalTreeOrder.Documents;

        public override bool IncludeDocsInLogicalTree => true;

        public override Uri DocumentIconUri =>
            Res.GetBmpPackedImageUri(@"\Icons\docEvent.ico", "EventsEditor");

        public override Uri EditorIconUri =>
            Res.GetBmpPackedImageUri(@"\Icons\EventEditor.ico", "EventsEditor");

        #region Version

        /// <summary>
        ///     Check, if the version in the Config is older than this editor
        /// </summary>
        public override bool CheckVersion()
        {
	        // The file version of this assembly's file on disk is the version compared against the
	        // stored configuration.
	        var fvi = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
	        // A negative result means the stored configuration version is older than this
	        // assembly's file version, so an upgrade is needed.
	        return Configuration.Version.CompareVersion(fvi.FileVersion) < 0;
        }
        /// <summary>
        ///     Update a old version to the new one
        /// </summary>
        public override void UpgradeVersion()
        {
            // Exceptions are rethrown unchanged, so callers still see any failure from the base
            // upgrade or a document build.
            try
            {
                //Save the standard stuff from the abstract editor
                base.UpgradeVersion();

                //Upgrade from 0.16
                if (Configuration.Version.CompareVersion("0.16") < 0)
                {
                    // When there are no documents the method returns early; the base upgrade has
                    // already run by then.
                    var allDocs = LoadAllDocuments();
                    if (allDocs == null || allDocs.Count <= 0)
                        return;

                    foreach (var doc in allDocs)
                    {
                        // Each document is reported before its build, so progress names the
                        // document currently being migrated.
                        OnUpdateMigratingDocument(doc.FullNameDocument);
                        //Build the new resource dll
                        doc.BuildDll(false);
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        #endregion
    }
}
