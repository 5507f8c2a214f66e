// Part of the stand-in CAD host: stands in for the host's plug-in loader (finds IPlugIn classes, checks licences, initializes).
using System.Diagnostics;
using System.IO;
using System.Reflection;

#if BRIVELIN
namespace Brivelin.CyCore
#else
namespace Cad.CyCore
#endif
{
    /// <summary>Loads plug-ins from a folder or an assembly file.</summary>
    public static class PlugInLoader
    {
        private static readonly List<string> probeFolders = new List<string>();

        static PlugInLoader()
        {
            AppDomain.CurrentDomain.AssemblyResolve += ResolveAssembly;
        }

        /// <summary>
        /// Creates every public IPlugIn class of the assembly (or of every .dll under the folder) and calls Initialize(host).
        /// A plug-in that is an ILicenseComponent loads only when it IsLicensed or its trial has not expired.
        /// Returns the loaded plug-ins.
        /// </summary>
        public static List<IPlugIn> Load(string folderOrAssembly, IPlugInHost host)
        {
            List<IPlugIn> loaded = new List<IPlugIn>();
            if (string.IsNullOrEmpty(folderOrAssembly))
                return loaded;

            List<string> files = new List<string>();
            if (Directory.Exists(folderOrAssembly))
            {
                files.AddRange(Directory.GetFiles(folderOrAssembly, "*.dll", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal));
                lock (probeFolders)
                    probeFolders.AddRange(files.Select(System.IO.Path.GetDirectoryName).Distinct());
            }
            else if (File.Exists(folderOrAssembly))
            {
                files.Add(System.IO.Path.GetFullPath(folderOrAssembly));
                lock (probeFolders)
                    probeFolders.Add(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(folderOrAssembly)));
            }
            else
            {
                return loaded;
            }

            string hostName = typeof(IPlugIn).Assembly.GetName().Name;
            foreach (string file in files)
            {
                Assembly assembly;
                try
                {
                    AssemblyName name = AssemblyName.GetAssemblyName(file);
                    if (string.Equals(name.Name, hostName, StringComparison.OrdinalIgnoreCase))
                        continue;
                    assembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.FullName == name.FullName)
                               ?? Assembly.LoadFrom(file);
                }
                catch (Exception ex) when (ex is BadImageFormatException || ex is FileLoadException || ex is FileNotFoundException)
                {
                    continue;
                }

                foreach (Type type in PlugInTypes(assembly))
                {
                    IPlugIn plugIn = LoadPlugIn(type, host);
                    if (plugIn != null)
                        loaded.Add(plugIn);
                }
            }
            return loaded;
        }

        /// <summary>Creates one plug-in class; null when its licence refuses or it does not accept this host.</summary>
        public static IPlugIn LoadPlugIn(Type plugInType, IPlugInHost host)
        {
            IPlugIn plugIn = (IPlugIn)Activator.CreateInstance(plugInType);
            if (plugIn is ILicenseComponent licence && !(licence.IsLicensed || !licence.TrialExpired))
            {
                Trace.WriteLine($"Plug-in {plugInType.FullName} is not licensed and its trial has expired; not loaded.");
                plugIn.Dispose();
                return null;
            }
            try
            {
                plugIn.Initialize(host);
            }
            catch (InvalidHostAppException)
            {
                Trace.WriteLine($"Plug-in {plugInType.FullName} does not accept this host; not loaded.");
                plugIn.Dispose();
                return null;
            }
            return plugIn;
        }

        private static IEnumerable<Type> PlugInTypes(Assembly assembly) =>
            LoadableTypes(assembly, t => t.IsClass && !t.IsAbstract && t.IsPublic && typeof(IPlugIn).IsAssignableFrom(t)
                                         && t.GetConstructor(Type.EmptyTypes) != null);

        /// <summary>
        /// The assembly's types that match. Types that cannot be loaded here are left out: a plug-in built against
        /// another host stays loaded, but its types cannot be.
        /// </summary>
        internal static List<Type> LoadableTypes(Assembly assembly, Func<Type, bool> match)
        {
            Type[] types;
            try
            {
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                types = ex.Types.Where(t => t != null).ToArray();
            }
            List<Type> matching = new List<Type>();
            foreach (Type type in types)
            {
                try
                {
                    if (match(type))
                        matching.Add(type);
                }
                catch (Exception ex) when (ex is TypeLoadException || ex is FileNotFoundException)
                {
                }
            }
            return matching;
        }

        /// <summary>Resolves a plug-in's references: an assembly already loaded, or a .dll in a plug-in folder.</summary>
        private static Assembly ResolveAssembly(object sender, ResolveEventArgs args)
        {
            AssemblyName wanted = new AssemblyName(args.Name);
            Assembly loaded = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == wanted.Name);
            if (loaded != null)
                return loaded;
            string[] folders;
            lock (probeFolders)
                folders = probeFolders.Distinct().ToArray();
            foreach (string folder in folders)
            {
                string candidate = System.IO.Path.Combine(folder, wanted.Name + ".dll");
                if (File.Exists(candidate))
                    return Assembly.LoadFrom(candidate);
            }
            return null;
        }
    }
}
