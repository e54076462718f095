/*
 * Runs the console program end to end by invoking the entry point of the assembly that holds
 * FileRenamer, with the typed answer fed through console input and the printed text captured from
 * console output. Each test instance gets its own random folder under the temp path. Inputs writes
 * files whose content is their own name, and Names gives a folder's top-level file names sorted,
 * so assertions compare ordered arrays. Because Console.SetIn and SetOut are process-wide, the
 * tests rely on xUnit running the tests of one class one after another.
 */
using System;
using System.IO;
using System.Linq;
using Grinder.Renamer;
using Xunit;

namespace grinder_console.Tests
{
    /// <summary>
    /// Runs the program's Main on files in a temporary folder; one class, since the console is shared.
    /// </summary>
    public class ProgramTests : IDisposable
    {
        /// <summary>
        /// A random folder name keeps test instances and repeated runs from sharing files.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly string input;
        private readonly string output;

        /// <summary>
        /// Makes an empty input folder; the output folder is left to the program.
        /// </summary>
        public ProgramTests()
        {
            // The output folder is never created here, so tests can assert that it does not exist
            // after a run that must change nothing.
            input = Path.Combine(root, "in");
            output = Path.Combine(root, "out");
            Directory.CreateDirectory(Path.Combine(input, "sub"));
        }

        /// <summary>
        /// Removes the temporary folder.
        /// </summary>
        public void Dispose()
        {
            Directory.Delete(root, true);
        }

        [Fact]
        public void CopyNamesFilesFromTemplateAndCounter()
        {
            // Counter values follow the order that Inputs returns: start 6, step 5 gives photo_6_
            // for the first file and photo_11_ for the second; the expected names are then sorted
            // to match Names.
            string[] order = Inputs("beach.jpg", "sea.png");

            Run("y", "-t", "photo_[C]_[N].[E]", "-i", input, "-o", output, "--counter-start", "6", "--counter-step", "5");

            Assert.Equal(order.Select((name, i) => "photo_" + (6 + 5 * i) + "_" + name).OrderBy(n => n), Names(output));
            Assert.Equal(new[] { "beach.jpg", "sea.png" }, Names(input));
        }

        [Fact]
        public void MoveAndRenameTakeTheInputAway()
        {
            Inputs("a.txt");
            Run("y", "-t", "m_[N].[E]", "-m", "move", "-i", input, "-o", output);
            Assert.Equal(new[] { "m_a.txt" }, Names(output));
            Assert.Empty(Names(input));

            Inputs("b.txt");
            // Rename needs no -o, and the new name stays in the input folder.
            Run("y", "-t", "r_[N].[E]", "-m", "rename", "-i", input);
            Assert.Equal(new[] { "r_b.txt" }, Names(input));
        }

        [Fact]
        public void SimulatePrintsNamesAndChangesNothing()
        {
            Inputs("a.txt");

            Assert.Contains("-> s_a.txt", Run("y", "-t", "s_[N].[E]", "-s", "-i", input, "-o", output));
            Assert.Equal(new[] { "a.txt" }, Names(input));
            Assert.False(Directory.Exists(output));
        }

        [Fact]
        public void FilterAndRecurseChooseTheFiles()
        {
            Inputs("a.txt", "c.jpg", Path.Combine("sub", "b.txt"));

            // Without -r only the top-level a.txt matches; with -r, sub/b.txt is added, and -w is
            // needed because a.txt is already in the output. [N].[E] drops the sub folder, so
            // b.txt lands flat in the output.
            Run("y", "-t", "[N].[E]", "-f", "*.txt", "-i", input, "-o", output);
            Assert.Equal(new[] { "a.txt" }, Names(output));

            Run("y", "-t", "[N].[E]", "-f", "*.txt", "-r", "-w", "-i", input, "-o", output);
            Assert.Equal(new[] { "a.txt", "b.txt" }, Names(output));
        }

        [Fact]
        public void ExistingTargetIsReportedOrOverwritten()
        {
            string[] order = Inputs("a.txt", "b.txt");
            string first = Path.Combine(output, "1_" + order[0]);
            Directory.CreateDirectory(output);
            File.WriteAllText(first, "old");

            // The failed first file does not use up counter value 1, since b.txt still becomes
            // 1_b.txt; that is why both names carry 1_.
            Assert.Contains("ERROR: Processing file " + order[0], Run("y", "-t", "[C]_[N].[E]", "-i", input, "-o", output));
            Assert.Equal(new[] { "1_a.txt", "1_b.txt" }, Names(output));
            Assert.Equal("old", File.ReadAllText(first));

            // With -w the first file replaces the target, so its content becomes its own name; the
            // second file then gets counter 2.
            Run("y", "-t", "[C]_[N].[E]", "-w", "-i", input, "-o", output);
            Assert.Equal(order[0], File.ReadAllText(first));
            Assert.Contains("2_" + order[1], Names(output));
        }

        [Fact]
        public void OnlyYesOrSilentProcessesFiles()
        {
            Inputs("a.txt");

            // Both a no and an empty answer decline the prompt.
            foreach (string answer in new[] { "n", "" })
            {
                Assert.Contains("Continue? (y/n)", Run(answer, "-t", "[N].[E]", "-i", input, "-o", output));
                Assert.False(Directory.Exists(output));
            }

            // -l skips both the summary and the prompt, so an empty answer still processes the
            // file.
            string text = Run("", "-t", "[N].[E]", "-l", "-i", input, "-o", output);
            Assert.DoesNotContain("Template:", text);
            Assert.DoesNotContain("Continue?", text);
            Assert.Equal(new[] { "a.txt" }, Names(output));
        }

        [Fact]
        public void InvalidRunsStopBeforeAnyFileIsTouched()
        {
            Inputs("a.txt");
            (string[] Args, string Message)[] cases =
            {
                (new[] { "-i", input, "-o", output }, "ERROR: Please specify file name template."),
                (new[] { "-t", "x", "-i", Path.Combine(root, "missing"), "-o", output }, "ERROR: Specified input directory does not exist"),
                (new[] { "-t", "x", "-i", input }, "ERROR: Output folder not specified"),
                (new[] { "-t", "x", "-m", "move", "-i", input }, "ERROR: Output folder not specified"),
                (new[] { "-t", "x", "--counter-step", "two", "-i", input, "-o", output }, "ERROR: Could not convert string `two'"),
                (new[] { "-t", "x", "-m", "delete", "-i", input, "-o", output }, "ERROR: Could not convert string `delete'"),
                (new[] { "-t", "x", "-f", "*.png", "-i", input, "-o", output }, "No files matching filter \"*.png\""),
            };

            // Each bad run must print its error, create no output folder and leave the input file
            // in place.
            foreach ((string[] args, string message) in cases)
            {
                Assert.Contains(message, Run("y", args));
                Assert.False(Directory.Exists(output));
                Assert.Equal(new[] { "a.txt" }, Names(input));
            }
        }

        [Fact]
        public void HelpPrintsTheOptions()
        {
            Assert.Contains("--counter-start=", Run("", "--help"));
        }

        [Fact]
        public void PluginFromPluginsFolderFillsItsTag()
        {
            File.WriteAllText(Path.Combine(input, "a.txt"), "12345");

            // The five-byte content gives [S] the value 5 through the plugin loaded from the
            // plugins folder; [X] has no plugin and stays as written.
            Run("y", "-t", "[N]_[S]_[X].[E]", "-i", input, "-o", output);

            Assert.Equal(new[] { "a_5_[X].txt" }, Names(output));
        }

        private string Run(string answer, params string[] args)
        {
            StringWriter writer = new StringWriter();
            Console.SetIn(new StringReader(answer));
            Console.SetOut(writer);
            // Main is static, hence the null target; args is wrapped so it is passed as Main's
            // single string[] parameter.
            typeof(FileRenamer).Assembly.EntryPoint.Invoke(null, new object[] { args });
            return writer.ToString();
        }

        /// <returns>The top-level input names in the order the program processes them</returns>
        private string[] Inputs(params string[] names)
        {
            foreach (string name in names)
            {
                // Content equal to the file name shows later which file was written to a target.
                File.WriteAllText(Path.Combine(input, name), Path.GetFileName(name));
            }

            // Returns the top-level files in GetFiles order.
            return new DirectoryInfo(input).GetFiles().Select(f => f.Name).ToArray();
        }

        private static string[] Names(string directory)
        {
            return Directory.GetFiles(directory).Select(Path.GetFileName).OrderBy(n => n).ToArray();
        }
    }
}
