/*
 * Drives the cleaner through its keypress prompts and checks its printed totals against what stays
 * on disk. Each test starts a fresh RunningProgram, waits for every prompt before pressing a key,
 * and disposes it to stop the process and remove the folders.
 */
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace Background_windows_storage_cleaner.Tests
{
    public class ProgramTests
    {
        [Fact]
        public void ChosenFoldersAreCleanedAndReported()
        {
            using var program = new RunningProgram();
            program.WaitFor("Do you want to clear local temp");
            program.Press('x');
            program.WaitFor("Invalid input. Please press y, n or b.");
            program.Press('y');
            program.WaitFor("Do you want to clear local low temp");
            program.Press('n');
            program.WaitFor("Do you want to clear C: temp");
            program.Press('y');
            program.WaitFor("Total items deleted: 4");

            Assert.Contains("Total items deleted in local temp: 2", program.Output);
            Assert.Contains("Total items deleted in C: temp: 2", program.Output);
            Assert.Empty(Directory.GetFileSystemEntries(program.LocalTemp));
            Assert.Empty(Directory.GetFileSystemEntries(program.CTemp));
            Assert.Equal(2, Directory.GetFileSystemEntries(program.LocalLowTemp).Length);
        }

        [Fact]
        public void MissingFoldersAreSkippedWhetherChosenOrNot()
        {
            using var program = new RunningProgram();
            // These folders are deleted before any answer, so choosing C: temp must neither count
            // nor fail anything: only local temp's 2 entries go and failures stay 0.
            Directory.Delete(program.LocalLowTemp, true);
            Directory.Delete(program.CTemp, true);
            program.WaitFor("Do you want to clear local temp");
            program.Press('y');
            program.WaitFor("Do you want to clear local low temp");
            program.Press('n');
            program.WaitFor("Do you want to clear C: temp");
            program.Press('y');
            program.WaitFor("Failed to remove 0 total");

            Assert.Contains("Total items deleted: 2", program.Output);
        }

        [Fact]
        public void BShowsTheLocationAndOpensItThenAsksAgain()
        {
            using var program = new RunningProgram();
            program.WaitFor("Do you want to clear local temp");
            program.Press('b');
            program.WaitFor($@"The location of the local temp folder is C:\Users\{System.Environment.UserName}\AppData\Local\Temp");
            program.WaitFor("left.tmp");
            // The last copy of the question must come after the location text, showing that b asks
            // again rather than moving on.
            int asked = program.Output.LastIndexOf("Do you want to clear local temp");
            Assert.True(asked > program.Output.IndexOf("The location of the local temp folder"));
            program.Press('n');
            program.WaitFor("Do you want to clear local low temp");
        }

        [Fact]
        public void EachPassCleansWhatAppearedSinceTheStart()
        {
            using var program = new RunningProgram();
            program.WaitFor("Do you want to clear local temp");
            program.Press('y');
            program.WaitFor("Do you want to clear local low temp");
            program.Press('n');
            program.WaitFor("Do you want to clear C: temp");
            program.Press('n');
            program.WaitFor("Failed to remove 0 total");

            // Output position before the new entries; only reports after it are checked.
            int put = program.Output.Length;
            File.WriteAllText(Path.Combine(program.LocalTemp, "new.tmp"), "");
            Directory.CreateDirectory(Path.Combine(program.LocalTemp, "newsub"));
            // Polls for about ten seconds for a later pass to remove the new entries without any
            // key press.
            for (int i = 0; i < 100 && Directory.GetFileSystemEntries(program.LocalTemp).Length > 0; i++)
                Thread.Sleep(100);
            Assert.Empty(Directory.GetFileSystemEntries(program.LocalTemp));
            // The start position is taken when the call begins, so this waits for a summary
            // written after the folder was seen empty.
            program.WaitFor(" total", program.Output.Length);

            foreach (Match report in Regex.Matches(program.Output.Substring(put), @"Failed to remove \d+ on local temp"))
                Assert.Equal("Failed to remove 0 on local temp", report.Value);
        }
    }
}
