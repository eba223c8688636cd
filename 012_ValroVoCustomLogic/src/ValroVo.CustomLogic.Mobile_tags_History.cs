/*
 * Pairs a check that ignores its tags and always returns true with a method supplying no tags.
 */
namespace ValroVo.CustomLogic
{
    public  class Mobile_tags_History
    {
        public object Func____1d66ad20_e379_4de5_aaf1_7e12f5a22fff(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return true;
        }

        public Kernel.Tag.ITagProperty[] GetTags1d66ad20_e379_4de5_aaf1_7e12f5a22fff()
        {           
            // Returns a new empty array rather than null.
            return new Kernel.Tag.ITagProperty[] { };
        }
    }

 

}
