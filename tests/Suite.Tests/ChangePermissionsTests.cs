/*
 * Runs ChangePermissions.exe from the test output folder under mono, passing a path built from a
 * fresh GUID in the temp folder so no such file exists. It then checks that the program prints its
 * missing-file message and exits with a nonzero code.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Suite.Tests
{
    public class ChangePermissionsTests
    {
        [Fact]
        public void MissingFile_PrintsMessageAndFails()
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ChangePermissions.exe");
            var psi = new ProcessStartInfo("mono", "\"" + exe + "\" \"" + Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".none") + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            using (var p = Process.Start(psi))
            {
                // Standard output is read to the end before WaitForExit, so the child cannot block
                // on a full redirected pipe while the test waits for it to exit.
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                Assert.Contains("No file to change permissions", output);
                Assert.NotEqual(0, p.ExitCode);
            }
        }
    }
}
