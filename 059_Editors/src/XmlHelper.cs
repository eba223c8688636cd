using System;
namespace Editors
{
    
    /// <summary>
    ///     LibXSD工具函数
    /// </summary>
    public class XmlHelper
    {
        /// <param name="xmlpath">XML 文件的路径</param>
        public void ValidateXML(Uri xmlpath)
        {
        }
        
    }
}
