/*
 * Defines the contract of a logic compiler built on Roslyn, together with the error and warning
 * types it reports. GenerateCode turns one source string into a CSharpCompilation, and Compile and
 * CompileTemplate report success only as a bool. Each ICompilationError points back to its unit,
 * line and compiler.
 */
using Kernel.Messages;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Loader;
using Microsoft.CodeAnalysis.Emit;
using Kernel.ProjectInfo;

namespace Kernel.Logic
{
    public interface ILogicalCompiler : IDisposable
    {
        string Name { get; set; }
        string Path { get; set; }
        string EditorType { get; set; }
        string CompilerFile { get; }
        object Pane { get; set; }
        object UIObject { get; set; }
        List<string> ImportList { get; }
        List<ILogicalUnit> Units { get; }
        /// <summary>
        /// addServicesSignatures is optional and true when left out, so Compile() and Compile(true)
        /// behave alike.
        /// </summary>
        bool Compile(bool addServicesSignatures = true);
        bool CompileTemplate(List<ILogicalUnit> units);
        CSharpCompilation GenerateCode(String sourceCode);
        bool SetUnitCompiledObject(ILogicalUnit oUnit);
        bool Load();
        void Unload();
        IList<ICompilationError> Errors { get; }
        IList<ICompilationError> AllErrors { get; }
        string[] AdditionalHeaders { get; set; }
        string[] Interfaces { get; set; }
        IList<string> AdditionalSourceCode { get; }
        event ClassLoadDelegate ClassLoadEvent;
        void RegisterOnClassLoadEvent(ClassLoadDelegate handler);
        void UnregisterOnClassLoadEvent(ClassLoadDelegate handler);
        Dictionary<string, string> ScreenTagsDic { get; set; }
        bool GenerateDll { get; set; }
        bool CanLogErrors { get; set; }

        void Clear();
        Dictionary<string, Type> Objects { get; set; }
        Dictionary<Type, List<string>> PropAndMethods { get; set; }
        string TryGetDll(string directory, string dll);
    }

    /// <summary>
    /// Handlers receive the loaded class as object and must cast it themselves.
    /// </summary>
    public delegate void ClassLoadDelegate(object classObject);

    /// <summary>
    /// A value type with public fields: copying it copies Message and Line, so changing a copy
    /// leaves the original as it was.
    /// </summary>
    public struct ExpressionWarning
    {
        public string Message;
        public int Line;
    }

    public interface ICompilationError : IDisposable
    {

        ILogicalUnit Unit { get; }
        int Line { get; }
        string Error { get; }
        ILogicalCompiler Compiler { get; }
        bool ErrorLogged { get; set; }
    }
}
