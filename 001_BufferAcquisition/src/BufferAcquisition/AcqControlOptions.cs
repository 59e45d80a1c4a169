/*
 * Acquisition control codes, each a separate bit, so Wait|ControlCounterUpdate gives 1280.
 */
namespace BufferAcquisition
{
	public enum AcqControlOptions
	{
		Wait  = 256,
		Async = 512,
		ControlCounterUpdate = 1024
	}
}
