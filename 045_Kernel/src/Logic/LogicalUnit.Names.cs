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


    }
}
