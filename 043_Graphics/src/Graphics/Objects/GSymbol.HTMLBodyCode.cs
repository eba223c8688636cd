/*
 * Builds the HTML fragment for a symbol object. When a symbol title is configured, the symbol's
 * XAML source is copied from the symbol library into the web folder's SymbolLibrary\XAML directory
 * and a picture is generated. The method then returns an img tag pointing at SymbolLibrary/PNG.
 * The HTMLBodyCode property passes a null web path, which the copy step replaces with the
 * project's default web folder.
 */
using Editors;
using Graphics.Objects.Properties;
using System.Drawing;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Kernel.Exceptions;
using Application = System.Windows.Application;
using Point = System.Windows.Point;
using SizeF = System.Drawing.SizeF;
using Image = System.Drawing.Image;
using ConfigSuite.AttributeHelper;
using Kernel.Helpers;
using PointF = System.Drawing.PointF;
using System.Runtime.CompilerServices;
using System.CodeDom;
using ConfigSuite;
using ConfigSuite.ProjectSettings;
using System.CodeDom.Compiler;
using System.Runtime;

namespace Graphics.Objects
{
    public partial class GSymbol : AbstractGObjectWithActionRotatable
    {
        public static void CopyXAMLToHTMLFolder(string symbolFullName)
        {
            CopyXAMLToHTMLFolder(symbolFullName, ProjectSettingsHandler.DefaultWebFolder);
        }

        /// <summary>
        /// Creates both SymbolLibrary\PNG and SymbolLibrary\XAML under webPath before copying. A
        /// destination file that already exists is kept, not overwritten, and a missing source file
        /// copies nothing. For example, symbolFullName "Pumps\P1.xaml" is copied to
        /// webPath\SymbolLibrary\XAML\P1.xaml, dropping the category folder.
        /// </summary>
        public static void CopyXAMLToHTMLFolder(string symbolFullName, string webPath)
        {
            if (string.IsNullOrEmpty(webPath))
                webPath = ProjectSettingsHandler.DefaultWebFolder;
            if (!Directory.Exists(webPath + @"\SymbolLibrary\PNG"))
                Directory.CreateDirectory(webPath + @"\SymbolLibrary\PNG");
            if (!Directory.Exists(webPath + @"\SymbolLibrary\XAML"))
                Directory.CreateDirectory(webPath + @"\SymbolLibrary\XAML");
            string destSymbolFullName = null;
            if (File.Exists(Paths.SymbolLibraryPath + symbolFullName))
            {
                destSymbolFullName = webPath + @"\SymbolLibrary\XAML\" +
                                     Path.GetFileName(Paths.SymbolLibraryPath + symbolFullName);
                if (File.Exists(Paths.SymbolLibraryPath + symbolFullName))
                    if (!File.Exists(destSymbolFullName))
                        File.Copy(Paths.SymbolLibraryPath + symbolFullName, destSymbolFullName);
            }
        }

        /// <summary>
        /// Returns an empty string when no symbol title is set or when FindSymbolFile returns null
        /// or empty for that title in its category folder; otherwise it returns the img tag. The
        /// class attribute is added only when HTMLActionClass yields text, and the disabled
        /// attribute only when IsEnabled evaluates to false.
        /// </summary>
        public string GetHTMLBodyCode(string webPath)
        {
            var strID = "";
            var dataClass = "";
            if (!string.IsNullOrEmpty(HTMLActionClass()))
                dataClass = @" class=""" + HTMLActionClass() + @""" ";
            else
                dataClass = "";
            var enableStr = "";
            if (!IsEnabled.ExpressionBool)
                enableStr = " disabled ";
            else
                enableStr = "";
            var path = string.Empty;
            var relativePath = string.Empty;
            if (!string.IsNullOrEmpty(Config.SelectedSymbolTitle))
            {
                // The XAML copy runs before the symbol file lookup, so it happens even when no img
                // tag is returned.
                CopyXAMLToHTMLFolder(Config.SelectedSymbolCategory + @"\" + Config.SelectedSymbolTitle, webPath);
                if (!string.IsNullOrEmpty(FindSymbolFile(Config.SelectedSymbolTitle,
                    Paths.SymbolLibraryPath + Config.SelectedSymbolCategory)))
                {
                    generatePicture(Config, webPath);
                    relativePath = ParentDocument.WebRelativePath;
                    // Forward slashes are used because this is a URL, while the copy step builds
                    // Windows paths with backslashes.
                    path = @"SymbolLibrary/PNG/" + Config.SelectedSymbolTitle + ".png";
                    strID =
                        "\n\t\t\t<img " + dataClass + "src='" + relativePath + path + "' id='" + Name.Text +
                                                "' title='" + Tooltip + "'" + GetStyle + "\"" + enableStr + " decoding='async'/>\n";
                }
            }

            return strID;
        }
        
        public override string HTMLBodyCode
        {
            // A null web path makes CopyXAMLToHTMLFolder fall back to
            // ProjectSettingsHandler.DefaultWebFolder.
            get { return GetHTMLBodyCode(null); }
        }


        public override string HTMLHeadDyn
        {
            get { return GetHTMLDyn(null); }
        }

    }
}
