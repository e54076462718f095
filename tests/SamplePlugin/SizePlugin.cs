using System.IO;
using Grinder.Plugins;

namespace SamplePlugin
{
    /// <summary>
    /// A plugin from outside the program, loaded from the plugins folder: fills [S] with the file size in bytes.
    /// </summary>
    public class SizePlugin : IRenamePlugin
    {
        /// <summary>
        /// The tag S.
        /// </summary>
        public string Tag => "S";

        /// <summary>
        /// Gives the file size in bytes.
        /// </summary>
        /// <param name="file">File being renamed</param>
        /// <param name="counter">Counter value, not used</param>
        /// <returns>File size</returns>
        public string GetValue(FileInfo file, int counter)
        {
            return file.Length.ToString();
        }
    }
}
