/*
 * Writes SVConfig.js into the given web folder, declaring the handler's IsHttps and WebPort values
 * as global JavaScript variables.
 */
using System.IO;

namespace ConfigSuite.ProjectSettings
{
    public abstract partial class ProjectSettingsHandler
    {
        public static void SaveConfigJs(string webPath)
        {
            StreamWriter? sw = null;
            // For example, "C:\web" becomes "C:/web/SVConfig.js".
            var webJsPath = $"{webPath.Replace("\\", "/")}/SVConfig.js";

            try
            {
                var text = "";

                sw = new StreamWriter(webJsPath);
                // ToLower turns "True" into the JavaScript literal true.
                text += $"var isHttps = {IsHttps.ToString().ToLower()};\n";
                text += $"var webPort = {WebPort};\n";
                sw.WriteLine(text);
            }
            catch
            {
                //클라이언트 js 파일 수정 실패
            }
            finally
            {
                if (sw != null)
                {
                    sw.Close();
                    sw.Dispose();
                    sw = null;
                }
            }
        }

        public delegate void SendToRedundantHandler();
    }
}
