using Kernel.Helpers;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Graphics.Helpers
{
    /// <summary>
    /// Clase ayudante para generar los nombres de los artefactos
    /// </summary>
    public abstract class NamingHelper
    {
        #region Methods

        #region Public methods
        /// <summary>
        /// Obtiene los nombres todos los nombres de los artefactos del proyecto actual
        /// </summary>
        /// <returns>Los nombres de los artefactos</returns>
        public static List<string> GetCurrentProjectGraphicsAndTemplatesNames()
        {
            // Names are gathered without extension and case sensitively, graphics first and then
            // templates, so "Main.gra" and "Main.tplt" produce one entry but "main" and "Main"
            // produce two. A name that repeats across subfolders is listed only once.
            List<string> names = new List<string>();
            // ProjectPath is concatenated with no separator, so it has to end in a backslash
            // already.
            List<string> graphicsPath = Paths.GetFiles(Paths.ProjectPath + @"Graphics\", "*.gra", SearchOption.AllDirectories).ToList();
            List<string> templatesPath = Paths.GetFiles(Paths.ProjectPath + @"Templates\", "*.tplt", SearchOption.AllDirectories).ToList();
            foreach (string path in graphicsPath)
            {
                string name = Path.GetFileName(path).Replace(".gra", "");
                if (!names.Contains(name))
                {
                    names.Add(name);
                }
            }
            foreach (string path in templatesPath)
            {
                string name = Path.GetFileName(path).Replace(".tplt", "");
                if (!names.Contains(name))
                {
                    names.Add(name);
                }
            }
            return names;
        }

        /// <summary>
        /// Obtener el path completo de los artefactos del proyecto actual
        /// </summary>
        /// <returns>El path completo los artefactos</returns>
        public static List<string> GetCurrentProjectGraphicsAndTemplatesFullPaths()
        {
            // Unlike the name list, full paths are kept as found, so matching names in different
            // folders or with both extensions all show up. Graphics come first, then templates.
            List<string> paths = new List<string>();
            List<string> graphicsPath = Paths.GetFiles(Paths.ProjectPath + @"Graphics\", "*.gra", SearchOption.AllDirectories).ToList();
            List<string> templatesPath = Paths.GetFiles(Paths.ProjectPath + @"Templates\", "*.tplt", SearchOption.AllDirectories).ToList();
            paths.AddRange(graphicsPath);
            paths.AddRange(templatesPath);
            return paths;
        }

        /// <summary>
        /// Obtener los nombres de las pantallas que hay en un documento
        /// </summary>
        /// <param name="path">Path del documento pnatalla</param>
        /// <returns>Los nombres de las pantallas</returns>
        public static List<string> GetCurrentProjectScreenTagsNames(string path)
        {
            List<string> screens = new List<string>();
            // Both branches open the file as a GDocument with the same steps, so .tplt and any
            // other extension are read the same way as .gra.
            if (path.EndsWith(".gra"))
            {
                // The document is closed and disposed only after its keys are copied. An exception
                // while reading skips both calls.
                GDocument aDocument = new GDocument(true).Open(path) as GDocument;
                foreach (string name in aDocument.ScreenTags.Dic.Keys)
                {
                    screens.Add(name);
                }
                aDocument.Close();
                aDocument.Dispose();
            }
            else
            {
                GDocument aDocument = new GDocument(true).Open(path) as GDocument;
                foreach (string name in aDocument.ScreenTags.Dic.Keys)
                {
                    screens.Add(name);
                }
                aDocument.Close();
                aDocument.Dispose();
            }

            return screens;
        }
        /// <summary>
        /// Verificar que no existen documentos abiertos con ese nombre
        /// </summary>
        /// <param name="path">Path del documento</param>
        /// <param name="name">Nombre del nuevo nombre</param>
        public static bool CanUseDocumentName(string path, string name)
        {
            // Compares against the screen names stored in the file at path, case sensitively; it
            // does not look at documents that are open.
            if (GetCurrentProjectScreenTagsNames(path).Contains(name)) return false;
            return true;
        }
        /// <summary>
        /// Same check against a document already in memory, which stays open and is not disposed
        /// here.
        /// </summary>
        public static bool CanUseDocumentName(GDocument document, string name)
        {
            if (GetCurrentProjectScreenTagsNames(document).Contains(name)) return false;
            return true;
        }
        /// <summary>
        /// Obtener los nombres de las pantallas que hay en un documento
        /// </summary>
        /// <param name="document">Documento que se quiere obtener las pantallas que contiene</param>
        /// <returns>Los nombres de las pantallas</returns>
        public static List<string> GetCurrentProjectScreenTagsNames(GDocument document)
        {
            List<string> screens = new List<string>();
            foreach (string name in document.ScreenTags.Dic.Keys)
            {
                screens.Add(name);
            }

            return screens;
        }
        /// <summary>
        /// Verificar que el nombre de la pantalla no sea igual al nombre del documento
        /// </summary>
        /// <param name="documentName">Nombre del documento</param>
        /// <param name="name">Nombre de la pantalla</param>
        public static bool CanUseTagName(string documentName, string name)
        {
            // Case-insensitive check, so a screen called "MAIN" inside document "Main" is refused.
            // A null argument throws rather than returning false.
            if (documentName.ToLower() == name.ToLower()) return false;
            return true;
        }
        #endregion

        #endregion
    }
}
