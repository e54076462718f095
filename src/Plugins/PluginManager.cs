using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Grinder.Plugins
{
    /// <summary>
    /// Finds the rename plugins of the program and of the plugins folder beside it.
    /// </summary>
    public static class PluginManager
    {
        private static readonly Lazy<List<IRenamePlugin>> renamePlugins = new Lazy<List<IRenamePlugin>>(LoadRenamePlugins);

        /// <summary>
        /// One instance of each public rename plugin class, loaded on first use and kept.
        /// </summary>
        public static List<IRenamePlugin> RenamePlugins => renamePlugins.Value;

        private static List<IRenamePlugin> LoadRenamePlugins()
        {
            List<Assembly> assemblies = new List<Assembly> { typeof(PluginManager).Assembly };
            string pluginDirectory = Path.Combine(AppContext.BaseDirectory, "plugins");

            if (Directory.Exists(pluginDirectory))
            {
                assemblies.AddRange(Directory.GetFiles(pluginDirectory, "*.dll").Select(Assembly.LoadFrom));
            }

            return assemblies
                .SelectMany(a => a.GetExportedTypes())
                .Where(t => t.IsClass && !t.IsAbstract && typeof(IRenamePlugin).IsAssignableFrom(t))
                .Select(t => (IRenamePlugin)Activator.CreateInstance(t))
                .ToList();
        }
    }
}
