using System;
using Kernel;
using Kernel.Logic;
using Kernel.Tag;
using Graphics;
using Graphics.Objects.ScriptObjects;

namespace ValroVo.CustomLogic
{
    public partial class ScrGeometricObjects : IDocumentLogic
    {
        #region IDocumentLogic Members

		#region CODE GENERATION. DO NOT EDIT!
        public void OnOpen(ILogicalUnit sender)
        {
        }

        public void OnWhile(Kernel.Logic.ILogicalUnit sender)
        {
			Line4.Angle = Line4.Angle+3;
			Line5.Angle = Line5.Angle+3;
			int secondParity = (int)ViewerTagManager.GetTagProperty("SECOND;0", true).ValueScript % 2;
			if ((secondParity == 0))
			{
				Polyline4.Top = Polyline4.Top+1;
			}
			else
			{
				Polyline4.Top = Polyline4.Top-1;
			}
			double rectangleHeight = Rectangle4.Height;
			ViewerTagManager.GetTagProperty("VT_INT4[" + 8 +"];0", true).ValueScript = rectangleHeight;
        }

        public ITagProperty[] GetTags5fa6a7e6_6b7f_4b95_82c7_ed7753ea9d15()
        {
            #region Create Tags
            ITagProperty[] _oTagPropertiesUsed = new ITagProperty[2];
            try
            {
				_oTagPropertiesUsed[0] = ViewerTagManager.GetTagProperty("SECOND;0", true);
				_oTagPropertiesUsed[1] = ViewerTagManager.GetTagProperty("VT_INT4[" + 8 +"];0", true);
            }
            catch(Exception)
            {
            }
            return _oTagPropertiesUsed;
            #endregion
        }

        // screen tags (this method is only for IGraphicLogic implementation)
        public ITagProperty[] GetScreenTags5fa6a7e6_6b7f_4b95_82c7_ed7753ea9d15()
        {
            #region Create Tags
            ITagProperty[] _oTagPropertiesUsed = new ITagProperty[0];
            return _oTagPropertiesUsed;
            #endregion
        }

        public void OnClose(ILogicalUnit sender)
        {
        }
        ///<summary>Windows Title (0,0)</summary>
        public object Func____fa76d575_65b9_4c4a_bc12_0c3ce4714fae(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return (ScriptVar)"ValroVo " + Dynamic_Tag_Var_For_Script[0].ValueScript + (ScriptVar)" Geometric Objects";
        }

        public Kernel.Tag.ITagProperty[] GetTagsfa76d575_65b9_4c4a_bc12_0c3ce4714fae()
        {
            #region Create Tags
            return new Kernel.Tag.ITagProperty[]{
				Kernel.Tag.ViewerTagManager.GetTagProperty("ADISRAVALROVOVERSION;0", true)
			};
            #endregion
        }


        public Kernel.Tag.ITagProperty[] GetScreenTagsfa76d575_65b9_4c4a_bc12_0c3ce4714fae()
        {
            #region Create Tags
            return new Kernel.Tag.ITagProperty[]{
			};
            #endregion
        }
        public object Func____380e0de6_0a40_4d0b_9e64_800ac0fa44c1(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }

        public Kernel.Tag.ITagProperty[] GetTags380e0de6_0a40_4d0b_9e64_800ac0fa44c1()
        {
            #region Create Tags
            return new Kernel.Tag.ITagProperty[]{
				Kernel.Tag.ViewerTagManager.GetTagProperty("VT_FLOAT2[" + 0 +"];0", true)
			};
            #endregion
        }


        public Kernel.Tag.ITagProperty[] GetScreenTags380e0de6_0a40_4d0b_9e64_800ac0fa44c1()
        {
            #region Create Tags
            return new Kernel.Tag.ITagProperty[]{
			};
            #endregion
        }
		
        public void Startup(ILogicalUnit sender)
        {
            Kernel.AppClient.RunServiceClientHelper.RunServiceClient("Startup");
        }


		#endregion
		#endregion
    }
}
