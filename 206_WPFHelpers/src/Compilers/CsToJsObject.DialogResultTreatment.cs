/*
 * Turns C# source text into script-ready text. The public method replaces dialog-result enum
 * references with their integer values. The private helper peels empty-format date-reformat call
 * wrappers off an expression string.
 */
using System;

namespace WPFHelpers.Compilers
{
    public partial class CsToJsObject : IDisposable
    {
        private string StripReformatDate(string value, int index)
        {
            // Each pass strips one wrapper, so nested wrappers are removed until none remain.
            // Example: ReformatDate(x, "") loses its 13-character prefix, then the last
            // 5-character `, "")` suffix, leaving x.
            while (value.StartsWith("ReformatDate(") && value.EndsWith(", \"\")"))
            {
                value = value.Remove(0, 13);
                // The incoming index argument is ignored and overwritten here.
                index = value.LastIndexOf(", \"\")");
                value = value.Remove(index, 5);
            }

            // The same stripping is applied to the parenthesised form. It runs after the plain
            // loop, so a plain wrapper exposed by this loop stays in place.
            while (value.StartsWith("(ReformatDate(") && value.EndsWith(", \"\"))"))
            {
                value = value.Remove(0, 14);
                index = value.LastIndexOf(", \"\"))");
                value = value.Remove(index, 6);
            }

            return value;
        }

        public string JSCodeDialogResultTreatment(string codeToTreat)
        {
            // Fully qualified names must be replaced before short ones, or the short replacement
            // would leave System.Windows.Forms.1.
            codeToTreat = codeToTreat.Replace("System.Windows.Forms.DialogResult.None", "0");
            codeToTreat = codeToTreat.Replace("DialogResult.None", "0");
            codeToTreat = codeToTreat.Replace("System.Windows.Forms.DialogResult.OK", "1");
            codeToTreat = codeToTreat.Replace("DialogResult.OK", "1");
            codeToTreat = codeToTreat.Replace("System.Windows.Forms.DialogResult.Cancel", "2");
            codeToTreat = codeToTreat.Replace("DialogResult.Cancel", "2");
            codeToTreat = codeToTreat.Replace("System.Windows.Forms.DialogResult.Abort", "3");
            codeToTreat = codeToTreat.Replace("DialogResult.Abort", "3");
            codeToTreat = codeToTreat.Replace("System.Windows.Forms.DialogResult.Retry", "4");
            codeToTreat = codeToTreat.Replace("DialogResult.Retry", "4");
            codeToTreat = codeToTreat.Replace("System.Windows.Forms.DialogResult.Ignore", "5");
            codeToTreat = codeToTreat.Replace("DialogResult.Ignore", "5");
            codeToTreat = codeToTreat.Replace("System.Windows.Forms.DialogResult.Yes", "6");
            codeToTreat = codeToTreat.Replace("DialogResult.Yes", "6");
            // None must already be replaced, because replacing No first would turn
            // DialogResult.None into 7ne.
            codeToTreat = codeToTreat.Replace("System.Windows.Forms.DialogResult.No", "7");
            codeToTreat = codeToTreat.Replace("DialogResult.No", "7");
            // These values follow the numeric values of the Windows Forms DialogResult enum, which
            // has no members numbered 8 or 9.
            codeToTreat = codeToTreat.Replace("System.Windows.Forms.DialogResult.TryAgain", "10");
            codeToTreat = codeToTreat.Replace("DialogResult.TryAgain", "10");
            codeToTreat = codeToTreat.Replace("System.Windows.Forms.DialogResult.Continue", "11");
            codeToTreat = codeToTreat.Replace("DialogResult.Continue", "11");
            return codeToTreat;
        }
    }
}
