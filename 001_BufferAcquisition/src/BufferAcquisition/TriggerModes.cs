/*
 * Trigger mode and polarity codes; they are not bits, and 0 matches no TriggerModes member.
 */
namespace BufferAcquisition
{
	public enum TriggerModes
	{
        FreeRun            = 1,
        OneShot            = 2,
        AcquisitionCommand = 3,
        ContinuousData     = 5,
        OneShotStartStop   = 21
	}
    public enum TriggerPolarity
    {
        AssertedHigh = 30,
        AssertedLow  = 31
    }
}
