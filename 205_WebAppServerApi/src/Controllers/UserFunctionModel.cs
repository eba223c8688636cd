/*
 * Carries a library name, a function name and a string parameter array, none of them checked.
 */
namespace WebAppServerApi.Controllers
{
    public class UserFunctionModel
    {
        public string libName { get; set; }
        public string functionName { get; set; }
        public string[] parameters { get; set; }
    }
}
