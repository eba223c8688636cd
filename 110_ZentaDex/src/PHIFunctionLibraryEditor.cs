using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Editors;
using ConfigSuite.Internationalization;
using System.Reflection;
using Kernel.Helpers;
using Kernel.Messages;
using ZentaDex.Libs;
using ZentaDex.DockableWindows;



namespace ZentaDex
{
    /// <summary>
    /// Clase que permite gestionar los Scripts con funciones matemáticas.
    /// </summary>
    public class PHIFunctionLibraryEditor : AbstractEditor
    {

        /// <summary>
        /// These static lists are shared by every editor instance. Once filled, they are returned
        /// as is for the rest of the process.
        /// </summary>
        private static List<IDocument> docsInMemory;
        private static List<string> docsInMemoryNames;

        public PHIFunctionLibraryEditor() : base(new PHIFunctionLibraryDocumentFactory(), new ZentaDexViewFactory())
        {
        }

        #region IEditor Members

        /// <summary>
        /// Nombre del editor
        /// </summary>
        public override string Name
        {
            get { return StringTable.PHIFunctionLibraryEditor_Name; }
        }
        /// <summary>
        /// Extension del fichero que guarda el editor.
        /// </summary>
        public override string Extention
        {
            get { return "plb"; }
        }
        /// <summary>
        /// Directorio de los documentos del editor.
        /// </summary>
        public override string DocDirectory
        {
            get { return "PHIFunctionLibrary"; }
        }

        /// <summary>
        /// Propiedad para incluir en el arbol logico.
        /// </summary>
        public override bool IncludeInLogicalTree
        {
            get { return true; }
        }

        public override ELogicalTreeOrder getLogicalTreeOrder
        {
            get { return ELogicalTreeOrder.Last; }
        }
        
        public override object DocumentIcon
        {
            get { return WPFHelpers.Res.LoadBmpPackedImage("\\FLib.ico", DocDirectory); }
        }

        public override Uri DocumentIconUri
        {
            get { return WPFHelpers.Res.GetBmpPackedImageUri("\\FLib.ico", DocDirectory); }
        }

        public override bool IncludeDocsInLogicalTree
        {
            get { return true; }
        }

        /// <summary>
        /// Devuelve la lista de documentos del editor.
        /// </summary>
        public override IList<Editors.IDocument> LoadAllDocuments()
        {
            // The library set is scanned only on the first call. Later calls return the same list,
            // even if the numeric library setting has changed since.
            if (docsInMemory != null) return docsInMemory;
            docsInMemory = new List<IDocument>();
            foreach (Type ty in GetType().Assembly.GetExportedTypes())
            {
                // Only exported types marked PhiSystemLibraryAttribute become documents. A type
                // with no public static documented methods still yields an empty document.
                object[] b = ty.GetCustomAttributes(typeof(PhiSystemLibraryAttribute), false);
                if (b != null && b.Length > 0)
                {
                    // This relies on m_docFactory being a PHIFunctionLibraryDocumentFactory; any
                    // other factory makes the cast throw.
                    ZentaDexDocument docPhiFl = ((PHIFunctionLibraryDocumentFactory)m_docFactory).CreateDocFromClass(ty);
                    docPhiFl.Editor = this;
                    // The document path is the editor path plus the class name and extension, e.g.
                    // class Trig gives "Trig.plb". This matches the names built in
                    // GetAllDocuments.
                    docPhiFl.Path = Paths.FormPath(Path, String.Format("{0}.{1}", ty.Name, Extention));
                    docsInMemory.Add(docPhiFl);
                }
            }
            return docsInMemory;
        }

        /// <summary>
        /// Método que crea un documento.
        /// </summary>
        /// <param name="path">Ruta donde se encuentra el documento.</param>
        /// <returns>Devuelve el documento creado.</returns>
        public override IDocument CreateDocument(string path)
        {
            // The path must lie under the editor directory, compared without regard to case. Any
            // other path gives null.
            if (path.ToUpper().Contains(Path.ToUpper()))
            {
                // The file name is mapped back to a class in the Libs namespace. This is the
                // reverse of the path built in LoadAllDocuments.
                string type = string.Format("ZentaDex.Libs.{0}", Paths.GetNameFromPath(path));

                // With throwOnError false and ignoreCase true, an unknown name gives null instead
                // of an exception, and the case of the file name need not match the class.
                Type tClass = GetType().Assembly.GetType(type, false, true);
                if (tClass != null)
                {
                    ZentaDexDocument ffld = ((PHIFunctionLibraryDocumentFactory)m_docFactory).CreateDocFromClass(tClass);
                    ffld.Path = path;
                    ffld.Editor = this;

                    return ffld;
                }

            }
            return null;
        }

        /// <summary>
        /// Propiedad que indica si es posible crear un documento del perfil del editor.
        /// </summary>
        public override bool CanCreateDocument
        {
            // The libraries come from compiled classes, so documents cannot be created, deleted,
            // renamed or saved under another name.
            get { return false; }
        }
        /// <summary>
        /// Propiedad que indica si es posible borrar los scripts.
        /// </summary>
        public override bool CanDeleteDocument
        {
            get { return false; }
        }
		/// <summary>
        /// Propiedad que indica si es posible renombrar los scripts.
        /// </summary>
        public override bool CanRenameDocument
        {
            get { return false; }
        }
        /// <summary>
        /// Propiedad que indica si es posible crear una carpeta pare el editor.
        /// </summary>
        public override bool CanCreateFolderDoc
        {
            get { return false; }
        }
        /// <summary>
        /// Función que indica si puede grabar un documento con otro nombre.
        /// </summary>
        public override bool CanSaveAsDocument
        {
            get { return false; }
        }
		/// <summary>
        /// Función que devuelve las rutas de todos los documentos del editor con la extensión adecuada.
        /// </summary>
        public override IList<string> GetAllDocuments()
        {
            // This list is cached on its own, separately from docsInMemory, and built from the
            // same attribute filter, so both return the same paths.
            if (docsInMemoryNames != null) return docsInMemoryNames;
            docsInMemoryNames = new List<string>();
            foreach (Type ty in GetType().Assembly.GetExportedTypes())
            {
                object[] b = ty.GetCustomAttributes(typeof(PhiSystemLibraryAttribute), false);
                if (b != null && b.Length > 0)
                {
                    docsInMemoryNames.Add(Paths.FormPath(Path, String.Format("{0}.{1}", ty.Name, Extention)));
                }
            }
            return docsInMemoryNames;
        }
        #endregion
    }
}
