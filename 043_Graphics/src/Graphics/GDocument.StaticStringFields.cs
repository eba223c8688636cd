/*
 * Produces C# source text fragments from document state: one builds a static string field
 * declaration for each named screen tag, and the other returns a using directive only when a
 * specific assembly is present in the function library folder.
 */
using ConfigSuite.Security;
using Graphics.Objects.Properties;
using Graphics.Objects.ScriptObjects;
using Kernel.Helpers;
using Kernel.Tag;
using ScreenTagItem = Graphics.Objects.Properties.ScreenTagItem;
using Editors;
using System.Collections.Generic;
using System.IO;

namespace Graphics
{
    public partial class GDocument : AbstractDocument, IGDocumentWrapper, IGraphicSecurity, IEventHandler
    {
        private string BuildStaticStringFields()
        {
            if (this.ScreenTags.Items.Count == 0)
            {
                return "";
            }

            string result = "";
            using (IEnumerator<ScreenTagItem> enumerator = this.ScreenTags.Items.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    ScreenTagItem screenTagItem = enumerator.Current;
                    // Tags with an empty name are skipped, so tags "A", "", "B" yield "static
                    // string A;\nstatic string B;\n".
                    if (screenTagItem.Name != "")
                    {
                        result = result + "static string " + screenTagItem.Name + ";\n";
                    }
                }
            }
            return result;
        }

        private string GetUsingDirective()
        {
            // The result depends on the file system at call time, so it can change between calls.
            if (File.Exists(System.IO.Path.Combine(Paths.FunctionLibraryPath, "ValroVo.CustomLogic.UserFunction.dll")))
            {
                return "using ValroVo;";
            }
            return "";
        }
    }
}
