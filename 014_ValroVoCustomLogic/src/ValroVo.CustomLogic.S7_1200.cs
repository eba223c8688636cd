/*
 * Pairs a script function that returns boxed false with a tag getter that returns an empty array.
 */
using Kernel.Tag;
using Kernel.Alarm;
using System.Runtime.CompilerServices;

namespace ValroVo.CustomLogic
{
    public class S7_1200
    {
        public object Func____4559df92_c620_4183_a2ff_8ec81fce836c(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return false;
        }

        public ITagProperty[] GetTags4559df92_c620_4183_a2ff_8ec81fce836c()
        {
            // Each call builds a new zero-length array, so callers get no tags but never null.
            return new ITagProperty[0];
        }
    }
}
