using System;
using ConfigSuite;
using Editors;
using Kernel.Helpers;
using System.Diagnostics;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Media.Imaging;
using WPFHelpers;
using ConfigSuite.Internationalization;

namespace FunctionLibrary
{
    public class FunctionLibraryDocumentFactory : IDocumentFactory
    {

        #region IDocumentFactory Members

        public IDocument Create()
        {
            return new FunctionLibraryDocument();
        }

        public Type DocumentType
        {
            get
            {
                return typeof(FunctionLibraryDocument);
            }
        }

        #endregion
    }

    public class FunctionLibraryEditor : AbstractEditor
    {


        #region AbstractEditor Members

        private FunctionLibraryManager  _functionLibraryManagerDoc;

        public FunctionLibraryEditor() : base(new FunctionLibraryDocumentFactory(), new DockFactories.FunctionLibraryViewFactory())
        {
        }

        public override object DocumentIcon
        {
            get
            {
                return Res.LoadBmpPackedImage("\\FLib.ico", DocDirectory);
            }
        }

        public override string Name
        {
            get
            {
                return StringTable.FunctionLibraryEditor_Name;
            }
        }

        public override string Extention
        {
            get
            {
                return "flb";
            }
        }

        public override object EditorIcon
        {
            get
            {
                return Res.LoadBmpPackedImage("\\FLEditor.ico", DocDirectory);
            }
        }

        public override string DocDirectory
        {
            get
            {
                return "FunctionLibrary";
            }
        }

        public override bool IncludeInLogicalTree
        {
            get
            {
                return true;
            }
        }

        public override ELogicalTreeOrder getLogicalTreeOrder
        {
            get { return ELogicalTreeOrder.After; }
        }

        public override bool IncludeDocsInLogicalTree
        {
            get
            {
                return true;
            }
        }

        public override IDocument CreateDocument(string path)  // Se ha redefinido el método para modif. el path
        {   
            List<string> docsOpenInProject = new List<string>();
            List<string> docsOnPath = null ;
            string unnamedDocument;
            try
            {
                IDocument  document = base.CreateDocument(path);
                if(document != null )
                {
                    if (!File.Exists(document.Path))
                    {
                        if (File.Exists(document.Path + "." + Extention))
                            return document;
                    }                                               
                    else
                        return document;
                }

                docsOpenInProject = OnGetOpenedDocuments();             
                docsOnPath = new List<string>();               
                Paths.GetDocuments(Path, docsOnPath, "*." + Extention); 
                do
                {
                                                                    // NoName1.flb  NonName1.flb  C:\Nuevo Proyecto\Functions\NoName1.flb
                    unnamedDocument = path + Paths.RemoveDiacritics(Paths.getValidEditorName(Name).Replace(" ", "_")) + AbstractEditor._unnamedIndex + "." + Extention;
                    AbstractEditor._unnamedIndex++; 
                }
                while(File.Exists(unnamedDocument) || (docsOpenInProject != null && docsOpenInProject.Contains(Paths.GetNameFromPath(unnamedDocument)) || docsOnPath.Contains(Paths.GetNameFromPath(unnamedDocument)))); 

                document.Path = unnamedDocument;
                AbstractEditor._unnamedIndex=1;
                return document;
            }

            catch (Exception)
            {
                return null;
            }
        }


        public override Uri DocumentIconUri
        {
            get
            {
                return Res.GetBmpPackedImageUri("\\FLib.ico", DocDirectory);
            }
        }

        public override Uri EditorIconUri
        {
            get
            {
                return Res.GetBmpPackedImageUri("\\FLEditor.ico", DocDirectory);
            }
        }
        /// <summary>
        /// Revisar la versión que hemos leido de la configuración.
        /// </summary>
        public override bool CheckVersion()
        {
            return Configuration.Version.CompareVersion(FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion) < 0;
        }

        public override void UpgradeVersion()
        {
            base.UpgradeVersion();
            try
            {
                if (Configuration.Version.CompareVersion("0.15") < 0)
                {
                    var oDocuments = LoadAllDocuments();
                    if (oDocuments != null && oDocuments.Count > 0)
                    {
                        foreach (var oDocument in oDocuments)
                        {
                            this.OnUpdateMigratingDocument(oDocument.FullNameDocument);
                            FunctionLibraryDocument dcct = (oDocument as FunctionLibraryDocument);
                            if (dcct == null)
                                continue;
                            if (dcct.LogicalUnit != null && (!string.IsNullOrEmpty(dcct.LogicalUnit.SourceCode) || string.IsNullOrEmpty(dcct.SourceCode)))
                                continue;

                            bool hadError = dcct.HasError;
                            string sout = dcct.LogicalUnit == null ? "" : dcct.LogicalUnit.SourceCode;
                            LogicalLibraryFactory factory = new LogicalLibraryFactory();
                            var _logicalLibraryCompiler =  (LogicalLibraryCompiler)factory.CreateLogicalLibraryCompiler();
                            var defList = oDocuments.Where(oItem => oItem.Name.Equals(dcct.Name)).GroupBy(oItem => (oItem).Name, oItem => oItem).ToList();
                            FunctionLibraryManager.LogMessages.Clear();
                            if (defList.Count > 0)
                            {
                                FunctionLibraryManager.Compile(ref dcct, defList[0], false, _logicalLibraryCompiler);

                                if (hadError != dcct.HasError || (dcct.LogicalUnit != null && sout != dcct.LogicalUnit.SourceCode))
                                    dcct.Save();
                            }

                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        public override bool IsEditable
        {
            get
            {
                return true;
            }
        }

        #endregion
        /// <summary>
        /// Esta función devuelve un diccionario con una entrada por cada librería de funciones
        /// reconocida en el proyecto abierto, con los nombres de las funciones
        /// de cada librería
        /// </summary>
        public Dictionary<string, List<string>> LoadAllFunctions()
        {
            Dictionary<string, List<string>> dicFunctions = new Dictionary<string, List<string>>();
            foreach (FunctionLibraryDocument oOffFunctionLibrary in LoadAllDocuments())
            {
                if (!oOffFunctionLibrary.HasError)
                {
                    List<string> functions = new List<string>();
                    oOffFunctionLibrary.LoadFunctionLibraryElements();
                    foreach (FunctionLibraryElement oOffFunctionElement in oOffFunctionLibrary.FunctionLibraryElements)               
                    {
                        functions.Add(oOffFunctionElement.FunctionName);

                    }
                    if (!dicFunctions.ContainsKey(oOffFunctionLibrary.Name))
                    { 
                        dicFunctions.Add(oOffFunctionLibrary.Name, functions);
                    }
                }


            }

            return dicFunctions;

        }
    }
}
