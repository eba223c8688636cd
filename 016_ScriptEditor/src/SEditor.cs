/*
 * Defines the script editor, whose documents use the "script" extension and live in the "Service"
 * directory. When the service root folder is initialized it creates a "Startup" document there,
 * and that name is always refused by IsDeletable. CreateDocument either keeps the base document
 * for a path that already exists or gives it a free numbered name, checked against disk, opened
 * documents and documents already under the editor's folder. CheckVersion and UpgradeVersion
 * together decide whether stored documents must be migrated, and migration rebuilds each
 * document's DLL.
 */
using System;
using System.Collections.Generic;
using System.IO;

using ConfigSuite.Internationalization;

using Kernel.Helpers;
using Editors;
using System.Diagnostics;
using System.Reflection;
using ConfigSuite.Configuration;

namespace ScriptEditor
{
    public class SEditor : AbstractEditor
    {
        /// <summary>
        /// Get name. Editor name, use in documents creation
        /// </summary>
        public override string Name { get { return StringTable.DisplayName_Service; } }
        /// <summary>
        /// Document name extension
        /// </summary>
        public override string Extention { get { return "script"; } }
        /// <summary>
        /// Get Directory name wehere document is saved, specific to each editor.
        /// </summary>
        public override string DocDirectory { get { return "Service"; } }

        public override bool IncludeInLogicalTree { get { return true; } }

        public override void InitializeFolder(string path)
        {
            base.InitializeFolder(path);
            // The trailing backslash lets the file name be appended directly when building the
            // Startup path below.
            if (!path.EndsWith(@"\")) path = path + @"\";

            //Create the Startup service
            if (path.Replace(Kernel.Helpers.Paths.ServicePath, "").Equals("") && System.IO.Directory.GetFiles(path, Extention).GetLength(0) == 0)
            {
                string serviceName = "Startup";
                string servicePath = path + serviceName + "." + Extention;
                // The existence check keeps an existing Startup script from being overwritten by a
                // fresh empty save.
                if (!System.IO.File.Exists(servicePath))
                {
                    SDocument ld = new SDocument { Editor = this, Path = servicePath };
                    ld.Save();
                }
            }
        }

        public override ELogicalTreeOrder getLogicalTreeOrder
        {
            get
            {
                return ELogicalTreeOrder.TOP;
            }
        }

        public override bool IsDeletable(String docName)
        {
            // The Startup script is protected by name; every other document follows the
            // editor-wide CanDeleteDocument flag.
            if ((docName.Equals("Startup")))
                return false;
            else
                return CanDeleteDocument;
        }

        /// <summary>
        /// Create an empty document.
        /// </summary> 
        /// <returns>return a new instance of the document</returns>
        public override IDocument CreateDocument(string path)
        {
            IDocument ldoc = null;

            ldoc = base.CreateDocument(path);

            string doc_path;
            // A path that already names a file, with or without the extension, keeps the base
            // document and skips name generation.
            if (File.Exists(path)) return ldoc;
            if (File.Exists(path + "." + Extention)) return ldoc;

            List<string> openedDocuments = OnGetOpenedDocuments();

            List<string> existingNames = new List<string>();
            Paths.GetDocuments(Path, existingNames, "*." + Extention);

            // Candidate names are the base path, the editor name without diacritics, the running
            // index and the extension.
            doc_path = path + Paths.RemoveDiacritics(Paths.getValidEditorName(Name)) + _unnamedIndex + "." + Extention;
            // The index grows until a candidate is free on disk, among opened documents and in the
            // editor folder; if X1.script exists, X2.script is tried next.
            while (true)
            {
                if (File.Exists(doc_path))
                {
                    _unnamedIndex++;
                    doc_path = path + Paths.RemoveDiacritics(Paths.getValidEditorName(Name)) + _unnamedIndex + "." + Extention;
                    continue;
                }

                if (openedDocuments is not null && openedDocuments.Contains(Paths.GetNameFromPath(doc_path)))
                {
                    _unnamedIndex++;
                    doc_path = path + Paths.RemoveDiacritics(Paths.getValidEditorName(Name)) + _unnamedIndex + "." + Extention;
                    continue;
                }

                if (existingNames.Contains(Paths.GetNameFromPath(doc_path)))
                {
                    _unnamedIndex++;
                    doc_path = path + Paths.RemoveDiacritics(Paths.getValidEditorName(Name)) + _unnamedIndex + "." + Extention;
                    continue;
                }
                break;
            }
            ldoc.Path = doc_path;
            // Resetting the index makes the next call start searching from 1 again.
            _unnamedIndex = 1;
            return ldoc;
        }

        public override bool CheckVersion()
        {
            // The result is true only when comparing the stored version with this assembly's file
            // version gives a negative value.
            return ConfigSuite.Configuration.Version.CompareVersion(FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion) < 0;
        }

        public override void UpgradeVersion()
        {
            try
            {
                base.UpgradeVersion();

                // A comparison at or above zero against "0.16" means no migration, so the method
                // returns after the base upgrade.
                int compare = ConfigSuite.Configuration.Version.CompareVersion("0.16");
                if (compare >= 0)                   
                    return;

                IList<IDocument> documentList = LoadAllDocuments();
                if (documentList == null)
                    return;
                if (documentList.Count <= 0)
                    return;
                
                // Each document is announced as migrating before its DLL is rebuilt with the false
                // flag.
                foreach (IDocument doc in documentList)
                {
                    OnUpdateMigratingDocument(doc.FullNameDocument);
                    doc.BuildDll(false);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
