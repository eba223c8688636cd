/*
 * Carries a format string, four separate object arguments and an object array, all settable.
 */
namespace WebAppServerApi.Models;

public class ArgsModel
{
    public string Format { get; set; }
    public object Arg0 { get; set; }
    public object Arg1 { get; set; }
    public object Arg2 { get; set; }
    public object Arg3 { get; set; }
    public object[] Args { get; set; }
}
