namespace BufferAcquisition
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// This class will have all the circularbuffers related management
    /// </summary>
    internal class CirManagement
    {
        #region Private members
        /// <summary>
        /// A Board Reference
        /// </summary>
        private Board m_Board;
        #endregion Private Members

        /// <summary>
        /// Default Constructor
        /// </summary>
        /// <param name="board">board object</param>
        public CirManagement(Board board)
        {
            // Store the board
            m_Board = board;
        }

        /// <summary>
        /// Get the Buffer Queue Size..This is the total number of buffers that are available with the board object
        /// Used only in the case of Circular Buffer Acquisition
        /// </summary>
        /// <returns>Number of buffers queued to the Frame Grabber</returns>
        public UInt32 GetBufferQueueSize()
        {
            // Throws before the driver is queried if the board is not open or not set up, so
            // callers never read a queue size from an unopened board.
            m_Board.AcqEngine.CheckBrdOpenAndSetup();
            return m_Board.BufferInterface.GetBufferQueueSize();
        }

        /// <summary>
        /// Set Buffer Status..Each buffer such as WHITE,BLACK and GREY can have a status and this 
        /// status can be set using this method. Please view technical manual for detailed explanation
        /// </summary>
        /// <param name="bufferNumber">Number of the buffer</param>
        /// <param name="status">Status of the buffer <see cref="BufferStatus"/></param>
        /// <returns>Buffer Status as set by user </returns>
        public UInt32 SetBufferStatus(UInt32 bufferNumber, BufferStatus status)
        {                 
            // The range is zero-based, so a board set up with 10 buffers accepts buffer numbers 0
            // to 9 and rejects 10.
            if (bufferNumber >= m_Board.AcqEngine.NumberOfBuffers)
            {
                throw new ArgumentException("Buffer number is greater than the number of buffers allocated.",
                                            "bufferNumber");
            }
            
            // The range check comes first, so a bad buffer number is reported as an argument error
            // even when the board is closed.
            m_Board.AcqEngine.CheckBrdOpenAndSetup();

            // The status enum is passed to the driver as its raw unsigned value, and the value
            // returned is whatever the driver reports.
            try { return m_Board.BufferInterface.SetBufferStatus(bufferNumber, (UInt32)status); }
            catch (ApplicationException aEx) { throw aEx; }
        }

        /// <summary>
        /// Get Buffer Status..Each buffer such as WHITE,BLACK and GREY can have a status and this 
        /// status can be retrieved by calling this method. Please view technical manual for detailed 
        /// explanation
        /// </summary>
        /// <param name="bufferNumber">Number of the buffer</param>
        /// <returns>Status of the buffer</returns>
        public CirBufferStatus GetBufferStatus(UInt32 bufferNumber)
        {        
            // Same zero-based bound as SetBufferStatus: buffer numbers from NumberOfBuffers upward
            // throw before any board check.
            if (bufferNumber >= m_Board.AcqEngine.NumberOfBuffers)
            {
                throw new ArgumentException("Buffer number is greater than the number of buffers allocated.",
                                            "bufferNumber");
            }
            
            m_Board.AcqEngine.CheckBrdOpenAndSetup();

            // The raw driver value is cast to CirBufferStatus unchecked, so a value with no
            // matching member still comes back as that enum type.
            try { return (CirBufferStatus)m_Board.BufferInterface.GetBufferStatus(bufferNumber); }

            catch (ApplicationException aEx) { throw aEx; }
        }
    }
}
