using System;

namespace BufferAcquisition
{
    /// <summary>
    /// Buffered acquisition that uses a <see cref="ManagedCircular"/> object, so the buffers are used as a circular buffer.
    /// </summary>
    public class CircularAcquisition : BufferedAcquisition 
    {
        /// <summary>
        /// Constructor of a circular acquisition that uses ManagedCircular.
        /// </summary>
       public CircularAcquisition()
       {
            // The four parts are built in this order because Board, Version and FileIO all take
            // the buffer interface made first.
            ManageBufInterface = new ManagedCircular();
            BoardInstance = new Board(ManageBufInterface);
            Version = new Version(ManageBufInterface);
            FileIO = new FileIO(ManageBufInterface);
       }

       /// <summary>
       /// Finalizer that cleans up the buffers and closes the board.
       /// </summary>
       ~CircularAcquisition()
       {
           // Runs on the finalizer thread; Close itself calls Cleanup again, so Cleanup must
           // handle being called twice.
           Cleanup();
           Close();
       }

        /// <summary>
        /// Sets how frames are handled that would overwrite unprocessed frames.
        /// </summary>
        /// <param name="overwriteMethod"> type of overwriting method </param>
        public override void SetOverwriteMethod(OverwriteMethod overwriteMethod)
        {
            BoardInstance.AcqEngine.SetOverwriteMethod(overwriteMethod);
        }

        /// <summary>
        /// Retrieves the number of Ready_To_Use Ring buffer elements that are present in the queue.
        /// </summary>
        /// <returns></returns>
        public override uint GetBufferQueueSize()
        {
            // Counts only buffers marked ready to use in the ring.
            return BoardInstance.AcqEngine.CirManagment.GetBufferQueueSize();
        }

        /// <summary>
        /// Changes the status of a buffer.
        /// </summary>
        /// <param name="bufferNumber"></param>
        /// <param name="status"> type of buffer status: READY_TO_USE or TO_BE_SKIPPED </param>
        /// <returns></returns>
        public override uint SetBufferStatus( uint bufferNumber, BufferStatus status)
        {
            return BoardInstance.AcqEngine.CirManagment.SetBufferStatus( bufferNumber, status);
        }

        /// <summary>
        /// Gets whether the buffer if ready to use or to be skipped.
        /// </summary>
        /// <param name="bufferNumber"></param>
        /// <returns> <see cref="CirBufferStatus"/></returns>
        public override CirBufferStatus GetBufferStatus(uint bufferNumber)
        {
            return BoardInstance.AcqEngine.CirManagment.GetBufferStatus( bufferNumber);
        }
    }
}
