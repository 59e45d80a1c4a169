/*
 * Generates 256-entry color tables for 8-bit indexed images. It borrows the palette object from a
 * 1x1 indexed bitmap, and each Set method overwrites every entry with one scheme (gray, inverted
 * gray, rainbow, contours, color bits or random). The entries are changed in place, so a caller
 * must assign Palette to an image again before the new colors show.
 */
using System.Drawing;
using System.Drawing.Imaging;

namespace SelsaTro.DisplaySurface
{
    public class BFColorPalette
    {
        //
        // Constructors
        //
        public BFColorPalette()
        {
            // ColorPalette has no public constructor, so a throwaway 1x1 8bpp indexed bitmap
            // supplies a palette with 256 entries.
            m_Image = new Bitmap(1, 1, PixelFormat.Format8bppIndexed);
            m_Palette = m_Image.Palette;
            SetGrayScalePalette();
        }

        //
        // Accessors
        //
        public ColorPalette Palette
        { 
            get { return m_Palette; }
            // Replacing the palette means later Set calls rewrite the entries of the assigned
            // object instead.
            set {m_Palette = value; }
        }
        
        //
        // Palette services
        //
        public void SetGrayScalePalette()
        {
            for (int i = 0; i < 256; i++)
            {
                m_Palette.Entries[i] = Color.FromArgb(255, i, i, i);
            }

        }
        public void SetInvertedGrayPalette()
        {
            for (int i = 0; i < 256; i++)
            {
                m_Palette.Entries[i] = Color.FromArgb(255, 255 - i, 255 - i, 255 - i);
            }
        }
        public void SetRainbowPalette()
        {
            int index;
            int section;
            int r;
            int g;
            int b;

            for (index = 0; index < 256; index++)
            {
                section = index / 64;
                // The 64 indices of each quarter map to 0..252 in steps of 4; index 100 is in
                // section 1 with rem 144, giving r 0, g 255, b 111.
                int rem = 256 * (index % 64) / 64;
                switch (section)
                {
                    case 0:
                        r = 0; g = rem; b = 255;
                        break;
                    case 1:
                        r = 0; g = 255; b = 255 - rem;
                        break;
                    case 2:
                        r = rem; g = 255; b = 0;
                        break;
                    case 3:
                        r = 255; g = 255 - rem; b = 0;
                        break;
                    default:
                        b = g = r = 0;
                        break;
                }
                m_Palette.Entries[index] = Color.FromArgb(255, r, g, b);
            }
        }
        public void SetContoursPalette()
        {
            for (int i = 0; i < 256; i++)
            {
                // Red ramps with the index, green repeats a 0..248 ramp every 32 entries and blue
                // a 0..254 ramp every 128; index 40 gives (40, 64, 80).
                m_Palette.Entries[i] = Color.FromArgb(255, i, (i % 32) << 3, (i % 128) << 1);
            }
        }
        public void SetColorBitsPalette()
        {
            for (int i = 0; i < 256; i++)
            {
                // Bits 0, 1 and 2 of the index switch on red, green and blue, repeating every 8
                // entries; after masking, green is 254 and blue 252, so index 6 gives (0, 254,
                // 252).
                m_Palette.Entries[i] = Color.FromArgb(255, 255 & 255 * (i & 1), 255 & 255 * (i & 2), 255 & 255 * (i & 4));
            }
        }
        public void SetRandomPalette()
        {
            System.Random rnd = new System.Random();
            for (int i = 0; i < 256; i++)
            {
                // Next has an exclusive upper bound, so each component lies in 0..254.
                m_Palette.Entries[i] = Color.FromArgb(255, rnd.Next(0,255), rnd.Next(0,255), rnd.Next(0,255));
            }
        }

        //
        // Private data members
        //
        private ColorPalette m_Palette;
        private Image m_Image;
    }
}
