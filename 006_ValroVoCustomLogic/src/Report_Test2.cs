/*
 * Answers the enable check with true whatever tags are passed, and reports an empty tag list.
 */
using System.Collections.Generic;
using System.Linq;

using Kernel.Tag;

namespace ValroVo.CustomLogic
{
    public class Report_Test2
    {
        public object Report_Test_Enable(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {

                return true;
        }

        public ITagProperty[] GetTagsReport_Test_Enable()
        {
            List<ITagProperty> TAG_LIST = new List<ITagProperty>();
            // Callers get a new zero-length array, never null.
            return TAG_LIST.ToArray();
        }

    }
}
