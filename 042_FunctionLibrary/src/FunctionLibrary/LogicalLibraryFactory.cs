using System;
using System.Linq;
using System.Runtime.InteropServices;
using Kernel.Logic;

namespace FunctionLibrary
{
    public class LogicalLibraryFactory : LogicalFactory
    {
        public ILogicalCompiler CreateLogicalLibraryCompiler()
        {
            ILogicalCompiler compiler;
#if NET0 || NET1
            compiler = new LogicalLibraryCompiler();
#else
            var path = RuntimeEnvironment.GetRuntimeDirectory();
            if (path != null && path.Contains("dotnet"))
                compiler = new LogicalLibraryCompiler();
            else
                compiler = new LogicalLibraryCompiler();
#endif
            compiler.Name = "UserFunction";

            new LogicalFactory().CreateCompilerHelper(compiler);

            return compiler;
        }

        public override ILogicalUnit CreateUnit()
        {
            return new LogicalLibraryUnit();
        }

        public override ILogicalUnit CreateUnit(string serviceName, bool isGuid = true)
        {
            return new LogicalLibraryUnit(serviceName);
        }
    }
}
