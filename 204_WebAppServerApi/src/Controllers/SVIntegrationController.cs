/*
 * Exposes POST endpoints that read or write XML and JSON data through static methods of
 * ZentaDex.Libs.SVIntegration. Each endpoint takes its path, node, value or key and value arrays
 * from an SVIntegrationModel body. Read actions return whatever the library returns, and write
 * actions return its bool result. The two dictionary writes first pair Keys with Values by index
 * into a Dictionary before making the call.
 */
using Microsoft.AspNetCore.Mvc;
using WebAppServerApi.Models;

namespace WebAppServerApi.Controllers
{
    /// <summary>
    /// The [controller] token resolves to "SVIntegration", so actions are reached at paths such as
    /// SVIntegration/XmlReadString.
    /// </summary>
    [Route("[controller]")]
    [ApiController]
    public class SVIntegrationController : ControllerBase
    {
        [HttpPost("XmlReadString")]
        public string XmlReadString([FromBody] SVIntegrationModel model)
        {
            return ZentaDex.Libs.SVIntegration.XmlReadString(model.Path);
        }

        [HttpPost("XmlReadDictionary")]
        public Dictionary<string, string> XmlReadDictionary([FromBody] SVIntegrationModel model)
        {
            return ZentaDex.Libs.SVIntegration.XmlReadDictionary(model.Path);
        }

        [HttpPost("XmlReadNodes")]
        public List<string> XmlReadNodes([FromBody] SVIntegrationModel model)
        {
            return ZentaDex.Libs.SVIntegration.XmlReadNodes(model.Path, model.Node);
        }

        [HttpPost("XmlWriteString")]
        public bool XmlWriteString([FromBody] SVIntegrationModel model)
        {
            return ZentaDex.Libs.SVIntegration.XmlWriteString(model.Path, model.sValue);
        }

        [HttpPost("XmlWriteDictionary")]
        public bool XmlWriteDictionary([FromBody] SVIntegrationModel model)
        {
            Dictionary<string, string> valueDictionary = new Dictionary<string, string>();
            // The loop is bounded by Keys.Length, so Values needs at least that many entries or
            // indexing throws, and extra values are dropped. For example, Keys [a,b] with Values
            // [1,2,3] gives {a:1, b:2}.
            for (int i = 0; i < model.Keys.Length; i++)
            {
                // Add throws on a duplicate or null key, so such input fails the request before
                // the library is called.
                valueDictionary.Add(model.Keys[i], model.Values[i]);
            }
            return ZentaDex.Libs.SVIntegration.XmlWriteDictionary(model.Path, valueDictionary);
        }

        [HttpPost("JsonReadString")]
        public string JsonReadString([FromBody] SVIntegrationModel model)
        {
            return ZentaDex.Libs.SVIntegration.JsonReadString(model.Path);
        }

        [HttpPost("JsonReadDictionary")]
        public Dictionary<string, string> JsonReadDictionary([FromBody] SVIntegrationModel model)
        {
            return ZentaDex.Libs.SVIntegration.JsonReadDictionary(model.Path);
        }

        [HttpPost("JsonReadNodes")]
        public List<string> JsonReadNodes([FromBody] SVIntegrationModel model)
        {
            List<string> readNodes = ZentaDex.Libs.SVIntegration.JsonReadNodes(model.Path, model.Node);
            return readNodes;
        }

        [HttpPost("JsonWriteString")]
        public bool JsonWriteString([FromBody] SVIntegrationModel model)
        {
            return ZentaDex.Libs.SVIntegration.JsonWriteString(model.Path, model.sValue);
        }

        [HttpPost("JsonWriteDictionary")]
        public bool JsonWriteDictionary([FromBody] SVIntegrationModel model)
        {
            Dictionary<string, string> valueDictionary = new Dictionary<string, string>();
            // Uses the same index pairing and the same duplicate-key and length rules as
            // XmlWriteDictionary.
            for (int i = 0; i < model.Keys.Length; i++)
            {
                valueDictionary.Add(model.Keys[i], model.Values[i]);
            }
            return ZentaDex.Libs.SVIntegration.JsonWriteDictionary(model.Path, valueDictionary);
        }
    }
}
