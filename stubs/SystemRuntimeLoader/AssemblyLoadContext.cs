// Stand-in for System.Runtime.Loader.AssemblyLoadContext (a .NET Core type that Mono does not have), so that
// Microsoft.Data.SqlClient's managed-network build runs under Mono. Only the members SqlClient calls; they map
// onto the one AppDomain Mono runs the program in.
using System;
using System.Reflection;

namespace System.Runtime.Loader
{
    public class AssemblyLoadContext
    {
        public static AssemblyLoadContext Default { get; } = new AssemblyLoadContext();

        private AssemblyLoadContext()
        {
            AppDomain.CurrentDomain.AssemblyResolve += (s, e) => Resolving?.Invoke(this, new AssemblyName(e.Name));
            AppDomain.CurrentDomain.ProcessExit += (s, e) => Unloading?.Invoke(this);
        }

        public event Func<AssemblyLoadContext, AssemblyName, Assembly> Resolving;

        public event Action<AssemblyLoadContext> Unloading;

        public static AssemblyLoadContext GetLoadContext(Assembly assembly)
        {
            if (assembly == null)
                throw new ArgumentNullException(nameof(assembly));
            return Default;
        }

        public Assembly LoadFromAssemblyPath(string assemblyPath) => Assembly.LoadFrom(assemblyPath);
    }
}
