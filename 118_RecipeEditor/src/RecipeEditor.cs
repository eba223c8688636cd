/*
 * Recipe documents get an editor here, built from recipe document and view factories and supplying
 * the icons, display name, "rcp" extension and "Recipe" folder. CreateDocument lets the base build
 * the document, then gives a new one the lowest free numbered default name. UpgradeVersion
 * migrates stored recipes when the configuration version compares as older than "0.15", then
 * always defers to the base upgrade.
 */
using ConfigSuite;
using ConfigSuite.Internationalization;
using Editors;
using Kernel;
using Kernel.Helpers;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Media.Imaging;
using WPFHelpers;

namespace RecipeEditor
{
    public class RecipeEditor : AbstractEditor
    {
        public RecipeEditor() : base(new RecipeDocumentFactory(), new RecipeViewFactory())
        {
        }

        #region Properties

        public override object DocumentIcon { get => Res.LoadBmpPackedImage("\\Icons\\RecipeDocument.ico", "RecipeEditor"); }

        public override string Name { get => StringTable.RecipeEditor_Name; }

        public override string Extention { get => "rcp"; }

        public override string DocDirectory { get => "Recipe"; }

        public override IDocument CreateDocument(string path)
        {
            IDocument result = null; 
            List<string> openedDocs = null, files = null;
            string fullName = null;

            result = base.CreateDocument(path);
            if (result == null)
                return null;
            // A default name is only generated for a new document (its path not on disk yet); an
            // existing document that the base opened is returned unchanged.
            if (!Paths.Exists(result.Path))
            {                            
                do
                {                        
                    // Open documents are fetched once and reused on every pass of the outer loop.
                    if (openedDocs == null)
                        openedDocs = OnGetOpenedDocuments();

                    files = new List<string>();
                    // Existing recipe files are listed from the editor's own Path, not the path
                    // argument, and are later matched by name only.
                    Paths.GetDocuments(Path, files, $"*.{Extention}");

                    // The shared static counter restarts at 1 on each pass, so the lowest free
                    // number wins: with Recipe1 and Recipe2 already taken, the result is Recipe3.
                    AbstractEditor._unnamedIndex = 1;
                    fullName = System.IO.Path.Combine(path, $"{Paths.RemoveDiacritics(this.Name.Trim())}{AbstractEditor._unnamedIndex}.{Extention}");
                    // A candidate is skipped if it exists on disk, is already open, or matches a
                    // listed file name.
                    while (File.Exists(fullName) || (openedDocs != null && openedDocs.Contains(fullName)) || files.Contains(Paths.GetNameFromPath(fullName)))
                    {
                        AbstractEditor._unnamedIndex++;
                        fullName = System.IO.Path.Combine(path, $"{Paths.RemoveDiacritics(this.Name.Trim())}{AbstractEditor._unnamedIndex}.{Extention}");
                    }
                    result.Path = fullName;
                } while (Paths.Exists($@"{result.Path}.{Extention}"));
            }
            return result;
        }

        public override Uri DocumentIconUri { get => Res.GetBmpPackedImageUri("\\Icons\\RecipeDocument.ico", "RecipeEditor"); }

        public override object EditorIcon { get => Res.LoadBmpPackedImage("\\Icons\\RecipeEditor.ico", "RecipeEditor"); }

        public override Uri EditorIconUri { get => Res.GetBmpPackedImageUri("\\Icons\\RecipeEditor.ico", "RecipeEditor"); }

        public override bool IncludeInLogicalTree { get => true; }

        public override ELogicalTreeOrder getLogicalTreeOrder => ELogicalTreeOrder.List;

        public override bool IncludeDocsInLogicalTree { get => true; }

        public override bool CheckVersion()
        {
            // True when the configuration version compares below this assembly's file version.
            return ConfigSuite.Configuration.Version.CompareVersion(FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location)
                .FileVersion) < 0;
        }

        public override void UpgradeVersion()
        {
            if (ConfigSuite.Configuration.Version.CompareVersion("0.15") < 0)
            {
                try
                {
                    IList<IDocument> allDocuments = LoadAllDocuments();
                    if (allDocuments != null)
                    {
                        if (allDocuments.Count > 0)
                        {
                            foreach (IDocument current in allDocuments)
                            {
                                // Each loaded document is cast to RecipeDocument, and a document
                                // of another type throws. Only documents with TypeIndex 1 are
                                // re-saved.
                                if (((RecipeDocument)current).TypeIndex == 1)
                                {
                                    // The base is notified of each document before it is saved.
                                    base.OnUpdateMigratingDocument(current.FullNameDocument);
                                    current.Save();
                                    // Pending UI messages are processed between saves so the
                                    // interface keeps responding during the loop.
                                    WPFHelper.DoEvents();
                                }
                            }
                        }
                    }
                }
                catch (System.Exception)
                {
                    // Load, cast and save errors are rethrown unchanged, so the base upgrade below
                    // is skipped.
                    throw;
                }
            }
            base.UpgradeVersion();
        }
        #endregion
    }
}
