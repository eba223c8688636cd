using System;
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using ConfigSuite;
using WPFHelpers;
using Editors;
using System.Diagnostics;
using System.Reflection;
using System.Windows;
using TunnelingEditor.FakeEditors;


namespace TunnelingEditor
{
    /// <summary>
    /// An editor class for Tunneling. It implements the IEditor interface,
    /// wich allow a better integration and interaction in MapEditor.
    /// </summary>
    public class TunEditor : AbstractEditor
    {
        
        /// <summary>
        /// The supported editors, basic editors implemented for the tunneling editor only.
        /// These editors are instantiated here can be used by the tunneling editor only.
        /// </summary>
        public static IList<IEditor> SupportedEditors;

        public TunEditor() : base(new TunDocumentFactory(), new global::ViewFactories.TunnelingViewFactory())
        {
        }

        /// <summary>
        /// Initialize the supported editors.Use this method carefully. The ideal is to
        /// call it once within the TunDocumentFactory constructor.
        /// </summary>
        public static void InitializeSupportedEditors()
        {
            // The list is created on first call and cleared on later calls, so repeated calls
            // never duplicate entries.
            if (SupportedEditors == null)
            {
                SupportedEditors = new List<IEditor>();
            }
            else
            {
                SupportedEditors.Clear();
            }

            // Order matters for lookup, because the first editor whose name matches wins.
            SupportedEditors.Add(new AllEditor());
            SupportedEditors.Add(new NoneEditor());
        }

        #region Documents for this Editor
        /// <summary>
        /// Get the document icon.
        /// </summary>
        public override object DocumentIcon
        {
            get { return Res.LoadBmpPackedImage("\\Icons\\TunDoc.ico", "TunnelingEditor"); }
        }

        /// <summary>
        /// Get the editor icon.
        /// </summary>
        public override object EditorIcon
        {
            get { return Res.LoadBmpPackedImage("\\Icons\\TunEditor.ico", "TunnelingEditor"); }
        }

        /// <summary>
        /// Get the name.
        /// </summary>
        public override string Name
        {
            get { return "Tunneling"; }
        }

        /// <summary>
        /// Get the extention.
        /// </summary>
        public override string Extention
        {
            get { return "tun"; }
        }
        /// <summary>
        /// Get the document directory.
        /// </summary>
        public override string DocDirectory
        {
            get { return "Tunneling"; }
        }
        
        /// <summary>
        /// View a specific editor. This method translates pointer idetifier to
        /// real IEditor objects.
        /// <param name="nameEditor">Editor tool wanted for display.</param>
        /// <returns>An IEditor object.</returns>
        /// </summary>
        IEditor ISearchEditor(string nameEditor)
        {
            // "Tags" is refused by case-insensitive comparison before the list is searched, so it
            // never resolves to an editor even if one carries that name.
            if (string.Compare(nameEditor, "Tags", true) != 0)
            {
                // This throws if InitializeSupportedEditors has not run, since the list is still
                // null then.
                foreach (IEditor editor in SupportedEditors)
                {
                    if (string.Compare(editor.Name, nameEditor, true) == 0)
                    {
                        return editor;
                    }
                }
                // An unknown name gives null rather than an exception, so callers must check the
                // result.
                return null;
            }
            else
            {
                return null;
            }
           
        }
        #endregion

        #region Icons/Logo
        /// <summary>
        /// Get the document icon.
        /// </summary>
        public override Uri DocumentIconUri
        {
            get { return Res.GetBmpPackedImageUri("\\Icons\\TunDoc.ico", "TunnelingEditor"); }
        }

        /// <summary>
        /// Get the editor icon.
        /// </summary>
        public override Uri EditorIconUri
        {
            get { return Res.GetBmpPackedImageUri("\\Icons\\TunEditor.ico", "TunnelingEditor"); }
        }
        #endregion


        /// <summary>
        /// Check if the current assembely is newer than the the current .TunEditor dll.
        /// </summary>
        public override bool CheckVersion()
        {
            // This is true only when the stored configuration version compares lower than this
            // assembly's file version.
            return ConfigSuite.Configuration.Version.CompareVersion
            (FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion) < 0;
        }

        #region Logical tree for this Editor

        /// <summary>
        /// get and set value of IncludeInLogicalTree
        /// </summary>
        public override bool IncludeInLogicalTree
        {
            get {  return true; }
        }
      
       /// <summary>
       /// Get the logical tree order of the editor.
       /// </summary>
       public override ELogicalTreeOrder getLogicalTreeOrder
        {
            get {return ELogicalTreeOrder.Before;  }
        }

        /// <summary>
        /// Get the IncludeDocsInLogicalTree.(override from AbstractEditor base class)
        /// </summary>
        public override bool IncludeDocsInLogicalTree
        {
            get { return true; }
        }

        #endregion

        /// <summary>
        /// Upgrade the tunneling documents to the current version.
        /// </summary>
        public override void UpgradeVersion()
        {

            base.UpgradeVersion();

            try
            {
                // Each upgrade step is tested on its own, so data older than 0.9 runs both blocks
                // and every document is rebuilt twice.
                if (ConfigSuite.Configuration.Version.CompareVersion("0.9") < 0)
                {
                    // Null or empty results are skipped, so a project with no tunneling documents
                    // upgrades without error.
                    IList<IDocument> allTunDocs = LoadAllDocuments();
                    if (allTunDocs != null && allTunDocs.Count>0)
                    {
                        foreach (IDocument doc in allTunDocs)
                        {
                            // Progress is reported before the build, so a failing document is
                            // already named when the exception comes out.
                            base.OnUpdateMigratingDocument(doc.FullNameDocument);
                            doc.BuildDll(false);
                        }
                    }
                }


                if (ConfigSuite.Configuration.Version.CompareVersion("0.11") < 0)
                {
                    IList<IDocument> allTunDocs = LoadAllDocuments();
                    if (allTunDocs != null && allTunDocs.Count > 0)
                    {
                        foreach (IDocument doc in allTunDocs)
                        {
                            // The rebuild must come before saving, so the saved document matches
                            // its rebuilt output.
                            doc.BuildDll(false);
                            doc.Save();
                        }
                    }
                }
                
            }
            catch (Exception)
            {
                // Any failure stops the loop at the current document; documents already handled
                // stay upgraded and the rest are left untouched.
                throw;
            }
            
           
        }
    }
}
