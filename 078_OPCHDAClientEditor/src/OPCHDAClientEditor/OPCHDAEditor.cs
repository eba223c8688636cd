/*
 * Connects the OPC HDA client document type to the editor framework. The constructor passes a
 * document factory and a dock view factory to AbstractEditor, and the properties supply icons,
 * names, the file extension and the document folder. DeleteDocument detaches the tags named by a
 * document's items from their communication link. Groups lists the documents under an "OPC HDA
 * Client" prefix. CheckVersion and UpgradeVersion rebuild and resave the documents when the stored
 * configuration version is older than the threshold being checked.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ConfigSuite;
using WPFHelpers;
using System.Windows.Media.Imaging;
using Editors;
using System.Reflection;
using Kernel.Helpers;
using Kernel.Tag;
using Editors.Controls;
using ConfigSuite.Internationalization;
using System.Diagnostics;

namespace OPCHDAClientEditor
{
    public class OPCHDAEditor : AbstractEditor, ICommunicationEditor
    {
        /// <summary>
        /// The document factory creates OPCHDADocument instances, and the view factory is passed
        /// alongside it to the base editor.
        /// </summary>
        public OPCHDAEditor() : base(new OPCHDADocumentFactory(), new ViewFactories.OPCHDADockViewFactory())
        {
        }

        public override object DocumentIcon
        {
            // DocumentIconUri uses the same icon path and assembly name, so a change to one must
            // be made in both.
            get { return Res.LoadBmpPackedImage("\\Icons\\docOPCHDAClient.ico", "OPCHDAClientEditor"); }
        }
        
        public override object EditorIcon
        {
            get { return Res.LoadBmpPackedImage("\\Icons\\OPCHDAEditor.ico", "OPCHDAClientEditor"); }
        }

        public override string Name
        {
            get { return StringTable.OPCHDAEngine_Name; }
        }

        public override string Extention
        {
            // The extension is returned without a leading dot.
            get { return "opchda"; }
        }

        public override string Server
        {
            get { return (ServerType.OpcHDA).ToString(); }
        }

        public override string DocDirectory
        {
            get { return @"Driver\OPC HDA Client"; }
        }

        public override bool IncludeInLogicalTree
        {
            get { return true; }
        }

        public override bool IncludeDocsInLogicalTree
        {
            get { return true; }
        }

        public override ELogicalTreeOrder getLogicalTreeOrder
        {
            get { return ELogicalTreeOrder.Last; }
        }

        public override Uri DocumentIconUri
        {
            get { return Res.GetBmpPackedImageUri("\\Icons\\docOPCHDAClient.ico", "OPCHDAClientEditor"); }
        }

        public override Uri EditorIconUri
        {
            get { return Res.GetBmpPackedImageUri("\\Icons\\OPCHDAEditor.ico", "OPCHDAClientEditor"); }
        }        

        public override string ComboName 
        {
            get { return ServerType.OpcHDA.ToString(); }
        }

        public override void DeleteDocument(string sPath)
        {
            ICommURI oCommUri;
            // The document is reached through a view created for the path, and its contract's
            // serialized item list drives the whole cleanup.
            OPCHDADocument docOPCHDA = (CreateView(sPath).Document as OPCHDADocument);

            // One empty URI is shared by every plain tag below and is disposed only after all
            // items have been processed.
            oCommUri = new CommURI("");
            foreach (OPCHDAKernel.OPCHDAItemProperties oVariableDef in docOPCHDA.contract.OPCHDASerialization.ItemsList)
            {
                // The pattern is "@" followed by the item's tag name, and each match is resolved
                // through the manager that owns its main tag.
                TagEnumerator oGTE = new GeneralTagEnumerator("@" + oVariableDef.Tag, null);
                TagManager oManager;
                while (oGTE.MoveNext())
                {
                    oManager = TagManager.GetManagerFromTagName(oGTE.Current.MainTag);
                    if (oManager != null)
                    {
                        object otag = oManager.GetTagByFullName(oVariableDef.Tag);
                        // A dynamic vector gets a fresh URI whose Server is the default ServerType
                        // value, and that URI is then disposed. The ITag test below is separate,
                        // so an object that matches both checks also has its ITag link cleared.
                        if ((otag as DynamicVector) != null)
                        {
                            ICommURI oDynamicUri = new CommURI("");
                            oDynamicUri.Server = default(ServerType).ToString();
                            (otag as DynamicVector).Comm = oDynamicUri.Uri;
                            (oDynamicUri as IDisposable)?.Dispose();
                        }
                        if (otag is ITag)
                        {
                            (otag as ITag).Comm.Value = "";
                            (otag as ITag).CommUri.Uri = oCommUri.Uri;
                            // Saving after each tag persists the cleared Comm value and URI, while
                            // an object that is not an ITag is only refreshed in the view.
                            oManager.Save();
                        }
                        else
                        {
                            ViewUpdater.OnUpdateView(otag as ITypeString, null);
                        }
                    }
                }
                oGTE.Dispose();
            }
            (oCommUri as IDisposable)?.Dispose();
        }

        public override IList<string> Groups
        {
            get
            {
                IList<string> oiList;
                IList<string> oResult;

                oiList = GetAllDocuments();
                oResult = new List<string>();
                foreach (string s in oiList)
                {
                    // Names whose upper-cased form starts with this fixed prefix are skipped. For
                    // example, a document named Plant1 is returned as "OPC HDA Client\Plant1".
                    if (!s.ToUpper().StartsWith("TUN___F381D1D201A24018B6CD792B2A344A37"))
                        oResult.Add("OPC HDA Client\\" + s);
                }
                return oResult;
            }
        }

        public override void CreateDeviceDocument(string path, object info = null)
        {
            // An existing file is left untouched. Otherwise a device document with its own editor
            // instance is written out with SaveForced.
            if (!File.Exists(path))
            {
                OPCHDADocument document = new OPCHDADocument()
                {
                    Editor = new OPCHDAEditor(),
                    Path = path,
                    IsDriverDevice = true
                };
                document.SaveForced();
            }
        }

        public override bool CheckVersion()
        {
            string info;

            // The configuration version is compared with this assembly's file version, and a
            // negative comparison makes CheckVersion return true.
            info = System.Reflection.Assembly.GetExecutingAssembly().Location;
            return ConfigSuite.Configuration.Version.CompareVersion(
                FileVersionInfo.GetVersionInfo(info).FileVersion
                ) < 0;
        }

        public override void UpgradeVersion()
        {
            base.UpgradeVersion();

            try
            {
                // Each threshold is checked on its own, so a configuration below 0.9 also falls
                // below 0.11. Its documents are rebuilt twice: the first pass reports migration
                // and the second pass saves them.
                if (ConfigSuite.Configuration.Version.CompareVersion("0.9") < 0)
                {
                    IList<IDocument> lDocuments = LoadAllDocuments();
                    if (lDocuments != null && lDocuments.Count > 0)
                        foreach (IDocument document in lDocuments)
                        {
                            document.BuildDll(false);
                            base.OnUpdateMigratingDocument(document.FullNameDocument);
                        }

                }

                if (ConfigSuite.Configuration.Version.CompareVersion("0.11") < 0)
                {
                    IList<IDocument> lDocuments = LoadAllDocuments();
                    if (lDocuments != null && lDocuments.Count > 0)
                        foreach (IDocument document in lDocuments)
                        {
                            document.BuildDll(false);
                            document.Save();
                        }

                }
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
