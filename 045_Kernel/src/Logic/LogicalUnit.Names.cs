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

        private Dictionary<string, string> m_tagEnumeratorContext => _nameMap;
        private ScreenTagExprCallHandler m_screenTagParser => ScreenTagExprCallEvent;
        private ParseLineHandler m_lineFinalizer => _parseLineHandler;

        private int GetAssignmentLine(string[] code, int index, ref bool matched) => MatchParentheses(code, index, ref matched);
    }
}
