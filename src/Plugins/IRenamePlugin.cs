using System.IO;

namespace Grinder.Plugins
{
    /// <summary>
    /// A plugin that fills one template tag, written as [Tag] in a template.
    /// </summary>
    public interface IRenamePlugin
    {
        /// <summary>
        /// The tag as written between brackets in a template.
        /// </summary>
        string Tag { get; }

        /// <summary>
        /// Gives the text that replaces the tag.
        /// </summary>
        /// <param name="file">File being renamed</param>
        /// <param name="counter">Counter value for this file</param>
        /// <returns>Replacement text</returns>
        string GetValue(FileInfo file, int counter);
    }
}
