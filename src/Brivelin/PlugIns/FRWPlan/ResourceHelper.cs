/*
 * Looks up named strings in this assembly's embedded Strings resources through one shared
 * ResourceManager.
 */
using System.Reflection;
using System.Resources;

namespace Brivelin.PlugIns.FRWPlan
{
    public sealed class ResourceHelper
    {
        static readonly ResourceManager rm = new ResourceManager( "Brivelin.PlugIns.FRWPlan.Resources.Strings", typeof( ResourceHelper ).Assembly );
        /// <summary>
        /// Resolves against the current UI culture and returns null when no resource has that name.
        /// </summary>
        public static string GetString( string name ) => rm.GetString( name );
    }
}
