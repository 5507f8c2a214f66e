// Part of the stand-in CAD host: stands in for the host's file registry (file types, default paths, loaders).
using System.IO;

#if BRIVELIN
namespace Brivelin.CyCore
#else
namespace Cad.CyCore
#endif
{
    /// <summary>The file types both host versions register (union of both).</summary>
    public enum CyFileType
    {
        Symbol,
        DWG,
        PlotData,
        Graphics2D,
        Document,
        CommonResource
    }

    /// <summary>Something that reads files of certain extensions.</summary>
    public interface ILoader
    {
        /// <summary>The extensions it reads, with the dot, e.g. ".cys".</summary>
        string[] Extensions { get; }
    }

    /// <summary>A loader that reads a file into 2D objects.</summary>
    public interface IGraphics2DLoader : ILoader
    {
        V2DObjectList Load(string fileName);
    }

    /// <summary>A loader that can make a small preview of a file.</summary>
    public interface ILoaderPreviewProvider
    {
        PreviewInfo CreatePreviewInfo(string fileName);
    }

    /// <summary>A file's preview: a picture and a name.</summary>
    public class PreviewInfo
    {
        public PreviewInfo(Image image, string name)
        {
            Image = image;
            Name = name;
        }

        public Image Image { get; }
        public string Name { get; }
    }

    /// <summary>One default path of a file type.</summary>
    public class DefaultPath
    {
        public DefaultPath(string path)
        {
            Path = path;
        }

        public string Path { get; set; }
    }

    /// <summary>The default paths of a file type, the first one being the default.</summary>
    public class DefaultPathList : List<DefaultPath>
    {
        public string GetDefaultPath() => Count > 0 ? this[0].Path : null;
    }

    /// <summary>What the host knows about one file type: its default paths and its loaders.</summary>
    public class IORegistryEntry
    {
        public IORegistryEntry(CyFileType fileType)
        {
            FileType = fileType;
        }

        public CyFileType FileType { get; }
        public DefaultPathList DefaultPaths { get; } = new DefaultPathList();
        public List<ILoader> Loaders { get; } = new List<ILoader>();

        /// <summary>The loader for the extension of the given file name (or of a bare extension), or null.</summary>
        public ILoader FindLoaderByExtension(string fileName) => IOManager.FindLoader(Loaders, fileName);
    }

    /// <summary>The registry of all file types.</summary>
    public class IORegistry
    {
        private readonly Dictionary<CyFileType, IORegistryEntry> entries = new Dictionary<CyFileType, IORegistryEntry>();

        public IORegistryEntry this[CyFileType fileType]
        {
            get
            {
                if (!entries.TryGetValue(fileType, out IORegistryEntry entry))
                {
                    entry = new IORegistryEntry(fileType);
                    entries.Add(fileType, entry);
                }
                return entry;
            }
        }

        public IEnumerable<IORegistryEntry> Entries => entries.Values;
    }

    /// <summary>
    /// The host's file manager. Every file type's default path is the folder that holds the symbol library `1_FR`:
    /// the environment variable FRWPLAN_LIBRARY, else the repository's `src` folder found above the executable.
    /// </summary>
    public static class IOManager
    {
        public const string LibraryVariable = "FRWPLAN_LIBRARY";

        public static IORegistry IORegistry { get; } = CreateRegistry();

        /// <summary>The loader of any file type for the extension of the given file name, or null.</summary>
        public static ILoader FindLoaderByExtension(string fileName) =>
            FindLoader(IORegistry.Entries.SelectMany(e => e.Loaders).Distinct(), fileName);

        internal static ILoader FindLoader(IEnumerable<ILoader> loaders, string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
                return null;
            string extension = fileName.StartsWith(".") && fileName.IndexOfAny(new[] { '/', '\\' }) < 0
                ? fileName
                : System.IO.Path.GetExtension(fileName.Replace('\\', '/'));
            return loaders.FirstOrDefault(l => l.Extensions.Any(x => string.Equals(x, extension, StringComparison.OrdinalIgnoreCase)));
        }

        /// <summary>The folder holding `1_FR`, as the setting says.</summary>
        public static string LibraryFolder()
        {
            string configured = Environment.GetEnvironmentVariable(LibraryVariable);
            if (!string.IsNullOrEmpty(configured))
                return System.IO.Path.GetFullPath(configured);

            string start = AppDomain.CurrentDomain.BaseDirectory;
            for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
            {
                if (Directory.Exists(System.IO.Path.Combine(dir.FullName, "src", "1_FR")))
                    return System.IO.Path.Combine(dir.FullName, "src");
            }
            for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
            {
                if (Directory.Exists(System.IO.Path.Combine(dir.FullName, "src")))
                    return System.IO.Path.Combine(dir.FullName, "src");
            }
            return start;
        }

        private static IORegistry CreateRegistry()
        {
            IORegistry registry = new IORegistry();
            string library = LibraryFolder();
            ILoader cysLoader = new CysLoader();
            foreach (CyFileType fileType in Enum.GetValues(typeof(CyFileType)))
            {
                IORegistryEntry entry = registry[fileType];
                entry.DefaultPaths.Add(new DefaultPath(library));
                entry.Loaders.Add(cysLoader);
            }
            return registry;
        }
    }
}
