/*
 * Holds two log shapes: integer severity, source and message, or a numeric code with string
 * parameters.
 */
namespace WebAppServerApi.Models
{
    public class GenericLogModel
    {
        public int Severity { get; set; }
        public int Source { get; set; }
        public string Message { get; set; }
    }

    public class PredefineLogModel
    {
        public int Code { get; set; }
        public string[] Params { get; set; }
    }
}
