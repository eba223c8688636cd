/*
 * Exposes values to a scripting host as paired methods: each GetTags method builds the array of
 * tag properties an item depends on, and the matching method of the same suffix turns such an
 * array into the item's value. Every item except Enable looks up a one-dimensional tag vector by
 * name in the "Tags" folder, picks one element and wraps that element's property 0. Each value
 * method then returns the ValueScript of the first array entry. The methods keep no state, so each
 * lookup is repeated on every GetTags call.
 */
using Kernel.Tag;
using Kernel.Utils;


namespace ValroVo.CustomLogic
{
	public class Tunneling1
    {
        /// <summary>
        /// Returns true without reading its argument, so any array, even null or empty, gives the
        /// same result.
        /// </summary>
        public object Tunneling1_Enable(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
        {

            return true;

        }
        public Kernel.Tag.ITagProperty[] GetTagsTunneling1_Enable()
        {
            // The empty array matches Enable never reading a tag.
            return new Kernel.Tag.ITagProperty[] {  };
        }

        public object Tunneling1_ItemLeft0(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            // Reads only element 0, so an empty array throws IndexOutOfRangeException and a null
            // array throws NullReferenceException.
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }
        public Kernel.Tag.ITagProperty[] GetTagsTunneling1_ItemLeft0()
        {
            // Gets the folder, calls Get with a name and two numbers, casts the result to
            // Vector1Dim, takes element 6, casts it to ITag and wraps property 0. If Get or the
            // indexer returns another type, the cast throws InvalidCastException.
            return new Kernel.Tag.ITagProperty[] { ((Kernel.Tag.ITag)((Kernel.Tag.Vector1Dim)Kernel.Tag.TagManager.GetFolder("Tags").Get("VT_Float", 2, 1858))[6]).GetProperty(0) };
        }
        public object Tunneling1_ItemRight1(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }
        public Kernel.Tag.ITagProperty[] GetTagsTunneling1_ItemRight1()
        {
            return new Kernel.Tag.ITagProperty[] { ((Kernel.Tag.ITag)((Kernel.Tag.Vector1Dim)Kernel.Tag.TagManager.GetFolder("Tags").Get("VT_Float", 2, 1858))[5]).GetProperty(0) };
        }
        public object Tunneling1_ItemLeft2(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }
        public Kernel.Tag.ITagProperty[] GetTagsTunneling1_ItemLeft2()
        {
            return new Kernel.Tag.ITagProperty[] { ((Kernel.Tag.ITag)((Kernel.Tag.Vector1Dim)Kernel.Tag.TagManager.GetFolder("Tags").Get("VT_Float", 2, 1858))[4]).GetProperty(0) };
        }
        public object Tunneling1_ItemLeft3(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }
        public Kernel.Tag.ITagProperty[] GetTagsTunneling1_ItemLeft3()
        {
            return new Kernel.Tag.ITagProperty[] { ((Kernel.Tag.ITag)((Kernel.Tag.Vector1Dim)Kernel.Tag.TagManager.GetFolder("Tags").Get("VT_Float", 2, 1858))[3]).GetProperty(0) };
        }
        public object Tunneling1_ItemLeft4(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }
        public Kernel.Tag.ITagProperty[] GetTagsTunneling1_ItemLeft4()
        {
            // ItemLeft3, ItemLeft4 and ItemLeft5 all take element 3, so all three return the same
            // property.
            return new Kernel.Tag.ITagProperty[] { ((Kernel.Tag.ITag)((Kernel.Tag.Vector1Dim)Kernel.Tag.TagManager.GetFolder("Tags").Get("VT_Float", 2, 1858))[3]).GetProperty(0) };
        }
        public object Tunneling1_ItemLeft5(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }
        public Kernel.Tag.ITagProperty[] GetTagsTunneling1_ItemLeft5()
        {
            return new Kernel.Tag.ITagProperty[] { ((Kernel.Tag.ITag)((Kernel.Tag.Vector1Dim)Kernel.Tag.TagManager.GetFolder("Tags").Get("VT_Float", 2, 1858))[3]).GetProperty(0) };
        }
        public object Tunneling1_ItemRight5(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }
        public Kernel.Tag.ITagProperty[] GetTagsTunneling1_ItemRight5()
        {
            // Same chain, taking element 0 of the vector.
            return new Kernel.Tag.ITagProperty[] { ((Kernel.Tag.ITag)((Kernel.Tag.Vector1Dim)Kernel.Tag.TagManager.GetFolder("Tags").Get("VT_Float", 2, 1858))[0]).GetProperty(0) };
        }
        public object Tunneling1_ItemLeft6(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }
        public Kernel.Tag.ITagProperty[] GetTagsTunneling1_ItemLeft6()
        {
            // Looks up "VT_Hist_Float" with 3 as the first number instead of "VT_Float" with 2,
            // then takes element 8 of that vector.
            return new Kernel.Tag.ITagProperty[] { ((Kernel.Tag.ITag)((Kernel.Tag.Vector1Dim)Kernel.Tag.TagManager.GetFolder("Tags").Get("VT_Hist_Float", 3, 1858))[8]).GetProperty(0) };
        }
    }
}
