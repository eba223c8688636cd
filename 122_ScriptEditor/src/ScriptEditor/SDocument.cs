/*
 * Holds one script service document: a logic body, an Enable expression, a Condition expression or
 * Trigger tag, an interval and a description, all written through data contract serialization.
 * Most property setters record undo state through SetChanging unless InUndoRedo is set, then raise
 * SetChanged. Save rebuilds the Enable expression, saves through the base class and then calls
 * BuildDll, which compiles every SDocument returned by Editor.LoadAllDocuments into one assembly
 * named Service, turning each body that fails to compile into a logged warning. Validate compiles
 * this document's units without producing a DLL, and ValidateCrossReference with
 * CheckCrossReference follow calls written as Name() into other service documents to report chains
 * that lead back here. GetTagReferences and SearchTags find, line by line, tag and library
 * function references and can rename them in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Media.Imaging;
using Editors;
using Kernel.Engine;
using Kernel.Logic;
using Kernel.Tag;
using Kernel.Messages;
using WPFHelpers;
using WPFHelpers.Dialogs;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Kernel.Helpers;

namespace ScriptEditor
{
    /// <summary>
    /// KnownType lets the data contract serializer read and write the concrete LogicalExpr stored
    /// behind the ILogicalExpr field enableLogic, which is a DataMember.
    /// </summary>
    [DataContract(Name = "SDocument", Namespace = "ScriptEditor")]
    [KnownType(typeof(LogicalExpr))]
    public class SDocument : AbstractDocument, IReferencedObject
    {
        /// <summary>
        /// Shared by every instance; in this class it only creates the Enable expression in
        /// UpdateEnableLogic.
        /// </summary>
        private static LogicalFactory factory = new LogicalFactory();
        private ILogicalCompiler compiler;

        /// <summary>
        /// Set to true by BuildDll just before the combined compile, whether or not that compile
        /// succeeds; nothing in this class sets it back to false.
        /// </summary>
        public static bool DocumentsCompiled = false;

        private bool disposed;

        /// <summary>
        /// Names of service documents. ValidateCrossReference and CheckCrossReference look up a
        /// folder by the index of a name in this list, so serviceNames and serviceFolders must hold
        /// the same documents in the same order.
        /// </summary>
        private List<string> serviceNames;
        private List<string> serviceFolders;
        /// <summary>
        /// Matches an identifier followed directly by "()", so "x = Pump();" yields "Pump()", while
        /// "Pump(1)" or "Pump ()" yield nothing; callers strip "()" to get the service name.
        /// </summary>
        private System.Text.RegularExpressions.Regex callPattern;
        /// <summary>
        /// Cache of service documents by name for the cross-reference walk; entries are added on
        /// demand through Editor.CreateDocument and the whole cache is cleared at the start of each
        /// ValidateCrossReference.
        /// </summary>
        private Dictionary<string, SDocument> loadedServices;

        public enum ExprType
        {
            Trigger,
            Condition
        }

        /// <summary>
        /// Defaults for a new document: a Condition of "true", Enable "TRUE", interval 1000 and
        /// empty logic, tag and description. The data contract serializer does not run this
        /// constructor, so OnDocumentDeserialized rebuilds the non-serialized collections and the
        /// regex.
        /// </summary>
        public SDocument()
        {
            logic = "";
            sType = ExprType.Condition;
            expression = "true";
            interval = 1000;
            description = "";
            enable = "TRUE";
            tag = "";
            serviceNames = new List<string>();
            serviceFolders = new List<string>();
            callPattern = new System.Text.RegularExpressions.Regex("[_A-Za-z][_A-Za-z0-9]*\\(\\)");
            loadedServices = new Dictionary<string, SDocument>();
            crossReferences = new Dictionary<string, bool?>();
        }

        [DataMember(Name = "Enable")]
        private string enable;
        /// <summary>
        /// The getter turns a null or empty value into "TRUE", so readers such as UpdateEnableLogic
        /// and Validate never see an empty Enable. The setter calls only SetChanged; it does not
        /// call SetChanging.
        /// </summary>
        public string Enable
        {
            get { return string.IsNullOrEmpty(enable) ? "TRUE" : enable; }
            set
            {
                if (enable != value)
                {
                    enable = value;

                    SetChanged("Enable");
                }
            }
        }

        [DataMember(Name = "EnableLogic")]
        private ILogicalExpr enableLogic;
        public ILogicalExpr EnableLogic
        {
            get { return enableLogic; }
        }
        /// <summary>
        /// Creates the expression only when none exists or forceCreate is true; its name is the
        /// compiled group name of FullName under Editor.DocDirectory plus "_Enable". Save passes
        /// true so the name follows the document's current FullName, while Subscribe and BuildDll
        /// pass false and reuse any existing expression.
        /// </summary>
        public void UpdateEnableLogic(bool forceCreate = false)
        {
            if (enableLogic == null || forceCreate)
                enableLogic = factory.CreateExpr(Kernel.Helpers.Paths.ReturnCompiledGroupName(FullName, Editor.DocDirectory) + "_Enable", false);

            try
            {
                bool d;
                // Text that bool.TryParse accepts is lowercased, so "TRUE" becomes "true"; any
                // other text, such as a tag expression, is kept exactly as written.
                if (bool.TryParse(Enable, out d))
                    enableLogic.SourceCode = Enable.ToLower();
                else
                    enableLogic.SourceCode = Enable;
                // Parsing the source gives the expression its tags (saved with it, read by its
                // subscription); a failure there lands in the catch and the expression becomes "false".
                var parsedCode = enableLogic.ParsedCode;
            }
            catch
            {
                // Any exception, whether from the SourceCode setter or from parsing, leaves an
                // expression that evaluates to false instead of one that cannot be parsed.
                enableLogic.SourceCode = "false";
            }
        }

        /// <summary>
        /// Evaluates the Enable expression with a null argument and writes the result back as
        /// bool.ToString text, "True" or "False". It needs enableLogic to exist already, as it does
        /// after Subscribe or UpdateEnableLogic.
        /// </summary>
        public void EnableChanged()
        {
            bool ea = enableLogic.Execute<bool>(null);

            Enable = ea.ToString();
        }

        /// <summary>
        /// Makes sure the Enable expression exists, then subscribes it to the engine with this
        /// document as the second element of the argument array, passing activate through
        /// unchanged.
        /// </summary>
        public override void Subscribe(IEngine eng, bool activate)
        {
            if (enableLogic == null)
                UpdateEnableLogic(false);

            enableLogic.Subscribe(eng, new object[] { null, this }, 2, activate);
        }

        [DataMember(Name = "Tag")]
        private string tag;
        public string Tag
        {
            get
            {
                return tag;
            }
            // For a Trigger the value is prefixed with "@" when missing, so "Motor1" is stored as
            // "@Motor1"; an empty value stays empty. The comparison below runs on the normalized
            // value, so setting "Motor1" when the tag is already "@Motor1" raises no change.
            set
            {
                if (SType == ExprType.Trigger)
                {
                    // Force Trigger Format
                    if (!string.IsNullOrEmpty(value) && !value.StartsWith("@"))
                        value = "@" + value;
                }

                if (tag != value)
                {
                    if (!InUndoRedo)
                        SetChanging("Tag");

                    tag = value;

                    SetChanged("Tag");
                }
            }
        }

        /// <summary>
        /// Script body; Logic exposes it, BuildDll and Validate compile it as a unit named after
        /// the document, and the cross-reference walk scans it with callPattern.
        /// </summary>
        [DataMember(Name = "Logic")]
        private string logic;

        /// <summary>
        /// While true, the property setters skip SetChanging but still raise SetChanged; STypeIndex
        /// also holds it true while it resets the other type's field.
        /// </summary>
        public bool InUndoRedo
        {
            get { return inUndoRedo; }
            set
            {
                inUndoRedo = value;
            }
        }

        private bool inUndoRedo;

        [DataMember(Name = "Type")]
        private ExprType sType;

        /// <summary>
        /// Maps Condition to 0 and Trigger to 1 for index-based binding; in the setter 0 selects
        /// Condition and any other value, such as 2, selects Trigger.
        /// </summary>
        public int STypeIndex
        {
            get { return SType == ExprType.Condition ? 0 : 1; }
            set
            {
                if (STypeIndex == value)
                    return;

                if (!InUndoRedo)
                    SetChanging("STypeIndex");

                // SType changes before the dependent field is reset, and the STypeIndex change is
                // raised last, after the reset.
                SType = (value == 0) ? ExprType.Condition : ExprType.Trigger;

                // Only outside undo and redo: switching to Condition sets expression back to
                // "true", switching to Trigger clears tag. The fields are written directly, so the
                // Tag setter's "@" rule and the SetChanging calls of those setters are not run.
                if (!InUndoRedo)
                {
                    InUndoRedo = true;

                    if (SType == ExprType.Condition)
                    {
                        expression = "true";
                        SetChanged("Expression");
                    }
                    else
                    {
                        tag = "";
                        SetChanged("Tag");
                    }

                    InUndoRedo = false;
                }

                SetChanged("STypeIndex");
            }
        }

        public ExprType SType
        {
            get
            {
                return sType;
            }
            set
            {
                // Unlike Expression or Tag, this setter raises SetChanged without calling
                // SetChanging; STypeIndex records the undo state for a type switch.
                if (sType != value)
                {
                    sType = value;

                    SetChanged("SType");
                }
            }
        }

        /// <summary>
        /// Serialized flag that BuildDll sets after compiling a body; the HasError setter raises no
        /// change notification.
        /// </summary>
        [DataMember(Name = "HasError")]
        private bool hasError;
        public bool HasError
        {
            get
            {
                return hasError;
            }
            set
            {
                hasError = value;
            }
        }

        /// <summary>
        /// Condition source, compiled as the unit Name + "_Condition" by Validate and BuildDll only
        /// when the type is Condition.
        /// </summary>
        [DataMember(Name = "Expression")]
        private string expression;
        public string Expression
        {
            get
            {
                return expression;
            }
            set
            {
                if (expression != value)
                {
                    if (!InUndoRedo) SetChanging("Expression");
                    expression = value;

                    SetChanged("Expression");
                }
            }
        }

        /// <summary>
        /// Serialized with the document; in this class it is only stored and raises change
        /// notifications, with a default of 1000.
        /// </summary>
        [DataMember(Name = "Interval")]
        private int interval;
        public int Interval
        {
            get
            {
                return interval;
            }
            set
            {
                if (interval != value)
                {
                    if (!InUndoRedo) SetChanging("Interval");
                    interval = value;

                    SetChanged("Interval");
                }
            }
        }

        [DataMember(Name = "Description")]
        private string description;
        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                if (description != value)
                {
                    if (!InUndoRedo) SetChanging("Description");

                    description = value;

                    SetChanged("Description");
                }
            }
        }

        public string Logic
        {
            get
            {
                return logic;
            }
            set
            {
                if (logic != value)
                {
                    if (!InUndoRedo) SetChanging("Logic");
                    logic = value;

                    SetChanged("Logic");
                }
            }
        }

        /// <summary>
        /// Cached compile result of this document's body: null means not compiled yet. BuildDll
        /// compiles the body only while this is null and then reuses the value. The setter raises
        /// SetChanged even when the value does not change.
        /// </summary>
        private bool? validationResult;
        public bool? ValidationResult
        {
            get
            {
                return validationResult;
            }
            set
            {
                validationResult = value;
                SetChanged("ValidationResult");
            }
        }

        /// <summary>
        /// Each document exposes exactly one logical object, itself.
        /// </summary>
        public override IList<object> getLogicalObjects()
        {
            return new List<object> { this };
        }

        /// <summary>
        /// An SDocument is described by its Name; any other object falls back to ToString.
        /// </summary>
        public override string getLogicalObjectDescription(object logicalObject)
        {
            if (logicalObject is SDocument)
                return ((SDocument)logicalObject).Name;
            else
                return logicalObject.ToString();
        }

        /// <summary>
        /// An SDocument gets the service icon from the ScriptEditor resources; any other object
        /// gets the UDT icon from the TagsEditor resources.
        /// </summary>
        public override object getLogicalObjectIcon(object logicalObject)
        {
            if (logicalObject is SDocument)
                return WPFHelpers.Res.LoadBmpPackedImage("/Icons/service.ico", "ScriptEditor");
            else
                return WPFHelpers.Res.LoadBmpPackedImage("/Icons/UDTs.ico", "TagsEditor");
        }

        /// <summary>
        /// Same choice as getLogicalObjectIcon, returned as a pack URI instead of a loaded image.
        /// </summary>
        public override Uri getLogicalObjectIconUri(object logicalObject)
        {
            if (logicalObject is SDocument)
                return WPFHelpers.Res.GetBmpPackedImageUri("/Icons/service.ico", "ScriptEditor");
            else
                return WPFHelpers.Res.GetBmpPackedImageUri("/Icons/UDTs.ico", "TagsEditor");
        }

        /// <summary>
        /// True only when Name compares equal to "Startup" with string.CompareTo, which is
        /// case-sensitive and culture-sensitive; Save makes the same comparison.
        /// </summary>
        public bool isStartupService
        {
            get
            {
                if (this.Name.CompareTo("Startup") != 0)
                    return false;

                return true;
            }
        }

        /// <summary>
        /// Hidden for the startup service. As a side effect, this getter turns an empty Expression
        /// into "true", which raises change notifications during binding. Both visibilities are
        /// typed object (a Visibility) so that the document loads where WPF is missing.
        /// </summary>
        public object isExpressionVisible
        {
            get
            {
                if (isStartupService)
                    return System.Windows.Visibility.Collapsed;

                if (Expression == "")
                    Expression = "true";

                return System.Windows.Visibility.Visible;
            }
        }

        /// <summary>
        /// Always collapsed; no state of the document changes it.
        /// </summary>
        public object isTriggerVisible
        {
            get
            {
                return System.Windows.Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Asks for a new file name, with FileOk validation, then sets Path, marks the document as
        /// having a file, saves through base.Save and raises OnRenameDocument. Because it calls
        /// base.Save rather than Save, the Enable expression is not rebuilt and BuildDll does not
        /// run here.
        /// </summary>
        public override void SaveAs()
        {
            bool? dialogResult = null;

            try
            {
                Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();

                dlg.InitialDirectory = Paths.GetFolderFromPath(Path);
                dlg.DefaultExt = "." + Editor.Extention;
                dlg.Filter = Editor.Name + " document (*." + Editor.Extention + ") | *." + Editor.Extention;
                dlg.FilterIndex = 0;
                // Overwrite prompting is turned off because SaveDialog_FileOk checks duplicate
                // names itself and keeps the dialog open when one is found.
                dlg.OverwritePrompt = false;
                dlg.FileName = Name;

                // FileOk fires before the dialog closes; setting e.Cancel there keeps the dialog
                // open so the user can pick another name.
                dlg.FileOk += new System.ComponentModel.CancelEventHandler(SaveDialog_FileOk);

                dialogResult = dlg.ShowDialog();

                if (dlg.DefaultExt == "script")
                {
                    if (ExistDocument(dlg))
                    {
                        WPFHelpers.MockHelper.Mock.notification.Show(ConfigSuite.ProjectSettings.ProjectSettingsHandler.IsUnitTest ? null : System.Windows.Application.Current.MainWindow,
                            string.Format(ConfigSuite.Internationalization.StringTable.Invalid_DocumentName_Text, Paths.GetNameFromPath(dlg.FileName)),
                            ConfigSuite.Internationalization.StringTable.Invalid_DocumentName, MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }
                }

                // A closed or cancelled dialog sets saveCancel and leaves Path and the file
                // untouched.
                if (!dialogResult.HasValue || !dialogResult.Value)
                {
                    saveCancel = true;
                    return;
                }

                saveCancel = false;

                Path = dlg.FileName;

                // Path has already been changed to the chosen file when CannotSave ends the save
                // here.
                if (CannotSave()) return;

                HasFile = true;

                base.Save();

                AbstractDocument.OnRenameDocument(Path, null);
            }
            catch (System.IO.PathTooLongException)
            {
                WPFHelpers.Dialogs.CustomMessageBox.Show(WPFHelpers.MockHelper.Mock.MainWindow, ConfigSuite.Internationalization.StringTable.SaveFile_PathTooLong, ConfigSuite.Internationalization.StringTable.SaveFile_InvalidDirectory_Caption);
            }
        }

        /// <summary>
        /// Validates the chosen name in order: reserved words and the number rule first, then a
        /// length of at most 128, path syntax, location under Editor.Path and finally a
        /// case-insensitive duplicate check. Each failure shows a message and sets e.Cancel; a
        /// reserved-word error of an unlisted kind cancels without a message.
        /// </summary>
        private void SaveDialog_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            IList<string> _pNames = null;
            ReservedWords _myReservedWords = null;
            Dictionary<ReservedWordsErrors, List<string>> _myErrors = null;
            bool isAValidName = false, isAValidNumber = false;
            var myDlg = sender as Microsoft.Win32.SaveFileDialog;
            if (myDlg == null)
                return;

            try
            {
                var name = Paths.GetNameFromPath(myDlg.FileName);

                _pNames = new List<string>();

                _myReservedWords = new ReservedWords();

                // Prepare all reserved words used in this service document
                _myErrors = UpdateReservedWords();

                if (_myErrors != null)
                    _myReservedWords.UpdateReservedWords(_myErrors);

                isAValidName = _myReservedWords.IsValid(name, false);
                isAValidNumber = _myReservedWords.ValidNumber(name);

                // Existing documents with this editor's extension under ServicePath, used below as
                // the duplicate list.
                Paths.GetDocuments(Paths.ServicePath, _pNames, "*." + Extension);

                if (isAValidName && isAValidNumber)
                {
                    // A name of 129 characters or more is refused; the limit 128 is also passed
                    // into the message text.
                    if (name.Length > 128)
                    {
                        WPFHelpers.Dialogs.CustomMessageBox.Show(System.Windows.Application.Current.MainWindow, string.Format(ConfigSuite.Internationalization.StringTable.ExpressionSizeInvalid, "128"),
                                    ConfigSuite.Internationalization.StringTable.Invalid_DocumentName, MessageBoxButton.OK, MessageBoxImage.Error);
                        e.Cancel = true;
                    }
                    else if (!Kernel.Helpers.RegularExpressions.ValidPathSintax.IsMatch(name))
                    {
                        WPFHelpers.Dialogs.CustomMessageBox.Show(string.Format(ConfigSuite.Internationalization.StringTable.Invalid_DocumentName_Text, name),
                                    ConfigSuite.Internationalization.StringTable.Invalid_DocumentName, MessageBoxButton.OK, MessageBoxImage.Error);
                        e.Cancel = true;
                    }
                    else if (myDlg.FileName.Contains(Editor.Path + "\\"))
                    {
                        foreach (string pName in _pNames)
                        {
                            // Names are compared by length and then upper-cased, so "pump"
                            // collides with an existing "Pump"; the !e.Cancel guard shows the
                            // message for the first collision only.
                            if (!e.Cancel && pName.Length == name.Length && pName.ToUpper().CompareTo(name.ToUpper()) == 0)
                            {
                                WPFHelpers.Dialogs.CustomMessageBox.Show(string.Format(ConfigSuite.Internationalization.StringTable.Duplicate_Name, pName),
                                    ConfigSuite.Internationalization.StringTable.Warning, MessageBoxButton.OK);
                                e.Cancel = true;
                            }
                        }

                        HasFile = true;
                    }
                    else
                    {
                        WPFHelpers.Dialogs.CustomMessageBox.Show(string.Format(ConfigSuite.Internationalization.StringTable.SaveFile_InvalidDirectory, Editor.Path),
                            ConfigSuite.Internationalization.StringTable.SaveFile_InvalidDirectory_Caption);

                        e.Cancel = true;
                    }
                }
                else if (_myReservedWords.Error == ReservedWordsErrors.KeyWords)
                {
                    WPFHelpers.Dialogs.CustomMessageBox.Show(string.Format(ConfigSuite.Internationalization.StringTable.SaveFile_InvalidKeyWord, name),
                                ConfigSuite.Internationalization.StringTable.Invalid_DocumentName, MessageBoxButton.OK, MessageBoxImage.Error);
                    e.Cancel = true;
                }
                else if (_myReservedWords.Error == ReservedWordsErrors.ObjectsName)
                {
                    WPFHelpers.MockHelper.Mock.notification.Show(string.Format(ConfigSuite.Internationalization.StringTable.SaveFile_InvalidKeyWord_Object, name),
                                ConfigSuite.Internationalization.StringTable.Invalid_DocumentName, MessageBoxButton.OK, MessageBoxImage.Error);
                    e.Cancel = true;
                }
                else if (_myReservedWords.Error == ReservedWordsErrors.GraphicName)
                {
                    WPFHelpers.Dialogs.CustomMessageBox.Show(System.Windows.Application.Current.MainWindow, string.Format(ConfigSuite.Internationalization.StringTable.SaveFile_InvalidKeyWord_Service, name, ConfigSuite.Internationalization.StringTable.SaveFile_InvalidKeyWord_GraphicName),
                                ConfigSuite.Internationalization.StringTable.Invalid_DocumentName, MessageBoxButton.OK, MessageBoxImage.Error);
                    e.Cancel = true;
                }
                else if (_myReservedWords.Error == ReservedWordsErrors.TriggerName)
                {
                    WPFHelpers.Dialogs.CustomMessageBox.Show(System.Windows.Application.Current.MainWindow, string.Format(ConfigSuite.Internationalization.StringTable.SaveFile_InvalidKeyWord_Service, name, ConfigSuite.Internationalization.StringTable.SaveFile_InvalidKeyWord_TriggerName),
                                ConfigSuite.Internationalization.StringTable.Invalid_DocumentName, MessageBoxButton.OK, MessageBoxImage.Error);
                    e.Cancel = true;
                }
                else
                {
                    // Name rejected for a reason with no message of its own: the dialog stays open
                    // without feedback.
                    e.Cancel = true;
                }
            }
            catch (System.IO.PathTooLongException)
            {
                WPFHelpers.Dialogs.CustomMessageBox.Show(ConfigSuite.Internationalization.StringTable.SaveFile_PathTooLong, ConfigSuite.Internationalization.StringTable.SaveFile_InvalidDirectory_Caption);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Returns true when the name in the save dialog collides with a function library entry.
        /// Any exception, including a null dialog, is swallowed and the result found so far, false
        /// by default, is returned.
        /// </summary>
        public bool ExistDocument(object saveDialog)
        {
            // The dialog is typed object so that the document loads (and serializes) where WPF is
            // missing.
            Microsoft.Win32.SaveFileDialog dlg = saveDialog as Microsoft.Win32.SaveFileDialog;
            bool exists = false;
            try
            {
                string name = Paths.GetNameFromPath(dlg.FileName);

                // Only for the script extension: each file in the function library folder is
                // reduced to the text before its first dot, so "Math.Utils.dll" becomes "Math",
                // and compared without case.
                if (Editor.Extention == "script")
                {
                    for (int i = 0; i < Paths.GetFiles(Kernel.Helpers.Paths.FunctionLibraryPath, "*").Length; i++)
                    {
                        FileInfo fi = new FileInfo(Paths.GetFiles(Kernel.Helpers.Paths.FunctionLibraryPath, "*")[i]);
                        string removeLib;

                        if (fi.Name.Contains("."))
                        {
                            removeLib = fi.Name.Substring(0, fi.Name.IndexOf("."));
                        }
                        else
                        {
                            removeLib = fi.Name;
                        }

                        if (removeLib.ToUpper() == name.ToUpper())
                        {
                            exists = true;
                        }
                    }
                }

                // Member names of the user function assembly in the function library folder are
                // compared with the name exactly, so this check is case-sensitive, unlike the file
                // check above.
                var items = Kernel.Helpers.AssemblyHelper.GetAssemblyMembersName(Kernel.Helpers.Paths.FunctionLibraryPath + "ValroVo.CustomLogic.UserFunction.dll");
                foreach (var pKey in items)
                {
                    if (pKey == name)
                    {
                        exists = true;
                        break;
                    }
                }
            }
            catch { }
            return exists;
        }

        /// <summary>
        /// Startup is marked as having a file so the base save goes ahead. The Enable expression is
        /// recreated before base.Save so the serialized copy matches the current Enable text and
        /// FullName, and BuildDll(false) then rebuilds the whole service assembly. Any exception is
        /// reported through ShowSaveException instead of propagating.
        /// </summary>
        public override void Save()
        {
            try
            {
                if (Name.CompareTo("Startup") == 0)
                    HasFile = true;

                UpdateEnableLogic(true);
                base.Save();

                BuildDll(false);
            }
            catch (Exception e)
            {
                ShowSaveException(e);
            }
        }

        // Kept apart from Save, which the runtime reaches: a method naming a WPF type fails as a
        // whole where WPF is absent.
        private void ShowSaveException(Exception e)
        {
            WPFHelpers.MockHelper.Mock.notification.Show(string.Format(ConfigSuite.Internationalization.StringTable.AbstractDocument_Save_Exception_Alert, e.ToString()));
        }

        /// <summary>
        /// Runs after data contract deserialization, which skips the constructor, so every
        /// non-serialized collection and the regex are rebuilt here.
        /// </summary>
        [OnDeserialized()]
        void OnDocumentDeserialized(StreamingContext e)
        {
            // A document deserialized without a tag value takes its Expression as the tag.
            if (tag == null)
                tag = Expression;

            if (loadedServices == null)
                loadedServices = new Dictionary<string, SDocument>();

            if (crossReferences == null)
                crossReferences = new Dictionary<string, bool?>();

            if (serviceNames == null)
                serviceNames = new List<string>();

            if (serviceFolders == null)
                serviceFolders = new List<string>();

            callPattern = new System.Text.RegularExpressions.Regex("[_A-Za-z][_A-Za-z0-9]*\\(\\)");

            // Lists the service documents under ServicePath, including subfolders, as the names
            // available for calls.
            Kernel.Helpers.Paths.GetDocumentsWithSubFolders(Kernel.Helpers.Paths.ServicePath, serviceNames, "*.script", "");

            serviceNames.Remove(Name);            // remove this from available documents

            // Registers this document in the fresh cache so the cross-reference walk can find it
            // by Name.
            loadedServices.Add(Name, this);
        }

        /// <summary>
        /// Reference to the document as a whole, as used for Logic matches and cross-reference
        /// errors.
        /// </summary>
        public override Kernel.Messages.EditorReference GetEditorReference()
        {
            return new ScriptEditorReference(Name);
        }

        /// <summary>
        /// Reference carrying extra info, such as "Enable", to say which field a match came from.
        /// </summary>
        public EditorReference GetEditorReference(string info)
        {
            return new ScriptEditorReference(Name, info);
        }

        /// <summary>
        /// Reference to a position, used by Validate to point at a compile error line.
        /// </summary>
        public EditorReference GetEditorReference(int line, int column, int length)
        {
            return new ScriptEditorReference(Name, line, column, length);
        }

        public override Dictionary<ReservedWordsErrors, List<string>> UpdateReservedWords()
        {
            return OnUpdateReservedWords();
        }

        /// <summary>
        /// Collects references in Enable (only when it contains "@"), then in Expression for a
        /// Condition or Tag for a Trigger, then in Logic. With replace set, the last match found in
        /// Enable, Expression or Tag is renamed, as is each match in Logic, and the document is
        /// then saved.
        /// </summary>
        public override List<MessageData> GetTagReferences(string searchEntry, bool isCaseSensitive, bool isMatchWholeWord,
            bool replace, string newName)
        {
            List<MessageData> items = new List<MessageData>();
            bool replaced = false;
            int _count = 0;

            if (Enable.Contains('@'))
            {
                _count = items.Count;
                SearchTags(searchEntry, Enable, items, GetEditorReference("Enable"),
                    isCaseSensitive, isMatchWholeWord);

                if (replace && items.Count > _count)
                {
                    replaced = true;

                    ScriptEditorReference a = (ScriptEditorReference)items[items.Count - 1].m_Reference;
                    // The rename removes Length - 1 characters after Column and inserts newName
                    // there, keeping the character at Column. For "@Old>1" with a match at Column
                    // 0 and Length 4, "Old" is removed and "New" inserted, giving "@New>1".
                    Enable = Enable.Remove(a.Column + 1, a.Length - 1);
                    Enable = Enable.Insert(a.Column + 1, newName);
                }
            }

            if (sType == ExprType.Condition)
            {
                // Expression is searched when it holds a tag or when the search text has no "@",
                // which covers searches for library function names.
                if (Expression.Contains('@') || !searchEntry.Contains('@'))
                {
                    _count = items.Count;
                    SearchTags(searchEntry, Expression, items, new ScriptEditorReference(Name, SType.ToString()),
                        isCaseSensitive, isMatchWholeWord);

                    if (replace && items.Count > _count)
                    {
                        replaced = true;

                        ScriptEditorReference a = (ScriptEditorReference)items[items.Count - 1].m_Reference;
                        Expression = Expression.Remove(a.Column + 1, a.Length - 1);
                        Expression = Expression.Insert(a.Column + 1, newName);
                    }
                }
            }

            if (sType == ExprType.Trigger)
            {
                if (Tag.Contains('@') || !searchEntry.Contains('@'))
                {
                    _count = items.Count;
                    SearchTags(searchEntry, Tag, items, new ScriptEditorReference(Name, "Trigger"),
                        isCaseSensitive, isMatchWholeWord);

                    if (replace && items.Count > _count)
                    {
                        replaced = true;

                        ScriptEditorReference a = (ScriptEditorReference)items[items.Count - 1].m_Reference;
                        Tag = Tag.Remove(a.Column + 1, a.Length - 1);
                        Tag = Tag.Insert(a.Column + 1, newName);
                    }
                }
            }

            // For a plain search, comments are stripped line by line with atBlockComment carried
            // from line to line, so a block comment spanning lines is skipped, and each line keeps
            // its "\n" so line numbers still match the editor. For replace, the raw Logic is
            // searched so columns match the text being edited.
            if (Logic.Contains('@') || !searchEntry.Contains('@'))
            {
                _count = items.Count;
                if (replace)
                    SearchTags(searchEntry, Logic, items, GetEditorReference(), isCaseSensitive, isMatchWholeWord);
                else
                {
                    string[] logics = Logic.Split('\n');
                    int last = logics.Length;
                    StringBuilder resultLogic = new StringBuilder();
                    bool atBlockComment = false;

                    for (int i = 0; i < last; i++)
                    {
                        string _ln = LogicalUnit.ProcessLineComments(logics[i], ref atBlockComment);
                        resultLogic.Append(_ln + "\n");
                        _ln = null;
                    }

                    SearchTags(searchEntry, resultLogic.ToString(), items, GetEditorReference(), isCaseSensitive, isMatchWholeWord);
                }
                if (replace && items.Count > _count)
                {
                    replaced = true;

                    // Line numbers in references start at 1, hence the index a.Line - 1 into the
                    // split lines.
                    List<string> scriptLogic = Logic.Split('\n').ToList();

                    for (int i = _count; i < items.Count; i++)
                    {
                        ScriptEditorReference a = (ScriptEditorReference)items[i].m_Reference;

                        scriptLogic[a.Line - 1] = scriptLogic[a.Line - 1].Remove(a.Column + 1, a.Length - 1);
                        scriptLogic[a.Line - 1] = scriptLogic[a.Line - 1].Insert(a.Column + 1, newName);
                    }

                    StringBuilder strBldrEditor = new StringBuilder();
                    // Each line loses stray "\r" and "\n" and is rejoined with CRLF, and the
                    // trailing CRLF is removed, so "a\nb" comes back as "a\r\nb".
                    foreach (var item in scriptLogic) strBldrEditor.AppendLine(item.Replace("\n", "").Replace("\r", ""));
                    Logic = strBldrEditor.ToString().Remove(strBldrEditor.ToString().LastIndexOf("\r\n"));
                }
            }

            if (replaced)
            {
                // Runs Save through the current thread's dispatcher with Invoke, which waits for
                // it, so the renamed text is written and BuildDll runs before the list is
                // returned.
                System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(new Action(SaveOnDispatcher));
            }
            return items;
        }

        /// <summary>
        /// Scans each line, numbered from 1, in two passes: tags found by TagEnumerator are matched
        /// against the search entry, then the entry itself is looked for as a library function
        /// name. An empty property yields nothing.
        /// </summary>
        public override void SearchTags(string searchEntry, string property, List<MessageData> list, EditorReference ed,
            bool isCaseSensitive, bool isMatchWholeWord, int line = -1, int column = -1, int rowGroup = -1, int tableLine = -1,
            int tableColumn = -1, int Inline = -1, int TableCellInline = -1)
        {
            if (string.IsNullOrEmpty(property))
                return;

            var splitted = property.Split('\n').ToList();
            int lineNumber = 0;
            foreach (var splittedItem in splitted)
            {
                lineNumber++;
                TagEnumerator tagEnum = new TagEnumerator(splittedItem);
                while (tagEnum.MoveNext())
                {
                    string tagCurrentCase = "";
                    string searchCurrentCase = "";

                    // Unless the search is case-sensitive, both sides are upper-cased before
                    // comparing; below, one leading "@" is removed from each, so "@pump" and
                    // "PUMP" compare equal.
                    if (isCaseSensitive)
                    {
                        tagCurrentCase = tagEnum.Current.TagFull;
                        searchCurrentCase = searchEntry;
                    }
                    else
                    {
                        tagCurrentCase = tagEnum.Current.TagFull.ToUpper();
                        searchCurrentCase = searchEntry.ToUpper();
                    }

                    if (tagCurrentCase.StartsWith('@'.ToString()))
                        tagCurrentCase = tagCurrentCase.Substring(1);

                    if (searchCurrentCase.StartsWith('@'.ToString()))
                        searchCurrentCase = searchCurrentCase.Substring(1);

                    // Whole-word mode needs an exact match, or the entry "*" for any tag, and
                    // reports the full tag length.
                    if (isMatchWholeWord)
                    {
                        if (tagCurrentCase.Equals(searchCurrentCase) || searchEntry == "*")
                            list.Add(CreateTagReference(tagEnum.Current.TagFull, new ScriptEditorReference(Name, lineNumber, tagEnum.Current.Position,
                                                             tagEnum.Current.TagFull.Length, ed.GetReferenceInfo())));
                    }
                    else if (searchCurrentCase.StartsWith('@'.ToString()))
                    {
                        searchCurrentCase = searchCurrentCase.Substring(1);

                        if (tagCurrentCase.StartsWith(searchCurrentCase) || searchEntry == "@*")
                            list.Add(CreateTagReference(tagEnum.Current.TagFull, new ScriptEditorReference(Name, lineNumber, tagEnum.Current.Position,
                                                             tagCurrentCase.Length + 1, ed.GetReferenceInfo())));
                    }
                    else if (searchCurrentCase.StartsWith("*") && searchCurrentCase.EndsWith("*"))
                    {
                        searchCurrentCase = searchCurrentCase.Replace("*", "");

                        if (tagCurrentCase.Contains(searchCurrentCase))
                            list.Add(CreateTagReference(tagEnum.Current.TagFull, new ScriptEditorReference(Name, lineNumber, tagEnum.Current.Position,
                                                         tagCurrentCase.Length + 1, ed.GetReferenceInfo())));
                    }
                    else if (searchCurrentCase.StartsWith("*"))
                    {
                        searchCurrentCase = searchCurrentCase.Substring(1);

                        if (tagCurrentCase.EndsWith(searchCurrentCase))
                            list.Add(CreateTagReference(tagEnum.Current.TagFull, new ScriptEditorReference(Name, lineNumber, tagEnum.Current.Position,
                                                         tagCurrentCase.Length + 1, ed.GetReferenceInfo())));
                    }
                    else if (searchCurrentCase.EndsWith("*"))
                    {
                        searchCurrentCase = searchCurrentCase.Replace("*", "");

                        if (tagCurrentCase.StartsWith(searchCurrentCase))
                            list.Add(CreateTagReference(tagEnum.Current.TagFull, new ScriptEditorReference(Name, lineNumber, tagEnum.Current.Position,
                                                         tagCurrentCase.Length + 1, ed.GetReferenceInfo())));
                    }
                    else if (tagCurrentCase.Contains(searchCurrentCase) || searchEntry == "*")
                        list.Add(CreateTagReference(tagEnum.Current.TagFull, new ScriptEditorReference(Name, lineNumber, tagEnum.Current.Position,
                                                     tagCurrentCase.Length + 1, ed.GetReferenceInfo())));
                }
                tagEnum.Dispose();
                tagEnum = null;

                // Second pass: an entry containing "." is treated as a qualified Library.Member
                // name, and any text from "(" on is dropped, so "Abs(x)" is searched as "Abs".
                // Each occurrence on the line is checked in turn; an entry containing "@" skips
                // this pass.
                bool isSimpleExpression = true;
                string toFindExpression = searchEntry;
                int expressionPos;

                if (toFindExpression.Contains("."))
                    isSimpleExpression = false;

                toFindExpression = toFindExpression.Trim();
                if (toFindExpression.Contains("("))
                    toFindExpression = toFindExpression.Remove(toFindExpression.IndexOf("("));

                expressionPos = splittedItem.IndexOf(toFindExpression);

                while (expressionPos >= 0 && !toFindExpression.Contains('@'))
                {
                    string exprCurrentCase = toFindExpression;

                    if (isSimpleExpression)
                    {
                        for (int i = expressionPos; i < splittedItem.Length; i++)
                        {
                            if (!System.Text.RegularExpressions.Regex.IsMatch(splittedItem[i].ToString(), @"^[a-zA-Z]+$"))
                                break;

                            exprCurrentCase.Insert(exprCurrentCase.Length, splittedItem[i].ToString());
                        }
                    }

                    bool isFoundInLib = false;

                    // A simple name is compared with each key of the function library dictionary
                    // and, only if none matches, with each key of SearchHelper; the first match on
                    // each side adds one reference at the occurrence.
                    if (isSimpleExpression)
                    {
                        foreach (string louFunKey in Kernel.Helpers.PHIFunctionLibraryHelper.PHIFunctionLibraryDictionary.Keys)
                        {
                            // Both sides are lowercased unless the search is case-sensitive.
                            string currentLouFunKey = isCaseSensitive ? louFunKey : louFunKey.ToLower();
                            string needToMatch = isCaseSensitive ? (isMatchWholeWord ? toFindExpression : exprCurrentCase) : (isMatchWholeWord ? toFindExpression : exprCurrentCase).ToLower();
                            if (currentLouFunKey == needToMatch)
                            {
                                list.Add(CreateTagReference(louFunKey, new ScriptEditorReference(Name, lineNumber, expressionPos,
                                                toFindExpression.Length, ed.GetReferenceInfo())));
                                isFoundInLib = true;
                                break;
                            }
                        }

                        if (isFoundInLib == false)
                        {
                            foreach (string louStandardKey in ConfigSuite.ProjectSettings.ProjectSettingsHandler.SearchHelper.Keys)
                            {
                                string currentLouStandardKey = isCaseSensitive ? louStandardKey : louStandardKey.ToLower();
                                string needToMatch = isCaseSensitive ? (isMatchWholeWord ? toFindExpression : exprCurrentCase) : (isMatchWholeWord ? toFindExpression : exprCurrentCase).ToLower();
                                if (currentLouStandardKey == needToMatch)
                                {
                                    list.Add(CreateTagReference(louStandardKey, new ScriptEditorReference(Name, lineNumber, expressionPos,
                                                    toFindExpression.Length, ed.GetReferenceInfo())));
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        foreach (string louFunKey in Kernel.Helpers.PHIFunctionLibraryHelper.PHIFunctionLibraryDictionary.Keys)
                        {
                            if (toFindExpression.StartsWith(louFunKey))
                            {
                                List<string> functionParts = new List<string>();
                                Kernel.Helpers.PHIFunctionLibraryHelper.PHIFunctionLibraryDictionary.TryGetValue(louFunKey, out functionParts);
                                foreach (string item in functionParts)
                                {
                                    if ((louFunKey + "." + item).Equals(isMatchWholeWord ? toFindExpression : exprCurrentCase))
                                    {
                                        list.Add(CreateTagReference(louFunKey + "." + item, new ScriptEditorReference(Name, lineNumber, expressionPos,
                                                        toFindExpression.Length, ed.GetReferenceInfo())));
                                        isFoundInLib = true;
                                        break;
                                    }
                                }
                                break;
                            }
                        }

                        if (isFoundInLib == false)
                        {
                            foreach (string louStandardKey in ConfigSuite.ProjectSettings.ProjectSettingsHandler.SearchHelper.Keys)
                            {
                                if (toFindExpression.StartsWith(louStandardKey))
                                {
                                    List<string> functionParts = new List<string>();
                                    ConfigSuite.ProjectSettings.ProjectSettingsHandler.SearchHelper.TryGetValue(louStandardKey, out functionParts);
                                    foreach (string item in functionParts)
                                    {
                                        if ((louStandardKey + "." + item).Equals(isMatchWholeWord ? toFindExpression : exprCurrentCase))
                                        {
                                            list.Add(CreateTagReference(louStandardKey + "." + item, new ScriptEditorReference(Name, lineNumber, expressionPos,
                                                            toFindExpression.Length, ed.GetReferenceInfo())));
                                            break;
                                        }
                                    }
                                    break;
                                }
                            }
                        }
                    }

                    // Continues searching after the current position, so "Abs(1)+Abs(2)" is
                    // checked at both occurrences.
                    expressionPos = splittedItem.IndexOf(toFindExpression, expressionPos + 1);
                }
            }
        }

        /// <summary>
        /// Result per service name: null while not yet checked, true when no call chain back to the
        /// target was found (also while that service's own walk is running), false when one was.
        /// </summary>
        private Dictionary<string, bool?> crossReferences;
        /// <summary>
        /// Depth-first walk returning false when docA's logic calls docB directly or through any
        /// chain of service calls. A null docA counts as clear, as does empty logic. For A calling
        /// B, B calling C and C calling A, checking B against A loads C, finds "A()" in C and
        /// returns false for C and then B. docA must already be in loadedServices under its Name.
        /// </summary>
        private bool? CheckCrossReference(SDocument docA, SDocument docB)
        {
            if (docA == null)
                return true;

            if (string.IsNullOrEmpty(docA.Logic))
            {
                crossReferences[docA.Name] = true;
                return crossReferences[docA.Name];
            }

            System.Text.RegularExpressions.MatchCollection matches = callPattern.Matches(loadedServices[docA.Name].Logic);

            foreach (var n in matches)
                if (n.ToString().Replace("()", "") == docB.Name)
                {
                    crossReferences[docA.Name] = false;
                    return crossReferences[docA.Name];
                }

            // A service counts as clear while its own walk runs, so a call back to it is not
            // followed again.
            crossReferences[docA.Name] = true;
            foreach (System.Text.RegularExpressions.Match match in matches)
                if (serviceNames.Contains(match.ToString().Replace("()", "")))
                {
                    // A called service not loaded yet is created from ServicePath plus its folder
                    // entry plus the extension and registered with an unknown result.
                    if (!loadedServices.ContainsKey(match.ToString().Replace("()", "")))
                    {
                        var folder = serviceFolders[serviceNames.IndexOf(match.ToString().Replace("()", ""))];

                        string docFullName = Kernel.Helpers.Paths.ServicePath + folder + "." + Editor.Extention;
                        SDocument _service = Editor.CreateDocument(docFullName) as SDocument;
                        loadedServices.Add(match.ToString().Replace("()", ""), _service);
                        crossReferences.Add(match.ToString().Replace("()", ""), null);
                    }

                    // A result cached for the callee, or a walk already under way, is reused, so a
                    // loop that does not pass through docB ends.
                    bool? cachedResult = crossReferences[match.ToString().Replace("()", "")];
                    crossReferences[docA.Name] = cachedResult.HasValue ? cachedResult : CheckCrossReference(loadedServices[match.ToString().Replace("()", "")], docB);
                    if (crossReferences[docA.Name] == false)
                        return crossReferences[docA.Name];
                }

            // No call of docA led to docB.
            crossReferences[docA.Name] = true;

            return crossReferences[docA.Name];
        }

        /// <summary>
        /// Rebuilds the caches from disk on each call, registers this document, then checks each
        /// Name() call that names a known service for a chain back to this document. Each offending
        /// call replaces errorMessage, so only the last one is returned, while the result stays
        /// false.
        /// </summary>
        public bool ValidateCrossReference(ref MessageData errorMessage)
        {
            bool res = true;

            loadedServices.Clear();
            crossReferences.Clear();
            serviceNames.Clear();
            serviceFolders.Clear();

            // Names and folders come from two separate listings and are paired by position.
            Kernel.Helpers.Paths.GetDocuments(Kernel.Helpers.Paths.ServicePath, serviceNames, "*.script");

            Kernel.Helpers.Paths.GetDocumentsWithSubFolders(Kernel.Helpers.Paths.ServicePath, serviceFolders, "*.script", "");

            loadedServices.Add(Name, this);

            crossReferences.Add(Name, null);

            System.Text.RegularExpressions.MatchCollection matches = callPattern.Matches(loadedServices[Name].Logic);

            foreach (System.Text.RegularExpressions.Match match in matches)
            {
                bool? crossResult;

                if (serviceNames.IndexOf(match.ToString().Replace("()", "")) >= 0)
                {
                    if (!loadedServices.ContainsKey(match.ToString().Replace("()", "")))
                    {
                        var folder = serviceFolders[serviceNames.IndexOf(match.ToString().Replace("()", ""))];

                        string docFullName = Kernel.Helpers.Paths.ServicePath + folder + "." + Editor.Extention;
                        SDocument _service = Editor.CreateDocument(docFullName) as SDocument;
                        loadedServices.Add(match.ToString().Replace("()", ""), _service);
                        crossReferences.Add(match.ToString().Replace("()", ""), null);
                    }

                    crossResult = crossReferences[match.ToString().Replace("()", "")];

                    // A callee already resolved by an earlier call in this loop is not walked
                    // again. A call to this document itself yields false, since its Logic contains
                    // its own name.
                    if (crossResult == null)
                        crossResult = CheckCrossReference(loadedServices[match.ToString().Replace("()", "")], loadedServices[this.Name]);

                    if (crossResult == false)
                    {
                        errorMessage = new MessageData(string.Format(ConfigSuite.Internationalization.StringTable.ServicesCrossReference,
                                              match.ToString().Replace("()", ""), Name), Name, GetEditorReference());
                        res = false;
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Combines the base validation, the cross-reference check and a compile of the body, the
        /// Enable expression and, for a Condition, the condition into a compiler with GenerateDll
        /// false, then checks the trigger tag when one is set. Any failure adds messages and makes
        /// the result false.
        /// </summary>
        public override bool Validate(ref List<MessageData> errors, bool detailedValition)
        {
            bool ret = base.Validate(ref errors, detailedValition);

            MessageData errorMessage = null;

            if (ValidateCrossReference(ref errorMessage) == false)
            {
                ret = false;
                errors.Add(errorMessage);
            }

            LogicalFactory validationFactory = new LogicalFactory();

            ILogicalCompiler process = validationFactory.CreateCompiler(true);
            process.GenerateDll = false;
            process.Path = Folder;
            process.Name = "Service";

            ILogicalUnit u = validationFactory.CreateUnit(Name, false);

            u.IsServiceLogic = true;

            u.SourceCode = Logic;

            process.Units.Add(u);

            ILogicalExpr enableExpr = validationFactory.CreateExpr(Name + "_Enable", false);
            enableExpr.IsServiceLogic = true;

            bool parsedEnable;
            // Enable text is normalized as in UpdateEnableLogic, so "TRUE" compiles as "true".
            if (bool.TryParse(Enable, out parsedEnable))
                enableExpr.SourceCode = Enable.ToLower();
            else
                enableExpr.SourceCode = Enable;

            process.Units.Add(enableExpr);

            if (sType == ExprType.Condition)
            {
                ILogicalExpr conditionExpr = validationFactory.CreateExpr(Name + "_Condition", false);
                conditionExpr.IsServiceLogic = true;
                conditionExpr.SourceCode = Expression;

                process.Units.Add(conditionExpr);
            }

            if (!process.Compile(true))
            {
                var _fCodeLines = process.AllErrors.GetEnumerator();
                var _errorsCount = 0;
                string msgStr;
                var columnPos = 0;
                var rowPos = 0;
                while (_fCodeLines.MoveNext())
                {
                    // An error with the same Error text and Line as AllErrors[_errorsCount - 1] is
                    // skipped, so a repeated error is reported once.
                    if (_errorsCount > 0)
                        if (_fCodeLines.Current.Error == process.AllErrors[_errorsCount - 1].Error)
                            if (_fCodeLines.Current.Line == process.AllErrors[_errorsCount - 1].Line)
                                continue;
                    msgStr = string.Format(ConfigSuite.Internationalization.StringTable.GeneralValidation_Error, _fCodeLines.Current.Error, Name, "Code");
                    columnPos = 0;
                    // The reference spans the whole failing line: its length is taken from
                    // ParsedCode at index Line, or failing that from SourceCode at Line - 1; when
                    // both lookups fail the length stays 0.
                    try
                    {
                        columnPos = _fCodeLines.Current.Unit.ParsedCode.Split('\n')[_fCodeLines.Current.Line].Length;
                    }
                    catch
                    {
                        try
                        {
                            columnPos = _fCodeLines.Current.Unit.SourceCode.Split('\n')[_fCodeLines.Current.Line - 1].Length;
                        }
                        catch
                        {
                        }
                    }

                    // Compiler lines start at 1; the row passed with the message is Line - 1.
                    rowPos = _fCodeLines.Current.Line - 1;
                    errors.Add(new MessageData(msgStr, FullNameDocument, rowPos.ToString(), GetEditorReference(_fCodeLines.Current.Line, 0, columnPos)));
                    _errorsCount++;
                }
                _fCodeLines.Dispose();

                ret = false;
            }

            process = null;

            // Runs whenever Tag is non-empty, whatever the type, and only the first tag the
            // enumerator yields is checked.
            if (!string.IsNullOrEmpty(Tag))
            {
                try
                {
                    // The tag is normalized to a single leading "@" before parsing. Any error code
                    // other than NoError is reported, and a parser exception is ignored.
                    GeneralTagEnumerator tem = new GeneralTagEnumerator("@" + Tag.Replace("@", ""));
                    if (tem.MoveNext())
                    {
                        var ab = tem.Current.ErrorCode;

                        if (ab.Key != EnumTagStringErrors.NoError)
                        {
                            errors.Add(new MessageData("Trigger - " + ab.Key.ToString(), FullNameDocument, GetEditorReference()));
                            ret = false;
                        }
                    }
                    tem.Dispose();
                    tem = null;
                }
                catch (Exception)
                {
                }
            }

            return ret;
        }

        /// <summary>
        /// At runtime, when the compiled service assembly already exists in ServicePath, only this
        /// document's Enable and Condition units are handed to a compiler that calls Load without
        /// compiling, and Startup returns true at once. Otherwise every service document is
        /// recompiled into one Service assembly, which is then loaded.
        /// </summary>
        public override bool BuildDll(bool isRuntime = false)
        {
            if (isRuntime && System.IO.File.Exists(System.IO.Path.Combine(Kernel.Helpers.Paths.ServicePath, "ValroVo.CustomLogic.Service") + ".dll"))
            {
                if (Name == "Startup")
                    return true;

                if (enableLogic == null)
                    UpdateEnableLogic(false);

                LogicalFactory expressionFactory = new LogicalFactory();
                ILogicalCompiler expressionCompiler = expressionFactory.CreateCompiler(true);
                expressionCompiler.Path = Paths.ServicePath;
                expressionCompiler.Name = "Service";

                expressionCompiler.Units.Add(enableLogic);

                if (sType == ExprType.Condition)
                {
                    ILogicalExpr condition = expressionFactory.CreateExpr(Name + "_Condition", false);
                    condition.IsServiceLogic = true;
                    condition.SourceCode = Expression;

                    expressionCompiler.Units.Add(condition);
                }

                return expressionCompiler.Load();
            }

            // Full rebuild: this document's body goes first, then for each SDocument its Enable
            // and Condition units and, unless it has this document's FullName, its own body.
            var allDocs = Editor.LoadAllDocuments();

            LogicalFactory serviceFactory = new LogicalFactory();
            ILogicalCompiler serviceCompiler = serviceFactory.CreateCompiler(true);
            serviceCompiler.Name = "Service";
            serviceCompiler.Path = Paths.ServicePath;
            serviceCompiler.EditorType = "Service";

            ILogicalCompiler r = serviceFactory.CreateCompiler(true);

            ILogicalUnit w = serviceFactory.CreateUnit(Name, false);

            w.IsServiceLogic = true;
            w.SourceCode = Logic;

            r.Units.Add(w);
            r.GenerateDll = false;

            // The body is compiled on its own only while ValidationResult is null; later calls
            // reuse the cached result.
            if (!ValidationResult.HasValue)
            {
                ValidationResult = r.Compile(true);
            }
            // A body that fails to compile is replaced by a single call logging a warning with the
            // service name, so the combined assembly can still compile and the failure shows up at
            // run time.
            if (ValidationResult == false)
            {
                hasError = true;
                w.SourceCode = "Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, Kernel.Messages.RuntimeSource.Service, \"" + string.Format(ConfigSuite.Internationalization.StringTable.Log_CompilationError_Service, Name) + "\");";
            }
            else
            {
                hasError = false;
            }

            serviceCompiler.Units.Add(w);

            foreach (IDocument pdoc in allDocs)
            {
                SDocument doc = pdoc as SDocument;

                if (doc == null)
                    continue;

                // Any exception for one document is swallowed and the loop moves on; units already
                // added for that document stay in the combined compiler.
                try
                {
                    ILogicalExpr docEnable = serviceFactory.CreateExpr(doc.Name + "_Enable", false);
                    docEnable.IsServiceLogic = true;
                    var parsedCode = docEnable.ParsedCode;

                    bool bonq;
                    if (bool.TryParse(doc.Enable, out bonq))
                        docEnable.SourceCode = doc.Enable.ToLower();
                    else
                        docEnable.SourceCode = doc.Enable;

                    serviceCompiler.Units.Add(docEnable);

                    if (doc.sType == ExprType.Condition)
                    {
                        ILogicalExpr docCondition = serviceFactory.CreateExpr(doc.Name + "_Condition", false);
                        docCondition.IsServiceLogic = true;
                        docCondition.SourceCode = doc.Expression;

                        serviceCompiler.Units.Add(docCondition);
                    }

                    // This document's body was already added before the loop, so only its Enable
                    // and Condition units come from here.
                    if (FullName == doc.FullName)
                        continue;

                    r = serviceFactory.CreateCompiler(true);
                    r.GenerateDll = false;

                    w = serviceFactory.CreateUnit(doc.Name, false);
                    w.IsServiceLogic = true;
                    w.SourceCode = doc.Logic;

                    r.Units.Add(w);

                    // Each other body is compiled alone first; its HasError follows the result,
                    // and a failing body gets the same warning substitution as above.
                    if (r.Compile(true))
                    {
                        doc.HasError = false;
                    }
                    else
                    {
                        doc.HasError = true;
                        w.SourceCode = "Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, Kernel.Messages.RuntimeSource.Service, \"" + string.Format(ConfigSuite.Internationalization.StringTable.Log_CompilationError_Service, doc.Name) + "\");";
                    }

                    serviceCompiler.Units.Add(w);
                    r = null;
                }
                catch
                {
                }
            }

            serviceCompiler.GenerateDll = true;

            DocumentsCompiled = true;

            // The combined compile with GenerateDll true must succeed before Load is attempted; a
            // failure returns false without loading.
            if (!serviceCompiler.Compile(false))
                return false;

            return serviceCompiler.Load();
        }

        /// <summary>
        /// Releases the caches, lists and expressions only when disposing, then hands over to the
        /// base class. The disposed flag makes any later call return at once, so the base Dispose
        /// also runs only once.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposed)
                return;

            if (disposing)
            {
                if (loadedServices != null)
                {
                    loadedServices.Clear();
                    loadedServices = null;
                }

                if (crossReferences != null)
                {
                    crossReferences.Clear();
                    crossReferences = null;
                }

                if (serviceNames != null)
                {
                    // Entries are set to null one by one before the list is cleared and dropped.
                    for (int i = 0; i < serviceNames.Count; i++)
                        serviceNames[i] = null;

                    serviceNames.Clear();
                    serviceNames = null;
                }

                if (serviceFolders != null)
                {
                    for (int i = 0; i < serviceFolders.Count; i++)
                        serviceFolders[i] = null;

                    serviceFolders.Clear();
                    serviceFolders = null;
                }

                if (enableLogic != null)
                {
                    enableLogic.Dispose();
                    enableLogic = null;
                }

                if (compiler != null)
                {
                    compiler.Dispose();
                    compiler = null;
                }

                enable = null;
                description = null;
                expression = null;
                logic = null;
                tag = null;
                callPattern = null;
            }

            base.Dispose(disposing);

            disposed = true;
        }

        /// <summary>
        /// Wraps Save as a parameterless method so GetTagReferences can pass it to the dispatcher
        /// as an Action.
        /// </summary>
        private void SaveOnDispatcher()
        {
            Save();
        }
    }
}
