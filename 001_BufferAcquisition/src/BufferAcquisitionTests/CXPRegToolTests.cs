/*
 * Runs CXPRegTool under mono with a slash-separated command list, then feeds a second command
 * script on standard input. It checks that a written register reads back as a value, as raw bytes
 * and as text. It also checks that a failed write and an unparsable token go to standard error
 * while the tool carries on and exits with 0.
 */
using System.Diagnostics;
using NUnit.Framework;

namespace BufferAcquisitionTests
{
    /// <summary>CXPRegTool run as a user runs it: launch commands, then commands piped to stdin.</summary>
    [TestFixture]
    public class CXPRegToolTests
    {
        [Test]
        public void TestRegisterRoundTrips()
        {
            // Each "/" separates a command: open board 0, write 0x12345678 to register 0x10, read
            // it back as a value, then read 4 bytes of it as data.
            ProcessStartInfo start = new ProcessStartInfo("mono", "CXPRegTool.exe / open 0 / reg 0x10 = 0x12345678 / reg 0x10 / reg 0x10 4");
            start.UseShellExecute = false;
            start.RedirectStandardInput = start.RedirectStandardOutput = start.RedirectStandardError = true;
            using (Process tool = Process.Start(start))
            {
                // The script keeps going past the two bad lines; the final "reg 0" shows that
                // later commands still run.
                tool.StandardInput.Write("reg 0x20 = \"Text data\"\nreg 0x20 9\nreg 0xFFFF = 1\nreg 4 = x12345\nreg zz = 5\nreg 0\nexit\n");
                // Closing standard input ends the script even if "exit" were not read.
                tool.StandardInput.Close();
                // Both streams are read to their end before waiting, so WaitForExit only has to
                // confirm that the tool has ended within 10 s.
                string output = tool.StandardOutput.ReadToEnd();
                string errors = tool.StandardError.ReadToEnd();
                Assert.IsTrue(tool.WaitForExit(10000));
                Assert.AreEqual(0, tool.ExitCode);
                StringAssert.Contains("reg 0x00000010 = 0x12345678", output);
                // The 4-byte read prints the raw bytes, most significant first, then a newline.
                StringAssert.Contains("\x12\x34\x56\x78\n", output);
                StringAssert.Contains("Text data\n", output);
                // Expected from "reg 0xFFFF = 1".
                StringAssert.Contains("Failed to write data to the register.", errors);
                // Expected from "reg 4 = x12345".
                StringAssert.Contains("parse the token \"x12345\"", errors);
                // Register 0 is read after both errors and still answers, with 0.
                StringAssert.Contains("reg 0x00000000 = 0x00000000", output);
            }
        }
    }
}
