/*
 * Drives SimpleComUI through private controls fetched by reflection with Field. On each of ports 0
 * and 1 it picks the port, sends a line and types a draft, then picks the same port again. It
 * waits for the sent line and its echo, and checks that the draft survived. At the end it checks
 * the port label and that choosing a baud rate updates its button text.
 */
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;
using SimpleCom;

namespace BufferAcquisitionTests
{
    /// <summary>SimpleCom's window on the CLComm stand-in, whose ports echo what is written.</summary>
    [TestFixture]
    public class SimpleComTests
    {
        [Test]
        public void TestSendOnEachPortAndSetBaudRate()
        {
            SimpleComUI window = new SimpleComUI();
            window.Show();
            ComboBox compose = Field<ComboBox>(window, "comComboBox");
            ListBox list = Field<ListBox>(window, "comListBox");
            ToolStripDropDownButton ports = Field<ToolStripDropDownButton>(window, "serialPortDropDown");
            ToolStripDropDownButton rates = Field<ToolStripDropDownButton>(window, "baudRateDropDown");
            foreach (string port in new[] { "0", "1" })
            {
                string text = "text on port " + port;
                // DropDownItems is indexed by item name, here "0" or "1".
                ports.DropDownItems[port].PerformClick();
                compose.Text = text;
                Field<Button>(window, "sendButton").PerformClick();
                // A draft typed after sending must survive picking the port again, as the check on
                // compose.Text confirms.
                compose.Text = "draft";
                // The echo comes in while the same port is chosen again.
                Thread.Sleep(100);
                ports.DropDownItems[port].PerformClick();
                // The window shows what it sent, then the port's echo of it.
                for (int i = 0; i < 100 && list.Items.Cast<string>().Count(line => line == text) < 2; i++)
                {
                    // The window runs on this test thread, so DoEvents lets it handle pending
                    // messages while the loop waits up to about 2 s for the line to appear twice.
                    Application.DoEvents();
                    Thread.Sleep(20);
                }
                Assert.AreEqual(2, list.Items.Cast<string>().Count(line => line == text));
                Assert.AreEqual("draft", compose.Text);
                // Clearing the list keeps the count of two for each port separate.
                Field<ToolStripButton>(window, "clearListButton").PerformClick();
            }
            // The label comes from port 1, the last port chosen.
            StringAssert.EndsWith("Blade Format serial", ports.Text);
            // The item name is the baud-rate constant, and the button text gives the plain rate.
            rates.DropDownItems["CL_BAUDRATE_921600"].PerformClick();
            Assert.AreEqual("Baud Rate: 921600", rates.Text);
            window.Close();
        }

        static T Field<T>(SimpleComUI window, string name)
        {
            // If the field name is wrong, GetField returns null and the call throws
            // NullReferenceException.
            return (T)typeof(SimpleComUI).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window);
        }
    }
}
