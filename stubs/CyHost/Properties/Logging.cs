// Part of the stand-in CAD host: stands in for the host's Logging (writes to the console and to Trace) and LoggingType.
#if BRIVELIN
namespace Brivelin.CyCore
#else
namespace Cad.CyUtil
#endif
{
    public enum LoggingType
    {
        Error,
        ErrorMessage,
    }

    /// <summary>Writes log lines "[type] Sender.context: message" to standard error and to <see cref="System.Diagnostics.Trace"/>.</summary>
    public static class Logging
    {
        public static void Log(object sender, Exception exception)
        {
            Write(sender, null, exception?.ToString(), LoggingType.Error);
        }

        public static void Log(object sender, string context, Exception exception, LoggingType type)
        {
            Write(sender, context, exception?.ToString(), type);
        }

        public static void Log(object sender, string context, string message, LoggingType type)
        {
            Write(sender, context, message, type);
        }

        private static void Write(object sender, string context, string message, LoggingType type)
        {
            string source = sender != null ? sender.GetType().Name : "?";
            if (!string.IsNullOrEmpty(context))
            {
                source += "." + context;
            }
            string line = "[" + type + "] " + source + ": " + message;
            Console.Error.WriteLine(line);
            System.Diagnostics.Trace.WriteLine(line);
        }
    }
}
