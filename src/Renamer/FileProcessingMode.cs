namespace Grinder.Renamer
{
    /// <summary>
    /// What is done with each input file once its new name is known.
    /// </summary>
    public enum FileProcessingMode
    {
        /// <summary>
        /// Copy the file into the output directory under its new name.
        /// </summary>
        Copy,

        /// <summary>
        /// Move the file into the output directory under its new name.
        /// </summary>
        Move,

        /// <summary>
        /// Rename the file inside its own directory.
        /// </summary>
        Rename
    }
}
