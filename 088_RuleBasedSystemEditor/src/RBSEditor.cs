/*
 * Gives the editor framework this editor's display name, rbs extension and document folder, and
 * handles .rbs files on disk. New documents get a free name by testing numbered names against
 * existing files and open documents. The fact document is always loaded from Fact.rbs in a given
 * folder. New documents are written only when their path is still free.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Editors;
using Kernel;
using Kernel.Helpers;

namespace RuleBasedSystemEditor
{
  public class RBSEditor : AbstractEditor
  {
    static RBSEditor instance = null;

    public RBSEditor() : base(new RBSDocumentFactory(), new RBSViewFactory())
    {
    }

    #region Xu ly hien thi icon document tren thanh tab docs
    private Kernel.Helpers.RbsTypes type;
    public override String Name
    {
      get { return "Rule Based System"; }
    }

    public override String Extention
    {
      get { return "rbs"; }
    }

    public override String DocDirectory
    {
      get
      {
        return "Rule Based System";
      }
    }

    public override Uri DocumentIconUri
    {
      get { throw new NotImplementedException(); }
    }

    public override Uri EditorIconUri
    {
      get { throw new NotImplementedException(); }
    }
    #endregion

    /// <summary>
    /// Starts from the word Flowchart or Rule, cleaned by the Paths helpers, adds the running index
    /// and extension, and returns the first free name without folder or extension.
    /// </summary>
    public string GetNextDocumentName(String path, bool isFlowchart)
    {
      String documentName = "";

      switch (isFlowchart)
      {
        case true:
          documentName = "Flowchart";
          break;
        case false:
          documentName = "Rule";
          break;
      }

      String pathChecking;
      List<string> openedDocs = OnGetOpenedDocuments();

      // The folder path is joined without a separator, so path must already end with one. For
      // example, if Rule1.rbs exists and Rule2.rbs is neither on disk nor open, this returns
      // Rule2.
      pathChecking = path + Paths.RemoveDiacritics(Paths.getValidEditorName(documentName)) + _unnamedIndex + "." + Extention;
      while (File.Exists(pathChecking) || (openedDocs != null && openedDocs.Contains(pathChecking)))
      {
        _unnamedIndex++;
        pathChecking = path + Paths.RemoveDiacritics(Paths.getValidEditorName(documentName)) + _unnamedIndex + "." + Extention;
      }
      // Resets the shared index so the next call searches again from 1.
      _unnamedIndex = 1;
      return System.IO.Path.GetFileNameWithoutExtension(pathChecking);
    }

    /// <summary>
    /// Lay tu do rule
    /// </summary>
    /// <param name="folderPath">thu muc</param>
    /// <returns>RBS document</returns>
    public RBSDocument GetFactDocument(string folderPath)
    {
      RBSDocument doc = null;
      if (Directory.Exists(folderPath))
      {
        // Returns null when the folder or Fact.rbs is missing, or when CreateDocument does not
        // return an RBSDocument.
        string strFilePath = System.IO.Path.Combine(folderPath, "Fact.rbs");
        if (File.Exists(strFilePath))
        {
          doc = CreateDocument(strFilePath) as RBSDocument;
        }
      }
      return doc;
    }

    /// <summary>
    /// cap nhat icon editor cho ung dung
    /// </summary>
    /// <param name="type"></param>
    public void UpdateEditorIcon(RbsTypes type)
    {
      this.type = type;
    }

    /// <summary>
    /// Tạo Rbs document
    /// </summary>
    /// <param name="path">String path</param>
    /// <param name="type">int type</param>
    /// <param name="status">Editor status</param>
    public void CreateRbsDocument(string path, int type, int status, int modeView = 1, bool isAdvancedRuleSet = false, int rulesetDataType = 0)
    {
      RBSDocument doc = null;
      // Never overwrites an existing file; it returns without saving.
      if (!File.Exists(path))
      {
        doc = new RBSDocument();
      }
      else
      {
        return;
      }
      doc.Type = type;
      // Only type 1 documents use modeView.
      if (doc.Type == 1)
      {
        doc.RulesConfig.ModeView = modeView;
      }
      doc.IsAdvancedRuleSet = isAdvancedRuleSet;
      doc.RuleSetDataType = rulesetDataType;
      doc.Status = status;
      doc.Editor = new RBSEditor();
      doc.Path = path;
      // Saves at once, so a later call with this path returns early.
      doc.SaveForced();
    }
  }
}
