/*
 * File write option bits from 2 to 16384, each distinct and combinable by OR, as SwapRGB|BottomUp
 * giving 10; Default (0) sets none.
 */
namespace BufferAcquisition
{
	public enum WriteOptions
	{
		Default=0,
        SwapRGB                  = 2,
        Pack32To24Bit            = 4, 
        BottomUp                 = 8,
        OverwriteFile            = 16,
        /// <summary>
        /// The AFPDF options are independent bits, so the type does not stop several being set
        /// together.
        /// </summary>
        AFPDF16Files             = 32,
        AFPDF128Files            = 64,
        AFPDF1024Files           = 128,
        TwoXMode                 = 256,
        UnpackPixels             = 512,
        UnpackPixelsNoSwap       = 1024,
        AsyncWrite               = 2048,
        TopDown                  = 4096,
        Transpose                = 8192,
        SwapBuf                  = 16384
	}
}
