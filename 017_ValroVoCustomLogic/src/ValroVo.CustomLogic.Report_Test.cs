/*
 * Provides an enable check that returns true whatever tags it is given, plus a matching method
 * that supplies an empty tag list.
 */
using System.Data.SqlClient;
using Kernel;
using Kernel.Tag;
using System.Xml.Serialization;


namespace ValroVo.CustomLogic
{
	///<summary>
	/// Class Report_Test.
	///</summary>
	public class Report_Test
	{
        #region Report_Test_Enable
            ///<summary>
            /// Метод DynamicAction Report_Test_Enable.
            ///</summary>
		public object Report_Test_Enable(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			// The parameter is never read, so any input, including null or an empty array, yields
			// true.
			return true;
		}

        public Kernel.Tag.ITagProperty[] GetTagsReport_Test_Enable()
        {
            // Each call builds a new zero-length array, never null.
            return new Kernel.Tag.ITagProperty[]{
			};
		}
        #endregion



	}
}
