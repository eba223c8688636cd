using Microsoft.AspNetCore.Mvc;
using WebAppServerApi.Helpers;
using WebAppServerApi.Models;
using ZentaDex.Libs;

namespace WebAppServerApi.Controllers
{
    [Route("[controller]")]
    [ApiController]
    public class SVIntegrationController : ControllerBase
    {
        [HttpPost("XmlReadString")]
        public string XmlReadString([FromBody] SVIntegrationModel model)
        {
            return SVIntegration.XmlReadString(model.Path);
        }

        [HttpPost("XmlReadDictionary")]
        public Dictionary<string, string> XmlReadDictionary([FromBody] SVIntegrationModel model)
        {
            return SVIntegration.XmlReadDictionary(model.Path);
        }

        [HttpPost("XmlReadNodes")]
        public List<string> XmlReadNodes([FromBody] SVIntegrationModel model)
        {
            return SVIntegration.XmlReadNodes(model.Path, model.Node);
        }

        [HttpPost("XmlWriteString")]
        public bool XmlWriteString([FromBody] SVIntegrationModel model)
        {
            return SVIntegration.XmlWriteString(model.Path, model.sValue);
        }

        [HttpPost("XmlWriteDictionary")]
        public bool XmlWriteDictionary([FromBody] SVIntegrationModel model)
        {
            Dictionary<string, string> Data = new Dictionary<string, string>();

            for (int i = 0; i < model.Keys.Length; i++)
            {
                Data.Add(model.Keys[i], model.Values[i]);
            }

            return SVIntegration.XmlWriteDictionary(model.Path, Data);
        }

        [HttpPost("JsonReadString")]
        public string JsonReadString([FromBody] SVIntegrationModel model)
        {
            return SVIntegration.JsonReadString(model.Path);
        }

        [HttpPost("JsonReadDictionary")]
        public Dictionary<string, string> JsonReadDictionary([FromBody] SVIntegrationModel model)
        {
            return SVIntegration.JsonReadDictionary(model.Path);
        }

        [HttpPost("JsonReadNodes")]
        public List<string> JsonReadNodes([FromBody] SVIntegrationModel model)
        {
            return SVIntegration.JsonReadNodes(model.Path, model.Node);
        }

        [HttpPost("JsonWriteString")]
        public bool JsonWriteString([FromBody] SVIntegrationModel model)
        {
            return SVIntegration.JsonWriteString(model.Path, model.sValue);
        }

        [HttpPost("JsonWriteDictionary")]
        public bool JsonWriteDictionary([FromBody] SVIntegrationModel model)
        {
            Dictionary<string, string> Data = new Dictionary<string, string>();

            for (int i = 0; i < model.Keys.Length; i++)
            {
                Data.Add(model.Keys[i], model.Values[i]);
            }

            return SVIntegration.JsonWriteDictionary(model.Path, Data);
        }
    }
}
