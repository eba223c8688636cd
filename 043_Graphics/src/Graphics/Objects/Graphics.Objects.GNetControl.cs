/*
 * Generates two descriptions of a network control from its configured properties and methods: a
 * JavaScript constructor stub for the browser side, and a CodeDOM compile unit declaring a
 * matching .NET interface. Both walk the properties first and then the methods, but the script
 * reads them from content while the interface reads them from Config. Neither member changes the
 * control's state.
 */
using Kernel.Tag;
using System;
using System.CodeDom;
using System.ComponentModel;
using System.Text;

namespace Graphics.Objects
{
    public partial class GNetControl : AbstractGObjectNetControls, ICloneable, IEventHandler
    {
        #region Properties

        /// <summary>
        /// Hidden from property grids because the text is derived, not edited.
        /// </summary>
        [Browsable(false)]
        public string HTMLScript
        {
            get
            {
                // Stays empty when no ControlType is set, so callers get "" rather than a partial
                // script.
                string res = "";
                if (ControlType != null)
                {
                    StringBuilder builder = new StringBuilder();
                    // Doubled braces escape to literal braces; a ControlType named Button yields
                    // "function NetControl_Button(id) {".
                    builder.AppendLine( $"function NetControl_{ControlType.Name}(id) {{");
                    // Assigning IAbstractGObject as a member and then calling it with id runs that
                    // base constructor against this object, a JavaScript inheritance idiom.
                    builder.AppendLine("\tthis.inheritFrom = IAbstractGObject;");
                    builder.AppendLine("\tthis.inheritFrom(id);");
                    foreach (var property in content.ControlProperties)
                    {
                        // Every property gets both a getter and a setter slot bound to Empty,
                        // whatever the property's real access.
                        builder.AppendLine($"\tthis.get_{property.PropertyName} = Empty;");
                        builder.AppendLine($"\tthis.set_{property.PropertyName} = Empty;");
                    }
                    foreach (var method in content.ControlMethods)
                    {
                        builder.AppendLine($"\tthis.{method.MethodName} = Empty;");
                    }
                    builder.AppendLine("}");
                    res = builder.ToString();
                }
                return res;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Builds the interface in memory only; compiling or writing it out is left to the caller.
        /// </summary>
        CodeCompileUnit CreateInterfaceCompileUnit()
        {
            CodeCompileUnit compileUnit = new CodeCompileUnit();
            CodeNamespace codeNamespace = new CodeNamespace("Graphics.Objects.ScriptObjects");
            codeNamespace.Imports.Add(new CodeNamespaceImport("System"));
            CodeTypeDeclaration iboType = new CodeTypeDeclaration($"I{Name.Text}");
            iboType.BaseTypes.Add("INetControl");
            iboType.Attributes = MemberAttributes.Public;
            iboType.IsInterface = true;
            foreach (var iproperty in Config.ControlProperties)
            {
                var property = iproperty.PropertyInfo;
                var propertySmin = new CodeMemberProperty();
                // A property that can only be read therefore gets an interface getter and no
                // setter.
                propertySmin.HasGet = property.CanRead;
                propertySmin.Type = new CodeTypeReference(property.PropertyType);
                propertySmin.Name = property.Name;
                propertySmin.HasSet = property.CanWrite;
                iboType.Members.Add(propertySmin);
            }
            foreach (var imethod in Config.ControlMethods)
            {
                var method = imethod.MethodInfo;
                var bodyMethod = new CodeMemberMethod();
                bodyMethod.ReturnType = new CodeTypeReference(method.ReturnType);
                bodyMethod.Name = method.Name;
                var parameters = method.GetParameters();

                var parametersSmin = new CodeParameterDeclarationExpressionCollection();
                int i = 0;
                // Parameters are copied in declaration order with their reflected names and types.
                while(i < parameters.Length)
                {
                    var parameter = parameters[i];
                    var parameterSmin = new CodeParameterDeclarationExpression();
                    parameterSmin.Name = parameter.Name;
                    parameterSmin.Type = new CodeTypeReference(parameter.ParameterType);
                    parametersSmin.Add(parameterSmin);
                    i++;
                }
                bodyMethod.Parameters.AddRange(parametersSmin);
                iboType.Members.Add(bodyMethod);
            }
            codeNamespace.Types.Add(iboType);
            compileUnit.Namespaces.Add(codeNamespace);
            return compileUnit;
        }

        #endregion
    }
}
