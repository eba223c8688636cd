/*
 * Logical unit for rules that are already code, so the rule content is used directly as the
 * function.
 */
namespace CodeLogic
{
    internal class CodeLogicalUnit : Kernel.Logic.LogicalUnit
    {
        public CodeLogicalUnit() : base() { }
        public CodeLogicalUnit(string strKey) : base(strKey, true) { }
        /// <summary>
        /// Returns ruleContent unchanged, whatever bGetFun is.
        /// </summary>
        protected override string GetFunctionFromCode(string ruleContent, bool bGetFun = false)
        {
            return ruleContent;
        }
    }
}
