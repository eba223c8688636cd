/*
 * Pairs a script function with its tag list; the function ignores its tags and returns true.
 */
using Kernel.Tag;

namespace ValroVo.CustomLogic
{
    public class Tag_History2
    {
        public object Func____5daf5fbd_d898_4025_8f9e_e9e35e33f9e4(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return true;
        }

        public ITagProperty[] GetTags5daf5fbd_d898_4025_8f9e_e9e35e33f9e4()
        {
            // An empty, non-null array, so this function depends on no tags.
            return new ITagProperty[] {};
        
        }
    }
}
