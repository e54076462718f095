using System.Globalization;
using System.IO;

namespace Grinder.Plugins
{
    /// <summary>
    /// Fills [C] with the counter value.
    /// </summary>
    public class CounterPlugin : IRenamePlugin
    {
        /// <summary>
        /// The tag C.
        /// </summary>
        public string Tag => "C";

        /// <summary>
        /// Gives the counter value.
        /// </summary>
        /// <param name="file">File being renamed, not used</param>
        /// <param name="counter">Counter value for this file</param>
        /// <returns>Counter value as text</returns>
        public string GetValue(FileInfo file, int counter)
        {
            return counter.ToString(CultureInfo.InvariantCulture);
        }
    }
}
