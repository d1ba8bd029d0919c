/*
 * Runs the built cleaner as a child process in a pseudo-terminal whose working directory is a
 * fresh Root seeded with the three temp folders. A background thread gathers its output under a
 * lock, WaitFor polls snapshots of it, Press sends keys, and Dispose kills the process before
 * deleting Root.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Xunit;

namespace Background_windows_storage_cleaner.Tests
{
    // Starts the built program under a terminal in a new folder that stands in for the Windows drive.
    sealed class RunningProgram : IDisposable
    {
        public readonly string Root = Directory.CreateTempSubdirectory().FullName;
        public readonly string LocalTemp, LocalLowTemp, CTemp;
        readonly StringBuilder output = new StringBuilder();
        readonly Process process;

        public RunningProgram()
        {
            // On a Unix host backslash is not a separator, so this is one folder name under Root,
            // which the tests expect the program to reach through its working directory.
            LocalTemp = Path.Combine(Root, $@"C:\Users\{Environment.UserName}\AppData\Local\Temp");
            LocalLowTemp = Path.Combine(Root, $@"C:\Users\{Environment.UserName}\AppData\LocalLow\Temp");
            CTemp = Path.Combine(Root, @"C:\Windows\Temp");
            foreach (string folder in new[] { LocalTemp, LocalLowTemp, CTemp })
            {
                Directory.CreateDirectory(Path.Combine(folder, "sub"));
                File.WriteAllText(Path.Combine(folder, "left.tmp"), "");
                File.WriteAllText(Path.Combine(folder, "sub", "inner.tmp"), "");
            }

            // script -qfec gives the program a terminal instead of pipes and discards its log into
            // /dev/null.
            var start = new ProcessStartInfo("script") { WorkingDirectory = Root, RedirectStandardInput = true, RedirectStandardOutput = true };
            start.ArgumentList.Add("-qfec");
            start.ArgumentList.Add($"dotnet '{Path.Combine(AppContext.BaseDirectory, "Background_windows_storage_cleaner.dll")}'");
            start.ArgumentList.Add("/dev/null");
            // Stub commands come first on PATH, shadowing system commands of the same name.
            start.Environment["PATH"] = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../stubs")) + ":" + start.Environment["PATH"];
            process = Process.Start(start);
            new Thread(() =>
            {
                var buffer = new char[4096];
                int read;
                // Read returns 0 only at end of stream, which ends the loop.
                while ((read = process.StandardOutput.Read(buffer, 0, buffer.Length)) > 0)
                    lock (output) output.Append(buffer, 0, read);
            }) { IsBackground = true }.Start();
        }

        public string Output { get { lock (output) return output.ToString(); } }

        // Polls the output from the given position until it holds the text.
        public void WaitFor(string text, int from = 0)
        {
            for (int i = 0; i < 100 && !Output.Substring(from).Contains(text); i++)
                Thread.Sleep(100);
            Assert.Contains(text, Output.Substring(from));
        }

        public void Press(char key)
        {
            process.StandardInput.Write(key);
            process.StandardInput.Flush();
        }

        public void Dispose()
        {
            // Kill(true) stops script and its dotnet child, and waiting for exit before deleting
            // keeps the program off Root.
            process.Kill(true);
            process.WaitForExit();
            Directory.Delete(Root, true);
        }
    }
}
