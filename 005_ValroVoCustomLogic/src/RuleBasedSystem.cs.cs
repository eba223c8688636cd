/*
 * Provides a rule that always yields true and a tag getter that returns an empty array.
 */
namespace ValroVo.CustomLogic
{
	using Kernel.Tag;

	public class RuleBasedSystem
	{
		#region Generated Code

		public object Func____39b20c0a_9b17_41cf_b27f_819c9f177cb0(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{

             // Tags are ignored, so even null input yields true.
             return true;       
		}

		public ITagProperty[] GetTags39b20c0a_9b17_41cf_b27f_819c9f177cb0()
		{
			return new ITagProperty[]
			{
			};
		}
		#endregion
	}
}
