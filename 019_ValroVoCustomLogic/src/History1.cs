/*
 * Pairs a script function that always returns true with a getter that supplies no tags.
 */
using Kernel.Tag;

namespace ValroVo.CustomLogic
{
    public class History1
    {
        public object Func____deb8d71e_3448_4b63_ad69_b38012563959(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            // The tag array is never read, so null or any array yields true.
            return true;
        }

        public ITagProperty[] GetTagsdeb8d71e_3448_4b63_ad69_b38012563959()
        {
            return new ITagProperty[] { };
        }
    }
}
