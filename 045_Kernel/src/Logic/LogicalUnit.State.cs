namespace Kernel.Logic
{
    /// <summary>
    /// The error, line, service and disposed state of the unit.
    /// </summary>
    public partial class LogicalUnit
    {
        private string _errorMessage;
        private int _line;
        private bool _isServiceLogic;
        private bool _disposed;
    }
}
