/*
 * Starts HotelBackendTool.exe under mono, as a child process, from the test binaries folder, and
 * returns its exit code together with everything it printed. It also makes empty temp folders for
 * each test's files. Parallel test runs are turned off for the whole assembly. Tests change this
 * process's LANG and check files the tool writes under its own folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace HotelBackendTool.Tests
{
    /// <summary>Runs HotelBackendTool.exe under Mono from its own folder, as users run it, and gives its exit code and output.</summary>
    public static class CommandLine
    {
        /// <summary>
        /// Arguments are joined with single spaces and only the exe path is quoted, so each
        /// argument must be free of spaces. The working directory is the tool's folder, so paths
        /// the tool resolves relative to it land there. Standard output comes first in 'output',
        /// followed by standard error.
        /// </summary>
        public static int Run(out string output, params string[] args)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HotelBackendTool.exe");
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + exe + "\" " + string.Join(" ", args))
            {
                UseShellExecute = false,
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            using (Process process = Process.Start(start))
            {
                output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
                process.WaitForExit();
                return process.ExitCode;
            }
        }

        /// <summary>
        /// The GUID in "N" format (32 hex digits) gives each call a new folder under the system
        /// temp path. The folder is created empty and is never deleted here.
        /// </summary>
        public static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "hotel-tool-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
