using System;
using System.Diagnostics;
using System.IO;

namespace WPFHelpers.Compilers
{
    /// <summary>
    /// Converts the C# of the screen scripts to JavaScript for the web client with the SharpKit
    /// compiler (skc5.exe, installed in the SharpKit folder of the install folder, beside the
    /// SharpKit assemblies LogicalCsToJsFactory references). The scripts are compiled as one
    /// module built from csModuleTemplate; each method from csModuleMethosTemplate1/2.
    /// </summary>
    public class CsToJs
    {
        /// <summary>{0} using directives, {1} static string fields, {2} the methods.</summary>
        public static readonly string csModuleTemplate =
            "{0}\nusing SharpKit.JavaScript;\n\n[JsType(JsMode.Global, Filename = \"Scripts.js\")]\npublic static class ScreenScripts\n{{\n{1}\n{2}\n}}\n";

        /// <summary>{0} return type, {1} name with its parameter list, {2} body.</summary>
        public static readonly string csModuleMethosTemplate1 = "public static {0} {1}\n{{\n{2}\n}}\n";

        /// <summary>{0} return type, {1} name, {2} body.</summary>
        public static readonly string csModuleMethosTemplate2 = "public static {0} {1}()\n{{\n{2}\n}}\n";

        private static string CompilerPath => Path.Combine(Kernel.Helpers.Paths.InstallPath, "SharpKit", "skc5.exe");

        /// <summary>
        /// Compiles the module source; JsCode holds the JavaScript on success, ErrorMessage the
        /// compiler's output otherwise.
        /// </summary>
        public SkcResult ConvertCsToJs(string sourceCode, string path)
        {
            SkcResult result = new SkcResult { CsCodeFormatted = sourceCode };
            if (!File.Exists(CompilerPath))
            {
                result.ErrorMessage = "SharpKit compiler not found: " + CompilerPath;
                return result;
            }

            string folder = Path.Combine(Path.GetTempPath(), "CsToJs_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                string csFile = Path.Combine(folder, "Scripts.cs");
                File.WriteAllText(csFile, sourceCode);
                string assemblies = Path.Combine(Kernel.Helpers.Paths.InstallPath, "SharpKit", "Assemblies", "v4.0");
                ProcessStartInfo info = new ProcessStartInfo(CompilerPath)
                {
                    Arguments = string.Format("/target:library /out:\"{0}\" /outputgeneratedjsfile:\"{1}\" /reference:\"{2}\" \"{3}\"",
                        Path.Combine(folder, "Scripts.dll"), Path.Combine(folder, "Scripts.js"),
                        Path.Combine(assemblies, "SharpKit.JavaScript.dll"), csFile),
                    WorkingDirectory = folder,
                    UseShellExecute = false,
                    CreateNoWindow = true,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true
                };
                using (Process process = Process.Start(info))
                {
                    result.Output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
                    process.WaitForExit();
                    string jsFile = Path.Combine(folder, "Scripts.js");
                    result.Success = process.ExitCode == 0 && File.Exists(jsFile);
                    if (result.Success)
                        result.JsCode = result.JsCodeFormatted = File.ReadAllText(jsFile);
                    else
                        result.ErrorMessage = result.Output;
                }
            }
            catch (Exception ex)
            {
                result.ErrorMessage = ex.Message;
            }
            finally
            {
                try { Directory.Delete(folder, true); } catch { }
            }

            return result;
        }
    }

    /// <summary>
    /// format.Format(args) as string.Format(format, args), as the converters write it.
    /// </summary>
    internal static class StringFormatExtension
    {
        public static string Format(this string format, params object[] args)
        {
            return string.Format(format, args);
        }
    }
}
