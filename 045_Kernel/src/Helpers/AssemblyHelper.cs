using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using System.Runtime.CompilerServices;
using ConfigSuite.ProjectSettings;
using Kernel.Messages;

namespace Kernel.Helpers
{
    public static class AssemblyHelper
    {
        /// <summary>
        /// Gets all types declared in the specified .NET assembly.
        /// </summary>
        /// <param name="dllPath">The path to the .NET assembly file.</param>
        /// <returns>A list containing the names of all types declared in the assembly.</returns>
        /// <remarks>
        /// This method uses reflection to inspect the .NET assembly located at the specified path.
        /// It retrieves the names of all types
        /// </remarks>
        public static List<string> GetAssemblyTypesName(string dllPath)
        {
            // The context is only reachable through this weak reference, so its liveness shows
            // whether the unload has finished.
            WeakReference loadContext;
            List<string> tempNames = GetAssemblyTypes(out loadContext, dllPath);
            if(loadContext != null)
            {
                // Unloading a collectible context completes only after the garbage collector frees
                // it; this retries up to 10 collections and then returns even if it is still
                // alive.
                for (int i = 0; loadContext.IsAlive && (i < 10); i++)
                {
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                }
            }
            return tempNames;
        }

        /// <summary>
        /// Kept out of line so no reference to the context or the loaded assembly survives in this
        /// caller's frame, which would keep the context alive.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<string> GetAssemblyTypes (out WeakReference loadContext, object dllPath)
        {
            List<string> tempNames = new List<string>();

            // A missing file yields an empty list and a null weak reference, so the caller skips
            // the collection loop.
            if(File.Exists((string)dllPath))
            {
                var context = new CollectibleAssemblyLoadContext();
                loadContext = new WeakReference(context);

                try
                {
                    var asb = context.LoadFromAssemblyPath((string)dllPath);
                    // A type that fails to load makes GetTypes throw; the error is logged and the
                    // names gathered so far are returned.
                    Type[] typesList = asb.GetTypes();
                    foreach (Type t in typesList)
                    {
                        // Names are kept once each, so types with the same simple name in
                        // different namespaces appear a single time.
                        if (!tempNames.Contains(t.Name))
                            tempNames.Add(t.Name);
                    }
                }
                catch (Exception ex)
                {
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.FunctionLibrary, ex);
                }
                // Unload is requested even after a failure so the context can still be collected.
                context.Unload();
            }
            else
            {
                loadContext = null;
            }

            return tempNames;
        }

        /// <summary>
        /// Gets all types members declared in the specified .NET assembly.
        /// </summary>
        /// <param name="dllPath">The path to the .NET assembly file.</param>
        /// <returns>A list containing the names of all types members declared in the assembly.</returns>
        /// <remarks>
        /// This method uses reflection to inspect the .NET assembly located at the specified path.
        /// It retrieves the names of all types members
        /// It gest .NET Members, Events, Constructores, Methods, Fields, Custom Attributes, Properties
        /// </remarks>
        public static List<string> GetAssemblyMembersName(string dllPath)
        {
            WeakReference loadContext;
            List<string> tempNames = GetAssemblyMembers(out loadContext, dllPath);
            if(loadContext != null)
            {
                // Same bounded wait as for types: at most 10 collections, then return regardless.
                for (int i = 0; loadContext.IsAlive && (i < 10); i++)
                {
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                }
            }
            return tempNames;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<string> GetAssemblyMembers (out WeakReference loadContext, object dllPath)
        {
            List<string> tempNames = new List<string>();

            // A missing file yields an empty list and a null weak reference.
            if(File.Exists((string)dllPath))
            {
                var context = new CollectibleAssemblyLoadContext();
                loadContext = new WeakReference(context);

                // This load and GetTypes are not guarded here, so any exception reaches the caller;
                // Unload below is still requested.
                try
                {
                    var asb = context.LoadFromAssemblyPath((string)dllPath);
                    foreach (Type t in asb.GetTypes())
                    {
                        TypeInfo ti = t as TypeInfo;
                        if (ti != null && ti.DeclaredMembers != null)
                        {
                            List<MemberInfo> members = ti.DeclaredMembers.ToList();
                            foreach (MemberInfo m in members)
                            {
                                // Overloads and members sharing a name across types are listed once.
                                if (!tempNames.Contains(m.Name))
                                    tempNames.Add(m.Name);
                            }
                            members.Clear();
                            // Dropping the member list removes another reference into the loaded
                            // assembly before unloading.
                            members = null;
                        }
                    }
                }
                finally
                {
                    context.Unload();
                }
            }
            else
            {
                loadContext = null;
            }

            return tempNames;
        }
    }

    /// <summary>
    /// Collectible, so assemblies loaded through it can be unloaded and the file released.
    /// </summary>
    public class CollectibleAssemblyLoadContext : AssemblyLoadContext
    {
        public CollectibleAssemblyLoadContext() : base(isCollectible: true)
        { }

        protected override Assembly Load(AssemblyName assemblyName)
        {
            // Returning null leaves dependency resolution to the default context.
            return null;
        }
    }
}
