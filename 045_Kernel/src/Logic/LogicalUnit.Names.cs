using System;
using System.Collections.Generic;
using System.Reflection;
using Kernel.Engine;

namespace Kernel.Logic
{
    /// <summary>
    /// The names the other parts of this class give its fields and helpers.
    /// </summary>
    public partial class LogicalUnit
    {
        private string _errorMessage;
        private int _line;
        private bool _isServiceLogic;
        private bool _disposed;

        private Dictionary<string, MethodInfo> sMP8raHomp { get => _methodCache; set => _methodCache = value; }
        private Type UE88xfK0Q2 { get => _compiledType; set => _compiledType = value; }
        private static LogicalUnit et38lMYu4y { get => _sharedUnit; set => _sharedUnit = value; }
        private static LogicalUnit siREHcKs3elfmXjDcej => _sharedUnit;
        private List<ExpressionWarning> wW38F9kqdt { get => _unitWarnings; set => _unitWarnings = value; }
        private EngineInfo uJh8BiWvm2 { get => _engineInfo; set => _engineInfo = value; }
        private Dictionary<string, string> hn98h1qDhb { get => _nameMap; set => _nameMap = value; }
        private Dictionary<string, string> m_tagEnumeratorContext => _nameMap;
        private ScreenTagExprCallHandler m_screenTagParser => ScreenTagExprCallEvent;
        private ParseLineHandler m_lineFinalizer => _parseLineHandler;
        private string W9e8gyndcH { get => _errorMessage; set => _errorMessage = value; }
        private int u498PCKyhc { get => _line; set => _line = value; }
        private bool bbk8tEJdcE { get => _isServiceLogic; set => _isServiceLogic = value; }
        private bool HJO8jCAuZ8 { get => _disposed; set => _disposed = value; }

        private void ckm8XcBLpf() => AddEventHandlers();
        private void mmJ8KtfVS4() => RemoveEventHandlers();
        private int GetAssignmentLine(string[] code, int index, ref bool matched) => MatchParentheses(code, index, ref matched);
    }
}
