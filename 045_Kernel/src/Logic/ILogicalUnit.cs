/*
 * Defines the contract of one unit of logic code. It keeps source code and the parsed code made
 * from it, and wraps the code in a function header and footer with a name and return type. It
 * holds the compiled object that Execute runs and subscribes to an engine by id.
 */
using Kernel;
using Kernel.Engine;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using System;
using System.Collections.Generic;

namespace Kernel.Logic
{
    /// <summary>
    /// When several handlers are attached to an event of this type, raising it returns only the
    /// last handler's string.
    /// </summary>
    public delegate String ParseLineHandler(String sLine);
    public interface ILogicalUnit : IDisposable
    {
        void Subscribe(IEngine eng, Object data, Int32 id, Boolean activate);
        bool IsServiceLogic { get; set; }
        String SourceCode { get; set; }
        String RetType { get; }
        String ParsedCode { get; }
        String DefaultCode { get; }
        Object CompiledObject { get; set; }

        void SetParams();
        void SetReturnType(String myreturn);
        /// <summary>
        /// The argument list defaults to null, so a call without arguments passes null rather than
        /// an empty array.
        /// </summary>
        Object Execute(Object[] lst = null);
        T Execute<T>(Object[] lst = null);
        String Id { get; set; }
        String FunctionName { get; set; }
        String FunctionHeader { get; }
        String FunctionFooter { get; }
        String ErrorMessage { get; set; }
        Int32 Line { get; set; }
        event ParseLineHandler ParseLineEvent;
        void RegisterOnParseLineEvent(ParseLineHandler handler);
        void UnregisterOnParseLineEvent(ParseLineHandler handler);
        void resetParsedCode();
        Dictionary<String, String> ScreenTagsDic { get; set; }
        bool IsSubscribed { get; }

        bool HasTagExpression { get; }
        bool HasScreenTagExpression { get; }
        void UpdateRegisteredEvents(Object[] lst, bool forceSendProperties);
        void UpdateRegisteredScreenTags(Object[] lst, bool forceSendProperties);
        Dictionary<String, Type> UnitObjects { get; set; }
        Dictionary<Type, List<String>> uPropAndMethods { get; set; }
        bool AddressesITag { get; set; }
        IEngine Engine { get; set; }
    }

    public struct TextToEscape
    {
        public int lineIndex;
        public int charPositionInLine;
        public string text;
    }
}
