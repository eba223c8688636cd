using System.CodeDom;
using System.Reflection;
using Graphics.Dialogs.Controls;
using Kernel.Tag;

namespace Graphics.Objects;

public partial class GNetControl : AbstractGObjectNetControls, ICloneable, IEventHandler
{
	/// <summary>
	/// The result depends on base.Name.Text, Config and ControlType, so those must be set before
	/// this is called.
	/// </summary>
	private CodeCompileUnit GenerateScriptCompileUnit()
	{
		CodeCompileUnit compileUnit = new CodeCompileUnit();
		CodeNamespace scriptNamespace = new CodeNamespace("Graphics.Objects.ScriptObjects");
		scriptNamespace.Imports.Add(new CodeNamespaceImport("System"));
		scriptNamespace.Imports.Add(new CodeNamespaceImport("System.Collections.Generic"));
		scriptNamespace.Imports.Add(new CodeNamespaceImport("System.Reflection"));
		scriptNamespace.Imports.Add(new CodeNamespaceImport("Graphics.Dialogs"));
		scriptNamespace.Imports.Add(new CodeNamespaceImport("System.Windows.Forms"));
		compileUnit.Namespaces.Add(scriptNamespace);
		// The name text goes into identifiers unchanged; for example, Name "Pump1" yields class
		// ScriptPump1 implementing IPump1.
		CodeTypeDeclaration scriptType = new CodeTypeDeclaration($"Script{base.Name.Text}");
		scriptType.BaseTypes.Add("ScriptAbstracGObject");
		scriptType.BaseTypes.Add($"I{base.Name.Text}");
		scriptType.IsClass = true;
		scriptNamespace.Types.Add(scriptType);
		CodeMemberField controlField = new CodeMemberField();
		controlField.Name = "m_oControl";
		controlField.Type = new CodeTypeReference("Graphics.Objects.GNetControl");
		scriptType.Members.Add(controlField);
		CodeConstructor constructor = new CodeConstructor();
		constructor.Attributes = MemberAttributes.Public;
		CodeParameterDeclarationExpression thisObjectParameter = new CodeParameterDeclarationExpression(new CodeTypeReference("Graphics.Objects.GNetControl"), "thisObject");
		constructor.Parameters.Add(thisObjectParameter);
		// The constructor hands thisObject to the base constructor and also keeps it in
		// m_oControl, which every generated member body reads.
		constructor.BaseConstructorArgs.Add(new CodeVariableReferenceExpression("thisObject"));
		CodeAssignStatement assignControl = new CodeAssignStatement();
		// A snippet expression makes the field name appear verbatim in the emitted assignment.
		assignControl.Left = new CodeSnippetExpression("m_oControl");
		assignControl.Right = new CodeVariableReferenceExpression(thisObjectParameter.Name);
		constructor.Statements.Add(assignControl);
		scriptType.Members.Add(constructor);
		foreach (MethodsConfiguration methodConfig in Config.ControlMethods)
		{
			MethodInfo methodInfo = methodConfig.MethodInfo;
			CodeMemberMethod method = new CodeMemberMethod();
			method.Name = methodInfo.Name;
			method.Attributes = MemberAttributes.Public;
			// Return and parameter types come from the reflected MethodInfo, so each generated
			// signature matches the real control method.
			method.ReturnType = new CodeTypeReference(methodInfo.ReturnType);
			ParameterInfo[] parameters = methodInfo.GetParameters();
			CodeParameterDeclarationExpressionCollection parameterDeclarations = new CodeParameterDeclarationExpressionCollection();
			for (int index = 0; index < parameters.Length; index++)
			{
				ParameterInfo parameter = parameters[index];
				CodeParameterDeclarationExpression parameterDeclaration = new CodeParameterDeclarationExpression();
				parameterDeclaration.Name = parameter.Name;
				parameterDeclaration.Type = new CodeTypeReference(parameter.ParameterType);
				parameterDeclarations.Add(parameterDeclaration);
			}
			method.Parameters.AddRange(parameterDeclarations);
			if (Config.IsWPF)
			{
				// The call is built as text, not as a CodeDOM invocation. For parameters a and b
				// the text is "((T)m_oControl.Component).Move(a, b, ", which is cut at the last
				// comma to "...Move(a, b" and then closed with ")".
				string callText = $"(({ControlType.FullName})m_oControl.Component).{methodInfo.Name}(";
				for (int index = 0; index < parameters.Length; index++)
				{
					callText += $"{parameters[index].Name}, ";
				}
				int lastComma = callText.LastIndexOf(',');
				if (lastComma > 0)
				{
					callText = callText.Substring(0, lastComma);
				}
				callText += ")";
				if (methodInfo.ReturnType != typeof(void))
				{
					// The snippet is the method's only statement, so non-void methods need the
					// "return " prefix to pass the control's result back.
					callText = "return " + callText;
				}
				method.Statements.Add(new CodeExpressionStatement(new CodeSnippetExpression(callText)));
			}
			else
			{
				// For Windows Forms, Component holds a NetControlWrapper, so the real control is
				// reached through its FormsControl before the cast.
				string callText = $"(({ControlType.FullName})((NetControlWrapper)m_oControl.Component).FormsControl).{methodInfo.Name}(";
				for (int index = 0; index < parameters.Length; index++)
				{
					callText += $"{parameters[index].Name}, ";
				}
				int lastComma = callText.LastIndexOf(',');
				if (lastComma > 0)
				{
					callText = callText.Substring(0, lastComma);
				}
				callText += ")";
				if (methodInfo.ReturnType != typeof(void))
				{
					callText = "return " + callText;
				}
				method.Statements.Add(new CodeExpressionStatement(new CodeSnippetExpression(callText)));
			}
			scriptType.TypeAttributes = TypeAttributes.Public;
			scriptType.Members.Add(method);
		}
		// Properties use the same access path as methods, built once per property and shared by
		// the getter and setter.
		foreach (PropertiesConfiguration propertyConfig in Config.ControlProperties)
		{
			PropertyInfo propertyInfo = propertyConfig.PropertyInfo;
			string accessText = null;
			// With no resolved ControlType, the cast falls back to ControlTypeName, unwrapping
			// FormsControl for Windows Forms as below.
			if (ControlType == null)
			{
				accessText = Config.IsWPF ? $"(({ControlTypeName})m_oControl.Component).{propertyInfo.Name}" : $"(({ControlTypeName})((NetControlWrapper)m_oControl.Component).FormsControl).{propertyInfo.Name}";
			}
			else if (Config.IsWPF)
			{
				accessText = $"(({ControlType.FullName})m_oControl.Component).{propertyInfo.Name}";
			}
			else
			{
				accessText = $"(({ControlType.FullName})((NetControlWrapper)m_oControl.Component).FormsControl).{propertyInfo.Name}";
			}
			CodeMemberProperty property = new CodeMemberProperty();
			property.Name = propertyInfo.Name;
			property.Type = new CodeTypeReference(propertyInfo.PropertyType);
			property.Attributes = MemberAttributes.Public;
			// A getter is emitted only when the reflected property is readable, and a setter only
			// when it is writable. A read-only property therefore stays read-only in the script
			// class.
			if (propertyInfo.CanRead)
			{
				property.GetStatements.Add(new CodeMethodReturnStatement(new CodeSnippetExpression(accessText)));
			}
			if (propertyInfo.CanWrite)
			{
				// CodePropertySetValueReferenceExpression emits the setter's implicit value, so
				// the assignment forwards the assigned value to the control property.
				property.SetStatements.Add(new CodeAssignStatement(new CodeSnippetExpression(accessText), new CodePropertySetValueReferenceExpression()));
			}
			scriptType.Members.Add(property);
		}
		return compileUnit;
	}
}
