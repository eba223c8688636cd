/*
 * Forwards report printing, format changes and saving straight to ReportsClientHelper. Unlike the
 * recipe wrappers, there is no Program.IsRemote check, so every call takes the client-helper path.
 */
using Kernel.AppClient;

namespace ZentaDex.Libs
{
    [PhiSystemLibrary]
    public class SVReport
    {
        [PhiFunctionComments("void Print(string reportFileName)", "PHIFunctionLibrary_PHIReports_Print")]
        public static void Print(string reportFileName)
        {
            ReportsClientHelper.Print(reportFileName);
        }

        [PhiFunctionComments("void ChangeFormat(string reportFileName, string newFormat, bool delete)", "PHIFunctionLibrary_PHIReports_ChangeFormat")]
        public static void ChangeFormat(string reportFileName, string newFormat, bool delete)
        {
            // newFormat and the delete flag are passed on as given; the helper decides what delete
            // removes.
            ReportsClientHelper.ChangeFormat(reportFileName, newFormat, delete);
        }

        [PhiFunctionComments("void SaveFile(string reportFile, string path)", "PHIFunctionLibrary_PHIReports_SaveFile")]
        public static void SaveFile(string reportFile, string path)
        {
            ReportsClientHelper.SaveFile(reportFile, path);
        }
    }
}
