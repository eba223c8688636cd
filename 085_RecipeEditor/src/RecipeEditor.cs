/*
 * Describes recipe documents to the editor framework: the rcp extension, the Recipe document
 * folder, and ascending placement of the editor and its documents in the logical tree. A new
 * document whose path does not exist yet gets a unique numbered name, and CheckVersion compares
 * the configuration version with the running assembly's file version.
 */
using Editors;
using ConfigSuite.Configuration;
using ConfigSuite.Internationalization;
using Kernel.Helpers;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace RecipeEditor
{
    public class RecipeEditor : AbstractEditor
    {
        public override string Name => StringTable.RecipeEditor_Name;

        public override string Extention => "rcp";

        public override string DocDirectory => "Recipe";


        public override IDocument CreateDocument(string path)
        {
            IDocument temp = base.CreateDocument(path);

            if (temp == null)
                return null;

            // An existing path, with or without the extension, is kept as is and skips the
            // unique-name search.
            if (Paths.Exists(temp.Path) || Paths.Exists(temp.Path + "." + Extention))
                return temp;

            List<string> openedDocs = OnGetOpenedDocuments();
            List<string> docsInPath = new List<string>();
            Paths.GetDocuments(Path, docsInPath, "*." + Extention);

            string fileName = System.IO.Path.Combine(path, Kernel.Helpers.Paths.RemoveDiacritics(Name.Trim()) + _unnamedIndex + "." + Extention);

            // A candidate is rejected if it exists on disk, is already open, or matches a document
            // name found under Path; e.g. with index 1 taken, index 2 is tried next.
            while (File.Exists(fileName)
                || (openedDocs != null && openedDocs.Contains(fileName))
                || docsInPath.Contains(Paths.GetNameFromPath(fileName)))
            {
                _unnamedIndex++;
                fileName = System.IO.Path.Combine(path, Kernel.Helpers.Paths.RemoveDiacritics(Name.Trim()) + _unnamedIndex + "." + Extention);
            }

            temp.Path = fileName;
            // Resetting the counter makes the next new document start its search at 1 again.
            _unnamedIndex = 1;
            return temp;
        }

        public override bool IncludeInLogicalTree => true;

        public override ELogicalTreeOrder getLogicalTreeOrder => ELogicalTreeOrder.Asc;

        public override bool IncludeDocsInLogicalTree => true;

        public override bool CheckVersion()
        {
            return ConfigSuite.Configuration.Version.CompareVersion(FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion) < 0;
        }
    }
}
