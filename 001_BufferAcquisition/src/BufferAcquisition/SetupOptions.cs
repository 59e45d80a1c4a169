/*
 * Setup option bits; apart from Default each is a distinct power of two, listed out of numeric
 * order, so they combine by OR, as UseStopCmd|OverwriteBuffer giving 9.
 */
namespace BufferAcquisition
{
	public enum SetupOptions
	{
        Default            = 0,
        AbortMissedFrame   = 32,
        DisableAqErrorSig  = 64,
        InvertEvenFrames   = 256,
        InvertOddFrames    = 512,
        OnlyOddLines       = 1024,
        OnlyEvenLines      = 2048,
        UseStopCmd         = 1,
        OverwriteLimit     = 2,
        SkipMissedFrames   = 4,
        OverwriteBuffer    = 8,
        UserProvidedBuffers= 16,
        DisableFirstCounter= 128,
        DisableLastCounter = 4096
	}
}
