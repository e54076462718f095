using System.IO;

namespace Grinder.Plugins
{
    /// <summary>
    /// Fills [N] with the file name without its extension.
    /// </summary>
    public class NamePlugin : IRenamePlugin
    {
        /// <summary>
        /// The tag N.
        /// </summary>
        public string Tag => "N";

        /// <summary>
        /// Gives the file name without its extension.
        /// </summary>
        /// <param name="file">File being renamed</param>
        /// <param name="counter">Counter value, not used</param>
        /// <returns>File name without extension</returns>
        public string GetValue(FileInfo file, int counter)
        {
            return Path.GetFileNameWithoutExtension(file.Name);
        }
    }
}
