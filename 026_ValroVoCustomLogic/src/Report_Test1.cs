/*
 * Pairs an enable check that returns true with an empty tag array.
 */
namespace ValroVo.CustomLogic;
using Kernel;
using Kernel.Tag;

public class Report_Test1 
{
    public object Report_Test_Enable(ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
        return true;
    }


    public ITagProperty[] GetTagsReport_Test_Enable()
    {
        // An empty collection expression yields a zero-length array.
        return [
        ];        
    }



}
