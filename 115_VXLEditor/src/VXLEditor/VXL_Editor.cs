/*
 * Registers the VXL editor with the shared editor framework. The base class gets a document
 * factory and a VXL view factory, and the overrides supply icons, names, logical tree settings and
 * version handling. CheckVersion compares the configuration version with this assembly's file
 * version. UpgradeVersion reloads existing documents and rebuilds them when the stored version is
 * below fixed thresholds; in one of its two steps it also saves them.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Editors;
using System.Diagnostics;
using ConfigSuite.Configuration;
using System.Windows.Media.Imaging;


namespace VXLEditor
{
    public class VXL_Editor : AbstractEditor, ICommunicationEditor
    {
        /// <summary>
        /// VxlViewFactory turns each document into a VXLDock view.
        /// </summary>
        public VXL_Editor() : base(new DocumentEditor.DocumentFactory(), new VxlEditorFactory.VxlViewFactory())
        {
            
        }
        #region ICommunicationEditor Members

        public override object DocumentIcon
        {
            // Loads the same Server.ico resource that DocumentIconUri points to, so both forms of
            // the document icon match.
            get { return WPFHelpers.Res.LoadBmpPackedImage("\\Icons\\Server.ico", "VXLEditor"); }
        }

        public override object EditorIcon
        {
            get { return WPFHelpers.Res.LoadBmpPackedImage("\\Icons\\Comm.ico", "VXLEditor"); }
        }

        public override string Name
        {
            get { return "VXL"; }
        }

        /// <summary>
        /// Name, extension, server and document directory all report the same "VXL" string.
        /// </summary>
        public override string Extention
        {
            get { return "VXL"; }
        }

        public override string Server
        {
            get { return "VXL"; }
        }

        public override string DocDirectory
        {
            get { return "VXL"; }
        }

        public override Uri DocumentIconUri
        {
            get { return WPFHelpers.Res.GetBmpPackedImageUri("\\Icons\\Server.ico", "VXLEditor"); }
        }

        public override Uri EditorIconUri
        {
            get { return WPFHelpers.Res.GetBmpPackedImageUri("\\Icons\\Comm.ico", "VXLEditor"); }
        }

        public override string ComboName
        {
            get { return ""; }
        }

        public override bool IncludeInLogicalTree
        {
            get { return true; }
        }

        public override bool IncludeDocsInLogicalTree
        {
            get { return true; }
        }

        public override ELogicalTreeOrder getLogicalTreeOrder
        {
            get { return ELogicalTreeOrder.Tree; }
        }

        #region Versioning Control Members

        /// <summary>
        /// Check database version and actual Editor version
        /// </summary>
        /// <returns></returns>
        public override bool CheckVersion()
        {
            bool returnValue = false;
            // Reads the file version of the assembly that is running this code.
            string FileVersion = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
            // Returns true only when CompareVersion gives a negative result for that file version.
            if (ConfigSuite.Configuration.Version.CompareVersion(FileVersion) < 0)
            {
                returnValue = true;
            }

            return returnValue;
        }
            
        /// <summary>
        /// Updata database version
        /// </summary>
        public override void UpgradeVersion()
        {
            IList<IDocument> docs = null;
            // The base upgrade runs before either migration step.
            base.UpgradeVersion();
            try
            {
                // Each threshold is checked on its own, so one call can run both blocks, and each
                // block loads all documents afresh.
                if (ConfigSuite.Configuration.Version.CompareVersion("0.9") < 0)
                {
                    docs = LoadAllDocuments();

                    if (docs != null)
                        foreach (IDocument mydoc in docs)
                        {
                            // Reports each document's full name as it is migrated, then rebuilds
                            // its DLL; this step does not save the documents.
                            base.OnUpdateMigratingDocument(mydoc.FullNameDocument);
                            mydoc.BuildDll(false);
                        }
                }

                if (ConfigSuite.Configuration.Version.CompareVersion("0.11") < 0)
                {
                    IList<IDocument> docs1 = LoadAllDocuments();
                    if (docs1 != null)
                        foreach (IDocument mydoc in docs1)
                        {
                            mydoc.BuildDll(false);
                            // In this step each rebuilt document is also saved.
                            mydoc.Save();
                        }
                }
            }
            catch (Exception)
            {
                // A bare throw keeps the original stack trace for the caller.
                throw;
            }
        }
        #endregion

        #endregion
    }
}
