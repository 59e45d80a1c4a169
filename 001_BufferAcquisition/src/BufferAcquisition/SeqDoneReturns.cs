/*
 * Results of waiting for a sequence or a frame; 0 means success in both, and the codes of the two
 * enums never overlap.
 */
namespace BufferAcquisition
{
    /// <summary>
    /// Return type for WaitForSequenceDone functions
    /// </summary>
	public enum SeqDoneReturns
	{
        SequenceCaptured = 0,
        AcqusitionAborted= 65537,
        AcqusitionStopped= 65538,
        CleanupCalled    = 65543
	}
    public enum WaitFrameDoneReturns
    {
        FrameAcquired    = 0,
        /// <summary>
        /// Here Stopped is numerically below Aborted, the reverse of SeqDoneReturns.
        /// </summary>
        AcqusitionStopped= 65544,
        AcqusitionAborted= 65545,
        CleanupCalled    = 65546
    }
}
