/*
 * Forwards JSON bodies from three POST routes under /SVReport to SVReport calls, returning no
 * content.
 */
using Microsoft.AspNetCore.Mvc;
using ZentaDex.Libs;
using WebAppServerApi.Helpers;
using WebAppServerApi.Models;

namespace WebAppServerApi.Controllers;

[Route("[controller]")]
[ApiController]
public class SVReportController : ControllerBase
{
    [HttpPost("ChangeFormat")]
    public void ChangeFormat([FromBody] ChangeFormatModel model)
    {
        // Model fields are passed on unchanged, with no checks here.
        SVReport.ChangeFormat(model.ReportFileName, model.NewFormat, model.Delete);
    }

    [HttpPost("Print")]
    public void Print([FromBody] PrintModel model)
    {
        SVReport.Print(model.ReportFileName);
    }

    [HttpPost("SaveFile")]
    public void SaveFile([FromBody] SaveFileModel model)
    {
        // Saves only when PathHelper.InFolder yields a string for model.Path against the report
        // folder; otherwise nothing is saved and the void action still replies without error.
        if (PathHelper.InFolder(Kernel.Helpers.Paths.ReportPath, model.Path) is string path)
            SVReport.SaveFile(model.ReportFile, path);
    }
}
