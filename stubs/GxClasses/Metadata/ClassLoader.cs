// Stand-in for GeneXus.Metadata.ClassLoader of the GeneXus .NET runtime (loads a generated object's assembly and runs it).
using System;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace GeneXus.Metadata
{
    public static class ClassLoader
    {
        /// <summary>
        /// Loads <c>assemblyName.dll</c> (from the application folder, else from the "bin" folder of the working
        /// directory), creates <c>ns.className</c> with <paramref name="constructorArgs"/> and invokes
        /// <paramref name="methodName"/> with <paramref name="args"/>. Exceptions thrown by the object surface as they are.
        /// </summary>
        public static object Execute(string assemblyName, string ns, string className, object[] constructorArgs, string methodName, object[] args)
        {
            Assembly assembly = LoadAssembly(assemblyName);
            string typeName = string.IsNullOrEmpty(ns) ? className : ns + "." + className;
            Type type = assembly.GetType(typeName, false, false) ?? assembly.GetType(typeName, false, true);
            if (type == null)
                throw new TypeLoadException($"Class '{typeName}' not found in assembly '{assembly.Location}'");
            try
            {
                object instance = Activator.CreateInstance(type, constructorArgs ?? new object[0]);
                return type.InvokeMember(methodName, BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase,
                                         null, instance, args ?? new object[0]);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        static Assembly LoadAssembly(string assemblyName)
        {
            string fileName = assemblyName + ".dll";
            string[] folders = { AppContext.BaseDirectory, Path.Combine(Directory.GetCurrentDirectory(), "bin") };
            foreach (string folder in folders)
            {
                string path = Path.Combine(folder, fileName);
                if (File.Exists(path))
                    return Assembly.LoadFrom(path);
            }
            throw new FileNotFoundException($"Assembly '{fileName}' not found in '{folders[0]}' nor in '{folders[1]}'", fileName);
        }
    }
}
