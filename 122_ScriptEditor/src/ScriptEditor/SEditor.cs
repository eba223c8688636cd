/*
 * Configures an editor for script documents kept in the "Service" folder with the "script"
 * extension, and gives the base editor its icons, display name and tree order. When the service
 * folder itself is initialized and has no matching files, it saves a "Startup" document, which
 * IsDeletable then refuses to delete. CreateDocument gives a new document a generated name that no
 * file on disk, open document or saved document already uses. The version methods compare the
 * configuration version with this assembly's file version, and an upgrade rebuilds each loaded
 * document's dll before the base upgrade runs.
 */
using ConfigSuite.Internationalization;
using Editors;
using System;
using System.Collections.Generic;

using Paths = Kernel.Helpers.Paths;

namespace ScriptEditor
{
    public class SEditor : AbstractEditor
    {
        public SEditor() : base(new SDocumentFactory(), new DocumentViews.DocumentViewFactory())
        {
        }

        public override object DocumentIcon
        {
            get { return WPFHelpers.Res.LoadBmpPackedImage("\\Icons\\docService.ico", "ScriptEditor"); }
        }
        public override object EditorIcon
        {
            get { return WPFHelpers.Res.LoadBmpPackedImage("\\Icons\\serviceEditor.ico", "ScriptEditor"); }
        }

        public override string Name
        {
            get { return StringTable.DisplayName_Service; }
        }

        public override string Extention
        {
            get { return "script"; }
        }

        public override string DocDirectory
        {
            get { return "Service"; }
        }

        public override bool IncludeInLogicalTree
        {
            get { return true; }
        }

        public override void InitializeFolder(string path)
        {
            base.InitializeFolder(path);

            // A trailing backslash is added so the ServicePath comparison and the file name built
            // below line up.
            if (!path.EndsWith("\\"))
                path += "\\";

            // Carries on only when nothing is left after removing ServicePath, so other folders
            // never get a Startup document.
            if (!path.Replace(Paths.ServicePath, "").Equals(""))
                return;

            if (System.IO.Directory.GetFiles(path, Extention).GetLength(0) != 0)
                return;

            string StartupName = "Startup";
            // For example, a folder "X\" becomes "X\Startup.script".
            path = path + StartupName + "." + Extention;
            if (System.IO.File.Exists(path))
                return;

            SDocument document = new SDocument
            {
                Editor = this,
                Path = path
            };
            document.Save();

        }

        public override ELogicalTreeOrder getLogicalTreeOrder
        {
            get { return ELogicalTreeOrder.NameAsc; }
        }

        public override bool IsDeletable(string docName)
        {
            // This is the name of the document that InitializeFolder creates, so it can never be
            // deleted.
            if (docName.Equals("Startup"))
                return false;
            return CanDeleteDocument;
        }

        public override IDocument CreateDocument(string path)
        {
            IDocument new_document = base.CreateDocument(path);

            // An existing path, with or without the extension, keeps the document path set by the
            // base class.
            if (System.IO.File.Exists(path))
                return new_document;

            if (System.IO.File.Exists(path + "." + Extention))
                return new_document;

            List<string> unsaved_documents = base.OnGetOpenedDocuments();

            List<string> savedDocument = new List<string>();
            Paths.GetDocuments(Path, savedDocument, "*." + Extention);
            // Builds the candidate name from the folder path, the cleaned display name and the
            // counter, such as "<name>1.script".
            string new_path = path + Paths.RemoveDiacritics(Paths.getValidEditorName(Name)) + _unnamedIndex + "." + Extention;
            // The counter goes up until the name is free on disk, among open documents (if that
            // list is not null) and among saved documents, so with "<name>1" taken the result is
            // "<name>2".
            while (System.IO.File.Exists(new_path) ||
                ((unsaved_documents != null && unsaved_documents.Contains(Paths.GetNameFromPath(new_path)))
                || savedDocument.Contains(Paths.GetNameFromPath(new_path))))
            {
                _unnamedIndex++;
                new_path = path + Paths.RemoveDiacritics(Paths.getValidEditorName(Name)) + _unnamedIndex + "." + Extention;
            }

            new_document.Path = new_path;

            // The counter is reset, so the next search starts again at 1.
            _unnamedIndex = 1;
            return new_document;
        }

        public override Uri DocumentIconUri
        {
            get
            {
                return WPFHelpers.Res.GetBmpPackedImageUri("\\Icons\\docService.ico", "ScriptEditor");
            }
        }

        public override Uri EditorIconUri
        {
            get
            {
                return WPFHelpers.Res.GetBmpPackedImageUri("\\Icons\\serviceEditor.ico", "ScriptEditor");
            }
        }

        public override bool CheckVersion()
        {
            // Returns true only when CompareVersion against the executing assembly's file version
            // is negative.
            return ConfigSuite.Configuration.Version.CompareVersion((System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location)).FileVersion) < 0;
        }

        public override void UpgradeVersion()
        {
            try
            {
                if (ConfigSuite.Configuration.Version.CompareVersion("0.16") <= 0)
                {
                    IList<IDocument> lst = LoadAllDocuments();
                    if (lst != null && lst.Count > 0)
                    {
                        foreach (IDocument doc in lst)
                        {
                            try
                            {
                                // A failed build is ignored, so one bad document does not stop the
                                // migration, and each document is still reported below.
                                doc.BuildDll(false);
                            }
                            catch { }
                            OnUpdateMigratingDocument(doc.FullNameDocument);
                        }
                    }
                }

                // The base upgrade runs after the document rebuilds, whether or not a rebuild was
                // needed.
                base.UpgradeVersion();

            }
            catch (Exception) { throw; }
        }
    }
}
