/*
 * Imports or exports the tags of one TagManager as a CSV file, and keeps each user-defined type
 * the tags need in its own companion CSV inside a "QuamelinSVDataTypesExported" folder next to the
 * main file. The constructor fixes the mode, and bBrowse_Click picks the path and raises
 * PropertyChanged for FileName. Importing checks the file version, then CheckUdtTypes recursively
 * imports every needed type from companion files before the main file is imported; one list of
 * imported names is shared across the recursion so a type is not imported twice. Exporting writes
 * the main file and then ExportUDTs recursively writes each type file. Most outcomes store
 * DialogResult as true and close the window.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Forms;
using WPFHelpers.Dialogs;
using Kernel.Helpers;
using Kernel.Messages;
using WPFHelpers;
using ConfigSuite.ProjectSettings;
using ConfigSuite.Internationalization;
using Kernel.Tag;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;

namespace TagsEditor
{
    /// <summary>
    /// Lógica de interacción para ImportExport.xaml
    /// </summary>
    public partial class ImportExport : Window, INotifyPropertyChanged
    {
        private TagManager _tm;
        /// <summary>
        /// Static, so the answer outlives this window; it is set only after a successful import,
        /// from the Yes/No prompt.
        /// </summary>
        public static bool toOverWrite = false;
        
        protected bool _exporting;
        /// <summary>
        /// Defaults to tags.csv in the project folder; FileName reads and writes this same field.
        /// </summary>
        public string _file = Paths.FormPath(Paths.ProjectPath, "tags.csv");
        private bool _dialogResult = false;
            
        public ImportExport(TagManager tm, bool exporting)
        {
            InitializeComponent();

            ConfigurationHelper.SetWindowImage(this, "Suite");

            _tm = tm;

            _exporting = exporting;

            // When exporting, the title set in XAML is kept.
            if (!_exporting)
                Title = StringTable.ImportExport_ImportTitle;
        }

        #region Properties

        public string FileName
        {
            get { return _file; }
            set { _file = value; }
        }

        /// <summary>
        /// Hides the window's own DialogResult; setting it only stores a flag and does not close
        /// the window.
        /// </summary>
        public bool DialogResult
        {
            get
            {
                return _dialogResult;
            }
            set
            {
                _dialogResult = value;
            }
        }


        #endregion

        #region Event Handlers

        private void bBrowse_Click(object sender, RoutedEventArgs e)
        {
            FileDialog fd;
            if (_exporting)
            {
                fd = new SaveFileDialog();
            }
            else
            {
                fd = new OpenFileDialog();
            }

            fd.InitialDirectory = Paths.ProjectPath;
            // The filter is the localized description followed by "|*.csv", so only CSV files are
            // listed.
            fd.Filter = String.Format(StringTable.ImportExport_BrowseFilter + "|*.csv");

            if (fd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                _file = fd.FileName;
                // Raising FileName lets a binding show the newly chosen path.
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("FileName"));
            }
        }

        private void bExportImport_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            
            Close();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void ImportClick(string tagDocName, string tagDocPath, ref IList<string> tagsImported)
        {

            // A missing file shows an error and returns with the window still open, so the user
            // can pick another file.
            if (!File.Exists(_file))
            {
                CustomMessageBox.Show(this, StringTable.ImportExport_FileAlertText, StringTable.ImportExport_FileAlertCaption, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            string ext = System.IO.Path.GetExtension(_file);

            // No extension: returns silently and leaves the window open.
            if (string.IsNullOrEmpty(ext))
                return;

            // The comparison is case-sensitive, so "tags.CSV" is logged as an invalid format and
            // the window closes.
            if (ext != ".csv")
            {
                Logger.Log(LogLevel.MessageSeverity.Error, StringTable.Import_Error_InvalidFormat);
                DialogResult = true;
                base.Close();
                return;
            }

            TagImporter tiMain = new TagImporter(_file, _tm);
            if (tiMain.CheckVersion())
            {
                // Starts with a maximum of 1; each level of CheckUdtTypes adds its own type count
                // to it.
                ProgressBarPopup.Start(1);
                WPFHelper.DoEvents();
                IList<string> typesImported = new List<string>();
                // Progress updates are off while the types are checked and back on for the main
                // import.
                tiMain.UpdateProgress = false;
                // An empty parentName marks the top level; the main file is both the root and the
                // current file.
                bool typesNeededExist = CheckUdtTypes(tiMain, "", _file, _file, ref typesImported);
                tiMain.UpdateProgress = true;
                if (!typesNeededExist){
                    string strError = string.Format(StringTable.Import_Error_InvalidType, tiMain.getInvalidTypesNames());
                        CustomMessageBox.Show(strError, StringTable.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                        MessageData message = new MessageData(strError,_tm.Name);
                        Logger.Log(LogLevel.MessageSeverity.Error, message);
                    DialogResult = true;
                    base.Close();
                    return;
                }

                if (tiMain.CanImport())
                {
                    if (tiMain.Import(ref tagsImported))
                    { 
                        MessageBoxResult mbr = CustomMessageBox.Show(StringTable.ImportExport_OkImportMessage, Title, MessageBoxButton.YesNo);
                        toOverWrite = mbr == MessageBoxResult.Yes;
                    }
                }

            }
            else
            {
                // A failed version check returns without closing the window.
                return;
            }

            DialogResult = true;
            base.Close();
            return;

        }

        /// <summary>
        /// Returns false if any needed type's companion file, folder, version or import fails. It
        /// recurses into each type's file before importing it, so nested types are in place first.
        /// </summary>
        public bool CheckUdtTypes(TagImporter tiParent, string parentName, string mainFile, string file, ref IList<string> alreadyImported) {
            string mainFileNoExt = Path.GetFileNameWithoutExtension(mainFile);
            string mainFilesFolder = Paths.FormPath(Path.GetDirectoryName(mainFile), "QuamelinSVDataTypesExported");


            bool correctTypes = true;

            IList<string> types = tiParent.CheckTypesNeeded();

            // No types needed: returns true without touching the progress bar.
            if (types.Count > 0)
                ProgressBarPopup.SetMaximum(ProgressBarPopup.GetMaximum() + types.Count);
            else
                return correctTypes;
            
            foreach (string sType in types)
                {
                    ProgressBarPopup.SimpleIteration();

                    // A failure stops the loop at the next type, after that type's progress step.
                    if (!correctTypes)
                        return correctTypes;

                    // Types already brought in by another branch are skipped.
                    if (alreadyImported.Contains(sType))
                        continue;

                    if (Directory.Exists(mainFilesFolder) == false)
                    {
                        correctTypes = false;
                        WPFHelper.DoEvents();
                        continue;
                    }

                    // Below the top level, the prefix is the parent file name minus the main name:
                    // parent "plant__Pump.csv" gives "__Pump", so child "Seal" is looked for as
                    // "plant__Pump__Seal.csv".
                    string sPrefix = string.IsNullOrEmpty(parentName) ? "" : Path.GetFileNameWithoutExtension(file).Substring(mainFileNoExt.Length);

                    String sfileNameTypePath = sType.Replace("\\", "&&folder&&");
                    // Companion file name: main file name, optional "__" + each parent, then "__" +
                    // type, with each backslash written as "&&folder&&". Main "plant.csv" with
                    // type "Motors\Pump" gives "plant__Motors&&folder&&Pump.csv". ExportUDTs
                    // writes the same pattern.
                    string sFileNamePath = Paths.FormPath(mainFilesFolder, mainFileNoExt + sPrefix + "__" + sfileNameTypePath + Path.GetExtension(file));

                    if (File.Exists(sFileNamePath) == false)
                    {
                        correctTypes = false;
                        WPFHelper.DoEvents();
                        continue;
                    }

                    // Recovers the type name from the last "__" segment:
                    // ".../plant__Motors&&folder&&Pump.csv" gives "Motors\Pump".
                    string udtTypeName = System.Linq.Enumerable.Last(sFileNamePath.Replace("&&folder&&", "\\").Replace("__", ";").Split(';')).Replace(".csv", "").Trim();

                    // Reuses a loaded manager for the type or creates one.
                    TagManager tm = TagManager.GetManager(udtTypeName, true);
                    if (tm == null)
                        tm = TagManager.CreateManager(udtTypeName, true);

                    if (tm != null)
                    {
                        TagImporter tiChild = new TagImporter(sFileNamePath, tm);

                        if (tiChild.CheckVersion())
                        {
                            if (CheckUdtTypes(tiChild, sType, mainFile, sFileNamePath, ref alreadyImported))
                            {
                                // The child's import adds its names to the same shared list before
                                // the manager name is added.
                                if (tiChild.CanImport() && tiChild.Import(ref alreadyImported))
                                {
                                    tm.Save(true);
                                    alreadyImported.Add(tm.Name);
                                }
                                else
                                {
                                    correctTypes = false;
                                }
                            }
                            else
                            {
                                correctTypes = false;
                            }
                        }
                        else
                        {
                            correctTypes = false;
                        }
                    }

                    WPFHelper.DoEvents();
                }

            return correctTypes;
        }

        public void ExportClick()
        {
            // typesExported is shared with every nested export of types.
            TagExporter te = new TagExporter(_file,_tm);

            List<string> typesExported = new List<string>();
            if (te.Export(ref typesExported))
            {
                if (te.udtsToExport.Count>0) {
                   
                    // The companion folder is created on demand, only when there are types to
                    // export.
                    String mainFilesFolder = Paths.FormPath(Path.GetDirectoryName(_file), "QuamelinSVDataTypesExported");
                    if (!Directory.Exists(mainFilesFolder))
                    {
                        Directory.CreateDirectory(mainFilesFolder);
                    }

                    // Gives the main file's name inside the companion folder; ExportUDTs replaces
                    // its ".csv" with "__" plus each type name.
                    string rutaSin = Path.GetFileName(_file);
                    rutaSin = Paths.FormPath(mainFilesFolder, rutaSin);

                    bool error_export_udt = false;
                    ExportUDTs(te.udtsToExport, rutaSin, ref typesExported, ref error_export_udt);

                    // A failed type export closes without the success message.
                    if (error_export_udt) {
                        DialogResult = true;
                        base.Close();
                        return;
                    }
                }


                CustomMessageBox.Show(this, StringTable.ImportExport_OkExportMessage);
                
            }

            DialogResult = true;
            base.Close();
            return;
        }

        /// <summary>
        /// The string parameter named Path hides System.IO.Path inside this method. Each type is
        /// loaded from its file and exported; a failure sets the flag but the loop goes on.
        /// </summary>
        private void ExportUDTs(System.Collections.Generic.List<string> Udts,string Path,ref System.Collections.Generic.List<string> typesExported, ref bool error_export_udt)
        {
            foreach (var item in Udts)
            {
                string fileName = Path;
                if (fileName.Contains(".csv")) {
                    // Cuts at the first ".csv": "dir\plant.csv" becomes "dir\plant", then
                    // "dir\plant__Pump.csv" is written.
                    fileName = fileName.Substring(0, fileName.IndexOf(".csv"));
                }

                TagManager _tm_udt_type = TagManager.LoadFromFile(item,true);

                fileName += "__" + _tm_udt_type.Name.Replace("\\", "&&folder&&") + ".csv";

                TagExporter te = new TagExporter(fileName, _tm_udt_type);
                if (!te.Export(ref typesExported))
                {
                    error_export_udt = true;
                }

                if (te.udtsToExport.Count > 0)
                {
                    // Nested types take this type's file as their base, so "dir\plant__Pump.csv"
                    // leads to "dir\plant__Pump__Seal.csv", the name CheckUdtTypes rebuilds.
                    ExportUDTs(te.udtsToExport, fileName, ref typesExported, ref error_export_udt);
                }
            }
        }

        #endregion
    }
}
