using System;
namespace BufferAcquisition
{
	/// <summary>
	/// Error-queue wrapper. Every call requires an open board that is set up, including the text
	/// and dialog lookups that only take an error code.
	/// </summary>
	internal class AcquisitionError
	{
		Board m_Board;
		
		public AcquisitionError(Board board)
		{
			m_Board = board;
		}

		#region IAcquisitionError Members
		/// <summary>
		/// <p>Monitor the frame state machine for errors until the acquisition has completed. The acquisition
		/// errors all run at a 1 second update interval.</p>
		/// <p>The errors are:</p>
		/// <list type="bullet">
		///		<item>Trigger Overrun Error</item>
		///		<item>Frame Cycle Too Short (&lt; camera file's frame cycle time).</item>
		///		<item>Done Queue Overflow Error</item>
		///		<item>Corrupted Camera File</item>	
		/// </list>
		/// <p>The will be another error if an acquisition has been started on a brd that has not been setup. This should not occur if normal acquisition
		/// procedure is followed.</p>
		/// <note type="implementnote">The errors must be processed immediately and the return necessary value to 
		/// free up the error (even if it already been handled)
		/// and when it has passed the 1 second update. For example if a trigger overrun error occurs, inside this
		/// function you must call ClearError(0x0502)
		/// If another trigger overrun error occurs it will not be updated until a full second has passed since the first
		/// call to ClearError.</note>
		/// <p>This function should be called after a call to StartAcquisition for seqeunce based acquisitions to aid in error tracking.</p>
		/// </summary>
		/// <returns>Return code of type uint. If no error occured then ErrorCode = 0, if a parameter error has occurred for
		/// an API 'helper' routine the ErrorCode = ApiInterface.HELPER_ERROR_PARM, all other errors aree returned as they
		/// occurred. See the ME3 API Reference Manual for more detail errors HTML docuemnt should be hyper-linked within this
		/// documentation.</returns>
		public uint WaitForError()
		{
			m_Board.AcqEngine.CheckBrdOpenAndSetup();
			try
			{
				// This blocks until an error is raised or the acquisition completes. A return
				// value of 0 means no error occurred.
				return m_Board.BufferInterface.WaitForError();
			}
			catch (ApplicationException ex)
			{
				throw ex;
			}
		}
		/// <summary>
		/// <p>Retrieves a specific error out of the error queue.</p>
		/// <p> The following errors are for general acquisition:</p>
		/// <list type="bullet">
		///		<item>ME_ERR_ACQ_PARM (0x0501) : Invalid acquisition parameters</item>
		///		<item>ME_ERR_TRIGGER_OVERRUN (0x0502) : Trigger overrun error</item>
		///		<item>ME_ERR_FRAME_TOO_SHORT (0x0503) : Frame cycle too short error</item>
		///  	<item>ME_ERR_QUEUE_OVERFLOW (0x0504) : Acquisition queue overflow error</item>
		///  	<item>ME_ERR_BUFFER_MISSED (0x0505) : Not used</item>
		///  	<item>ME_ERR_CAM_FILE (0x0506) : Corrupt the camera file</item>
		///  	<item>ME_ERR_TIMEOUT (0x0507) : Timeout Error </item>
		///  	<item>ME_ERR_LAST_BUFFER (0x0508) : Not used </item>
		///  	<item>ME_ERR_BACKGROUND_CORRECT (0x0509) : Background correction error</item>
		/// </list>
		/// <p> The following errors are for sequence acquisition:</p>
		/// <list type="bullet">
		///  <item>ME_ERR_SEQ_ALLOC (0x0520) : Memory allocation error (call to Setup before calling InitSequence)</item>
		///  <item>ME_ERR_SEQ_FORMAT (0x0521) : Sequence format error</item>
		///  <item>ME_ERR_SEQ_TIMEOUT (0x0522) : Frame acquire in sequence timeout error</item>
		///  <item>ME_ERR_SEQ_DONE_QUEUE (0x0523) : Channel queue framedone timeout</item>
		///  <item>ME_ERR_SEQ_RESET (0x0524) : Trigger error</item>
		/// </list>
		/// </summary>
		/// <returns>The error code for the error on the top of the error flag</returns>
		public uint GetErrorCode()
		{
			m_Board.AcqEngine.CheckBrdOpenAndSetup();
			try
			{
				// This reads the error at the top of the queue. Repeated calls can return the same
				// code until it is cleared.
				return (uint)m_Board.BufferInterface.GetError();
			}
			catch (ApplicationException ex)
			{
				throw ex;
			}
		}
		/// <summary>
		/// Retrieves a the error text for the specific error. This function throws an exception
		/// if an invalid error code is passed in.
		/// </summary>
		/// <param name="errorCode">Error code from which to retrieve the error text.</param>
		/// <returns>String containing the error text associated with the passed in error code</returns>
		public string GetErrorText(uint errorCode)
		{
			m_Board.AcqEngine.CheckBrdOpenAndSetup();
			try
			{
				// Out-of-range codes surface as ArgumentOutOfRangeException, and a failed lookup
				// as ArgumentNullException. Both are rethrown unchanged.
				return m_Board.BufferInterface.GetErrorText(errorCode);
			}
			catch (ApplicationException ex)
			{
				throw ex;
			}
			catch (ArgumentOutOfRangeException ex)
			{
				throw ex;
			}
			catch (ArgumentNullException ex)
			{
				throw ex;
			}
		}
		/// <summary>
		/// Retrieves a the error text, and an optional dialog for the specific error depending on the current
		/// mode. The board must first be opened before calling this function. Throws an exception
		/// if an invalid error code is passed in.
		/// </summary>
		/// <param name="errorCode">Error code from which to retrieve the error text.</param>
		/// <returns>User selectable ok, or retry. error code</returns>
		public uint ShowErrorDialog(uint errorCode)
		{
			m_Board.AcqEngine.CheckBrdOpenAndSetup();
			try
			{
				// The dialog may wait for user input, so this can block the calling thread.
				return m_Board.BufferInterface.ShowErrorDialog(errorCode);
			}
			catch (ArgumentOutOfRangeException ex)
			{
				throw ex;
			}
		}
		#endregion		
	}

}
