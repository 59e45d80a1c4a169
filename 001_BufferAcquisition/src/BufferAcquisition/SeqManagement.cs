using System;
namespace BufferAcquisition
{
	/// <summary>
	/// Sequence mode wrapper. Both calls require an open board that is set up, so a sequence can
	/// only be prepared after buffers exist.
	/// </summary>
	internal partial class SeqManagement
	{
		Board m_Board;

		public SeqManagement(Board board)
		{
			m_Board = board;
		}
		/// <summary>
		/// <p>Initializes a sequence of frame(s) that are to be acquired. The buffer list is made up list of
		/// buffers indicies that are automatically acquired based the number of buffers and positions in the list.
		/// Allows for ability to perform multiple 'single' shots and zero or more times. Sequence processing
		/// is NOT allowed while in circular processing mode.</p>
		/// <p>Called by the user before acquisition and can be called after each sequence complete.</p>
		///<p> Example 1: playing a sequence between buffer 0 and buffer 4 an infinite number of times:</p>
		///<blockquote>
		///		// setup the buffer lists to play buffer 0 - buffer 4 in that 'sequence'.
		///		uinteger[] bufferList;
		///		bufferList = new uint[4];
		///		bufferList[0] = 0; bufferList[1] = 1; bufferList[2] = 2; bufferList[3] = 3, bufferList[4] = 4;
		///
		///		// now init the sequence
		///		brd.AcqEngine.SeqManagment.InitSeqeunce(bufferList, HELPER_INFINITE);
		///</blockquote>
		///<p> Example 2: Exposing camera for an increasing amount of time. </p>
		///<blockquote>
		///		// Camera initally setup for a 10 ms exposure time. You can expose for 10ms, 20ms, 30ms, 40ms, 50ms each by doing:
		///
		///		// set up the buffer lists, in this case we only want 1 buffer.
		///		uinteger[] bufferList;
		///		bufferList = new uint[1];
		///
		///		// loop for each exposure time.
		///		for (int i = 0; i < 5; i ++)
		///		{
		///			// just grab 'buffer 0'
		///			bufferList[0] = 0;
		///		
		///			// initialize the sequence.
		///			brd.AcqEngine.SeqManagment.InitSeqeunce(bufferList, 1);
		///
		///			// make this exposure shot.
		///			brd.AcqEngine.StartAcquisition(0);
		///
		///			// update the exposure time for next time.
		///			ManagedBufferInterface.CamStrobe.ExposureTime += 10;
		///		}
		///</blockquote>
		///<p> Example 3: acquiring 10 images, and saving them to disk.
		///<blockquote>	
		///		//allocate the buffers.
		///		brd.AcqEngine.Setup(10, ManCamRecordOptions.None);
		///		
		///		// set up the buffer lists, in this case we only want 1 buffer.
		///		uinteger[] bufferList;
		///		bufferList = new uint[10];
		///		for(int i = 0; i < 10; ++i)
		///		{
		///			bufferList[i] = i;
		///		}
		///
		///		// initialize the sequence.
		///		brd.AcqEngine.SeqManagment.InitSequence(bufferList, 1);
		///
		///		// acquire the frames - we already have the buffer allocated we don't need to call
		///		// StartAcquisition.
		///		brd.AcqEngine.AcquisitionError.WaitForError();
		///
		///		// save the images to disk
		///		uint tiffBufID, dataOffsetBytes; double xResolution, yResolution;
		///
		///		// arbitrary DPI
		///		xResolution = 90.0; yResolution = 90.0;
		///
		///		// create a tiff from the buffer
		///		brd.AcqEngine.CreateTiffBufferImage(0, out tiffBufID, out dataOffsetBytes, xResolution, yResolution);
		///
		///		// write it to disk
		///		brd.AcqEngine.SaveTiff(0, TifFileLocations.Disk, TiffCompressions.None, "test.tif");
		///
		///		// close tiff
		///		brd.AcqEngine.CloseTiffBufferImage(0);
		///
		///		// close down the board
		///		brd.AcqEngine.Cleanup();
		///</blockquote>
		/// </summary>
		/// <param name="BufferList">Buffer index's for the final acquired sequence.</param>
		public void InitSequence(UInt32[] BufferList)
		{
			m_Board.AcqEngine.CheckBrdOpenAndSetup();

			// Each entry in the list is a buffer index and must be below NumberOfBuffers. The list
			// is passed through unchecked, so an out-of-range index is reported by the buffer
			// interface, not here.
			m_Board.BufferInterface.InitSeq(BufferList);
		}
		/// <summary>
		/// Use this function to wait until the sequence has completed or the timeout has been reached. 
		/// This function goes hand in hand with GetBufferData, calling GetBufferData does not increment
		/// the internal sequence counters.
		/// </summary>
		/// <param name="timeout">The value to wait for the frame to complete, in milliseconds TIMEOUT_INFINITE
		/// means wait until the frame has been acquired.</param>
		/// <returns></returns>
		public SeqDoneReturns WaitForSequenceDone(uint timeout)
		{
			m_Board.AcqEngine.CheckBrdOpenAndSetup();

			try
			{
				// Unlike AcqusitionEngine.WaitForSequenceDone, this does not catch
				// TimeoutException separately, but the exception still propagates unchanged.
				return (SeqDoneReturns)m_Board.BufferInterface.WaitForSequenceDone(timeout);
			}
			catch (ApplicationException ex)
			{
				throw ex;
			}
		}
	}

}
