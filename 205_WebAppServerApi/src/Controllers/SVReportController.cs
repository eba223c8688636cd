/*
 * Exposes POST endpoints that read JSON bodies and pass their fields straight to static report
 * operations in ZentaDex.Libs.SVReport, returning nothing to the caller.
 */
using Microsoft.AspNetCore.Mvc;

namespace WebAppServerApi.Controllers {

    [ApiController]
    [Route("[controller]")]
    public class SVReportController : ControllerBase {

        [HttpPost("ChangeFormat")]
        public void ChangeFormat([FromBody] Models.ChangeFormatModel model) {
            ZentaDex.Libs.SVReport.ChangeFormat(model.ReportFileName, model.NewFormat, model.Delete);
        }

        [HttpPost("Print")]
        public void Print([FromBody] Models.PrintModel model) {
            ZentaDex.Libs.SVReport.Print(model.ReportFileName);
        }

        [HttpPost("SaveFile")]
        public void SaveFile([FromBody] Models.SaveFileModel model) {
            // The save only runs when InFolder, given the report folder and the requested path,
            // returns a non-null string; otherwise the request silently does nothing.
            if (Helpers.PathHelper.InFolder(Kernel.Helpers.Paths.ReportPath, model.Path) is string path)
                ZentaDex.Libs.SVReport.SaveFile(model.ReportFile, path);
        }
    }
}
