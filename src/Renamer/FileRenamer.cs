using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Grinder.Plugins;

namespace Grinder.Renamer
{
    /// <summary>
    /// Builds new file names from a template and copies, moves or renames files.
    /// </summary>
    public class FileRenamer
    {
        /// <summary>
        /// Creates a renamer.
        /// </summary>
        /// <param name="loadPlugins">True to take the plugins of PluginManager, false to start with none</param>
        public FileRenamer(bool loadPlugins)
        {
            RenamePlugins = loadPlugins ? PluginManager.RenamePlugins : new List<IRenamePlugin>();
        }

        /// <summary>
        /// File name template; each [TAG] is replaced by the value of the plugin with that tag.
        /// </summary>
        public string Template { get; set; }

        /// <summary>
        /// Plugins that fill the template's tags.
        /// </summary>
        public List<IRenamePlugin> RenamePlugins { get; set; }

        /// <summary>
        /// Builds the new name of a file from the template.
        /// </summary>
        /// <param name="file">File to rename</param>
        /// <param name="counter">Counter value for this file</param>
        /// <returns>The template with each known tag replaced; unknown tags stay as written</returns>
        public string GetNewName(FileInfo file, int counter)
        {
            return Regex.Replace(Template, @"\[([^\[\]]+)\]", match =>
            {
                IRenamePlugin plugin = RenamePlugins.FirstOrDefault(p => p.Tag == match.Groups[1].Value);
                return plugin == null ? match.Value : plugin.GetValue(file, counter);
            });
        }

        /// <summary>
        /// Copies, moves or renames one file, creating the target's directory where it is missing.
        /// </summary>
        /// <param name="p">File, new name, mode, output directory and overwrite flag</param>
        public static void ProcessFile(ProcessFileParams p)
        {
            string directory = p.Mode == FileProcessingMode.Rename ? p.File.DirectoryName : p.OutputDirectory;
            string target = Path.Combine(directory, p.NewName);
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(target)));

            if (p.Mode == FileProcessingMode.Copy)
            {
                p.File.CopyTo(target, p.Overwrite);
            }
            else
            {
                p.File.MoveTo(target, p.Overwrite);
            }
        }
    }
}
