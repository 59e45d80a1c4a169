/*
 * Runs the circular-acquisition console programs under a pseudo-terminal, sends one key once
 * pixels appear and a second at the end prompt, and checks each printed pixel line. The pixel
 * lines must be gray and hold 0, the ramp's value in column 0. The two-board program is also
 * checked for the temp.png it saves, whose diagonal must hold the ramp.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using NUnit.Framework;

namespace BufferAcquisitionTests
{
    /// <summary>
    /// The console programs run as a user runs them: in a terminal, a key after some frames, a key
    /// to end. Every pixel they print is in column 0, where the simulator's ramp holds 0.
    /// </summary>
    [TestFixture]
    public class ConsoleProgramTests
    {
        /// <summary>
        /// Returns the whole captured output so callers can look for more text in it.
        /// </summary>
        static string RunInTerminal(string exe, string folder)
        {
            // script (-q quiet, -f flush each write, -e pass on the child's exit code, -c the
            // command) gives the program a terminal and sends its typescript to /dev/null.
            ProcessStartInfo start = new ProcessStartInfo("script", "-qfec \"mono " + Path.GetFullPath(exe) + "\" /dev/null");
            start.UseShellExecute = false;
            start.RedirectStandardInput = start.RedirectStandardOutput = true;
            start.WorkingDirectory = folder;
            start.EnvironmentVariables["TERM"] = "xterm";
            StringBuilder output = new StringBuilder();
            // Polls the captured output every 50 ms, up to 200 times (about 10 s), and is true
            // once the text has appeared.
            Func<string, bool> shows = text =>
            {
                for (int i = 0; i < 200; i++, Thread.Sleep(50))
                    lock (output)
                        if (output.ToString().Contains(text))
                            return true;
                return false;
            };
            using (Process program = Process.Start(start))
            {
                // Lines arrive on another thread, so appending here and reading in shows share the
                // lock.
                program.OutputDataReceived += (sender, line) => { lock (output) output.AppendLine(line.Data); };
                program.BeginOutputReadLine();
                // The first key is sent only after pixels have been printed, and the second only
                // at the end prompt.
                Assert.IsTrue(shows("Pixel[0,0]"));
                program.StandardInput.Write("x");
                program.StandardInput.Flush();
                Assert.IsTrue(shows("Press any key end the application."));
                program.StandardInput.Write("y");
                program.StandardInput.Flush();
                Assert.IsTrue(program.WaitForExit(10000));
            }
            // \1 makes R, G and B the same number, so only gray pixels in column 0 of rows 0 and 1
            // match.
            MatchCollection pixels = Regex.Matches(output.ToString(), @"Pixel\[0,[01]\] = Color \[A=255, R=(\d+), G=\1, B=\1\]");
            Assert.Greater(pixels.Count, 2);
            foreach (Match pixel in pixels)
                Assert.AreEqual("0", pixel.Groups[1].Value);
            return output.ToString();
        }

        [Test]
        public void TestOneBoardPrintsPixels()
        {
            RunInTerminal("CircAcqConsoleApp002.exe", ".");
        }

        [Test]
        public void TestTwoBoardsSaveRamp()
        {
            // A fresh temp folder as the working directory holds temp.png and is removed
            // afterwards.
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            StringAssert.Contains("Bitmap saved to temp.png", RunInTerminal("CircAcqConsoleApp003.exe", folder));
            // The red channel on the diagonal equals the column; for example, pixel (5,5) must
            // have R = 5.
            using (Bitmap saved = new Bitmap(Path.Combine(folder, "temp.png")))
                for (int x = 0; x < saved.Width; x++)
                    Assert.AreEqual(x, saved.GetPixel(x, x).R);
            Directory.Delete(folder, true);
        }
    }
}
