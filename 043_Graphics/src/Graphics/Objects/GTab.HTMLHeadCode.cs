/*
 * Generates the HTML head content for a tab object. GenHeadScript walks documentNames, loads or
 * creates each child graphics document, gives the tab's tooltip to child objects that have none,
 * saves each child as HTML under webPath and appends each child's headObjectsConstructors to this
 * tab's own. HeadObjectsConstructorsFromDocs exposes that accumulated text, so it only holds
 * output from GenHeadScript calls made before it is read. HTMLHeadCode appends a CSS block that
 * colours the ui-widget and ui-state classes from the tab's brushes.
 */
using ConfigSuite.AttributeHelper;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Editors;
using Graphics.Objects.Properties;
using Kernel.Helpers;
using Kernel.Messages;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;

namespace Graphics.Objects
{
    public partial class GTab : AbstractGObjectWithoutAction, ICloneable
    {
        #region Document

        public void GenHeadScript(string webPath)
        {
            // The parent document is used below as the fallback factory, through its Editor, for
            // children with no saved file.
            GDocument gdoc = ParentDocument;

            // Static call made once, before any child document is handled.
            GDocument.CopyAllImages();

            foreach (string childName in documentNames)
            {
                GDocument? doc;

                // The file path is GraphicsPath plus the child name plus ".gra"; for a child named
                // "Main" that is GraphicsPath + "Main.gra".
                if (System.IO.File.Exists(Paths.GraphicsPath + childName + ".gra"))
                {
                    // A document opened from disk gets a fresh GEditor, while one from
                    // CreateDocument keeps whatever editor the parent's editor assigns.
                    doc = new GDocument(false).Open(Paths.GraphicsPath + childName + ".gra") as GDocument;
                    if (doc != null)
                        doc.Editor = new GEditor();
                }
                else
                    doc = gdoc.Editor.CreateDocument(childName) as GDocument;

                // A child that could neither be opened nor created is logged as a critical error
                // and skipped, so the remaining names are still processed.
                if (doc == null)
                {
                    Logger.Log(LogLevel.MessageSeverity.CriticalError, new MessageData(string.Format(StringTable.GTab_ChildSaveHTMLError, childName), ParentDocument.FullNameDocument, GetEditorReference()));
                    continue;
                }

                using (IEnumerator<IGraphicObject> eventAndActionsList = doc.Items.GetEnumerator())
                {
                    while (eventAndActionsList.MoveNext())
                    {
                        if (eventAndActionsList.Current is AbstractGObject)
                        {
                            // Only AbstractGObject items whose tooltip expression is empty
                            // inherit, and only when the tab's own expression is non-empty; each
                            // item gets its own clone, not a shared instance.
                            if (string.IsNullOrEmpty((eventAndActionsList.Current as AbstractGObject).Tooltip.Expression) && !string.IsNullOrEmpty(Tooltip.Expression))
                            {
                                (eventAndActionsList.Current as AbstractGObject).Tooltip = Tooltip.Clone() as GExpr;
                                (eventAndActionsList.Current as AbstractGObject).Tooltip.UpdateLanguageExpression(Tooltip.Expression);
                            }
                        }
                    }
                }

                // The tooltip changes above are made on the in-memory document, so they reach the
                // generated HTML without being written back to the .gra file.
                doc.SaveHTML(webPath, this);

                // This field is only ever appended to here, so each call adds to the text from
                // earlier calls.
                headObjectsConstructors += doc.headObjectsConstructors;
            }
        }

        [Browsable(false)]
        public string HeadObjectsConstructorsFromDocs { get { return headObjectsConstructors; } }
        [Browsable(false)]
        public string HeadObjectsToLoadFromDocs { get { return emptyText; } }

        [Browsable(false)]
        public Dictionary<string, string> UsedItems { get => stringMap ?? new Dictionary<string, string>();  set => stringMap = value; }  

        public override string HTMLHeadCode
        {
            // Background colours the header bar and the inactive tabs. BackgroundHeader colours
            // the active tab, with !important. Foreground colours the text of both states and
            // their links.
            get => base.HTMLHeadCode + "\t\t<style type='text/css'>\n" +
                        "\t\t/* Barra Maior */\n" +
                        "\t\t.ui-widget-header {\n" +
                        "\t\t\tborder: 1px solid #ccc;\n" +
                        "\t\t\tbackground:" + Background.GetSelectedColorHexaWithOpacity() + ";\n" +
                        "\t\t}\n" +
                        "\t\t/* Menu Ativado */\n" +
                        "\t\t.ui-state-active,\n" +
                        "\t\t.ui-widget-content .ui-state-active,\n" +
                        "\t\t.ui-widget-header .ui-state-active {\n" +
                        "\t\t\tbackground:" + BackgroundHeader.GetSelectedColorHexaWithOpacity() + " !important ;\n" +
                        "\t\t\tcolor:" + Foreground.GetSelectedColorHexaWithOpacity(Foreground.GetSolidColorbrush()) + ";\n" +
                        "\t\t}\n" +
                        "\t\t/* Menu Desativado */\n" +
                        "\t\t.ui-state-default,\n" +
                        "\t\t.ui-widget-content .ui-state-default,\n" +
                        "\t\t.ui-widget-header .ui-state-default {\n" +
                        "\t\t\tbackground:" + Background.GetSelectedColorHexaWithOpacity() + ";\n" +
                        "\t\t\tcolor:" + Foreground.GetSelectedColorHexaWithOpacity(Foreground.GetSolidColorbrush()) + ";\n" +
                        "\t\t}\n" +
                        "\t\t/* Cor da letra ativado */\n" +
                        "\t\t.ui-state-active a, .ui-state-active a:link, .ui-state-active a:visited {\n" +
                        "\t\t\tcolor:" + Foreground.GetSelectedColorHexaWithOpacity(Foreground.GetSolidColorbrush()) + ";\n" +
                        "\t\t}\n" +
                        "\t\t/* Cor da letra desativado */\n" +
                        "\t\t.ui-state-default a, .ui-state-default a:link, .ui-state-default a:visited {\n" +
                        "\t\t\tcolor:" + Foreground.GetSelectedColorHexaWithOpacity(Foreground.GetSolidColorbrush()) + ";\n" +
                        "\t\t}\n" +
                        "\t\t</style>\n";
        }
        #endregion
    }
}
