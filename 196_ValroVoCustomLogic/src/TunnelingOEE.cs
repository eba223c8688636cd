/*
 * Exposes tag values to scripts through paired methods. Each GetTags method builds an array of tag
 * properties, and the matching method with the same suffix reads element 0 of the array it is
 * given and returns that element's ValueScript. Tunneling2_Enable is the exception: it returns
 * true and its GetTags method returns an empty list. The ItemLeft0–3 and ItemLeft4–7 pairs resolve
 * the same four members, and ItemLeft8 reads a system tag. No state is kept between calls, so
 * every lookup walks the tag folders again.
 */
using System;
using Kernel.Tag;

namespace ValroVo.CustomLogic
{
	public class TunnelingOEE
	{
        /// <summary>
        /// Ignores its argument, so it returns true for any array passed, null included.
        /// </summary>
        public System.Object Tunneling2_Enable(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
			return true;
		}
        /// <summary>
        /// Empty, because Tunneling2_Enable reads no tag.
        /// </summary>
        public ITagProperty[] GetTagsTunneling2_Enable()
        {
			return new ITagProperty[0];
		}
        /// <summary>
        /// Reads index 0 without checks, so a null or empty array throws; the array built by
        /// GetTagsTunneling2_ItemLeft0 has exactly one element.
        /// </summary>
        public System.Object Tunneling2_ItemLeft0(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
		}
        public ITagProperty[] GetTagsTunneling2_ItemLeft0()
        {
			// Gets "VT_OEE" from the "Tags" folder, takes its first element as a folder, gets
			// "OEE" from it and returns property 0. Each explicit cast throws InvalidCastException
			// if a lookup yields another type.
			return new ITagProperty[] 
            {
                ((ITag)((TagManager)((Vector1Dim)TagManager.GetFolder("Tags").Get("VT_OEE", 11, 1858))[0]).Get("OEE", 0, 3)).GetProperty(0)
            };
		}
        public System.Object Tunneling2_ItemLeft1(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
		}
        public ITagProperty[] GetTagsTunneling2_ItemLeft1()
        {
			return new ITagProperty[] 
            {
                ((ITag)((TagManager)((Vector1Dim)TagManager.GetFolder("Tags").Get("VT_OEE", 11, 1858))[0]).Get("Availability", 1, 3)).GetProperty(0)
            };
		}
        public System.Object Tunneling2_ItemLeft2(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
		}
        public ITagProperty[] GetTagsTunneling2_ItemLeft2()
        {
			// Follows the same path as the OEE lookup; only the member name and its second
			// argument change, here "Performance" and 2.
			return new ITagProperty[] 
            {
                ((ITag)((TagManager)((Vector1Dim)TagManager.GetFolder("Tags").Get("VT_OEE", 11, 1858))[0]).Get("Performance", 2, 3)).GetProperty(0)
            };
		}
        public System.Object Tunneling2_ItemLeft3(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
		}
        public ITagProperty[] GetTagsTunneling2_ItemLeft3()
        {
			return new ITagProperty[] 
            {
                ((ITag)((TagManager)((Vector1Dim)TagManager.GetFolder("Tags").Get("VT_OEE", 11, 1858))[0]).Get("Quality", 3, 3)).GetProperty(0)
            };
		}
        public System.Object TunnelingOEE_ItemLeft4(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
		}
        /// <summary>
        /// Resolves the same tag as GetTagsTunneling2_ItemLeft0, so both pairs return the same
        /// value.
        /// </summary>
        public ITagProperty[] GetTagsTunnelingOEE_ItemLeft4()
        {
			return new ITagProperty[] 
            {
                ((ITag)((TagManager)((Vector1Dim)TagManager.GetFolder("Tags").Get("VT_OEE", 11, 1858))[0]).Get("OEE", 0, 3)).GetProperty(0)
            };
		}
        public System.Object TunnelingOEE_ItemLeft5(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
		}
        public ITagProperty[] GetTagsTunnelingOEE_ItemLeft5()
        {
			return new ITagProperty[] 
            {
                ((ITag)((TagManager)((Vector1Dim)TagManager.GetFolder("Tags").Get("VT_OEE", 11, 1858))[0]).Get("Availability", 1, 3)).GetProperty(0)
            };
		}
        public System.Object TunnelingOEE_ItemLeft6(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
		}
        public ITagProperty[] GetTagsTunnelingOEE_ItemLeft6()
        {
			return new ITagProperty[] 
            {
                ((ITag)((TagManager)((Vector1Dim)TagManager.GetFolder("Tags").Get("VT_OEE", 11, 1858))[0]).Get("Performance", 2, 3)).GetProperty(0)
            };
		}
        public System.Object TunnelingOEE_ItemLeft7(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
		}
        public ITagProperty[] GetTagsTunnelingOEE_ItemLeft7()
        {
			return new ITagProperty[] 
            {
                ((ITag)((TagManager)((Vector1Dim)TagManager.GetFolder("Tags").Get("VT_OEE", 11, 1858))[0]).Get("Quality", 3, 3)).GetProperty(0)
            };
		}
        public System.Object TunnelingOEE_ItemLeft8(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
		}
        public ITagProperty[] GetTagsTunnelingOEE_ItemLeft8()
        {
			// Unlike the other lookups, reads "Second" directly from the "SystemTags" folder, with
			// no vector step.
			return new ITagProperty[] 
            {
                ((ITag)TagManager.GetFolder("SystemTags").Get("Second", 8, 4)).GetProperty(0)
            };
		}
	}
}
