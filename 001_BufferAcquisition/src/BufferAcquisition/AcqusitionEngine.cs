using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;

namespace BufferAcquisition
{
	/// <summary>
	/// The acqusition engine of the buffer interface. The acquisition engine contains
	/// all of the acquisition functionality and the sequence and circular functionality.
	/// </summary>
	internal class AcqusitionEngine
	{
		/// <summary>Board object associated with the AcqusitionEngine</summary>
		Board m_Board;
		/// <summary>The acquisition engine is setup for frame acquisition</summary>
		bool m_IsSetup;
		/// <summary>The acquisition engine's number of buffers</summary>
		uint m_NumBuffers;

		/// <summary>AcquisitionError object associated with the AcqusitionEngine</summary>
		AcquisitionError m_AcqError;
		/// <summary>SeqManagement object associated with the AcqusitionEngine</summary>
		SeqManagement m_SeqMgnt;
		/// <summary>AcqTrigger object associated with the AcqusitionEngine</summary>
		AcqTrigger m_Trigger;
		/// <summary>CirManagement object associated with the AcqusitionEngine</summary>
		CirManagement m_CirMgnt;
		
		/// <summary>
		/// The setup options apply at the next Setup call and can only be changed while the engine
		/// is not set up. The SetupOptions setter enforces this.
		/// </summary>
		SetupOptions m_Options;
		/// <summary>Handles that keep the caller's byte arrays pinned from Setup until Cleanup.</summary>
		List<GCHandle> m_Pinned = new List<GCHandle>();
		
		/// <summary>
		/// Constructor for the AcqusitionEngine, creates the AcquisitionError, SeqManagement,
		/// AcqTrigger, and CirManagement objects.
		/// </summary>
		/// <param name="board">Board object that is associated with the acquisition engine</param>
		public AcqusitionEngine(Board board)
		{
			// The state starts as not set up with zero buffers. Every buffer-index check compares
			// against m_NumBuffers, so it must stay 0 until a Setup succeeds.
			m_Board = board;
			m_IsSetup = false;
			m_NumBuffers = 0;
			// The helper objects hold the board, not this engine, and reach the engine back
			// through Board.AcqEngine. Board builds the engine last in its constructor so that
			// property is valid when they need it.
			m_AcqError = new BufferAcquisition.AcquisitionError(m_Board);
			m_SeqMgnt = new BufferAcquisition.SeqManagement(m_Board);
			m_Trigger = new BufferAcquisition.AcqTrigger(m_Board);
			m_CirMgnt = new BufferAcquisition.CirManagement(m_Board);
			m_Options = SetupOptions.Default;
		}
		/// <summary>
		/// Use this function to setup the ME3 for acquisition of frames. The ME3 will allocate
		/// the frame buffers locally. The throws ArugmentExceptions if the board has already
		/// been setup for acquisition, or if the board has not been opened yet.
		/// </summary>
		/// <param name="numberOfBuffers"># of buffers to allocate.</param>
		public void Setup(uint numberOfBuffers)
		{
			// throws exception.
			ValidateSetupBrdStatus();

			// call the buffer interface's method.
			try
			{
				// The count and the setup flag are recorded only after the interface call returns.
				// A throwing Setup therefore leaves the engine not set up and Setup can be
				// retried.
				m_Board.BufferInterface.Setup(numberOfBuffers,(uint) m_Options);
				m_NumBuffers = numberOfBuffers;
				m_IsSetup = true;
			}
			catch (OutOfMemoryException ouofmex)
			{
				throw ouofmex;
			}
			catch (ArgumentException argex)
			{
				throw argex;
			}
			catch (ApplicationException appex)
			{
				throw appex;
			}
		}
		/// <summary>
		/// Use this function to setup the ME3 for acquisition of frames. The ME3 will allocate
		/// the frame buffers locally and use the alignment passed in the parameters. The throws
		/// ArugmentExceptions if the board has already been setup for acquisition, or the
		/// the board has not been opened yet.
		/// </summary>
		/// <param name="numberOfBuffers"># of buffers to allocate.</param>
		/// <param name="alignment">the byte alignment for each buffer</param>
		public void Setup(uint NumberOfBuffers, uint Alignment)
		{
			// throws an exception
			ValidateSetupBrdStatus();

			// the alignment has to be a power of 2.
			if ((Alignment & (Alignment - 1)) != 0)
			{
				// The test clears the lowest set bit. For example, 64 & 63 is 0 and passes, while
				// 48 & 47 is 32 and fails. An Alignment of 0 gives 0 & 0xFFFFFFFF, which is 0, so
				// 0 also passes.
				throw new ArgumentException("Alignment parameter is not a power of 2.", "Alignment");
			}

			// call the buffer interface method.
			try
			{
				m_Board.BufferInterface.Setup(NumberOfBuffers,(uint) m_Options,Alignment);
				m_NumBuffers = NumberOfBuffers;
				m_IsSetup = true;
			}
			catch (OutOfMemoryException ouofmex)
			{
				throw ouofmex;
			}
			catch (ArgumentException argex)
			{
				throw argex;
			}
			catch (ApplicationException appex)
			{
				throw appex;
			}
		}
		/// <summary>
		/// Use this function to setup the ME3 for acquisition of frames. The ME3 will use the
		/// frame buffers passed in to transfer the frames. The throws ArugmentExceptions if the
		/// board has already been setup for acquisition, or the board has not been opened yet.
		/// </summary>
		/// <param name="bufPtrList">List of pointers to the user alloacted buffers</param>
		/// <param name="numberOfBuffers">Number of user buffers</param>
		public unsafe void Setup(List<byte[]> BufPtrList, uint NumberOfBuffers)
		{
			// throws exception
			ValidateSetupBrdStatus();

			// checks the validity of the input parameters
			if (BufPtrList.Count == 0)
			{
				throw new ArgumentException("The buffer pointer list is empty.", "BufPtrList");
			}
			// Extra entries in the list are allowed. Only the first NumberOfBuffers buffers are
			// meant to be used.
			if (BufPtrList.Count < NumberOfBuffers)
			{
				throw new ArgumentException("The number of buffers is bigger than the number of pointers to the buffers.");
			}
			
			// create an array of pointers to each buffer.
			byte*[] ptrs = new byte*[BufPtrList.Count];
			try
			{
				// Each array is pinned by a handle while its fixed block holds it, so it stays at
				// that address until Cleanup frees the handles. An empty byte array in the list
				// makes [0] throw IndexOutOfRangeException, and the finally below frees the
				// handles taken so far.
				for(int i = 0; i < BufPtrList.Count; i++)
				{
					fixed(byte* ptr = &BufPtrList[i][0])
					{
						m_Pinned.Add(GCHandle.Alloc(BufPtrList[i], GCHandleType.Pinned));
						ptrs[i] = ptr;
					}
				}

				// call the managed buffer interface.
				// The pointer table itself is pinned only for the duration of the Setup call.
				fixed(byte** fixPtrs = ptrs)
				{
					m_Board.BufferInterface.Setup(fixPtrs, NumberOfBuffers,(uint) m_Options);
					m_NumBuffers = NumberOfBuffers;
					m_IsSetup = true;
				}
			}
			catch (OutOfMemoryException ouofmex)
			{
				throw ouofmex;
			}
			catch (ArgumentException argex)
			{
				throw argex;
			}
			catch (ApplicationException appex)
			{
				throw appex;
			}
			finally
			{
				if (!m_IsSetup)
					FreePinned();
			}

		}
		
		/// <summary>
		/// Overload for buffers the caller has already placed in unmanaged or pinned memory. The
		/// caller keeps ownership and must keep them valid until Cleanup.
		/// </summary>
		public void Setup(List<IntPtr> BufPtrList, uint NumberOfBuffers)
		{
			ValidateSetupBrdStatus();
			
			// checks the validity of the input parameters
			if (BufPtrList.Count == 0)
			{
				throw new ArgumentException("The buffer pointer list is empty.", "BufPtrList");
			}
			if (BufPtrList.Count < NumberOfBuffers)
			{
				throw new ArgumentException("The number of buffers is bigger than the number of pointers to the buffers.");
			}
			
			// call the managed buffer interface.
			try
			{
				m_Board.BufferInterface.Setup(BufPtrList, NumberOfBuffers,(uint) m_Options);
				m_NumBuffers = NumberOfBuffers;
				m_IsSetup = true;
			}
			catch (OutOfMemoryException ouofmex)
			{
				throw ouofmex;
			}
			catch (ArgumentException argex)
			{
				throw argex;
			}
			catch (ApplicationException appex)
			{
				throw appex;
			}
		}
		/// <summary>
		/// Dealocates the setup on the ME Board. The buffers will be deallocated and
		/// the ME Board will return to an inital state.
		/// </summary>
		public void Cleanup()
		{
			// check if acq has already been setup.
			if (IsSetup)
			{
				// Cleanup on an engine that is not set up does nothing, so it can be called more
				// than once. On failure the engine stays marked as set up.
				try
				{
					m_Board.BufferInterface.Cleanup();
					m_NumBuffers = 0;
					m_IsSetup = false;
					FreePinned();
				}
				catch (ApplicationException ex)
				{
					throw ex;
				}
			}
		}
		/// <summary>Frees the handles that pin the caller's byte arrays.</summary>
		void FreePinned()
		{
			foreach (GCHandle pin in m_Pinned)
				pin.Free();
			m_Pinned.Clear();
		}
		
		/// <summary>
		/// Start the acquisition of frames with the passed in AcqControlOption. throws an
		/// exception if the board is not setup for acquisition, it has been
		/// aborted/stopped, or the acquisition has already been started.
		/// Will not wait until the acquisition has started (unless it has been stopped/aborted)
		/// before returning from this method.
		/// </summary>
		/// <param name="Options">AcqControlOptions to use when acqusition is started.</param>
		public void StartAcquisition(AcqControlOptions Options)
		{
			// ckeck validity to see if it is ok to call start acq.
			CheckBrdOpenAndSetup();

			// Only the open and set-up state is checked here. Whether acquisition is already
			// running is left to the buffer interface, which reports it by throwing
			// InvalidOperationException.
			try
			{
				// start frame acquisition.
				m_Board.BufferInterface.StartAcqusition((uint) Options);
			}
			catch (InvalidOperationException ioex)
			{
				throw ioex;
			}
			catch (TimeoutException touex)
			{
				throw touex;
			}
			catch (ApplicationException apex)
			{
				throw apex;
			}
		}
		/// <summary>
		/// Stop the acquisition of frames with the passed in AcqControlOption. Will wait
		/// the current frame has been acquired (and processed) befroe it returns.
		/// </summary>
		/// <param name="Options">AcqControlOptions to use when acquisition is stopped.</param>
		public void StopAcquisition(AcqControlOptions Options)
		{
			// ckeck validity to see if it is ok to call Stop Acq.
			CheckBrdOpenAndSetup();
			
			// stop the acquisition. Note: will block here until current frame has been
			// acquired and processed.
			try
			{
				// This blocks until the current frame completes, or until the timeout set by
				// SetTimeout expires, in which case it throws TimeoutException.
				m_Board.BufferInterface.StopAcquisition((uint) Options);
			}
			catch (TimeoutException touex)
			{
				throw touex;
			}
			catch (ApplicationException apex)
			{
				throw apex;
			}
		}
		/// <summary>
		/// Abort the acquisition of frames with the passed in AcqControlOption. The
		/// current frame is ignored and will not be put on the processed done queue. Will
		/// wait until the acq has been aborted before returning..
		/// </summary>
		/// <param name="Options">AcqControlOptions to use when acquistion is aborted</param>
		public void AbortAcquisition(AcqControlOptions Options)
		{
			// ckeck validity to see if it is ok to call Abort Acq.
			CheckBrdOpenAndSetup();

			// abort the acq. Note: will block until the acq has been aborted.
			try
			{
				// Unlike Stop, this discards the current frame. It still blocks until the abort
				// completes or the timeout is reached.
				m_Board.BufferInterface.AbortAcquisition((uint) Options);
			}
			catch (TimeoutException touex)
			{
				throw touex;
			}
			catch (ApplicationException apex)
			{
				throw apex;
			}
		}
		/// <summary>
		/// Pause the acquisition of frames with the passed in AcqControlOption. throws an
		/// exception if the acquisition has been aborted or stopped. Will
		/// not wait until the acquisition has started (unless it has been stopped/aborted)
		/// before returning from this method.
		/// </summary>
		/// <param name="Options">AcqControlOptions to use when acqusition is paused.</param>
		public void PauseAcquisition(AcqControlOptions Options)
		{
			// ckeck validity to see if it is ok to call pause acq.
			CheckBrdOpenAndSetup();

			try
			{
				// pause frame acquisition.
				m_Board.BufferInterface.PauseAcquisition((uint) Options);
			}
			catch (InvalidOperationException ioex)
			{
				throw ioex;
			}
			catch (TimeoutException touex)
			{
				throw touex;
			}
			catch (ApplicationException apex)
			{
				throw apex;
			}
		}
		/// <summary>
		/// Resume the acquisition of frames using the passed in AcqControlOption. Throws an
		/// exception if the board is not setup for acquisition, it has been
		/// aborted/stopped.
		/// Will not wait until the acquisition has started (unless it has been stopped/aborted)
		/// before returning from this method.
		/// </summary>
		/// <param name="Options">AcqControlOptions to use when acqusition is resumed.</param>
		public void ResumeAcquisition(AcqControlOptions Options)
		{
			// ckeck validity to see if it is ok to call pause acq.
			CheckBrdOpenAndSetup();

			try
			{
				// resuemd frame acquisition.
				m_Board.BufferInterface.ResumeAcquisition((uint) Options);
			}
			catch (InvalidOperationException ioex)
			{
				throw ioex;
			}
			catch (TimeoutException touex)
			{
				throw touex;
			}
			catch (ApplicationException apex)
			{
				throw apex;
			}
		}
		/// <summary>
		/// Set the timeout counter  for the ME3. This timeout is the number of milliseconds
		/// to wait before the timeout for all calls that wait. For example,
		/// WaitForFrameDone(0xFFFFFFFF), will wait forever for a frame done, but if the acqusition
		/// has been stopped then this function will return after the timeout counter has expired after
		/// the acqusition has been stoped (min. value 3000). Default: Pension - no timeout, PL (SIM) - 3000ms.
		/// </summary>
		/// <param name="timeoutValue">timeout value in ms. </param>
		public void SetTimeout(uint timeoutValue)
		{
			// throws exception if brd is not open.
			if (!m_Board.IsBoardOpen)
			{
				// The timeout needs only an open board, not a setup, so it can be set before
				// Setup.
				throw new InvalidOperationException("Board is not open. Please call the Open method before calling this method.");
			}

			try
			{
				m_Board.BufferInterface.SetAcqTimeout(timeoutValue);
			}
			catch (ApplicationException ex)
			{
				throw ex;
			}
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
			// throws exception if board has not been setup.
			CheckBrdOpenAndSetup();

			try
			{
				// The raw result is cast to SeqDoneReturns without checking, so the enum values
				// must match the interface's return codes.
				return (SeqDoneReturns) m_Board.BufferInterface.WaitForSequenceDone(timeout);
			}
			catch (TimeoutException ex)
			{
				throw ex;
			}
			catch (ApplicationException ex)
			{
				throw ex;
			}
		}
		/// <summary>
		/// Gets the pointer to the frame buffer.
		/// </summary>
		/// <param name="bufferNumber">The number of the buffer to retreive (0 - (numberBuffers - 1)).</param>
		/// <returns>Pointer to the frame buffer.</returns>
		public IntPtr GetBufferPointer(uint bufferNumber)
		{
			// throws exception if board has not been setup.
			CheckBrdOpenAndSetup();

			// call with right parameters.
			if (bufferNumber >= m_NumBuffers)
			{
				// Valid indexes are 0 to m_NumBuffers - 1. With m_NumBuffers at 4, index 4 is
				// rejected here before it reaches the native call.
				throw new ArgumentOutOfRangeException("bufferNumber", "A buffer number greater than the number of buffers has been entered.");
			}
			try
			{
				return m_Board.BufferInterface.GetBufferPointer(bufferNumber);
			}
			catch (ArgumentOutOfRangeException ex)
			{
				throw ex;
			}
		}
		/// <summary>
		/// Gets the frame buffer and returns it in a byte array.
		/// </summary>
		/// <param name="bufferNumber">The number of the buffer to retreive (0 - (numberBuffers - 1)).</param>
		public byte[] GetBufferData(uint bufferNumber)
		{			
			// throws exception if board has not been setup.
			CheckBrdOpenAndSetup();

			// call with right parameters.
			if (bufferNumber >= m_NumBuffers)
			{
				throw new ArgumentOutOfRangeException("bufferNumber", "A buffer number greater than the number of buffers has been entered.");
			}
			try
			{
				// The copy length is the board's FrameSize, not the size of the buffer. The size
				// must be read while the board is open. The copy also assumes each buffer holds at
				// least FrameSize bytes.
				IntPtr ptrToBuffer = GetBufferPointer(bufferNumber);
				uint frameSize = m_Board.GetBoardInfo(InquireParams.FrameSize);
				
				byte[] bufferBytes = new byte[frameSize];
				// The result is an independent copy, so the caller can keep it after the buffer is
				// overwritten by later frames.
				Marshal.Copy(ptrToBuffer, bufferBytes, 0, (int)frameSize);

				return bufferBytes;
			}
			catch (ArgumentOutOfRangeException ex)
			{
				throw ex;
			}
		}
		/// <summary>
		/// Gets a Bitmap object representing the contents of the passed in buffer.
		/// </summary>
		/// <param name="bufferNumber">The number of the buffer to retreive (0 - (numberBuffers - 1)).</param>
		/// <returns>Bitmap representing the frame buffer's contents.</returns>
		public Bitmap GetBufferBitmap(uint bufferNumber)
		{
			// attempt to get the the necessary Board properties.
			uint xSize = m_Board.GetBoardInfo(InquireParams.XSize);
			// These queries need only an open board. The setup check happens later, inside
			// GetBufferPointer.
			uint ySize = m_Board.GetBoardInfo(InquireParams.YSize);
			uint bytePerPix = m_Board.GetBoardInfo(InquireParams.BytesPerPix);
			// With OnlyEvenLines set, the bitmap height is doubled. For example, a YSize of 240
			// gives 480 rows.
			if (m_Options == SetupOptions.OnlyEvenLines)
			{
				ySize *= 2;
			}

			// set the pixel format based on the bytePerPix
			PixelFormat pFormat;
			if (bytePerPix == 1)
			{
				pFormat = PixelFormat.Format8bppIndexed;
			}
			else if (bytePerPix == 2)
			{
				// need to convert 16-bit to 8-bit, shift right by bitsPerPix-8.
				uint bitsPerPix = m_Board.GetBoardInfo(InquireParams.BitsPerPix);
				// This shift keeps the top 8 significant bits. For example, 12-bit data shifts by
				// 4, so 4095 becomes 255. If BitsPerPix were below 8, the subtraction would wrap
				// around.
				ushort nshift = (ushort)(bitsPerPix-8);
			
				// For 16-bit frames this path returns a copied 8-bit bitmap that does not depend
				// on the frame buffer. The other depths return a bitmap that shares the frame
				// buffer's memory when its rows are 4-byte aligned.
				Bitmap bitmap = new Bitmap((int)xSize, (int)ySize, PixelFormat.Format8bppIndexed);

				Rectangle rect = new Rectangle(0,0,(int)xSize, (int)ySize);
				BitmapData bmpData = bitmap.LockBits(rect, ImageLockMode.WriteOnly, PixelFormat.Format8bppIndexed);

				unsafe
				{
					// access the bits of the frame buffer and the bitmap.
					ushort* pFrameBits = (ushort*)this.GetBufferPointer(bufferNumber).ToPointer();
					byte* pBmpBits = (byte*)bmpData.Scan0.ToPointer();

					// loop unrolled for speed, one row at a time: GDI+ pads each bitmap row to
					// its Stride, while the frame's rows follow each other.
					for(uint y = 0; y < ySize; y++, pFrameBits += xSize, pBmpBits += bmpData.Stride)
					{
						uint numPix = xSize;
						// blockCount is rounded down to a multiple of 8 so the unrolled body never
						// runs past numPix. For example, a numPix of 1000003 gives 1000000, and the
						// tail loop below handles the last 3.
						uint blockCount = numPix - (numPix%8);
						uint i = 0;
						// The body advances i seven times and the for step once more, so each pass
						// handles 8 pixels.
						for(;i<blockCount;i++)
						{
							pBmpBits[i] = (byte)((pFrameBits[i]) >> nshift);
							i++;
							pBmpBits[i] = (byte)((pFrameBits[i]) >> nshift);
							i++;
							pBmpBits[i] = (byte)((pFrameBits[i]) >> nshift);
							i++;
							pBmpBits[i] = (byte)((pFrameBits[i]) >> nshift);
							i++;
							pBmpBits[i] = (byte)((pFrameBits[i]) >> nshift);
							i++;
							pBmpBits[i] = (byte)((pFrameBits[i]) >> nshift);
							i++;
							pBmpBits[i] = (byte)((pFrameBits[i]) >> nshift);
							i++;
							pBmpBits[i] = (byte)((pFrameBits[i]) >> nshift);
						}
						for(;i < numPix;++i)
						{
							pBmpBits[i] = (byte)((pFrameBits[i]) >> nshift);
						}
					}
				}
				// Unlock before touching the palette. Bitmap.Palette cannot be used while the bits
				// are locked.
				bitmap.UnlockBits(bmpData);

				//set to gray scale
				ColorPalette palette = bitmap.Palette;
				// Indexed formats need an explicit grey ramp, otherwise GDI+ shows the bytes
				// through its default colour palette.
				for (int i=0; i<256; i++)
				{
					palette.Entries[i] = Color.FromArgb(255, i, i, i);
				}
				bitmap.Palette = palette;

				return bitmap;
			}
			else if (bytePerPix == 3)
			{
				pFormat = PixelFormat.Format24bppRgb;
			}
			else if (bytePerPix == 4)
			{
				pFormat = PixelFormat.Format32bppRgb;
			}
			else if (bytePerPix == 6)
			{
				pFormat = PixelFormat.Format48bppRgb;
			}
			else
			{
				throw new NotSupportedException("Bitmaps are not supported with a bytes per pixel of " + bytePerPix);
			}

			// create the new Bitmap
			Bitmap retVal;
			uint rowBytes = xSize * bytePerPix;
			if (rowBytes % 4 == 0)
				retVal = new Bitmap( (int) xSize, (int) ySize, (int) rowBytes, pFormat, this.GetBufferPointer(bufferNumber));
			else
			{
				// GDI+ needs each row to start on 4 bytes, so a frame whose rows do not is copied
				// row by row into a bitmap of its own.
				retVal = new Bitmap((int) xSize, (int) ySize, pFormat);
				BitmapData bmpData = retVal.LockBits(new Rectangle(0, 0, (int) xSize, (int) ySize), ImageLockMode.WriteOnly, pFormat);
				unsafe
				{
					byte* pFrameBits = (byte*)this.GetBufferPointer(bufferNumber).ToPointer();
					for (uint y = 0; y < ySize; y++)
						Buffer.MemoryCopy(pFrameBits + y * rowBytes, (byte*)bmpData.Scan0 + y * bmpData.Stride, rowBytes, rowBytes);
				}
				retVal.UnlockBits(bmpData);
			}
			// Only the 8bpp case needs a palette. The 24, 32 and 48 bpp formats are not indexed.
			if (bytePerPix == 1)
			{
				ColorPalette palette = retVal.Palette;
				for (int i=0; i<256; i++)
				{
					palette.Entries[i] = Color.FromArgb(255, i, i, i);
				}
				retVal.Palette = palette;
			}

			return retVal;
		}
		/// <summary>
		/// Clear the frame buffers (set to 0). Note: throws an exception if the board is
		/// acquiring frames.
		/// </summary>
		public void ClearBuffers()
		{
			// check validity of board status.
			CheckBrdOpenAndSetup();

			// call the managed buffer interface.
			m_Board.BufferInterface.ClearBuffers();
		}
		/// <summary>
		/// Sets the acquisition engine into circular mode, this allows the user
		/// to get frames in order (one at a time) in a non-blocking fashion. If the
		/// ErrorMode supports User callback functions, then they must be set.
		/// Will throw an exception if either the board is not open or if it is already setup,
		/// meaning call before the call to setup for acquisition.
		/// </summary>
		/// <param name="errorMode">Error mode to use in circular mode.</param>
		public void SetOverwriteMethod(OverwriteMethod errorMode)
		{
			// throws exception if brd is not open or is setup (here)
			if (!m_Board.IsBoardOpen)
			{
				throw new InvalidOperationException("Board is not open. Please call the Open method before calling this method.");
			}
			// The overwrite method must be chosen before Setup, so this rejects the call once the
			// engine is set up.
			if (IsSetup)
			{
				throw new InvalidOperationException("The board is currently setup for acquisition. To set the error mode call this method before setup.");
			}

			try
			{
				m_Board.BufferInterface.SetCircularErrorMode((uint)errorMode);
			}
			catch (NotSupportedException ex)
			{
				throw ex;
			}
		}
		/// <summary>
		/// Wait's until the current frame to be acquired completes or the timeout has expired. The 
		/// BufferInfo will be available upon return since this method implicitely calls GetBufferInfo.
		/// This method is only for circular mode only acqusition. For sequence based acquisition the
		/// WaitForSequenceDone variant of this function should be used.
		/// <param name="timeout">Time to wait for the frame to be acquired, in milliseconds or set to TIMEOUT_INFINITE to wait forever.</param>
		/// <param name="bufferInfo">Output variable that holds the buffer information.</param> 
		/// </summary>
		public unsafe WaitFrameDoneReturns WaitForFrameDone(uint timeout, ref BufferInfo bufferInfo)
		{
			// throws exception if board has not been setup.
			CheckBrdOpenAndSetup();
			
			try
			{
				// get the buffer info and the frame done return value.
				ManBufferInfo mbufInfo = new ManBufferInfo();
				// The native result is copied field by field into the public BufferInfo, because
				// ManBufferInfo is an interface type that is not exposed to callers.
				uint frameDoneRetVal = m_Board.BufferInterface.WaitForFrameDone(timeout, mbufInfo);
				// The caller's bufferInfo is filled in even when the return code is unknown,
				// because the copy happens before the exception below is thrown.
				bufferInfo.m_BufData = mbufInfo.m_BufData;
				bufferInfo.m_BufferNumber = mbufInfo.m_BufferNumber;
				bufferInfo.m_FrameCount = mbufInfo.m_FrameCount;
				bufferInfo.m_NumItemsOnQueue = mbufInfo.m_NumItemsOnQueue;
				bufferInfo.m_NumLinesAcquired = mbufInfo.m_NumLinesAcquired;
				bufferInfo.m_TimeStamp.m_HighResCount = mbufInfo.m_TimeStamp.m_HighResCount;
				bufferInfo.m_TimeStamp.m_Hour = mbufInfo.m_TimeStamp.m_Hour;
				bufferInfo.m_TimeStamp.m_Min = mbufInfo.m_TimeStamp.m_Min;
				bufferInfo.m_TimeStamp.m_Sec = mbufInfo.m_TimeStamp.m_Sec;
				bufferInfo.m_TimeStamp.m_TotalSec = mbufInfo.m_TimeStamp.m_TotalSec;
				bufferInfo.m_TimeStamp.m_uSec = mbufInfo.m_TimeStamp.m_uSec;

				// check the return value to determine which value to return.
				if (frameDoneRetVal == (uint)WaitFrameDoneReturns.FrameAcquired)
				{
					return WaitFrameDoneReturns.FrameAcquired;
				}
				else if (frameDoneRetVal == (uint)WaitFrameDoneReturns.AcqusitionAborted ||
						 frameDoneRetVal == 0x10005)
				{
					return WaitFrameDoneReturns.AcqusitionAborted;
				}
				else if (frameDoneRetVal == (uint)WaitFrameDoneReturns.AcqusitionStopped ||
						 frameDoneRetVal == 0x10004)
				{
					return WaitFrameDoneReturns.AcqusitionStopped;
				}
				else if (frameDoneRetVal == 0x10007 ||
						 frameDoneRetVal == (uint)WaitFrameDoneReturns.CleanupCalled)
				{
					return WaitFrameDoneReturns.CleanupCalled;
				}
				else
				{
					throw new ApplicationException("Unknown return value returned from BufferInterface.WaitForFrameDone.");
				}
			}
			catch (TimeoutException ex)
			{
				throw ex;
			}
			catch (ApplicationException ex)
			{
				throw ex;
			}
		}
		/// <summary>
		/// Convenience overload for callers who only need the outcome. The buffer information it
		/// collects is thrown away.
		/// </summary>
		public WaitFrameDoneReturns WaitForFrameDone(uint timeout)
		{
			BufferInfo info = new BufferInfo();
			return WaitForFrameDone(timeout, ref info);
		}
		/// <summary>
		/// Retrieve the information for the specified buffer.
		/// <p> See the ME3 BufferInterface API Reference Manual for a detailed list of the points available and what bits are turned on for each point.</p>
		/// </summary>
		/// <param name="bufferNumber">The number of the buffer, only valid 0 thru NumberOfBuffers - 1.</param>
		/// <returns>Buffer information for the buffer passed in.</returns>
		public unsafe BufferInfo GetBufferInfo(uint bufferNumber)
		{
			// throws exception if board has not been setup.
			CheckBrdOpenAndSetup();

			// call with right parameters.
			if (bufferNumber >= m_NumBuffers)
			{
				throw new ArgumentOutOfRangeException("bufferNumber", "A buffer number greater than the number of buffers has been entered.");
			}
			try
			{
				ManBufferInfo mbufInfo = new ManBufferInfo();
				// The native call fills mbufInfo in place, so it must be constructed before the
				// call.
				m_Board.BufferInterface.GetBufferInfo(bufferNumber, mbufInfo);
				BufferInfo bufInfo = new BufferInfo();
				bufInfo.m_BufData = mbufInfo.m_BufData;
				bufInfo.m_BufferNumber = mbufInfo.m_BufferNumber;
				bufInfo.m_FrameCount = mbufInfo.m_FrameCount;
				bufInfo.m_NumItemsOnQueue = mbufInfo.m_NumItemsOnQueue;
				bufInfo.m_NumLinesAcquired = mbufInfo.m_NumLinesAcquired;
				bufInfo.m_TimeStamp.m_HighResCount = mbufInfo.m_TimeStamp.m_HighResCount;
				bufInfo.m_TimeStamp.m_Hour = mbufInfo.m_TimeStamp.m_Hour;
				bufInfo.m_TimeStamp.m_Min = mbufInfo.m_TimeStamp.m_Min;
				bufInfo.m_TimeStamp.m_Sec = mbufInfo.m_TimeStamp.m_Sec;
				bufInfo.m_TimeStamp.m_TotalSec = mbufInfo.m_TimeStamp.m_TotalSec;
				bufInfo.m_TimeStamp.m_uSec = mbufInfo.m_TimeStamp.m_uSec;
				return bufInfo;
			}
			catch (ApplicationException ex)
			{
				throw ex;
			}
			catch (NotSupportedException ex)
			{
				throw ex;
			}
		}
		/// <summary>
		/// Clear all of the information in the buffer sturcture.
		/// <p> This method resets the following information only:</p>
		/// <list type="bullet">
		/// <item>FrameDone Flag, Start/Stop/Abort Flags </item>
		/// <item>Frame Count </item>
		/// <item>Overwritten Count </item>
		/// <item>Frame Done </item>
		/// <item>Frame Number </item>
		/// </list>
		/// </summary>
		public void ClearBufferInfo()
		{
			// throws exception if board is not open or setup.
			CheckBrdOpenAndSetup();

			// clear the buffer info.
			try
			{
				m_Board.BufferInterface.ClearBufferInfo();
			}
			catch (ApplicationException ex)
			{
				throw ex;
			}
			catch (NotSupportedException ex)
			{
				throw ex;
			}
		}
		/// <summary>
		/// Return the cumulative number of frames that have been acquired since the the board
		/// has been Setup, sequence, or the buffer info cleared (ClearBufferInfo.
		/// </summary>
		/// <returns>cummulative number of frame acquired</returns>
		public uint GetNumberOfFramesAcquired()
		{
			// throws exception if board is not open or setup.
			CheckBrdOpenAndSetup();

			// call the buffer interface.
			return m_Board.BufferInterface.GetNumberOfFramesAcquired();
		}
		/// <summary>
		/// Return the number of frames that have been overwritten since the board has been
		/// Setup, sequence, or the buffer info is cleared (ClearBufferInfo)
		/// </summary>
		/// <returns></returns>
		public uint GetNumberOfFramesOverwritten()
		{
			// throws exception if board is not open or setup.
			CheckBrdOpenAndSetup();

			// call the buffer interface.
			return m_Board.BufferInterface.GetNumberOfFramesOverwritten();
		}
		/// <summary>
		/// Retrurns the acquisition's start status. true indicates that the current acquisition should
		/// continue. false indicates that the current acquisition routine should exit. 
		/// Resets at next StopStart use only.
		/// </summary>
		/// <returns></returns>
		public bool GetAcqStartFlag()
		{
			// throws exception if board is not open or setup.
			CheckBrdOpenAndSetup();

			// call the buffer interface.
			return m_Board.BufferInterface.GetAcqStartFlag();
		}
		/// <summary>
		/// Retrurns the acquisition's stop status. true indicates that the current acquisition should
		/// continue. false indicates that the current acquisition routine should exit. 
		/// Resets next call (once) only.
		/// </summary>
		/// <returns></returns>
		public bool GetAcqStopFlag()
		{
			// throws exception if board is not open or setup.
			CheckBrdOpenAndSetup();

			// call the buffer interface.
			return m_Board.BufferInterface.GetAcqStopFlag();
		}
		/// <summary>
		/// Retrurns the acquisition's abort status. true indicates that the current acquisition should
		/// continue. false indicates that the current acquisition routine should exit.
		/// Resets at next StopStart use only.
		/// </summary>
		/// <returns></returns>
		public bool GetAcqAbortFlag()
		{
			// throws exception if board is not open or setup.
			CheckBrdOpenAndSetup();

			// call the buffer interface.
			return m_Board.BufferInterface.GetAcqAbortFlag();
		}
		/// <summary>
		/// Retruns the acquisition's stop status. true indicates that the current acquisition should
		/// continue. false indicates that the current acquisition routine should exit.
		/// Resets at next StopStart use only.
		/// </summary>
		/// <returns></returns>
		public bool GetAcqPauseFlag()
		{
			// throws exception if board is not open or setup.
			CheckBrdOpenAndSetup();

			// call the buffer interface.
			return m_Board.BufferInterface.GetAcqPauseFlag();
		}
		/// <summary>
		/// Loads a camera file. THrows an ArgumentException if the board is open or the name is
		/// invlaid (null or empty string);
		/// Note: need to call StorageCommit to save it to the flash or C:/CamFiles on Pension.
		/// </summary>
		/// <param name="CameraFileName">Filename of camera file to open.</param>
		public void LoadCameraFile(string CameraFileName)
		{
			// A camera file can only be loaded on an open board that is not set up, because the
			// buffers are sized from it at Setup.
			ValidateSetupBrdStatus();
			m_Board.BufferInterface.LoadCameraFile(CameraFileName);
		}
		/// <summary>
		/// Unloads the current camera file. THrows an ArgumentException if the board is open
		/// or the name is invlaid (null or empty string).
		/// <note>need to call StorageCommit to save it to the flash or C:/CamFiles on Pension</note>
		/// </summary>
		public void UnloadCameraFile()
		{
			// No state check here. Any failure comes from the buffer interface itself.
			m_Board.BufferInterface.UnloadCameraFile();
		}
		/// <summary>
		/// Set the frame size larger or smaller than the current resolution in camera file. This is useful
		/// in cases when the acquiring area on sensor is not in the middle of camera configuration or
		/// user may want to repair defective or noise pixels by acquiring all pixels on sensor and binning
		/// it afterwards in host application.
		/// This function should be called after LoadCameraFile and before the setup.  Needless to say,
		/// digitized frame size should be the same with passed arguments
		/// </summary>
		/// <param name="xSize">horizontal size in pixels</param>
		/// <param name="ySize">vertical size in pixels</param>
		public void SetAcqFrameSize(uint xSize, uint ySize)
		{
			// This has the same precondition as Setup: the board must be open and not yet set up,
			// so the new size takes effect at the next Setup.
			ValidateSetupBrdStatus();
			m_Board.BufferInterface.SetAcqFrameSize(xSize, ySize);
		}
		/// <summary>
		/// Sets the general purpose output. If this is set to something other than eGPOUT_OFF then it will
		/// override the camera file for this flag. This override functionality is determined on a per
		/// pin basis, i.e. if this function is called for pin 2 but pin 1 is in the camera file this this
		/// function call will override the camera file for pin 2 only and pin 1 will be set to what is in the
		/// camera file.
		/// </summary>
		/// <param name="GPOut">GPOUT value to pass to the BufferInterface</param>
		/// <param name="Val">See BufferInterface API Reference Manual for more information</param>
		public void SetGPOut(uint GPOut, uint Val)
		{
			// throws exception if board is not open.
			if (!m_Board.IsBoardOpen)
			{
				throw new InvalidOperationException("Board is not open. Please call the Open method before calling this method.");
			}
			m_Board.BufferInterface.SetGPOut(GPOut, Val);
		}
		/// <summary>
		/// Get the status of the general purpose input.
		/// </summary>
		/// <param name="GPIn">General purpose input in question.</param>
		/// <returns>Returns the status of the general purpose input.</returns>
		public uint GetGPIn(uint GPIn)
		{
			// throws exception if board is not open.
			if (!m_Board.IsBoardOpen)
			{
				throw new InvalidOperationException("Board is not open. Please call the Open method before calling this method.");
			}
			return m_Board.BufferInterface.GetGPIn( GPIn);
		}
		/// <summary>Validates the status of the ME3 Board which indicates if setup
		/// should be able to be called. The checks are 1) board open 2) board currently
		/// not setup.</summary>
		internal void ValidateSetupBrdStatus()
		{
			// Guard for anything that must happen before Setup. It requires an open board that is
			// not yet set up, and throws InvalidOperationException otherwise.
			if (!m_Board.IsBoardOpen)
			{
				throw new InvalidOperationException("Board is not open. Please call the Open method before calling this method.");
			}
			if (IsSetup)
			{
				throw new InvalidOperationException("The board is currently setup for acquisition, please call cleanup before calling setup again.");
			}
		}
		/// <summary>Checks the status of the ME3 Board to make sure it is open and it has
		/// been setup, this is used 'guard' functions.</summary>
		internal void CheckBrdOpenAndSetup()
		{
			// Guard for anything that needs buffers. It requires an open board that is already set
			// up.
			if (!m_Board.IsBoardOpen)
			{
				throw new InvalidOperationException("Board is not open. Please call the Open method before calling this method.");
			}
			if (!IsSetup)
			{
				throw new InvalidOperationException("The board not setup please call setup before calling this method.");
			}
		}
		/// <summary>Sets a value indicating if the board has been setup for
		/// frame acquisition.</summary>
		internal bool IsSetup 
		{
			get {return m_IsSetup;}
		}
		/// <summary>Sets the number of buffers for frame acquisition. Use in conjunction
		/// with the GetBufferPointer method.</summary>
		internal uint NumberOfBuffers
		{
			get {return m_NumBuffers;}
		}
		/// <summary>AcquisitionError object that handles acquisition errors</summary>
		internal AcquisitionError AcquisitionError
		{
			get {return m_AcqError;}
		}
		/// <summary>SeqManagement object that handles sequence acquisition/processing</summary>
		internal SeqManagement SeqManagment
		{
			get {return m_SeqMgnt;}
		}
		/// <summary>CirManagement object that handles circular acquisition/processing</summary>
		internal CirManagement CirManagment
		{
			get {return m_CirMgnt;}
		}
		/// <summary>AcqTrigger object that handles acquisition triggers</summary>
		internal AcqTrigger AcqTrigger
		{
			get {return m_Trigger;}
		}

		/// <summary>AcquisitionSetupOptions object held by the acquisitionEngine</summary>
		internal SetupOptions SetupOptions
		{
			get {return m_Options;}
			set
			{
				// Options can only change before Setup, because the value is passed only to Setup.
				ValidateSetupBrdStatus();
				m_Options = value;
			}
		}
	}
}
