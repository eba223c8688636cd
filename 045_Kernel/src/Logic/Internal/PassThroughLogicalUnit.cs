/*
 * Defines a logical unit that uses the code it is given as its function text, returned unchanged.
 */
using Kernel.Logic;

namespace Kernel.Logic.Internal
{
    internal class PassThroughLogicalUnit : LogicalUnit
    {
        public PassThroughLogicalUnit() : base()
        {

        }

        public PassThroughLogicalUnit(string str) : base(str, true)
        {

        }

        /// <summary>
        /// The noUsage flag is ignored, and no prototype or braces are added.
        /// </summary>
        protected override string GetFunctionFromCode(string code, bool noUsage = false)
        {
            return code;
        }
    }
}
