/*
 * Parses command-line options into local settings and validates them. It then lists the files in
 * the input directory that match the filter, and copies, moves or renames each one under a name
 * built from a template and a running counter. Main runs as one pipeline: option parsing,
 * validation with early returns, an optional summary with a y/n prompt, then the per-file loop.
 * Each validation failure goes through ShowErrorMessage and ends the program before any file is
 * touched. ExecutableName is shared by both message helpers.
 */
using System;
using System.IO;
using System.Linq;
using Grinder.Plugins;
using Grinder.Renamer;
using Mono.Options;
namespace grinder_console
{
    class Program
    {
        /// <summary>
        /// Taken from the first command-line argument, so that usage and error text show the name
        /// the program was started with.
        /// </summary>
        private readonly static string ExecutableName = Path.GetFileName(Environment.GetCommandLineArgs()[0]);

        static void Main(string[] args)
        {
            // These are the values used when an option is absent; the counter defaults number
            // files 1, 2, 3 and so on.
            string template = "";
            FileProcessingMode mode = FileProcessingMode.Copy;
            string input = "";
            string output = "";
            int counterStart = 1;
            int counterStep = 1;
            bool recurse = false;
            bool overwrite = false;
            bool simulate = false;
            bool silent = false;
            bool showHelp = false;
            string filter = "*";

            // Setup command line argument parser
            OptionSet p = new OptionSet
            {
                { "t|template=", "File name template\n", v => template = v },
                { "m|mode=", "File process mode, allowed values: move, copy and rename (default=copy)\n", (FileProcessingMode v) => mode = v },
                { "i|input=", "Input directory, if not specified current directory will be used\n", v => input = v },
                { "o|output=", "Output directory, must be specified when copying or moving files\n", v => output = v },
                { "r|recurse", "Recurse into sub-folders\n", v => recurse = v != null },
                { "f|filter=", "File filter (default is *)\n", v => filter = v },
                { "w|overwrite", "Overwrite existing files\n", v => overwrite = v != null },
                { "counter-start=", "Start counter at (must be integer)\n", (int v) => counterStart = v },
                { "counter-step=", "Counter step (must be integer)\n", (int v) => counterStep = v },
                { "s|simulate", "Simulation mode. Does not process files\n", v => simulate = v != null },
                { "l|silent", "Do not show overview and do not ask questions\n", v => silent = v != null },
                { "h|?|help", "Show this help message", v => showHelp = v != null }
            };

            // Typed options (mode and both counters) are converted during Parse, so a value that
            // cannot be converted surfaces here as an OptionException and stops the program before
            // any check below.
            try
            {
                // Read commandline attributes
                p.Parse(args);
            }
            catch (OptionException ex)
            {
                ShowErrorMessage(ex.Message);
                return;
            }

            // This is checked before the template requirement, so help can be shown without giving
            // any other option.
            if (showHelp)
            {
                ShowHelpMessage(p);
                return;
            }

            if (string.IsNullOrEmpty(template))
            {
                ShowErrorMessage("Please specify file name template.");
                return;
            }

            if (string.IsNullOrEmpty(input))
            {
                input = Environment.CurrentDirectory;
            }

            DirectoryInfo inputDirectory;

            // The path is checked in two steps: a malformed path is rejected here by
            // ArgumentException, and a well-formed path that does not exist is rejected by the
            // Exists check that follows.
            try
            {
                inputDirectory = new DirectoryInfo(input);
            }
            catch (ArgumentException)
            {
                ShowErrorMessage("Input path is not of a legal form.");
                return;
            }

            if (!inputDirectory.Exists)
            {
                ShowErrorMessage("Specified input directory does not exist");
                return;
            }

            // Rename mode is exempt from this check, so output may stay empty; it is then printed
            // blank in the summary and still passed to ProcessFileParams.
            if (string.IsNullOrEmpty(output) && (mode == FileProcessingMode.Copy || mode == FileProcessingMode.Move))
            {
                ShowErrorMessage("Output folder not specified for copy/move mode");
                return;
            }

            // With recurse, files from all subfolders are collected into one flat array, and the
            // counter runs across that whole array in its order.
            FileInfo[] inputFiles = inputDirectory.GetFiles(filter, recurse ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);

            if (inputFiles.Count() == 0)
            {
                Console.WriteLine("No files matching filter \"{0}\" found in directory \"{1}\"", filter, inputDirectory.FullName);
                return;
            }

            // The renamer is built once and reused for every file; only the counter value passed
            // to GetNewName changes between calls.
            FileRenamer renamer = new FileRenamer(false)
            {
                RenamePlugins = PluginManager.RenamePlugins,
                Template = template
            };

            // Silent mode skips both the summary and the prompt, so processing starts immediately.
            if (!silent)
            {
                // Show summary
                Console.WriteLine("=========================================================================");
                Console.WriteLine("  Template: ".PadRight(30) + template);
                Console.WriteLine("  File mode: ".PadRight(30) + mode);
                Console.WriteLine("  Input directory: ".PadRight(30) + input);
                Console.WriteLine("  Output directory: ".PadRight(30) + output);
                Console.WriteLine("  Files filter: ".PadRight(30) + filter);
                Console.WriteLine("  Overwrite files: ".PadRight(30) + (overwrite ? "yes" : "no"));
                Console.WriteLine("  Recurse sub-folders: ".PadRight(30) + (recurse ? "yes" : "no"));
                Console.WriteLine("  Counter start: ".PadRight(30) + counterStart);
                Console.WriteLine("  Counter step: ".PadRight(30) + counterStep);
                Console.WriteLine("  Files to process: ".PadRight(30) + inputFiles.Count());
                Console.WriteLine("=========================================================================");

                if (simulate)
                {
                    Console.WriteLine("\n!!! Simulating, no files are being actually processed !!!\n");
                }

                // Ask for confirmation
                Console.Write("Continue? (y/n): ");
                string line = Console.In.ReadLine();

                // Only a single y or Y continues. A null line (end of input), an empty line, or
                // any other text such as yes exits without processing.
                if (line == null || line.ToUpper() != "Y")
                {
                    return;
                }

                Console.WriteLine();
            }

            int index = counterStart;
            string modeText = "";

            // modeText only prefixes the progress line; the mode itself is passed separately
            // through ProcessFileParams.
            switch (mode)
            {
                case FileProcessingMode.Copy:
                    modeText = "Copying ";
                    break;
                case FileProcessingMode.Rename:
                    modeText = "Renaming ";
                    break;
                case FileProcessingMode.Move:
                    modeText = "Moving ";
                    break;
            }

            foreach (FileInfo finput in inputFiles)
            {
                // Generate output name for file
                string newName = renamer.GetNewName(finput, index);

                Console.WriteLine(modeText + "file " + finput.Name.PadRight(30) + " -> " + newName);

                // In simulate mode, names are still generated, printed and counted, so the listing
                // shows the same names a real run would print.
                if (!simulate)
                {
                    ProcessFileParams processParams = new ProcessFileParams(finput, newName, mode, output, overwrite);

                    try
                    {
                        // Process (Copy or move) the file
                        FileRenamer.ProcessFile(processParams);
                    }
                    catch (Exception ex)
                    {
                        // Catch error and continue with next file
                        Console.WriteLine("ERROR: Processing file " + finput.Name + " -> " + ex.Message);
                        // This continue skips the counter step, so a failed file does not use up
                        // its number. With start 1 and step 1, if the second file fails, the third
                        // file is also given 2.
                        continue;
                    }
                }

                // For example, counter-start 10 and counter-step 5 give 10, 15, 20 to successive
                // successful or simulated files.
                index += counterStep;
            }
        }

        /// <summary>
        /// Show nicely formatted error message
        /// </summary>
        /// <param name="message">Error message</param>
        static void ShowErrorMessage(string message)
        {
            // Blank lines around the message set it apart from other output, and the hint points
            // to the help switch handled in Main.
            Console.WriteLine();
            Console.WriteLine("ERROR: " + message);
            Console.WriteLine();
            Console.WriteLine("Try {0} --help for more information", ExecutableName);
            Console.WriteLine();
        }

        /// <summary>
        /// Shows help message
        /// </summary>
        /// <param name="parameterSet">Parameter set used to generate help</param>
        static void ShowHelpMessage(OptionSet parameterSet)
        {
            Console.WriteLine("");
            Console.WriteLine("Usage: " + ExecutableName + " [options]");
            Console.WriteLine("");
            Console.WriteLine("Options:");

            // Mono.Options prints each registered option with its description text. The trailing
            // newline in those descriptions puts a blank line between options.
            parameterSet.WriteOptionDescriptions(Console.Out);

            Console.WriteLine("");
        }
    }
}
