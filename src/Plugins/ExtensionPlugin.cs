using System.IO;

namespace Grinder.Plugins
{
    /// <summary>
    /// Fills [E] with the file extension without its dot.
    /// </summary>
    public class ExtensionPlugin : IRenamePlugin
    {
        /// <summary>
        /// The tag E.
        /// </summary>
        public string Tag => "E";

        /// <summary>
        /// Gives the file extension without its dot.
        /// </summary>
        /// <param name="file">File being renamed</param>
        /// <param name="counter">Counter value, not used</param>
        /// <returns>Extension without dot</returns>
        public string GetValue(FileInfo file, int counter)
        {
            return file.Extension.TrimStart('.');
        }
    }
}
