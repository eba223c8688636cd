/*
 * Internal holder pairing an error count with two string lists, exposed as plain get/set
 * properties.
 */
using System.Collections.Generic;

namespace WPFHelpers.Compilers
{
    class VbnCompileResult
    {
        int fErrors;
        /// <summary>
        /// Neither list is created here, so both stay null until a caller assigns one.
        /// </summary>
        List<string> fStdOut;
        List<string> fAssembliesToReference;

        public int Errors { get=>fErrors; set=>fErrors = value; }
        public List<string> StdOut { get=>fStdOut; set=>fStdOut = value; }
        public List<string> AssembliesToReference { get => fAssembliesToReference; set => fAssembliesToReference = value; }
    }
}
