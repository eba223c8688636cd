/*
 * Holds a report's saved settings (trigger, output, file name, page layout, enable expression,
 * flow-document bytes, charts, images, data grids and printer settings) as data-contract members,
 * and exposes them through properties that wrap each real change in SetChanging and SetChanged.
 * The Enable text is mirrored into a logical expression created lazily from a shared factory,
 * named after the document's compiled group. GetTagReferences drives tag search and rename: it
 * scans the Enable and Trigger strings, then the rich-text editor's blocks, and appends every hit
 * to one list. When replacing, it rewrites the strings from their last hit backwards and the
 * editor block by block, then reloads the content through the dispatcher.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Security.Cryptography;
using System.Runtime.Serialization;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Documents;
using System.Text.RegularExpressions;
using System.Windows.Threading;
using System.Xml.Serialization;
using System.Windows.Controls.DataVisualization.Charting;

using Editors;
using WPFHelpers.Collections;
using Kernel.Logic;
using Kernel;
using Kernel.Helpers;
using Kernel.Tag;
using Kernel.Messages;
using ReportEditor.Objects;
using Chart = ReportEditor.Objects.RChart;

namespace ReportEditor
{
    [KnownType(typeof(LogicalExpr))]// > "Enable"
    [KnownType(typeof(MatrixTransform))]// > RenderTransform
    [DataContract(Name = "ReportDocument", Namespace = "ReportEditor", IsReference = true)]
    public partial class ReportDocument : AbstractDocument, IReferencedObject
    {
        /// <summary>
        /// The DataMember Name, not the field name, is what the data-contract serializer writes, so
        /// fields can be renamed freely but changing a Name stops older saved reports from
        /// restoring that value.
        /// </summary>
        [DataMember(Name = "Trigger")]
        string triggerSource;

        [DataMember(Name = "Output")]
        eReportOutput outputSetting;

        [DataMember(Name = "FileName")]
        string m_FileName;

        [DataMember(Name = "Orientation")]
        eReportOrientation orientationValue;

        [DataMember(Name = "PageSize")]
        eReportPageSize pageSizeValue;

        [DataMember(Name = "Enable")]
        string enableExpression;

        [DataMember(Name = "EnableLogic")]
        ILogicalExpr enableLogicExpr;

        [DataMember(Name = "FDocument")]
        byte[] documentBytes;

        [DataMember(Name = "Charts")]
        PHIObservableCollectionWpf<Chart> charts;

        [DataMember(Name = "Images")]
        PHIObservableCollectionWpf<RImage> images;

        [DataMember(Name = "DataGrids")]
        PHIObservableCollectionWpf<RDataGrid> dataGrids;

        [DataMember(Name = "PrinterSettings")]
        ReportPrinterSettings printerSettings;

        [DataMember(Name = "IsRelativePath")]
        bool relativePathEnabled = true;

        private bool isReplacing;

        bool undoRedoActive;

        Dictionary<int, Table> tables = new Dictionary<int, Table>();

        private Dictionary<int, Figure> figures = new Dictionary<int, Figure>();

        private Dictionary<string, Table> dataGridTables = new Dictionary<string, Table>();

        private Brush fontBrush;

        /// <summary>
        /// Hides the base Editor: GetTagReferences searches this RichTextBox, while
        /// UpdateEnableLogic reaches base.Editor explicitly for DocDirectory.
        /// </summary>
        public new RichTextBox Editor;

        string enabledState;

        /// <summary>
        /// Empty accessors discard every handler, so subscribing to Saved on a ReportDocument never
        /// leads to a call.
        /// </summary>
        public override event EventHandler Saved
        {
            add { }
            remove { }
        }

        List<string> referencedImageNames = new List<string>();

        public bool isCleaningParallelLists;

        Dictionary<System.Windows.Controls.Image, TextPointer> imageTextPointers = new Dictionary<System.Windows.Controls.Image, TextPointer>();

        private bool stateFlag;

        private static ReportDocument current;

        public ReportDocument()
        {
            triggerSource = "";
            m_FileName = "";
            // Assigned straight to the field, so neither UpdateEnableLogic nor any change
            // notification runs here, and EnableLogic stays unset by the constructor.
            enableExpression = "TRUE";
            relativePathEnabled = true;
            tables = new Dictionary<int, Table>();
            figures = new Dictionary<int, Figure>();
            dataGridTables = new Dictionary<string, Table>();
            referencedImageNames = new List<string>();
            // InitFontColor gives FontColor opaque black (alpha 255, red, green and blue 0).
            InitFontColor(this);
            charts = new PHIObservableCollectionWpf<Chart>();
            images = new PHIObservableCollectionWpf<RImage>();
            dataGrids = new PHIObservableCollectionWpf<RDataGrid>();

            printerSettings = new ReportPrinterSettings();
        }

        private void InitFontColor(ReportDocument document)
        {
            Color C = new Color();
            C.A = 255; C.B = 0; C.G = 0; C.R = 0;
            document.FontColor = new SolidColorBrush(C);
        }

        public bool InUndoRedo
        {
            get { return undoRedoActive; }
            set { undoRedoActive = value; }
        }

        public string Trigger
        {
            // A null field reads as "", so callers such as GetTagReferences can call Contains
            // without a null check.
            get { return triggerSource == null ? "" : triggerSource; }
            set
            {
                if (triggerSource != value)
                {
                    // Equal values skip both notifications, and SetChanging always comes before
                    // the assignment and SetChanged after it.
                    SetChanging("Trigger");
                    triggerSource = value;
                    SetChanged("Trigger");
                }
            }
        }

        public eReportOutput Output
        {
            get { return outputSetting; }
            set
            {
                if (outputSetting != value)
                {
                    SetChanging("Output");
                    outputSetting = value;
                    SetChanged("Output");
                }
            }
        }

        public string FileName
        {
            get { return m_FileName; }
            set
            {
                if (m_FileName != value)
                {
                    // During undo or redo the SetChanging step is left out, yet SetChanged is
                    // still raised with the new value.
                    if (!InUndoRedo) SetChanging("FileName");
                    m_FileName = value;
                    SetChanged("FileName");
                }
            }
        }

        public eReportOrientation Orientation
        {
            get { return orientationValue; }
            set
            {
                if (orientationValue != value)
                {
                    SetChanging("Orientation");
                    orientationValue = value;
                    SetChanged("Orientation");
                }
            }
        }

        public eReportPageSize PageSize
        {
            get { return pageSizeValue; }
            set
            {
                if (pageSizeValue != value)
                {
                    SetChanging("PageSize");
                    pageSizeValue = value;
                    SetChanged("PageSize");
                }
            }
        }

        public string Enable
        {
            get
            { return enableExpression == null ? "" : enableExpression; }
            set
            {
                // Unlike the other setters, no SetChanging is raised; the field is set first so
                // that UpdateEnableLogic reads the new text through the Enable getter.
                if (enableExpression != value)
                {
                    enableExpression = value;
                    UpdateEnableLogic();// > LogicalFactory
                    SetChanged("Enable");
                }
            }
        }

        public string Enabled
        {
            get { return enabledState; }
            set { enabledState = value;}
        }

        //Allocates the enableLogicExpr variable for the code-generation and binding system.  A static "TRUE" "FALSE" is passed on in lower case, any other expression as it stands.
        private void UpdateEnableLogic()
        {
            bool status;
            // The expression is made once, named from the compiled group name of FullName and the
            // base editor's DocDirectory plus "_Enable"; later calls reuse it and only its
            // SourceCode changes.
            if (enableLogicExpr == null)
                enableLogicExpr = logicalFactory.CreateExpr(Paths.ReturnCompiledGroupName(this.FullName, base.Editor.DocDirectory) + "_Enable",false);
            // Boolean.TryParse ignores case, so "TRUE" or "False" become "true" or "false", while
            // "@Tank1 > 5" is passed on unchanged.
            if (Boolean.TryParse(Enable, out status))                   // "TRUE" "FALSE"
                enableLogicExpr.SourceCode = Enable.ToLower();
            else
                enableLogicExpr.SourceCode = Enable;
        }

        /// <summary>
        /// Null until the Enable setter first runs with a new value, unless a value was restored by
        /// deserialization.
        /// </summary>
        public ILogicalExpr EnableLogic         { get { return enableLogicExpr; } }
        public byte[]       FDocument           { get { return documentBytes; } set { if (documentBytes != value) { SetChanging("FDocument"); documentBytes = value; SetChanged("FDocument"); } } }

        public PHIObservableCollectionWpf<Chart>  Charts    { get { return charts; }  set { if (charts != value) { SetChanging("Charts"); charts = value; SetChanged("Charts"); } } }
        public PHIObservableCollectionWpf<RDataGrid> DataGrids { get { return dataGrids; } set { if (dataGrids != value) { SetChanging("DataGrids"); dataGrids = value; SetChanged("DataGrids"); } } }
        public Dictionary<string, Table> DicDataGrids { get { return dataGridTables; } set { if (dataGridTables != value) { SetChanging("DataGrid"); dataGridTables = value; SetChanged("DataGrid"); } } }
        public Dictionary<int, Table> TableDictionary { get { return tables; } set { if (tables != value) { SetChanging("Tables"); tables = value; SetChanged("Tables"); } } }

        public PHIObservableCollectionWpf<RImage> Images    { get { return images; }  set { if (images != value) { SetChanging("Images"); images = value; SetChanged("Images"); } } }
        public ReportPrinterSettings RPrinterSettings       { get { return printerSettings; } set { if (printerSettings != value) { SetChanging("RPrinterSettings"); printerSettings = value; SetChanged("RPrinterSettings"); } } }

        public bool IsRelativePath
        {
            get { return relativePathEnabled; }
            // As with FileName, undo or redo skips only SetChanging, not SetChanged.
            set { if (relativePathEnabled != value) { if(!InUndoRedo) SetChanging("RelativePath"); relativePathEnabled = value; SetChanged("RelativePath"); }  }
        }

        public Dictionary<int, Figure> TableIDToTableVisual
        {
            get { return figures; }
            set
            {
                if (figures != value)
                {
                    SetChanging("TableIDToTableVisual");
                    figures = value;
                    SetChanged("TableIDToTableVisual");
                }
            }
        }

        /// <summary>
        /// Static, so one factory serves every ReportDocument in the process.
        /// </summary>
        private static LogicalFactory logicalFactory = new LogicalFactory();  // "Enable" compiler > enableLogicExpr

        private ILogicalCompiler logicalCompiler;

        /// <summary>
        /// Hits land in one list in a fixed order: Enable hits, then Trigger hits, then editor
        /// hits; with replace set, each group is rewritten right after it is found, and the full
        /// list is returned.
        /// </summary>
        public override List<MessageData> GetTagReferences(string searchEntry, bool IsCaseSensitive, bool isMatchWholeWord, bool replace, string newName)
        {
            List<MessageData> foundInstances = new List<MessageData>();
            bool changesOccurred = false;
            int initialCount = 0;

            /*
            In this section, we need to search trigger and enable for instances of the references
            */
            if (Enable.Contains('@'))
            {
                initialCount = foundInstances.Count;
                // SearchTags appends to foundInstances, so any growth past initialCount is a hit
                // in Enable.
                SearchTags(searchEntry, Enable, foundInstances, GetEditorReference("Enable"), IsCaseSensitive, isMatchWholeWord, replace, -1, -1, -1, -1, -1, -1, -1);

                if (replace && foundInstances.Count > initialCount)
                {
                    // Every hit found in Enable is rewritten, last first so earlier columns stay
                    // valid, starting one character after its Column.
                    changesOccurred = true;
                    for (int i = foundInstances.Count - 1; i >= initialCount; i--)
                    {
                        var lastdata = (ReportEditorReference)foundInstances[i].m_Reference;
                        // Worked case: for "@Tank1 > 5" with a hit at Column 0 and Length 6,
                        // Remove(1, 5) leaves "@ > 5" and Insert puts newName "Tank2" back, giving
                        // "@Tank2 > 5"; the '@' itself is never touched.
                        Enable = Enable.Remove(lastdata.Column + 1, lastdata.Length-1);
                        Enable = Enable.Insert(lastdata.Column + 1, newName);
                    }
                }

            }

            // Resetting the mark here keeps the Trigger loop from touching the Enable hits already
            // in the list.
            initialCount = foundInstances.Count;
            if (Trigger.Contains('@'))
            {
                SearchTags(searchEntry, Trigger.Contains('@') ? Trigger : "@"+Trigger, foundInstances, GetEditorReference("Trigger"), IsCaseSensitive, isMatchWholeWord, replace, -1, -1, -1, -1, -1, -1, -1);
                if (replace && foundInstances.Count > initialCount)
                {
                    changesOccurred = true;
                    // As for Enable, every hit is rewritten, last first.
                    for (int i = foundInstances.Count - 1; i >= initialCount; i--)
                    {
                        var lastdata = (ReportEditorReference)foundInstances[i].m_Reference;
                        // The edit position moves one character to the right to step past the '@'
                        // sign.
                        int offSet = 1;
                        Trigger = Trigger.Remove(lastdata.Column + offSet, lastdata.Length-1);
                        Trigger = Trigger.Insert(lastdata.Column + offSet, newName);
                    }
                }
            }

            initialCount = foundInstances.Count;
            // The content is loaded before FindTags searches Editor, and FindTags's return value
            // replaces the list that holds the Enable and Trigger hits.
            LoadFlowDocumentContent();
            foundInstances = FindTags(Editor, searchEntry, foundInstances, IsCaseSensitive, isMatchWholeWord, replace);
            if (replace)
            {
                // The flag is raised in every replace call, even one that finds nothing in the
                // editor, and is cleared only after the reload below.
                isReplacing = true;
                if (foundInstances.Count > initialCount)
                {
                    changesOccurred = true;
                    // Only editor edits set IsDirty here; Enable and Trigger edits already go
                    // through their own setters and notifications.
                    IsDirty = true;
                    Regex expectedMatch = new Regex("@" + Regex.Escape(searchEntry) + "([[\\] \\n\\W]|$)");
                    Regex expectedMatch2 = new Regex(Regex.Escape(searchEntry));

                    //dynamically highlighting changes made
                    HashSet<int> replacedLines = new HashSet<int>();
                    for (int count = initialCount; count < foundInstances.Count; count++)
                    {
                        ReportEditorReference refze = (ReportEditorReference)foundInstances[count].m_Reference;
                        // A block holding several hits is replaced once, so a new name that
                        // contains the old one does not grow on each pass.
                        if (!replacedLines.Add(refze.Line))
                            continue;
                        string @as = searchEntry;

                        // Both the searched name and the new name are given a leading '@', so
                        // "Tank1" and "@Tank1" search the same text.
                        @as = @as.StartsWith('@'.ToString()) ? @as : "@" + @as;
                        ReplaceAllInBlock(Editor.Document.Blocks.ElementAt(refze.Line - 1), @as, newName.StartsWith('@')? newName:"@"+newName);
                    }
                    
                }
            }

            // Invoke on the current thread's dispatcher runs the reload synchronously, so it
            // finishes before isReplacing is cleared and the list is returned.
            if (changesOccurred)
                Dispatcher.CurrentDispatcher.Invoke(new Action(() => { LoadFlowDocumentContentButSmart(); }));

            isReplacing = false;
            return foundInstances;
        }
    }
}
