/*
 * Tests DispSurf's right-click menu by clicking items that are found by their text inside the
 * private contextMenuStrip1, reached through reflection. It checks that zoom sets Zoom and
 * AutoScrollMinSize. It checks that a new image of the same size triggers a redraw. It checks that
 * each palette item rewrites the palette of the 8-bit indexed image that is shown.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NUnit.Framework;
using SelsaTro.DisplaySurface;

namespace BufferAcquisitionTests
{
    /// <summary>DispSurf's right-click menu, its items found by the texts a user reads.</summary>
    [TestFixture]
    public class DispSurfTests
    {
        /// <summary>
        /// Menu and item are matched by their displayed text, for example "Zoom" then "200%".
        /// </summary>
        static void Click(DispSurf display, string menu, string item)
        {
            // If the private field is renamed, GetField returns null and this line throws.
            ContextMenuStrip strip = (ContextMenuStrip)typeof(DispSurf).GetField("contextMenuStrip1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(display);
            // Single throws when no item, or more than one item, has the text.
            ToolStripMenuItem sub = strip.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == menu);
            sub.DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == item).PerformClick();
        }

        [Test]
        public void TestZoomSetsScrollSize()
        {
            DispSurf display = new DispSurf();
            display.Image = new Bitmap(256, 100, PixelFormat.Format8bppIndexed);
            Click(display, "Zoom", "200%");
            Assert.AreEqual(2.0F, display.Zoom);
            // A 256x100 image at 200% gives 512x200.
            Assert.AreEqual(new Size(512, 200), display.AutoScrollMinSize);
            Click(display, "Zoom", "5%");
            // At 5%, 256 × 0.05 = 12.8 becomes 13, and 100 × 0.05 = 5.
            Assert.AreEqual(new Size(13, 5), display.AutoScrollMinSize);
            bool redrawn = false;
            display.CreateControl();
            display.Invalidated += (sender, e) => redrawn = true;
            // The size is unchanged, so the test proves that an image swap alone triggers
            // Invalidated.
            display.Image = new Bitmap(256, 100, PixelFormat.Format8bppIndexed);
            Assert.IsTrue(redrawn, "a new image of the same size is drawn");
        }

        [Test]
        public void TestPalettes()
        {
            DispSurf display = new DispSurf();
            // A palette chosen before any image exists is not applied to the image assigned
            // afterwards, whose entry 100 stays (100,100,100).
            Click(display, "Palette", "Rainbow");
            display.Image = new Bitmap(16, 16, PixelFormat.Format8bppIndexed);
            Assert.AreEqual(Color.FromArgb(100, 100, 100), display.Image.Palette.Entries[100], "no image, no change");
            // Parallel arrays: the item clicked, the palette entry checked and the colour expected
            // there.
            string[] items = { "Rainbow", "Inverted Gray", "Contours", "Color Bits", "Gray Scale" };
            int[] entries = { 100, 0, 40, 6, 7 };
            Color[] colors = { Color.FromArgb(0, 255, 111), Color.FromArgb(255, 255, 255), Color.FromArgb(40, 64, 80), Color.FromArgb(0, 254, 252), Color.FromArgb(7, 7, 7) };
            for (int i = 0; i < items.Length; i++)
            {
                // Each click rewrites the current image's palette; Gray Scale comes last and sets
                // entry 7 to (7,7,7).
                Click(display, "Palette", items[i]);
                Assert.AreEqual(colors[i], display.Image.Palette.Entries[entries[i]], items[i]);
            }
        }
    }
}
