using System;

namespace BufferAcquisition
{
	/// <summary>
	/// The Board class is the main interface to the ME frame acquisition API for the C#
	/// programming language. This class must be used to allocate any resources on the user's
	/// ME Board.
	/// </summary>
	internal class Board
	{
		/// <summary>
		/// The board owns the interface, the properties and the engine. m_IsBoardOpen is the only
		/// gate that every other class checks before using the interface.
		/// </summary>
		ManagedBufferInterface m_bufIn;
		AcqusitionEngine m_AcqEngine;
		BoardProperties m_propeties;
		bool m_IsBoardOpen;
		
		/// <summary>
		/// Constuct a Board object. The Board class
		/// is the main interface to the ME frame acquisition API.
		/// This class must be used to allocate any resources on the user's
		/// ME Card.
		/// </summary>
		public Board(ManagedBufferInterface bufInterface)
		{
			m_bufIn = bufInterface;
			m_propeties = new BoardProperties(m_bufIn);
			m_IsBoardOpen = false;
			// The engine is built last, after the interface and properties are assigned, because
			// its helpers keep this board and read them through it.
			m_AcqEngine = new AcqusitionEngine(this);
		}

		#region Board class level methods
		
		/// <summary>
		/// Number of ME boards which are currently installed and which are available for connection. 
		/// This function must be called before calling open.
		/// </summary>
		public static uint BoardCount
		{
			// This is static and needs no open board, so it can be used to choose a boardNumber
			// for Open.
			get { return ManagedBufferInterface.BoardCount(); }
		}
		#endregion

		#region Board opening and closing
		/// <summary>
		/// This method opens the specified ME board and sets up the ME for general use.
		/// Makes the call to ME_Open, and all of the 
		/// associated error checking.
		/// </summary>
		/// <param name="boardNumber">Board number of the ME board to be opened. You
		///  can use the Board.BoardCount() static method to retrieve information about 
		///  how many ME boards are currently installed.</param>
		public void Open(uint boardNumber)
		{
			if (IsBoardOpen)
			{
				throw new InvalidOperationException("Board handle is already open.");
			}
			try
			{
				// The flag is set only after the native open succeeds, so a failed Open leaves the
				// board closed and can be retried.
				m_bufIn.Open(boardNumber);
				m_IsBoardOpen = true;
			}
			catch (ArgumentException ex)
			{
				throw ex;
			}
			catch (ApplicationException ex)
			{
				throw ex;
			}
		}
		/// <summary>
		/// This method opens the specified ME board using the given OpenOptions
		/// and sets up the ME for general use.
		/// Makes the call to ME_Open, and all of the 
		/// associated error checking.
		/// </summary>
		/// <param name="boardNumber">Board number of the ME board to be opened. You
		/// can use the Board.BoardCount() static method to retrieve information about 
		/// how many ME boards are currently installed.</param>
		/// <param name="Options">OpenOptions for this ME board.</param>
		public void Open(uint boardNumber, OpenOptions Options)
		{
			// open the board.
			if (IsBoardOpen)
			{
				throw new InvalidOperationException("Board handle is already open.");
			}
			try
			{
				m_bufIn.Open(boardNumber,(uint) Options);
				m_IsBoardOpen = true;
			}
			catch (ArgumentException ex)
			{
				throw ex;
			}
			catch (ApplicationException ex)
			{
				throw ex;
			}
		}
		/// <summary>
		/// This method opens the specified ME board using the given Camera Description File
		/// and sets up the ME for general use. Makes the call to ME_Open, 
		/// and all of the associated error checking.
		/// </summary>
		/// <param name="boardNumber">Board number of the ME board to be opened. You
		/// can use the Board.BoardCount() static method to retrieve information about 
		/// how many ME boards are currently installed.</param>
		/// <param name="camFileName">Camera description filename full path</param>
		public void Open(uint boardNumber, string camFileName)
		{
			// open the board.
			if (IsBoardOpen)
			{
				throw new InvalidOperationException("Board handle is already open.");
			}
			try
			{
				m_bufIn.Open(boardNumber, camFileName);
				m_IsBoardOpen = true;
			}
			catch (ArgumentException ex)
			{
				throw ex;
			}
			catch (ApplicationException ex)
			{
				throw ex;
			}
		}
		/// <summary>
		/// This method opens the specified ME board using the given Camera Description File
		/// and sets up the ME for general use. Makes the call to ME_Open, 
		/// and all of the associated error checking.
		/// </summary>
		/// <param name="boardNumber">Board number of the ME board to be opened. You
		/// can use the Board.BoardCount() static method to retrieve information about 
		/// how many ME boards are currently installed.</param>
		/// <param name="camFileName">Camera description filename full path</param>
		/// <param name="options">AcqControlOptions</param>
		public void Open(uint boardNumber, string camFileName, OpenOptions Options)
		{
			// open the board.
			if (IsBoardOpen)
			{
				throw new InvalidOperationException("Board handle is already open.");
			}
			try
			{
				m_bufIn.Open(boardNumber, camFileName, (uint)Options);
				m_IsBoardOpen = true;
			}
			catch (ArgumentException ex)
			{
				throw ex;
			}
			catch (ApplicationException ex)
			{
				throw ex;
			}
		}
		/// <summary>
		/// This method opens and specific switch connnector combination.
		/// </summary>
		/// <param name="Switch">The specified Switch you want the specified ME
		/// board using the given Camera Description File
		/// sets up the ME for general use. Makes the call to ME_Open, 
		/// and all of the associated error checking.</param>
		/// <param name="Connector">the specified Connector you want the specified ME
		/// board using the given Camera Description File
		/// sets up the ME for general use. Makes the call to ME_Open, 
		/// and all of the associated error checking.</param>
		public void OpenSWConnector(uint Switch, uint Connector)
		{
			// open the board.
			if (IsBoardOpen)
			{
				throw new InvalidOperationException("Board handle is already open.");
			}
			try
			{
				m_bufIn.OpenSWConnector(Switch, Connector);
				m_IsBoardOpen = true;
			}
			catch (ArgumentException ex)
			{
				throw ex;
			}
			catch (ApplicationException ex)
			{
				throw ex;
			}
		}
		/// <summary>
		/// This method opens and specific switch connnector combination.
		/// </summary>
		/// <param name="Switch">The specified Switch you want the specified ME
		/// board using the given Camera Description File
		/// sets up the ME for general use. Makes the call to ME_Open, 
		/// and all of the associated error checking.</param>
		/// <param name="Connector">the specified Connector you want the specified ME
		/// board using the given Camera Description File
		/// sets up the ME for general use. Makes the call to ME_Open, 
		/// and all of the associated error checking.</param>
		/// <param name="Options">OpenOptions</param>
		public void OpenSWConnector(uint Switch, uint Connector, OpenOptions Options)
		{
			// open the board.
			if (IsBoardOpen)
			{
				throw new InvalidOperationException("Board handle is already open.");
			}
			try
			{
				m_bufIn.OpenSWConnector(Switch, Connector,(uint) Options);
				m_IsBoardOpen = true;
			}
			catch (ArgumentException ex)
			{
				throw ex;
			}
			catch (ApplicationException ex)
			{
				throw ex;
			}
		}
		/// <summary>Closes the ME board. The board must be open before calling this method.</summary>
		public void Close()
		{
			// Close does not clean up the engine. If Setup was done, call Cleanup first, otherwise
			// the engine stays marked as set up while the board is closed.
			if (IsBoardOpen)
			{
				m_bufIn.Close();
				m_IsBoardOpen = false;
			}
		}
		/// <summary>
		/// Retrieves the board's handle, throws an InvalidOperationException is the board
		/// has not been opened yet.
		/// </summary>
		public IntPtr GetBoardHandle()
		{
			if (!IsBoardOpen)
			{
				throw new InvalidOperationException("Board is not open. Please call the Open method before calling this method.");
			}
			return m_bufIn.GetBoardHandle();
		}
		#endregion

		#region Board inquiry methods
		/// <summary>
		/// Use this function to retrieve information about the ME board. Wrapper for the UMBIF.BoardInq() function.
		/// </summary>
		/// <param name="brdInqVariable">Can be from the InquireParms. Certain fields will only be valid based on the specific board type.
		/// See documentation for specific board type to see which need are important to note sub-fields:
		/// Example: InquireParms.AccessMode | InquireParms.ReadAccess</param>
		/// <returns>uint 32-bit value, it is up to the user to look at the bits to retrieve the infomration.</returns>
		public uint GetBoardInfo(InquireParams brdInqVariable)
		{
			if (!IsBoardOpen)
			{
				throw new InvalidOperationException("Board is not open. Please call the Open method before calling this method.");
			}
			
			try
			{
				// Any failure, whatever its type, is reported as ArgumentException, with the
				// board's own exception as its InnerException.
				return m_bufIn.GetBoardInfo((uint)brdInqVariable);
			}
			catch (Exception ex)
			{
				throw new ArgumentException("The BrdInqVariable parameter is not valid for the board type.", ex);
			}
		}
		#endregion

		#region Board properties
		/// <summary>AcquisitionEngine object defined for the ME3 board</summary>
		public ManagedBufferInterface BufferInterface
		{
			get { return m_bufIn; }
		}
		/// <summary>AcquisitionEngine object defined for the ME3 board</summary>
		public AcqusitionEngine AcqEngine
		{
			get { return m_AcqEngine; }
		}
		/// <summary>A value which determines whether or not the board has already been
		/// opened yet.</summary>
		public bool IsBoardOpen
		{
			get { return m_IsBoardOpen; }
		}
		/// <summary>
		/// This property will return the board number of the currently opened ME board. 
		/// Throws an InvalidOperationException if the board has not been currently opened.
		/// </summary>
		public uint BoardNumber
		{
			get 
			{
				// throws exception if the brd is not opened.
				if (!IsBoardOpen)
				{
					throw new InvalidOperationException("Board is not open. Please call the Open method before calling this method.");
				}
				return m_bufIn.GetBoardNumber();
			}
		}
		/// <summary>
		/// This property will return the switch on which the board is connected. 
		/// Throws an InvalidOperationException if the board has not been currently opened.
		/// </summary>
		public uint BoardSwitch
		{
			get 
			{
				// throws exception if the brd is not opened.
				if (!IsBoardOpen)
				{
					throw new InvalidOperationException("Board is not open. Please call the Open method before calling this method.");
				}

				uint brdSwitch;
				uint brdConn;
				// One native call returns both switch and connector. BoardSwitch and
				// BoardConnector each make the call and keep half of the result.
				m_bufIn.GetBoardSWConnector(out brdSwitch, out brdConn);

				return brdSwitch;
			}
		}
		/// <summary>
		/// This property will return the connector on the switch on which the board is connected. 
		/// Throws an InvalidOperationException if the board has not been currently opened.
		/// </summary>
		public uint BoardConnector
		{
			get 
			{
				// throws exception if the brd is not opened.
				if (!IsBoardOpen)
				{
					throw new InvalidOperationException("Board is not open. Please call the Open method before calling this method.");
				}

				uint brdSwitch;
				uint brdConn;
				m_bufIn.GetBoardSWConnector(out brdSwitch, out brdConn);

				return brdConn;
			}
		}
		public void GetBoardSWConnector(out uint Switch, out uint Connector)
		{
			if(!IsBoardOpen)
			{
				throw new InvalidOperationException("Board is not open. Please call the Open method before calling this method.");
			}
			m_bufIn.GetBoardSWConnector(out Switch, out Connector);
		}
		/// <summary>Reference to the BoardProperties structure defined for the ME3 board.</summary>
		public BoardProperties Properties
		{
			get { return m_propeties; }
		}
		#endregion		

		#region CVL specific register & data accessing methods.
		/// <summary>
		/// Read register of CameraLink connected camera via RS232 commparation.
		/// </summary>
		/// <param name="address">Address of register you want to read</param>
		/// <returns>4 bytes contents of designated register</returns>
		public uint CXPReadReg(uint address)
		{
			if (!IsBoardOpen)
			{
				throw new InvalidOperationException("Board is not open. Please call the Open method before calling this method.");
			}

			try
			{
				// This overload gives no link. The choice of link is left to the buffer interface.
				return m_bufIn.CXPReadReg(address);
			}
			catch (ApplicationException ex)
			{
				throw ex;
			}
		}
		/// <summary>
		/// Read register of CameraLink connected camera via RS232 commparation.
		/// </summary>
		/// <param name="address">Address of register you want to read</param>
		/// <returns>4 bytes contents of designated register</returns>
		public uint CXPReadReg(uint link, uint address)
		{
			if (!IsBoardOpen)
			{
				throw new InvalidOperationException("Board is not open. Please call the Open method before calling this method.");
			}

			try
			{
				return m_bufIn.CXPReadReg(link, address);
			}
			catch (ApplicationException ex)
			{
				throw ex;
			}
		}
		/// <summary>
		/// Write content into register of CameraLink connected camera via RS232 commparation.
		/// <note type="implementnote">DO NOT USE UNLESS INSTRUCTED, OTHERWISE CAMERA 
		/// MAY BE DAMAGED OR FAIL TO FUNCTION.</note>
		/// </summary>
		/// <param name="address">Destination address for writing</param>
		/// <param name="value">Value to be written into designated register</param>
		public void CXPWriteReg(uint address, uint value)
		{
			if (!IsBoardOpen)
			{
				throw new InvalidOperationException("Board is not open. Please call the Open method before calling this method.");
			}

			try
			{
				m_bufIn.CXPWriteReg(address, value);
			}
			catch (ApplicationException ex)
			{
				throw ex;
			}
		}
		/// <summary>
		/// Write content into register of CameraLink connected camera via RS232 commparation.
		/// <note type="implementnote">DO NOT USE UNLESS INSTRUCTED, OTHERWISE CAMERA 
		/// MAY BE DAMAGED OR FAIL TO FUNCTION.</note>
		/// </summary>
		/// <param name="address">Destination address for writing</param>
		/// <param name="value">Value to be written into designated register</param>
		public void CXPWriteReg(uint link, uint address, uint value)
		{
			if (!IsBoardOpen)
			{
				throw new InvalidOperationException("Board is not open. Please call the Open method before calling this method.");
			}

			try
			{
				m_bufIn.CXPWriteReg(link, address, value);
			}
			catch (ApplicationException ex)
			{
				throw ex;
			}
		}
		/// <summary>
		/// Read content from specified area of CameraLink connected camera via RS232 commparation.
		/// Buffer size for storing read contents should be equal or larger than given byte count
		/// because serial EEPROM lacks from preventing overflow, buffer overflow may occur when
		/// given argument disregarding EEPROM granularity.
		/// </summary>
		/// <param name="address">Starting address of memory block you want to read </param>
		/// <param name="bytes">Number of bytes to read</param>
		/// <returns>byte array contains data from serial EEPROM</returns>
		public byte[] CXPReadData(uint address, uint bytes)
		{
			if (!IsBoardOpen)
			{
				throw new InvalidOperationException("Board is not open. Please call the Open method before calling this method.");
			}

			try
			{
				// The result is sized by the interface. Reading past the device's granularity may
				// return fewer or more bytes than asked for.
				return m_bufIn.CXPReadData(address, bytes);
			}
			catch (ApplicationException ex)
			{
				throw ex;
			}
		}
		/// <summary>
		/// Read content from specified area of CameraLink connected camera via RS232 commparation.
		/// Buffer size for storing read contents should be equal or larger than given byte count
		/// because serial EEPROM lacks from preventing overflow, buffer overflow may occur when
		/// given argument disregarding EEPROM granularity.
		/// </summary>
		/// <param name="address">Starting address of memory block you want to read </param>
		/// <param name="bytes">Number of bytes to read</param>
		/// <returns>byte array contains data from serial EEPROM</returns>
		public byte[] CXPReadData(uint link, uint address, uint bytes)
		{
			if (!IsBoardOpen)
			{
				throw new InvalidOperationException("Board is not open. Please call the Open method before calling this method.");
			}

			try
			{
				return m_bufIn.CXPReadData(link, address, bytes);
			}
			catch (ApplicationException ex)
			{
				throw ex;
			}
		}
		/// <summary>
		/// Write content into specified area of CameraLink connected camera via RS232 commparation.
		/// <note type="implementnote">DO NOT USE UNLESS INSTRUCTED, OTHERWISE CAMERA 
		/// MAY BE DAMAGED OR FAIL TO FUNCTION.</note>
		/// </summary>
		/// <param name="address">Address of register you want to read</param>
		/// <param name="data">Byte array to be written into designated register</param>
		public void CXPWriteData(uint address, byte[] data)
		{
			if (!IsBoardOpen)
			{
				throw new InvalidOperationException("Board is not open. Please call the Open method before calling this method.");
			}

			try
			{
				// This write goes straight to the camera without validation. The length of data
				// decides how many bytes are written.
				m_bufIn.CXPWriteData(address, data);
			}
			catch (ApplicationException ex)
			{
				throw ex;
			}
		}
		/// <summary>
		/// Write content into specified area of CameraLink connected camera via RS232 commparation.
		/// <note type="implementnote">DO NOT USE UNLESS INSTRUCTED, OTHERWISE CAMERA 
		/// MAY BE DAMAGED OR FAIL TO FUNCTION.</note>
		/// </summary>
		/// <param name="address">Address of register you want to read</param>
		/// <param name="data">Byte to be written into designated register</param>
		public void CXPWriteData(uint link, uint address, byte[] data)
		{
			if (!IsBoardOpen)
			{
				throw new InvalidOperationException("Board is not open. Please call the Open method before calling this method.");
			}

			try
			{
				m_bufIn.CXPWriteData(link, address, data);
			}
			catch (ApplicationException ex)
			{
				throw ex;
			}
		}
		#endregion
	}
}
