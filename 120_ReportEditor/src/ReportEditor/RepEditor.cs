/*
 * RepEditor registers report documents with the editor framework by supplying the document and
 * view factories, the "rep" extension, the "Reports" folder, the icons and the display name.
 * CreateDocument keeps the path of an existing document and otherwise picks the first free
 * numbered default name. UpgradeVersion runs migration blocks, each gated by comparing the
 * configured version with a threshold and each reloading every document before it works on them.
 */
namespace ReportEditor;
public class RepEditor : Editors.AbstractEditor
{
    /// <summary>
    /// Reports open in a ReportDock holding the WPF ReportView (ReportViewFactory); the factory
    /// names no WPF type in its signatures, so the runtime creates the editor without WPF.
    /// </summary>
    public RepEditor() : base(new ReportDocumentFactory(), new ViewFactories.ReportViewFactory())
    {
    }

    public override object DocumentIcon => WPFHelpers.Res.LoadBmpPackedImage("\\Icons\\Report.ico", "ReportEditor");

    public override object EditorIcon => WPFHelpers.Res.LoadBmpPackedImage("\\Icons\\Report.ico", "ReportEditor");

    public override string Name => ConfigSuite.Internationalization.StringTable.DisplayName_ReportDocument;

    public override string Extention => "rep";

    public override string DocDirectory => "Reports";

    public override System.Uri DocumentIconUri => WPFHelpers.Res.GetBmpPackedImageUri("\\Icons\\Report.ico", "ReportEditor");

    public override System.Uri EditorIconUri => WPFHelpers.Res.GetBmpPackedImageUri("\\Icons\\Report.ico", "ReportEditor");

    public override string ComboName
    {
        get
        {
            // The result ignores instance state: it is the text of the default value of
            // ServerType.
            Kernel.Helpers.ServerType serverType = default(Kernel.Helpers.ServerType);
            return serverType.ToString();
        }
    }

    public override bool CheckVersion()
    {
        // Returns true only when comparing the configured version with this assembly's file
        // version gives a negative result.
        return ConfigSuite.Configuration.Version.CompareVersion(System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).FileVersion) < 0;
    }

    public override Editors.IDocument CreateDocument(string path)
    {
        Editors.IDocument document = base.CreateDocument(path);
        if (document == null)
        {
            return null;
        }
        // An existing document, found with or without the extension, keeps its path, so only new
        // documents get a generated name.
        if (Kernel.Helpers.Paths.Exists(document.Path) || Kernel.Helpers.Paths.Exists(document.Path + "." + Extention))
        {
            return document;
        }

        // Names already taken are those of opened documents and of the files with this extension
        // under the editor's Path.
        System.Collections.Generic.List<string> openedDocuments = base.OnGetOpenedDocuments();
        System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
        Kernel.Helpers.Paths.GetDocuments(Path, list, "*." + Extention);

        // Candidate name is the trimmed display name without diacritics, the shared counter and
        // the extension, e.g. "Report" and 1 give "Report1.rep" inside path.
        string text = System.IO.Path.Combine(path, Kernel.Helpers.Paths.RemoveDiacritics(Name.Trim()) + Editors.AbstractEditor._unnamedIndex + "." + Extention);
        while (true)
        {
            bool flag = openedDocuments != null && openedDocuments.Contains(text);
            // The single | evaluates both tests; a candidate is rejected if it is on disk, already
            // open, or listed by name among the found documents, and the counter then moves on.
            if ((System.IO.File.Exists(text) | flag) || list.Contains(Kernel.Helpers.Paths.GetNameFromPath(text)))
            {
                Editors.AbstractEditor._unnamedIndex++;
                text = System.IO.Path.Combine(path, Kernel.Helpers.Paths.RemoveDiacritics(Name.Trim()) + Editors.AbstractEditor._unnamedIndex + "." + Extention);
                continue;
            }

            document.Path = text;
            // The counter is static on AbstractEditor, so resetting it to 1 makes the next search
            // start again from the first number.
            Editors.AbstractEditor._unnamedIndex = 1;
            return document;
        }
    }

    public override void UpgradeVersion()
    {
        base.UpgradeVersion();

        // Blocks run in source order, not version order, and each reloads all documents, so saves
        // from earlier blocks are seen by later ones.
        if (ConfigSuite.Configuration.Version.CompareVersion("4.0.2.19") < 0)
        {
            System.Collections.Generic.IList<Editors.IDocument> list = LoadAllDocuments();
            if (list != null && list.Count > 0)
            {
                for (int num = 0; num < list.Count; num++)
                {
                    // Documents that are not ReportDocument are skipped; the conversion takes the
                    // variable by ref before Save is called on it.
                    ReportDocument reportDocument = list[num] as ReportDocument;
                    if (reportDocument != null)
                    {
                        base.OnUpdateMigratingDocument(reportDocument.FullNameDocument);
                        ReportEditor.Util.Migration.ConvertOldFlowDocumentBytesToNew(ref reportDocument);
                        reportDocument.Save();
                    }
                }
            }
        }

        if (ConfigSuite.Configuration.Version.CompareVersion("0.9") < 0)
        {
            System.Collections.Generic.IList<Editors.IDocument> documents = LoadAllDocuments();
            if (documents != null && documents.Count > 0)
            {
                foreach (Editors.IDocument document in documents)
                {
                    base.OnUpdateMigratingDocument(document.FullNameDocument);
                    // This step rebuilds the DLL without saving the document, unlike the 0.11 step
                    // that follows.
                    document.BuildDll(false);
                }
            }
        }

        if (ConfigSuite.Configuration.Version.CompareVersion("0.11") < 0)
        {
            System.Collections.Generic.IList<Editors.IDocument> documents = LoadAllDocuments();
            if (documents != null && documents.Count > 0)
            {
                foreach (Editors.IDocument document in documents)
                {
                    base.OnUpdateMigratingDocument(document.FullNameDocument);
                    document.BuildDll(false);
                    document.Save();
                }
            }
        }

        if (ConfigSuite.Configuration.Version.CompareVersion("0.15.6") < 0)
        {
            System.Collections.Generic.IList<Editors.IDocument> documents = LoadAllDocuments();
            if (documents != null && documents.Count > 0)
            {
                foreach (Editors.IDocument document in documents)
                {
                    base.OnUpdateMigratingDocument(document.FullNameDocument);
                    ((ReportDocument)document).LoadFlowDocumentContent();
                    // Marking the document dirty lets Save write the freshly loaded flow content.
                    document.IsDirty = true;
                    document.Save();
                }
            }
        }
    }
}
