namespace BufferAcquisition
{
    using System;

    /// <summary>
    /// This class will have all the sequence related management
    /// </summary>
    internal partial class SeqManagement
    {
        #region Data handling methods


        /// <summary>
        /// Can be used to change the acquisition sequence settings..This call will affect the 
        /// sequece already setup..Should be called only if the board is already open and 
        /// the board is setup
        /// </summary>
        /// <param name="startFrame">The new start frame</param>
        /// <param name="numberOfFrames">New number of frames to collect in a sequence.This
        /// is the total number of frames during the whole sequence </param>
        public void SetSeqSettings(UInt32 startFrame, UInt32 numberOfFrames)
        {
            // Throws if the board is not open and set up, so new sequence settings only ever apply
            // to an existing sequence.
            m_Board.AcqEngine.CheckBrdOpenAndSetup();
            try
            {
                // Range errors on the start frame or frame count come from the buffer interface as
                // ArgumentOutOfRangeException.
                m_Board.BufferInterface.SequenceSettings(startFrame, numberOfFrames);

            }
            catch (ArgumentOutOfRangeException argEx) { throw argEx; }
            catch (ApplicationException apEx) { throw apEx; }
        }

        /// <summary>
        /// Gets the current frame number acquired by the board.This interface should be used only in
        /// the case of software triggered acquisitions.A frame will be incremented as the board has
        /// recived the frame trigger for that particular frame
        /// </summary>
        /// <returns>Frame number >= 0.!!!!!0 indicates first frame</returns>
        public UInt32 GetCurrentFrameAcquired()
        {
            // Numbering is zero-based: a return of 0 means the first frame has been acquired.
            m_Board.AcqEngine.CheckBrdOpenAndSetup();
            return m_Board.BufferInterface.GetCurrentFrameAcquired();
        }

        #endregion Data handling methods
    }
}
