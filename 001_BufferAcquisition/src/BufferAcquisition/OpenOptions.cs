/*
 * Board open option bits, combined by OR.
 */
namespace BufferAcquisition
{
	public enum OpenOptions
	{
        Initialize       = 1,
        Exclusive        = 2,
        NoIntThread      = 4,
        NoCameraOpen     = 8,
        NoAlreadyOpenMess= 32,
        NoOpenErrorMess  = 64,
        /// <summary>
        /// 224 is 128+64+32, so it already includes the NoAlreadyOpenMess and NoOpenErrorMess bits.
        /// </summary>
        SecondProcessOpen= 224,
        AllowTwoOpens    = 256,
        NoPoCLChange     = 512,
        PoCLUpOnly       = 1024,
        PoCLCycle        = 2048,
        /// <summary>
        /// 4320 is 4096 plus 224, so it includes every bit of SecondProcessOpen.
        /// </summary>
        SerialPortOpen   = 4320,
        NoCxpInit        = 8192
	}
}
