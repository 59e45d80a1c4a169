using System;
using System.Linq;

namespace BufferAcquisition
{
    /// <summary>
    /// Class handler for all the acquisition that required buffer sequences capture.
    /// This is mainly used with SetSeqSettings function from MIL which allows capturing a frame sequence to the sequence buffer
    /// </summary>
    public class SequenceAcquisition : BufferedAcquisition
    {
        public SequenceAcquisition()
        {
            // The sequence interface is created first because the board, version and file helpers
            // all take it and must share this one instance.
            ManageBufInterface = new ManagedSequence();
            BoardInstance = new Board(ManageBufInterface);
            this.Version = new Version(ManageBufInterface);
            this.FileIO = new FileIO(ManageBufInterface);
        }
        /// <summary>
        /// The finalizer runs Cleanup before Close, on the finalizer thread, whenever the object is
        /// collected.
        /// </summary>
        ~SequenceAcquisition()
        {
            this.Cleanup();
            this.Close();
        }

        /// <summary>
        /// Returns the engine's result unchanged; a nonzero value names why the wait ended without
        /// a full sequence.
        /// </summary>
        public override SeqDoneReturns WaitForSequenceDone(uint timeout)
        {
            return BoardInstance.AcqEngine.WaitForSequenceDone(timeout);
        }
        /// <summary>
        /// Frames are counted from startFrame; for example startFrame 2 with numberOfFrames 5
        /// covers frames 2 through 6.
        /// </summary>
        public override void SetSeqSettings(uint startFrame, uint numberOfFrames)
        {
            BoardInstance.BufferInterface.SequenceSettings(startFrame, numberOfFrames);
        }
        public override uint GetCurrentFrameAcquired()
        {
            return BoardInstance.BufferInterface.GetCurrentFrameAcquired();
        }
        public override BufferInfo GetBufferInfo(uint bufferNumber)
        {
            return BoardInstance.AcqEngine.GetBufferInfo(bufferNumber);
        }
        public override void ClearBufferInfo()
        {
            BoardInstance.AcqEngine.ClearBufferInfo();
        }
    }
}
