using System.IO;

namespace Grinder.Renamer
{
    /// <summary>
    /// The values that FileRenamer.ProcessFile needs to process one file.
    /// </summary>
    public class ProcessFileParams
    {
        /// <summary>
        /// Creates the parameters for processing one file.
        /// </summary>
        /// <param name="file">File to process</param>
        /// <param name="newName">New file name, relative to the target directory</param>
        /// <param name="mode">Copy, move or rename</param>
        /// <param name="outputDirectory">Target directory for copy and move</param>
        /// <param name="overwrite">Whether an existing target is replaced</param>
        public ProcessFileParams(FileInfo file, string newName, FileProcessingMode mode, string outputDirectory, bool overwrite)
        {
            File = file;
            NewName = newName;
            Mode = mode;
            OutputDirectory = outputDirectory;
            Overwrite = overwrite;
        }

        /// <summary>
        /// File to process.
        /// </summary>
        public FileInfo File { get; }

        /// <summary>
        /// New file name, relative to the target directory.
        /// </summary>
        public string NewName { get; }

        /// <summary>
        /// Copy, move or rename.
        /// </summary>
        public FileProcessingMode Mode { get; }

        /// <summary>
        /// Target directory for copy and move; not used when renaming.
        /// </summary>
        public string OutputDirectory { get; }

        /// <summary>
        /// Whether an existing target is replaced.
        /// </summary>
        public bool Overwrite { get; }
    }
}
