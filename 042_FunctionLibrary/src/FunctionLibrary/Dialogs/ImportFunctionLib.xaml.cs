/*
 * Lets the user pick an exported function library file, splits its text into class blocks and
 * their functions, marks those that clash with documents already in the function library folder,
 * and writes the chosen classes back as library documents. Choosing a file in browseButton_Click
 * raises a change for SelectedFileName, whose getter reads the file and runs ParseFileCode and
 * then ParseClassesCode to fill viewModelsList, the tree shown in oComboView. okButtonClick hands
 * each class to ImportClass, which either merges functions into an existing document, using
 * ReplaceFunction, FindFunction and MatchClassConflicts for clashing functions, or saves a new
 * one, and then compiles the result. The static UpdateViewsEvent reports the names of merged
 * classes to subscribers. SelectedPathNode has to be set before OK is pressed, since ImportClass
 * builds every document path from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.IO;
using System.Windows.Shapes;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;
using System.CodeDom.Compiler;
using WPFHelpers;
using WPFHelpers.Controls;
using WPFHelpers.Dialogs;
using ConfigSuite.Internationalization;
using Kernel.Helpers;
using Kernel.Logic;

namespace FunctionLibrary.Dialogs
{
    /// <summary>
    /// Interaction logic for ImportFunctionLib.xaml
    /// </summary>
    public partial class ImportFunctionLib : Window, INotifyPropertyChanged
    {
        #region Delegate
        /// <summary>
        /// Receives the names of the classes whose functions were merged into existing documents;
        /// classes saved as new documents are not in the list.
        /// </summary>
        public delegate void UpdateViews(List<string> classes);
        #endregion

        #region Event
        /// <summary>
        /// Static, so a handler added here hears the imports of every dialog instance;
        /// okButtonClick raises it once per import, after all documents are written.
        /// </summary>
        static public event UpdateViews UpdateViewsEvent;
        #endregion

        #region Private fields

        /// <summary>
        /// Null until a file is chosen; SelectedFileName then returns an empty string, and
        /// File.Exists gives false for null so nothing is parsed.
        /// </summary>
        private string importCodeFileName;
        /// <summary>
        /// Stays false unless okButtonClick finishes an import; exposed through the DialogResult
        /// property declared below.
        /// </summary>
        private bool dialogResult;
        /// <summary>
        /// True by default: a function that clashes with one already in the project is left as it
        /// is; when false, ImportClass swaps the project's version for the imported one through
        /// ReplaceFunction.
        /// </summary>
        private bool keepProjectFunctions = true;
        /// <summary>
        /// Rebuilt for each class in ImportClass, so after an import CodeToImport holds only the
        /// source of the last class handled.
        /// </summary>
        private StringBuilder codeToImport;

        /// <summary>
        /// Lazily filled list of library document names used by ClassAlreadyExists; set back to
        /// null on OK and Cancel so the next import scans the folder again.
        /// </summary>
        private List<string> classesAlreadyExist;
        /// <summary>
        /// One entry per class block in the chosen file, each with its functions as Children;
        /// cleared on every parse and bound as the data context of oComboView.
        /// </summary>
        private ObservableCollection<ImportClassViewModel> viewModelsList = new ObservableCollection<ImportClassViewModel>();

        // List of class and function code blocks in the file
        private List<string> documentsList = new List<string>();

        /// <summary>
        /// Passed by ref to FixToPublicStatic for each parsed class; its entries are written as
        /// lines in front of the rewritten class code, and ImportClass appends those also found in
        /// allProjectFunctionNames.
        /// </summary>
        private List<string> importedFunctionNames = new List<string>(); // List of all function names in the importing file
        /// <summary>
        /// Cleared and passed by ref to FixToPublicStatic for each class that clashes with an
        /// existing document, and passed by ref again in ReplaceFunction; ImportClass intersects it
        /// with importedFunctionNames.
        /// </summary>
        private List<string> allProjectFunctionNames = new List<string>(); //List of all function Names already in project

        /// <summary>
        /// Folder in which ImportClass creates and saves documents; Path.Combine throws when this
        /// is still null.
        /// </summary>
        private string selectedPathNode;
        #endregion

        #region Constructor
        public ImportFunctionLib()
        {
            InitializeComponent();

            // The handler attached here has an empty body; change notices reach bindings through
            // SetChanged and the PropertyChanged event.
            PropertyChanged += ImportFunctionLib_PropertyChanged;

            ConfigurationHelper.SetWindowImage(this, "Suite");
        }

        void ImportFunctionLib_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
        #endregion

        #region Event handlers

        /// <summary>
        /// Opens in the function library folder and accepts only .efl files. Comparing ToString()
        /// with "OK" matches DialogResult.OK; a cancelled dialog leaves the earlier selection and
        /// parse untouched.
        /// </summary>
        private void browseButton_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.InitialDirectory = Paths.FunctionLibraryPath;
            ofd.Filter = "Exported FunctionLibrary (*.efl)|*.efl";

            DialogResult dialogResult = ofd.ShowDialog();

            if (dialogResult.ToString() == "OK")
            {
                // The class tree is enabled only once a file has been chosen.
                oComboView.IsEnabled = true;
                //Open the browsed efl document that has the new function to import
                this.importCodeFileName = ofd.FileName;
                // Raising the change makes bindings read SelectedFileName again, and that getter
                // is what reads and parses the new file.
                this.SetChanged("SelectedFileName");
            }
        }

        private void okButtonClick(object sender, RoutedEventArgs e)
        {
            // Lazy query: it is evaluated again by Count() and by the foreach below, each time
            // filtering viewModelsList for class entries.
            IEnumerable<ImportClassViewModel> classes = viewModelsList.Cast<ImportClassViewModel>().Where(oClass => oClass.IsClass);

            // With no classes parsed there is nothing to import, so the dialog closes reporting
            // false without a message.
            if (classes.Count() <= 0)
            {
                this.dialogResult = false;
                this.Close();
                return;
            }

            List<string> importedClasses = new List<string>();
            this.codeToImport = new StringBuilder();

            // The warning is shown only when at least one class clashes with an existing document;
            // its wording follows KeepProjectFunctions, ignore or replace.
            if (viewModelsList.Cast<ImportClassViewModel>().Where(oClass => oClass.HasConflict && oClass.IsClass).Count() > 0)
            {
                StringBuilder text = new StringBuilder();
                // Every class name is listed, but function names only under classes that clash,
                // and then all of that class's children, not just the clashing ones. Example:
                // class A (clash, functions f and g) and class B (new) give " -> A", "   - f", "
                // - g", " -> B".
                for (int i = 0; i < viewModelsList.Count; i++)
                {
                    text.AppendLine(" -> " + viewModelsList[i].Name);

                    for (int j = 0; j < viewModelsList[i].Children.Count; j++)
                    {
                        if (viewModelsList[i].HasConflict)
                            text.AppendLine("   - " + viewModelsList[i].Children.ElementAt(j).Name);
                    }
                }

                string msg = "";
                if (KeepProjectFunctions)
                    msg = StringTable.ImportFunctionLibrary_ConflictClasses_MessageIgnore + "\n" + text.ToString();
                else
                    msg = StringTable.ImportFunctionLibrary_ConflictClasses_MessageReplace + "\n" + text.ToString();

                System.Windows.MessageBoxResult result = CustomMessageBox.Show(this, msg, StringTable.ImportFunctionLibrary_ConflictClasses_Title, MessageBoxButton.OKCancel, MessageBoxImage.Warning);

                // Cancel returns with the dialog still open and nothing written or reported.
                if (result.ToString() == "Cancel")
                    return;
            }

            // Classes are written one at a time in list order; only those merged into an existing
            // document are collected for UpdateViewsEvent.
            foreach (ImportClassViewModel oClass in classes)
            {
                ImportClass(oClass);
                if (oClass.HasConflict)
                    importedClasses.Add(oClass.Name);
            }

            this.classesAlreadyExist = null;
            this.dialogResult = true;

            // The null check covers the case with no subscribers, since invoking a null delegate
            // would throw.
            if (ImportFunctionLib.UpdateViewsEvent != null)
                ImportFunctionLib.UpdateViewsEvent(importedClasses);

            this.Close();
        }

        /// <summary>
        /// Closing through Cancel writes nothing and clears the cached list of existing names.
        /// </summary>
        private void cancelButtonClick(object sender, RoutedEventArgs e)
        {
            this.classesAlreadyExist = null;
            dialogResult = false;
            this.Close();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Set by the caller before OK; ImportClass combines it with each class name to build the
        /// document path.
        /// </summary>
        public string SelectedPathNode
        {
            get
            {
                return selectedPathNode;
            }
            set
            {
                selectedPathNode = value;
            }
        }

        /// <summary>
        /// Each read re-opens and re-parses the file, clearing documentsList first and
        /// viewModelsList inside ParseClassesCode, so repeated binding reads rebuild the tree
        /// instead of adding to it.
        /// </summary>
        public string SelectedFileName
        {
            get
            {
                if (System.IO.File.Exists(importCodeFileName))
                {
                    using (StreamReader sr = new StreamReader(this.importCodeFileName))
                    {
                        documentsList.Clear();
                        ParseFileCode(sr.ReadToEnd());
                        sr.Close();
                    }
                    ParseClassesCode();
                }
                return importCodeFileName ?? "";
            }
        }
        public string CodeToImport
        {
            get
            {
                return this.codeToImport.ToString();
            }
        }
        /// <summary>
        /// Returns the flag set by the OK and Cancel handlers; true only after classes were
        /// written.
        /// </summary>
        public bool DialogResult
        {
            get
            {
                return this.dialogResult;
            }
        }
        /// <summary>
        /// The setter raises a change notice so the bound control, and with it the message chosen
        /// in okButtonClick, follows the current choice.
        /// </summary>
        public bool KeepProjectFunctions
        {
            get
            {
                return this.keepProjectFunctions;
            }
            set
            {
                this.keepProjectFunctions = value;
                SetChanged("KeepProjectFunctions");
            }
        }

        #endregion

        #region Functions

        /// <summary>
        /// Writes one class either by merging into an existing library document (HasConflict) or by
        /// saving a new one under selectedPathNode, then compiles it. In the merge path clashing
        /// functions are skipped or replaced depending on KeepProjectFunctions; imported
        /// declarations are written as directive, declaration and blank line in both paths.
        /// </summary>
        private void ImportClass(ImportClassViewModel oClass)
        {
            if (oClass == null)
                return;

            // A new class must not overwrite a document that already exists in the library
            if (!oClass.HasConflict && ClassAlreadyExists(oClass.Name))
            {
                // ClassAlreadyExists ignores case while HasConflict came from an exact list match,
                // so a class "Math" beside a library document "MATH" reaches this branch and is
                // skipped with only a logged warning.
                string message = string.Format(StringTable.FunctionLibrary_Import_DocumentAlreadyExist, oClass.Name);
                Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, message);
                return;
            }

            FunctionLibraryEditor xmlEditor = new FunctionLibraryEditor();
            FunctionLibraryDocument document = xmlEditor.CreateDocument(System.IO.Path.Combine(selectedPathNode, oClass.Name + "." + xmlEditor.Extention)) as FunctionLibraryDocument;
            document.Name = oClass.Name;

            // The merge path starts from the document's current SourceCode plus an empty line,
            // then adds or replaces functions in that text.
            if (oClass.HasConflict)
            {
                // Add the functions to the existing document
                this.codeToImport = new StringBuilder(document.SourceCode);
                this.codeToImport.AppendLine("");

                foreach (ImportClassViewModel function in oClass.Children)
                {
                    if (function.HasConflict)
                    {
                        // With KeepProjectFunctions true a clashing function is dropped; otherwise
                        // the whole text is rebuilt with the old function swapped for the imported
                        // one.
                        if (!KeepProjectFunctions)
                            this.codeToImport = new StringBuilder(ReplaceFunction(this.codeToImport.ToString(), function));
                    }
                    else if (function.IsImported)
                    {
                        this.codeToImport.AppendLine(function.ImportDiretive);
                        // The declaration gets a semicolon only when it lacks one, so "extern int
                        // Get(int a)" is written as "extern int Get(int a);" and a name already
                        // ending in ";" is written unchanged.
                        if (function.Name.EndsWith(";"))
                            this.codeToImport.AppendLine(function.Name);
                        else
                            this.codeToImport.AppendLine(string.Format("{0}{1}", function.Name, ";"));
                        this.codeToImport.AppendLine("");
                    }
                    else
                    {
                        this.codeToImport.AppendLine(function.FunctionCode);
                        this.codeToImport.AppendLine("");
                    }
                }

                // Appends each entry present in both the imported and the project name lists at
                // the end of the code.
                foreach (string functionName in importedFunctionNames.Intersect(allProjectFunctionNames))
                    this.codeToImport.AppendLine(functionName);

                document.SourceCode = this.codeToImport.ToString();
                document.Save();
            }
            else
            {
                // Create a new document with the functions of the class
                this.codeToImport = new StringBuilder();

                foreach (ImportClassViewModel function in oClass.Children)
                {
                    // Only new documents get the summaries; Insert at the current length puts the
                    // summary directly before the function text.
                    if (function.Summary != "")
                        this.codeToImport.Insert(this.codeToImport.Length, function.Summary);

                    if (function.IsImported)
                    {
                        this.codeToImport.AppendLine(function.ImportDiretive);
                        if (function.Name.EndsWith(";"))
                            this.codeToImport.AppendLine(function.Name);
                        else
                            this.codeToImport.AppendLine(string.Format("{0}{1}", function.Name, ";"));
                        this.codeToImport.AppendLine("");
                    }
                    else
                    {
                        this.codeToImport.AppendLine(function.FunctionCode);
                        this.codeToImport.AppendLine("");
                    }
                }

                foreach (string functionName in importedFunctionNames.Intersect(allProjectFunctionNames))
                    this.codeToImport.AppendLine(functionName);

                document.SourceCode = this.codeToImport.ToString();
                // The path is set again from selectedPathNode before SaveAs writes the new
                // document.
                document.Path = System.IO.Path.Combine(selectedPathNode, document.Name + "." + xmlEditor.Extention);
                document.SaveAs(document.Name);
            }

            // Compile the document and save it again if its error state changed
            bool hadError = document.HasError;
            // FunctionLibraryManager.docHashCode carries this document's hash code only while
            // CompileAll runs and is reset to 0 afterwards. CompileAll takes the document by ref,
            // so HasError is read from the document it leaves behind.
            FunctionLibraryManager.docHashCode = document.GetHashCode();
            FunctionLibraryManager.CompileAll(ref document, (FunctionLibraryEditor)document.Editor);
            FunctionLibraryManager.docHashCode = 0;

            // A second save happens only when compiling changed the error state, for example when
            // a document without errors now fails.
            if (hadError != document.HasError)
                document.Save();
        }

        /// <summary>
        /// Compares names ignoring case; the length test skips strings that cannot be equal before
        /// both are upper-cased. Example: "math" matches a listed "Math".
        /// </summary>
        private bool ClassAlreadyExists(string className)
        {
            if (classesAlreadyExist == null)
            {
                classesAlreadyExist = new List<string>();
                Paths.GetDocuments(Paths.FunctionLibraryPath, classesAlreadyExist, "*.flb");
            }

            foreach (string document in classesAlreadyExist)
            {
                if (document.Length == className.Length && document.ToUpper().CompareTo(className.ToUpper()) == 0)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Returns code with the project's version of function replaced by the imported one. An
        /// imported declaration is located by its name and the nearest "[DllImport" before it,
        /// matched ignoring case; other functions are searched in a copy rewritten by
        /// FixToPublicStatic and replaced by their text.
        /// </summary>
        private string ReplaceFunction(string code, ImportClassViewModel function)
        {
            if (function.IsImported)
            {
                // Find the import declaration that belongs to the function
                int start = code.IndexOf(function.Name);
                int end = start;

                // Walks back one character at a time until the remaining text starts with the
                // attribute, so the replaced span runs from the attribute through the declaration.
                while (!code.ToUpper().Substring(start).StartsWith("[DLLIMPORT"))
                    start--;

                // end starts at the name's position, so the first semicolon after the name closes
                // the declaration.
                end = code.IndexOf(";", end);

                // The old text ends just before the semicolon. The semicolon is added back so the
                // replace also removes it. The new declaration is written with a CRLF and gets a
                // semicolon when function.Name lacks one.
                string oldDeclaration = code.Substring(start, end - start);
                if (!oldDeclaration.EndsWith(";"))
                    oldDeclaration += ";";

                code = code.Replace(oldDeclaration, function.ImportDiretive + "\r\n" + (function.Name.EndsWith(";") ? function.Name : function.Name + ";"));
                return code;
            }

            LogicalLibraryFactory factory = new LogicalLibraryFactory();
            LogicalLibraryCompiler compiler = factory.CreateLogicalLibraryCompiler() as LogicalLibraryCompiler;
            ILogicalUnit extractedUnit = factory.CreateUnit("tmp", true);

            // The search copy is the rewritten code preceded by one line per entry of
            // allProjectFunctionNames, so positions found in it differ from those in code; only
            // text is carried back, never an index.
            string fixedCode = LogicalLibraryCompiler.FixToPublicStatic(code, ref allProjectFunctionNames);
            foreach (string functionName in allProjectFunctionNames)
                extractedUnit.SourceCode = extractedUnit.SourceCode + functionName + "\r\n";
            extractedUnit.SourceCode += fixedCode;
            compiler.Units.Add(extractedUnit);

            // Splits the signature text at the first '(' and takes its last character to be ')'.
            // Example: "Add(int a, int b)" gives name "Add" and parameters "int a, int b".
            string name = function.Name.Substring(0, function.Name.IndexOf('('));
            string parameters = function.Name.Substring(function.Name.IndexOf('(') + 1, function.Name.Length - function.Name.IndexOf('(') - 2);

            // A negative result means no function with that name and parameter types exists, and
            // the imported code is appended after a CRLF.
            int functionIndex = FindFunction(name, parameters, extractedUnit.SourceCode);

            // Function not found in the document, add it at the end
            if (functionIndex < 0)
                return code + "\r\n" + function.FunctionCode;

            // Find the closing bracket of the function
            int endIndex = extractedUnit.SourceCode.IndexOf('{', functionIndex);
            // Counts braces from the function's first '{' until the matching '}' closes it.
            int openBrackets = 1;
            while (openBrackets > 0)
            {
                endIndex++;
                if (extractedUnit.SourceCode[endIndex] == '{')
                    openBrackets++;
                else if (extractedUnit.SourceCode[endIndex] == '}')
                    openBrackets--;
            }

            // The old function spans from its header to its closing brace. Dropping a leading
            // "public static " (14 characters) from both texts lets the replace match code that
            // lacks those words, since the search copy was rewritten by FixToPublicStatic.
            string oldFunction = extractedUnit.SourceCode.Substring(functionIndex, endIndex + 1 - functionIndex);
            if (oldFunction.StartsWith("public static "))
                oldFunction = oldFunction.Remove(0, 14);

            string newFunction = function.FunctionCode;
            if (newFunction.StartsWith("public static "))
                newFunction = newFunction.Remove(0, 14);

            // Every occurrence of the old text is replaced, not only the first.
            return code.Replace(oldFunction, newFunction);
        }

        /// <summary>
        /// Returns the index of the header in sourceCode, or -1. Example: name "Add", parameters
        /// "int a", text "AddItem(int x) {...} Add(int y) {...}": the first hit has "Item" before
        /// '(' and is skipped; the search resumes at that '(' and finds "Add(int y)", whose type
        /// "int" matches, so its index is returned.
        /// </summary>
        private int FindFunction(string name, string parameters, string sourceCode)
        {
            // Substring search; a hit whose name runs on past the searched text, such as "AddItem"
            // for "Add", is skipped. A match is accepted only when the parameter types also match.
            int index = sourceCode.IndexOf(name);

            while (index >= 0)
            {
                int bracket = sourceCode.IndexOf('(', index);
                // The parameter text runs from the '(' after the hit to the next ')'.
                string functionParameters = sourceCode.Substring(bracket + 1, sourceCode.IndexOf(')', bracket) - bracket - 1);

                if (string.IsNullOrWhiteSpace(sourceCode.Substring(index + name.Length, bracket - index - name.Length)) && MatchClassConflicts(functionParameters, parameters))
                    return index;

                // Searching on from the bracket keeps the same hit from being found again.
                index = sourceCode.IndexOf(name, bracket);
            }

            return index;
        }

        /// <summary>
        /// Treats two parameter lists as the same when they have the same count and each trimmed
        /// parameter starts with the same first word, its type. Example: "int a, string b" matches
        /// "int x, string y" but not "int x". Two empty lists each split into one empty entry and
        /// match.
        /// </summary>
        private bool MatchClassConflicts(string aTestedFunction, string aSelectedCodeFile)
        {
            // Save all the parameters of the tested function.
            string[] testedFunction = aTestedFunction.Split(',');

            // Save all the parameters of the selected function.
            string[] selectedCodeFile = aSelectedCodeFile.Split(',');

            // Check if both have the same number of parameters. if not, is not the same.
            if (selectedCodeFile.Length != testedFunction.Length)
                return false;

            // loop in all function parameters.
            for (int i = 0; i < testedFunction.Length; i++)
            {
                if (testedFunction[i].Trim().Split(' ')[0] != selectedCodeFile[i].Trim().Split(' ')[0])
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Cuts code into top-level brace blocks, each running from the first letter after the
        /// previous block to its matching '}', and adds them to documentsList. Example: "class A {
        /// } class B { }" yields "class A { }" and "class B { }".
        /// </summary>
        public void ParseFileCode(string code)
        {
            int lastIndex = 0;
            int index = code.IndexOf('{', lastIndex);

            // Text that is blank or has no '{' yields no blocks.
            if (string.IsNullOrWhiteSpace(code) || index < 0)
                return;

            // Any exception, such as running past the end on an unbalanced brace, ends the parse
            // silently; blocks added before it stay in documentsList.
            try
            {
                while (true)
                {
                    index = code.IndexOf('{', lastIndex);

                    // Find the matching closing bracket
                    int opened = 1;
                    while (opened > 0)
                    {
                        index++;
                        if (code[index] == '{')
                            opened++;
                        else if (code[index] == '}')
                            opened--;
                    }

                    documentsList.Add(code.Substring(lastIndex, index + 1 - lastIndex));
                    // Steps past the closing brace; the loop that follows skips whitespace,
                    // semicolons and other non-letters so the next block starts at a letter, and
                    // reaching the end stops the parse.
                    index++;

                    // Skip everything up to the next letter
                    while (index != code.Length && !char.IsLetter(code[index]))
                        index++;

                    if (index == code.Length)
                        break;

                    lastIndex = index;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// For each block, finds the class name, lists its functions with headers, summaries and
        /// bodies, and marks clashes against the library. A class clashes when a library document
        /// in the folder or its subfolders has exactly that name; a function clashes when its
        /// parsed signature is in the old document's method list or its header equals or ends with
        /// a stored element signature.
        /// </summary>
        public void ParseClassesCode()
        {
            viewModelsList.Clear();

            //get all the uniqueNames for the classes.
            List<string> uniqueClassNames = new List<string>();

            Paths.GetDocumentsWithSubFolders(Paths.FunctionLibraryPath, uniqueClassNames, "*.flb", "");

            foreach (string par in this.documentsList)
            {
                // Clear the code from extra code that can bring a new line 
                string[] splittedFunctionCode = par.Replace("\n", "").Replace("\r", "").Replace("\t", "").Split(' ');

                // Find the class name
                int i = 0;
                while (splittedFunctionCode[i] != "class")
                    i++;

                // Newlines and tabs were removed before splitting on spaces, so the token after
                // "class" can carry following text; characters are trimmed from its end until it
                // is a valid identifier. Example: "class Math\r\n{" gives "Math{", trimmed to
                // "Math".
                string className = splittedFunctionCode[i + 1];
                while (!CodeGenerator.IsValidLanguageIndependentIdentifier(className))
                    className = className.Substring(0, className.Length - 1);

                // Find the end of the class body
                int classEnd = par.IndexOf('{', par.IndexOf(className));
                int opened = 1;
                while (opened > 0)
                {
                    classEnd++;
                    if (par[classEnd] == '{')
                        opened++;
                    else if (par[classEnd] == '}')
                        opened--;
                }

                ImportClassViewModel currentClass = new ImportClassViewModel(className, true, uniqueClassNames.Contains(className));

                FunctionLibraryEditor xmlEditor = new FunctionLibraryEditor();
                FunctionLibraryDocument documentNew = xmlEditor.CreateDocument(Paths.FunctionLibraryPath + className + "." + xmlEditor.Extention) as FunctionLibraryDocument;
                List<string> existingFunctions = new List<string>();

                LogicalLibraryFactory newLog = new LogicalLibraryFactory();
                LogicalLibraryCompiler documentNewLogicCompiler = newLog.CreateLogicalLibraryCompiler() as LogicalLibraryCompiler;
                ILogicalUnit extractedUnit = newLog.CreateUnit(className, true);

                // The unit gets only the class body, between the first '{' and its matching '}',
                // with leading CRLF pairs removed.
                extractedUnit.SourceCode = par.Substring(par.IndexOf('{') + 1, classEnd - (par.IndexOf('{') + 1));
                while (extractedUnit.SourceCode.IndexOf("\r\n") == 0)
                    extractedUnit.SourceCode = extractedUnit.SourceCode.Remove(0, 2);

                documentNewLogicCompiler.Units.Add(extractedUnit);
                // ParseMethodsText gives the header texts used for display and body search, and
                // FindSummary a map whose keys are compared with headers and whose values become
                // summaries; the body is then rewritten by FixToPublicStatic before ParseMethods
                // gives the signatures compared for clashes.
                IList<string> functionsText = documentNewLogicCompiler.ParseMethodsText();
                Dictionary<string, string> classListDuplicate = documentNewLogicCompiler.FindSummary(extractedUnit.SourceCode);
                documentNewLogicCompiler.Units.Clear();

                string fixedCode = LogicalLibraryCompiler.FixToPublicStatic(extractedUnit.SourceCode, ref importedFunctionNames);
                extractedUnit.SourceCode = "";
                foreach (string functionName in importedFunctionNames)
                    extractedUnit.SourceCode = extractedUnit.SourceCode + functionName + "\r\n";
                extractedUnit.SourceCode += fixedCode;
                documentNewLogicCompiler.Units.Add(extractedUnit);

                IList<string> funcList = documentNewLogicCompiler.ParseMethods();
                List<string> oldLogFuncList = new List<string>();

                // Get the functions of the class already in the project
                if (currentClass.HasConflict)
                {
                    // Stored signatures are lower-cased and trimmed so the header tests below
                    // ignore case and outer spaces.
                    documentNew.LoadFunctionLibraryElements();
                    foreach (FunctionLibraryElement element in documentNew.FunctionLibraryElements)
                        existingFunctions.Add(element.Signature.ToLower().Trim());

                    allProjectFunctionNames.Clear();

                    // The old document is parsed the same way as the imported code, giving
                    // oldLogFuncList in the same form as funcList.
                    FunctionLibraryDocument documentOld = xmlEditor.CreateDocument(Paths.FunctionLibraryPath + className + "." + xmlEditor.Extention) as FunctionLibraryDocument;
                    LogicalLibraryCompiler documentOldLogicCompiler = newLog.CreateLogicalLibraryCompiler() as LogicalLibraryCompiler;
                    ILogicalUnit oldUnit = newLog.CreateUnit(className, true);

                    string oldLogFunc = LogicalLibraryCompiler.FixToPublicStatic(documentOld.SourceCode, ref allProjectFunctionNames);
                    foreach (string functionName in allProjectFunctionNames)
                        oldUnit.SourceCode = oldUnit.SourceCode + functionName + "\r\n";
                    oldUnit.SourceCode += oldLogFunc;
                    documentOldLogicCompiler.Units.Add(oldUnit);

                    oldLogFuncList = documentOldLogicCompiler.ParseMethods();
                }

                // functionIndex walks header texts, methodIndex walks parsed signatures and
                // summaryIndex walks the summary map; they drift apart because an import attribute
                // uses two header entries but one signature, and a summary key is consumed only
                // when it matches.
                int summaryIndex = 0;
                int functionIndex = 0;
                int methodIndex = 0;
                while (functionIndex < functionsText.Count)
                {
                    string functionText = functionsText[functionIndex];
                    string summary = classListDuplicate.Keys.ToList()[summaryIndex];
                    bool hasConflict = false;

                    // funcList.Count is checked because funcList may be shorter than the header
                    // list.
                    if (currentClass.HasConflict && funcList.Count > methodIndex && oldLogFuncList.Contains(funcList[methodIndex]))
                        hasConflict = true;

                    if (!hasConflict)
                    {
                        if (existingFunctions.Contains(functionsText[functionIndex].ToLower().Trim()))
                        {
                            hasConflict = true;
                        }
                        else
                        {
                            foreach (string existingFunction in existingFunctions)
                            {
                                // A header with extra leading words, such as modifiers, still
                                // matches a stored signature through EndsWith.
                                if (functionsText[functionIndex].ToLower().Trim().EndsWith(existingFunction))
                                {
                                    hasConflict = true;
                                    break;
                                }
                            }
                        }
                    }

                    // The attribute text and the declaration after it count as one function:
                    // functionIndex moves to the declaration here, while methodIndex advances only
                    // once below.
                    if (functionText.ToUpper().StartsWith("[DLLIMPORT"))
                    {
                        // The import directive is followed by the declaration
                        string importDirective = functionText;
                        functionIndex++;
                        functionText = functionsText[functionIndex];

                        // When the declaration equals the current summary key, the key's value
                        // becomes the summary and the next key is used for later functions;
                        // otherwise the key text itself is passed on as summary.
                        if (functionText == summary)
                        {
                            summary = classListDuplicate.Values.ToList()[summaryIndex];
                            summaryIndex++;
                        }

                        currentClass.Children.Add(new ImportClassViewModel(functionText, importDirective, false, currentClass, hasConflict, "", summary));
                    }
                    else
                    {
                        if (functionText == summary)
                        {
                            summary = classListDuplicate.Values.ToList()[summaryIndex];
                            summaryIndex++;
                        }

                        // Find the body of the function
                        int functionStart = par.IndexOf(functionText);
                        // The body is taken from the first occurrence of the header in the block
                        // through its matching closing brace, so FunctionCode holds header and
                        // body together.
                        int functionEnd = par.IndexOf('{', functionStart);
                        opened = 1;
                        while (opened > 0)
                        {
                            functionEnd++;
                            if (par[functionEnd] == '{')
                                opened++;
                            else if (par[functionEnd] == '}')
                                opened--;
                        }

                        string functionCode = par.Substring(functionStart, functionEnd + 1 - functionStart);
                        currentClass.Children.Add(new ImportClassViewModel(functionText, false, currentClass, hasConflict, functionCode, summary));
                    }

                    functionIndex++;
                    methodIndex++;
                }

                // The class is added only after all its functions, so the tree receives each class
                // complete.
                viewModelsList.Add(currentClass);
            }

            // Set the view of the ComboView to the data of the classViewModel view
            this.oComboView.DataContext = viewModelsList;
        }

        #endregion

        #region INotifyPropertyChanged Implementation
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged for the given name when there are listeners; for SelectedFileName
        /// this triggers the re-parse in its getter.
        /// </summary>
        public void SetChanged(string property)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(property));
        }
        #endregion
    }
}
