/*
 * Builds an editor document from a class through reflection. Each public static method that
 * carries a PhiFunctionComments attribute becomes one library element. An element whose attribute
 * is flagged IsDotNumerics is kept only while the project setting UseNumericDll is on.
 */
using System;
using System.Linq;
using Editors;
using ZentaDex.Libs;
using ConfigSuite.ProjectSettings;
using Kernel.Tag;
using System.Reflection;

namespace ZentaDex
{
    public class PHIFunctionLibraryDocumentFactory : IDocumentFactory
    {
        #region IDocumentFactory Members

        IDocument IDocumentFactory.Create()
        {
            return new ZentaDexDocument();
        }

        public Type DocumentType
        {
            get { return typeof(ZentaDex.ZentaDexDocument); }
        }
        #endregion

        public ZentaDexDocument CreateDocFromClass(Type tClass)
        {
            MethodInfo[] methods = tClass.GetMethods();

            // Yields null rather than an empty document when reflection reports no public methods.
            if (methods == null || methods.Length == 0) return null;

            ZentaDexDocument ffld = new ZentaDexDocument();
            MethodInfo[] ms = methods;
            for (int i = 0; i < ms.Length; i++)
            {
                MethodInfo m = ms[i];
                if (m.IsPublic && m.IsStatic)
                {
                    PHIFunctionLibraryElement flElement = new PHIFunctionLibraryElement();
                    // Inherited attributes are ignored, and only the first match is read.
                    object[] ob = m.GetCustomAttributes(typeof(PhiFunctionComments), false);
                    if (ob != null && ob.Length > 0)
                    {
                        // For example, with UseNumericDll false, an attribute built with
                        // isDotNumerics true is skipped.
                        if (ProjectSettingsHandler.UseNumericDll || !((PhiFunctionComments)ob[0]).IsDotNumerics)
                        {
                            flElement.Signature = ((PhiFunctionComments)ob[0]).MethodName;
                            flElement.Code = "#region\n";
                            // The comment text sits between "#region" and "#endregion" lines; a
                            // null Comments concatenates as empty.
                            flElement.Code += ((PhiFunctionComments)ob[0]).Comments;
                            flElement.Code += "\n#endregion\n";
                            ffld.FunctionLibraryElements.Add(flElement);
                        }
                    }
                }
            }

            return ffld;
        }

        /// <summary>
        /// Uses short type names, so a method Max(double a, double b) gives "Double Max(Double
        /// a,Double b)".
        /// </summary>
        private string GetDeclaration(MethodInfo method)
        {
            string[] parameterDeclarations = method.GetParameters()
                .Select(p => string.Format("{0} {1}", p.ParameterType.Name, p.Name))
                .ToArray();

            return string.Format("{0} {1}({2})",
                method.ReturnType.Name,
                method.Name,
                string.Join(",", parameterDeclarations));
        }
    }
}
