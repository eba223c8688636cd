namespace Kernel.Logic
{
    /// <summary>
    /// A unit whose code is already whole (its own methods and members), so the compiler takes it
    /// as written, with no function header or footer around it.
    /// </summary>
    public class LogicalUnitWithoutFunctionHeader : LogicalUnit
    {
        public LogicalUnitWithoutFunctionHeader()
        {
        }

        public LogicalUnitWithoutFunctionHeader(string serviceName) : base(serviceName)
        {
        }

        protected override string GetFunctionFromCode(string code, bool addUpdateCode = false)
        {
            return code;
        }
    }
}
