// Part of the stand-in CAD host: stands in for the host configuration (CyConfigCategory and its configuration) and CyDialogDefaultsEventArgs.
using System.ComponentModel;
using System.IO;
using System.Text;

#if BRIVELIN
namespace Brivelin.CyUtil
#else
namespace Cad.CyUtil
#endif
{
    /// <summary>
    /// The host's settings: values by key, kept in memory and written by <see cref="PersistChanges"/> to a
    /// text file (one "key=value" a line) in the user's application-data folder.
    /// </summary>
    public class CyConfiguration
    {
#if BRIVELIN
        private const string HostName = "Brivelin";
#else
        private const string HostName = "Cad";
#endif
        private static CyConfiguration defaultConfiguration;

        private readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private readonly Dictionary<string, CyConfigCategory> categories = new Dictionary<string, CyConfigCategory>();

        /// <summary>A configuration kept in <paramref name="filePath"/>; values already stored there are read.</summary>
        public CyConfiguration(string filePath)
        {
            FilePath = filePath;
            Load();
        }

        /// <summary>The host's configuration, in &lt;application data&gt;/&lt;host&gt;/settings.cfg.</summary>
        public static CyConfiguration Default
        {
            get
            {
                if (defaultConfiguration == null)
                {
                    string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), HostName);
                    defaultConfiguration = new CyConfiguration(Path.Combine(folder, "settings.cfg"));
                }
                return defaultConfiguration;
            }
        }

        public string FilePath { get; }

        /// <summary>The category <paramref name="name"/> (the same object for the same name).</summary>
        public CyConfigCategory GetCategory(string name)
        {
            if (!categories.TryGetValue(name, out CyConfigCategory category))
            {
                category = new CyConfigCategory(this, name);
                categories.Add(name, category);
            }
            return category;
        }

        /// <summary>Writes every value that has a text form to the file; false if it cannot be written.</summary>
        public bool PersistChanges()
        {
            try
            {
                string folder = Path.GetDirectoryName(FilePath);
                if (!string.IsNullOrEmpty(folder))
                {
                    Directory.CreateDirectory(folder);
                }
                StringBuilder content = new StringBuilder();
                foreach (KeyValuePair<string, object> entry in values.OrderBy(e => e.Key, StringComparer.Ordinal))
                {
                    string text = ToText(entry.Value);
                    if (text != null)
                    {
                        content.Append(entry.Key).Append('=').Append(Escape(text)).Append('\n');
                    }
                }
                File.WriteAllText(FilePath, content.ToString(), Encoding.UTF8);
                return true;
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }

        internal T GetValue<T>(string key, T defaultValue)
        {
            if (!values.TryGetValue(key, out object value) || value == null)
            {
                return defaultValue;
            }
            if (value is T typed)
            {
                return typed;
            }
            if (value is string text)
            {
                TypeConverter converter = TypeDescriptor.GetConverter(typeof(T));
                if (converter.CanConvertFrom(typeof(string)))
                {
                    try
                    {
                        T converted = (T)converter.ConvertFromInvariantString(text);
                        values[key] = converted;
                        return converted;
                    }
                    catch (Exception e) when (e is FormatException || e is NotSupportedException || e is ArgumentException)
                    {
                        return defaultValue;
                    }
                }
            }
            return defaultValue;
        }

        internal void SetValue(string key, object value)
        {
            values[key] = value;
        }

        private void Load()
        {
            if (!File.Exists(FilePath))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
            {
                int separator = line.IndexOf('=');
                if (separator > 0)
                {
                    values[line.Substring(0, separator)] = Unescape(line.Substring(separator + 1));
                }
            }
        }

        private static string ToText(object value)
        {
            if (value == null)
            {
                return null;
            }
            if (value is string text)
            {
                return text;
            }
            TypeConverter converter = TypeDescriptor.GetConverter(value.GetType());
            if (converter.CanConvertTo(typeof(string)) && converter.CanConvertFrom(typeof(string)))
            {
                return converter.ConvertToInvariantString(value);
            }
            return null;
        }

        private static string Escape(string text)
        {
            return text.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        private static string Unescape(string text)
        {
            StringBuilder result = new StringBuilder(text.Length);
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c == '\\' && i + 1 < text.Length)
                {
                    char next = text[++i];
                    result.Append(next == 'n' ? '\n' : next == 'r' ? '\r' : next);
                }
                else
                {
                    result.Append(c);
                }
            }
            return result.ToString();
        }
    }

    /// <summary>A named part of the configuration; its keys are stored as "category/key".</summary>
    public class CyConfigCategory
    {
        internal CyConfigCategory(CyConfiguration configuration, string name)
        {
            Configuration = configuration;
            Name = name;
        }

        public string Name { get; }

        /// <summary>The configuration this category belongs to (<c>Configuration.PersistChanges()</c> saves it).</summary>
        public CyConfiguration Configuration { get; }

        /// <summary>The value stored under <paramref name="key"/>, or <paramref name="defaultValue"/> if there is none.</summary>
        public T GetValue<T>(string key, T defaultValue)
        {
            return Configuration.GetValue(Name + "/" + key, defaultValue);
        }

        public void SetValue(string key, object value)
        {
            Configuration.SetValue(Name + "/" + key, value);
        }
    }

    /// <summary>Asks dialog data to read or write its defaults in <see cref="ConfigCategory"/>.</summary>
    public class CyDialogDefaultsEventArgs : EventArgs
    {
        public CyDialogDefaultsEventArgs(CyConfigCategory configCategory)
        {
            ConfigCategory = configCategory;
        }

        public CyConfigCategory ConfigCategory { get; }
    }
}
