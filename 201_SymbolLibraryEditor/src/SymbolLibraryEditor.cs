/*
 * Registers the symbol library editor with the editor framework, pairing its document and view
 * factories and declaring the extension, folder name, icons and which document operations are
 * allowed. CreateDocument maps a requested path to a document: it makes the path absolute under
 * the editor's Path, opens an existing file found with or without the "sym" extension, and
 * otherwise returns an unopened document whose Path names a new file. CheckVersion compares this
 * assembly's file version through ConfigSuite.
 */
using Editors;
using System;
using System.IO;
using System.Windows.Media.Imaging;
using Kernel.Messages;
using ConfigSuite.Internationalization;
using System.Diagnostics;
using System.Reflection;
using ConfigSuite.Configuration;
using WPFHelpers;

namespace SymbolLibraryEditor
{
    /// <summary>
    /// An EditorServices-based editor component for the symbol library of the project.
    /// The symbol library should be added as a project component.
    /// </summary>
    public class SymbolLibraryEditor : AbstractEditor
    {
        #region - Constructors -

        /// <summary>
        /// Constructs an instance of the editor.
        /// </summary>
        public SymbolLibraryEditor()
            : base(new SymbolLibraryDocumentFactory(),
                   new SymbolLibraryViewFactory())
        {
        }

        #endregion

        #region - Properties -

        /// <summary>
        /// Returns the name of the editor.
        /// </summary>
        public override string Name => StringTable.SymbolLibraryEditor_Name;

        #endregion

        public override IDocument CreateDocument(string path)
        {
            // The containment test ignores case, so a path that already includes the editor's Path
            // in any casing is kept as is; otherwise it is treated as relative and joined to that
            // Path.
            if (!path.ToUpper().Contains(this.Path.ToUpper()))
            {
                //The project component doesn't contain the full path
                path = Kernel.Helpers.Paths.FormPath(this.Path, path);
            }
            // Editor is set on the factory's document before Open, and whatever Open returns
            // replaces that instance as the result.
            IDocument doc = m_docFactory.Create();
            doc.Editor = this;
            if (File.Exists(path))
            {
                // Example: for path "X", the file "X" is tried first and "X.sym" only if "X" does
                // not exist.
                doc = doc.Open(path);
            }
            else if (File.Exists(path + "." + this.Extention))
            {
                doc = doc.Open(path + "." + this.Extention);
            }
            else
            {
                // Nothing is opened here; the Path is the requested path with the diacritic-free,
                // validated editor name and ".sym" concatenated directly onto it.
                doc.Path = path + (Kernel.Helpers.Paths.RemoveDiacritics(Kernel.Helpers.Paths.getValidEditorName(Name)) + "." + this.Extention);
            }
            return doc;
        }

        public override string DocDirectory => "Symbol Library";

        public override string Extention => "sym";

        /// <summary>
        /// Only document creation is enabled; save-as, deletion and folder documents are turned off
        /// for this editor.
        /// </summary>
        public override bool CanSaveAsDocument => false;

        public override bool CanCreateDocument => true;

        public override bool CanDeleteDocument => false;

        public override bool CanCreateFolderDoc => false;

        public override bool IsSymbolLibrary => true;

        public override object DocumentIcon => WPFHelpers.Res.LoadBmpPackedImage("/Icons/SymbolLibrary.png",
                                                                            "SymbolLibraryEditor");

        public override Uri DocumentIconUri => WPFHelpers.Res.GetBmpPackedImageUri("/Icons/SymbolLibrary.png",
                                                                        "SymbolLibraryEditor");

        public override object EditorIcon => WPFHelpers.Res.LoadBmpPackedImage("/Icons/images.ico",
                                                                        "ImagesEditor");

        public override Uri EditorIconUri => WPFHelpers.Res.GetBmpPackedImageUri("/images/SymbolLibrary.png",
                                                                        "SymbolLibraryEditor");

        public override bool CheckVersion()
        {
            string thisVersion = Assembly.GetExecutingAssembly().Location;
            // Returns true exactly when CompareVersion gives a negative result for this assembly's
            // file version.
            return ConfigSuite.Configuration.Version.CompareVersion(FileVersionInfo.GetVersionInfo(thisVersion).FileVersion) < 0 ? true : false;
        }
    }
}
