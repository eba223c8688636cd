/*
 * Rewrites a list of C# snippets as browser script. Each entry is first converted to JavaScript,
 * then passed through integer replacement. Its JsCode is then patched for tag-value access, key
 * lookups and a row-index placeholder, and prefixed with a jQuery wrapper.
 */
using ConfigSuite.Security;
using Editors;
using Graphics.Objects.ScriptObjects;
using Kernel.Tag;
using WPFHelpers.Compilers;

namespace Graphics
{
    public partial class GDocument : AbstractDocument, IGDocumentWrapper, IGraphicSecurity, IEventHandler
    {
        public CsToJsStructure ConvertAndReplaceToken(CsToJsStructure csToJsStructure)
        {
            // Null or empty input comes back as it is, without any conversion.
            if (csToJsStructure == null || csToJsStructure.Count == 0)
            {
                return csToJsStructure;
            }

            csToJsStructure = ConvertCsToJs(csToJsStructure, "\t\t\t\t");

            // The token replacements below act on the output of both earlier steps.
            csToJsStructure = ConvertAndReplaceInt(csToJsStructure);

            for (int i = 0; i < csToJsStructure.Count; i++)
            {
                // An entry with null JsCode is left as it is, as the other conversion steps do.
                if (csToJsStructure[i].JsCode == null)
                    continue;

                if (csToJsStructure[i].JsCode.Contains("val.Value"))
                {
                    // For example, "x = val.Value;" becomes "x = ScriptTagValues[GetKey(val)];".
                    csToJsStructure[i].JsCode = csToJsStructure[i].JsCode.Replace("val.Value", "ScriptTagValues[GetKey(val)]");
                }

                // A key built from the string literal "val" is turned into one built from the
                // variable val.
                if (csToJsStructure[i].JsCode.Contains("GetKey(\"val\")"))
                {
                    csToJsStructure[i].JsCode = csToJsStructure[i].JsCode.Replace("GetKey(\"val\")", "GetKey(val)");
                }

                if (csToJsStructure[i].JsCode.Contains("\"{=INDEX=}\""))
                {
                    // The quoted placeholder becomes the parent node's rowIndex, or the rowIndex
                    // variable when that is undefined.
                    csToJsStructure[i].JsCode = csToJsStructure[i].JsCode.Replace("\"{=INDEX=}\"", "(this.parentNode != undefined && this.parentNode.rowIndex != undefined ? this.parentNode.rowIndex : rowIndex)");
                }

                // Every entry with JsCode gets this prefix, whether or not any replacement matched.
                csToJsStructure[i].JsCode = "var $this = jQuery(this);\n" + csToJsStructure[i].JsCode;
            }

            return csToJsStructure;
        }
    }
}
