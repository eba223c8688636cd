/*
 * Exports a symbol to HTML and renders XAML symbol files to cached PNG images. HTMLLanguageCode
 * and CsToJsObjectsList add script for the tooltip and for the fill and background color
 * expressions, or log an error on the document. TryGenerateSymbol builds a cache file name and
 * returns at once if that PNG exists. Otherwise it calls CopyXAMLToHTMLFolder, finds the XAML file
 * by its name suffix and passes it to generateFile. generateFile picks one attributed element,
 * applies flip and recoloring, reloads the element as XAML and saves it inside a Viewbox.
 */
namespace Graphics.Objects
{
    using ConfigSuite;
    using ConfigSuite.AttributeHelper;
    using Editors;
    using Graphics.Objects.Properties;
    using Kernel.Exceptions;
    using Kernel.Helpers;
    using Kernel.Logic;
    using Kernel.Messages;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using System.Windows.Media;
    using System.Xml;
    using System.Xml.Linq;
    using WPFHelpers.Compilers;
    using Convert = System.Convert;

    public partial class GSymbol : AbstractGObjectWithActionRotatable
    {
        /// <summary>
        /// Yields an empty string unless language support is enabled and the tooltip has an
        /// expression. Otherwise it yields one script line that sets the title of the HTML element
        /// with this symbol's name.
        /// </summary>
        public override string HTMLLanguageCode
        {
            get
            {
                string sHTML = "";

                string name = Name.Text;
                if (LanguageHelper.IsLanguageEnabled && !string.IsNullOrEmpty(Tooltip.Expression))
                {
                    // LogicalExpr is built on demand so that HasTagExpression can be read on the
                    // next step.
                    if (Tooltip.LogicalExpr == null)
                    {
                        Tooltip.UpdateLanguageExpression(Tooltip.Expression);
                    }

                    // Only tag-free tooltip expressions are emitted here; a tooltip bound to a tag
                    // adds nothing to this string.
                    if (!Tooltip.LogicalExpr.HasTagExpression)
                    {
                        sHTML += $"\t\t\t\tdocument.getElementById('{name}').title = {LanguageHelper.GetHtmlLanguegeValue(Tooltip.Expression, true)}";
                    }
                }
                return sHTML;
            }
        }

        /// <summary>
        /// Starts from the base list and appends at most one entry for the fill color and one for
        /// the background color.
        /// </summary>
        public override IList<CsToJsObject> CsToJsObjectsList
        {
            get
            {
                IList<CsToJsObject> fsLToJSList = base.CsToJsObjectsList;

                string expressionError = "";

                // The expression is wrapped as an assignment so Parse sees a full statement: an
                // expression X becomes "var a = X;". Trailing newlines from the parser are
                // trimmed.
                string expression = "var a = " + FillColor.Expression.Expression + ";";
                expression = ParentDocument.Parse(expression, out expressionError, false, false).TrimEnd('\n');

                // An entry is only considered when parsing reports an error or the expression
                // contains '@'. A stored error on the expression is logged and the document is
                // flagged instead of adding the entry.
                if (!string.IsNullOrEmpty(expressionError) || FillColor.Expression.Expression.Contains(Convert.ToString('@')))
                {
                    if (FillColor.Expression.HasError)
                    {
                        AbstractPropertyContainer.GenerateLogMessageOnSaveHTML(
                            new ExprNotExecutedExpection(string.Format(ConfigSuite.Internationalization.StringTable.HTMLSave_ExprException, Name.Text, FillColor.Expression.PropertyName, FillColor.Expression.Error)), ParentDocument);

                        ParentDocument.HasError = true;
                    }
                    else
                    {
                        // The JS function name comes from the expression's logical function name,
                        // and the function returns "void".
                        fsLToJSList.Add(
                            new CsToJsObject(
                                this.GenerateCsToJsFunctionName(FillColor.Expression.LogicalExpr.FunctionName),
                                expression,
                                FillColor.Expression.AssignValueToFirstTag,
                                "void"));
                    }
                } 
                
                // Same steps for the background color; expressionError is overwritten by this
                // Parse call's out value.
                expression = "var a = " + BackgroundColor.Expression.Expression + ";";
                expression = ParentDocument.Parse(expression, out expressionError, false, false).TrimEnd('\n');

                if (!string.IsNullOrEmpty(expressionError) || BackgroundColor.Expression.Expression.Contains(Convert.ToString('@')))
                {
                    if (BackgroundColor.Expression.HasError)
                    {
                        AbstractPropertyContainer.GenerateLogMessageOnSaveHTML(
                            new ExprNotExecutedExpection(string.Format(ConfigSuite.Internationalization.StringTable.HTMLSave_ExprException, Name.Text, BackgroundColor.Expression.PropertyName, BackgroundColor.Expression.Error)), ParentDocument);

                        ParentDocument.HasError = true;
                    }
                    else
                    {
                        fsLToJSList.Add(
                            new CsToJsObject(
                                this.GenerateCsToJsFunctionName(BackgroundColor.Expression.LogicalExpr.FunctionName),
                                expression,
                                BackgroundColor.Expression.AssignValueToFirstTag,
                                "void"));
                    }
                }              
                // Returns the list obtained from the base property together with any entries added
                // above.
                return fsLToJSList;
            }
        }

        /// <summary>
        /// Tries to generate a symbol.
        /// </summary>
        /// <param name="symbolName"> The name of the symbol to generate.</param>
        /// <param name="symbolFullName">The full name of the symbol to generate.</param>
        /// <param name="fillcolor">The desired symbol fill-color.</param>
        /// <param name="background">The desired background color of the symbol.</param>
        /// <param name="mode">Determines the generation mode.</param>
        /// <param name="flip">Flips the symbol by the given amount.</param>
        /// <param name="stretch">Determines the stretch mode of the symbol.</param>
        public static bool TryGenerateSymbol(string symbolName, string symbolFullName, string fillcolor, string background, int mode, int flip, int stretch)
        {
            // Forwards to the full overload with the project's default web folder.
            return TryGenerateSymbol(symbolName, symbolFullName, fillcolor, background, mode, flip, stretch, ConfigSuite.ProjectSettings.ProjectSettingsHandler.DefaultWebFolder);
        }


        /// <summary>
        /// Returns true when the PNG already exists or once generateFile has been called, whatever
        /// that call returns. It returns false only when no matching XAML file is found.
        /// </summary>
        public static bool TryGenerateSymbol(string symbolName, string symbolFullName, string fillcolor, string background, int mode, int flip, int stretch, string webPath)
        {
            // Use the default web folder if none is given.

            if (string.IsNullOrEmpty(webPath))
            {
                webPath = ConfigSuite.ProjectSettings.ProjectSettingsHandler.DefaultWebFolder;
            }

            if (string.IsNullOrEmpty(background))
            {
                // Make transparent background if empty parameter.

                background = "#00FFFFFF";
            }

            // An empty fill color also becomes the transparent white value.
            if (string.IsNullOrEmpty(fillcolor))
            {
                fillcolor = "#00FFFFFF";
            }

            // The cache name holds the colors without a leading '#'. For example "Valve",
            // "#FF0000", an empty background, mode 2 and flip 1 give
            // Valve_FF0000_00FFFFFF_2_1.png. Stretch is not part of the name, so calls that differ
            // only in stretch share one file.
            string fullPath = $"{webPath}\\SymbolLibrary\\PNG\\" + 
                              symbolName + 
                              "_" + (fillcolor.StartsWith("#") ? fillcolor.Substring(1) : fillcolor) +
                              "_" + (background.StartsWith("#") ? background.Substring(1) : background) + 
                              "_" + mode.ToString() +
                              "_" + flip.ToString() +
                              ".png";

            // Test whether the symbol is already generated and cached.
            // If true then skip all the conversion.

            if (Paths.Exists(fullPath))
            {
                // If already exported then quick exit.

                return true;
            }
            else
            {
                // Else generate, first copy symbols to the interface.

                CopyXAMLToHTMLFolder(symbolFullName, webPath);
            }

            // Searches the XAML subfolder of the web path; the result is empty when nothing
            // matches.
            string xamlFileName = FindSymbolFile(symbolName, $"{webPath}\\SymbolLibrary\\XAML");

            if (String.IsNullOrEmpty(xamlFileName))
            {
                // Logs the missing symbol by name and returns false without creating a PNG.
                MessageData message = new MessageData(string.Format(ConfigSuite.Internationalization.StringTable.Symbol_Web_Error_NotFound, symbolName), "GSymbol");
                RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, message);

                return false;
            }

            generateFile(fullPath, xamlFileName, mode, fillcolor, background, flip, stretch);
            return true;
        }

        /// <summary>
        /// Takes object arguments and casts them to string. Returns the first file, in directory
        /// listing order, whose upper-cased path ends with "_" + name + ".XAML". For example
        /// "valve" matches "12_Valve.xaml". It returns an empty string when the folder does not
        /// exist or no file matches.
        /// </summary>
        private static string FindSymbolFile(object stringToTest, object containingFolder)
        {
            string saved = string.Empty;

            if (Directory.Exists((string)containingFolder))
            {
                string[] files = Directory.GetFiles((string)containingFolder);
                for (int i = 0; i < files.Length; i++)
                {
                    string file = files[i];
                    if (file.ToUpper().EndsWith($"_{((string)stringToTest).ToUpper()}.XAML"))
                    {
                        saved = file;
                        break;
                    }
                }
            }

            return saved;
        }

        /// <summary>
        /// Generate png file from XAML symbol.
        /// </summary>
        /// <param name="pathToSave">The path of the png file to write.</param>
        /// <param name="name">The path of the XAML symbol file.</param>
        /// <param name="mode">Determines the generation mode.</param>
        /// <param name="fillcolor">The desired symbol fill-color.</param>
        /// <param name="background">The desired background color of the symbol.</param>
        /// <param name="flip">Flips the symbol by the given amount.</param>
        /// <param name="stretch">Determines the stretch mode of the symbol.</param>
        public static bool generateFile(string pathToSave, string name, int mode, string fillcolor, string background, int flip, int stretch)
        {
            // Declared outside the try block so the finally block can close whichever reader is
            // current.
            XmlReader reader = null;
            try
            {
                // Load symbol and import data.

                reader = XmlReader.Create(name);

                FrameworkElement element = null;
                BrushConverter brushConverter = new BrushConverter();
                XElement xElement = null;

                // MoveToContent stops on the root element, and the first Read steps past it.
                // Because of this, the root itself is never picked.
                reader.MoveToContent();

                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        // ReadFrom consumes the whole subtree of an element. The children of an
                        // element without attributes are therefore skipped, not searched.
                        xElement = XNode.ReadFrom(reader) as XElement;
                        if (xElement != null && xElement.HasAttributes)
                        {
                            break;
                        }
                    }
                }

                // If there were no valid elements, the method returns without saving.
                if (xElement == null)
                {
                    // Reached only when no element was read at all. If none had attributes, the
                    // last element read is still used.
                    return false;
                }

                // When BuildFlipAttribute yields an attribute for this flip value, it is merged
                // into the chosen element; otherwise the element is left as it is.
                XAttribute flipAttribute = BuildFlipAttribute(flip);
                if (flipAttribute != null)
                {
                    MergeAttribute(flipAttribute, xElement);
                }

                // Recoloring runs only for a positive mode; the symbol is rendered and saved
                // whatever the call returns.
                if (mode > 0)
                {
                    // The element is passed by ref, so the recoloring call may replace it with
                    // another instance.
                    new SWTB.SymbolFactory.API.SymbolExtraction().
                                            GetRecoloredXamlElement(fillcolor, mode, ref xElement);
                }

                StringBuilder builder = new StringBuilder();
                using (StringWriter writer = new StringWriter(builder))
                {
                    xElement.Save(writer, SaveOptions.None);

                    string strippedXml = builder.ToString();
                    // Tag="{x:Null}" is rewritten to an empty Tag in the text before it is parsed
                    // as XAML.
                    if (strippedXml.Contains("Tag=\"{x:Null}\""))
                    {
                        strippedXml = strippedXml.Replace("Tag=\"{x:Null}\"", "Tag=\"\"");
                    }

                    // The first reader is closed and replaced here. The finally block
                    // only closes the reader that reads the rewritten text.
                    reader.Close();
                    // The second reader reads the rewritten text, not the original file.
                    reader = XmlReader.Create(new StringReader(strippedXml));

                    // A root that is not a FrameworkElement yields null. In that case nothing is
                    // saved, but the method still returns true.
                    element = XamlReader.Load(reader) as FrameworkElement;

                    // The background is applied only when the root is a Canvas. An unparsable
                    // color string throws and is handled by the catch below.
                    if (!string.IsNullOrEmpty(background) && element is Canvas)
                    {
                        ((Canvas)element).Background = (Brush)brushConverter.ConvertFromString(background);
                    }
                }

                if (element != null)
                {
                    // The Viewbox takes the element's own Height and Width, and ConvertToStretch
                    // turns the integer stretch into a Stretch value.
                    Viewbox canvas = new Viewbox
                    {
                        Child       = element,
                        Stretch     = ConvertToStretch(stretch),
                        Height      = element.Height,
                        Width       = element.Width
                    };

                    // Writes the rendered Viewbox to the PNG path.
                    SaveControl(canvas, pathToSave);
                }
            }
            catch (Exception e)
            {
                // Any failure while loading, converting or saving is logged with its message and
                // reported as false.
                MessageData message = new MessageData(string.Format(ConfigSuite.Internationalization.StringTable.Symbol_Web_Error_Exception, e.Message), "GSymbol");
                RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, message);

                return false;
            }
            finally
            {
                // Only the current reader is closed here, because the file reader was already
                // closed before being replaced.
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }
            }

            // Also returned when no element was rendered.
            return true;
        }
    }
}
