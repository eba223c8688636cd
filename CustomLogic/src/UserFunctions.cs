// The project's user function libraries (its .plb files, compiled at run time by FunctionLibrary's
// LogicalLibraryCompiler into ValroVo.CustomLogic.UserFunction.dll: one static class per library
// in namespace ValroVo). Their sources are not in the tree; these are the members the screens call.
namespace ValroVo
{
	public static class SVTagsUF
	{
		/// <summary>
		/// The tag's own name without its folders: "Plant/Area/AI2" gives "AI2".
		/// </summary>
		public static string GetSingleName(string tagName)
		{
			return tagName.Substring(tagName.LastIndexOf('/') + 1);
		}
	}

	public static class User_Functions_Library1
	{
		/// <summary>
		/// The needle angle on a half circle for a value from 0 to 100: 0 gives 0 degrees, 50 gives
		/// 90 and 100 gives 180 (the screens add their own start offset).
		/// </summary>
		public static double FindAngleSemicirclePLus0to100(int value)
		{
			return value * 1.8;
		}
	}
}
