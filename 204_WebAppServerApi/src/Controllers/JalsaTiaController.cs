/*
 * Exposes four POST actions that each hand fields of an HtmlModel body straight to the matching
 * static method of ZentaDex.Libs.JalsaTia and send no result back.
 */
using Microsoft.AspNetCore.Mvc;

namespace WebAppServerApi.Controllers
{
    // The actions of 205's JalsaTiaController (its attributes and constructor stand there).
    public partial class JalsaTiaController : ControllerBase
    {
        [HttpPost("SaveGraphicAsHTML")]
        public void SaveGraphicAsHTML([FromBody] HtmlModel model)
        {
            ZentaDex.Libs.JalsaTia.SaveGraphicAsHTML(model.PathGraphic, model.Tag);
        }

        [HttpPost("SaveAllGraphicsAsHTML")]
        public void SaveAllGraphicsAsHTML([FromBody] HtmlModel model)
        {
            // Only Tag is passed here, so any PathGraphic in the body is ignored.
            ZentaDex.Libs.JalsaTia.SaveAllGraphicsAsHTML(model.Tag);
        }

        [HttpPost("SaveTemplateAsHTML")]
        public void SaveTemplateAsHTML([FromBody] HtmlModel model)
        {
            ZentaDex.Libs.JalsaTia.SaveTemplateAsHTML(model.PathGraphic, model.Tag);
        }

        [HttpPost("SaveAllTemplatesAsHTML")]
        public void SaveAllTemplatesAsHTML([FromBody] HtmlModel model)
        {
            // As with graphics, only Tag is used and PathGraphic is ignored.
            ZentaDex.Libs.JalsaTia.SaveAllTemplatesAsHTML(model.Tag);
        }
    }
}
