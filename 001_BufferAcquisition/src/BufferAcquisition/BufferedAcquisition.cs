/*
 * Wraps a frame-grabber board behind one abstract API that opens boards, sets up image buffers,
 * runs and controls acquisition, and reads buffers back or writes them to files. A derived
 * constructor, such as CircularAcquisition's, builds the four internal collaborators around a
 * single ManagedBufferInterface. Almost every public method then forwards to the Board, to its
 * AcqEngine or BufferInterface, or to the FileIO object. The usual order is Open, optionally a
 * camera file, Setup, start/wait/stop, then Close, which cleans up the buffers before closing the
 * board. Virtual members that suit only one acquisition style throw NotSupportedException unless a
 * subclass overrides them.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
namespace BufferAcquisition
{
    /// <summary>
    /// Being abstract, this class is only usable through a subclass whose constructor assigns all
    /// four fields; until that happens, any forwarding call would fail with a
    /// NullReferenceException.
    /// </summary>
    public abstract class BufferedAcquisition
    {
        /// <summary>
        /// The setters are internal so derived constructors in this assembly can install the
        /// collaborators. CircularAcquisition passes the same ManagedBufferInterface instance to
        /// Board, Version and FileIO, so all of them act on one interface object.
        /// </summary>
        internal ManagedBufferInterface ManageBufInterface { get { return m_ManBufIn; } set { m_ManBufIn = value; } }
        internal Board BoardInstance { get { return m_Board; } set { m_Board = value; } }
        internal Version Version { get { return m_Version; } set { m_Version = value; } }
        internal FileIO FileIO { get { return m_FileIO; } set { m_FileIO = value; } }

        private ManagedBufferInterface m_ManBufIn;
        private Board m_Board;
        private Version m_Version;
        private FileIO m_FileIO;
        /// <summary>
        /// This is static, so it can be read before any instance or board exists; it asks
        /// ManagedBufferInterface directly and does not use m_Board.
        /// </summary>
        public static uint BoardCount { get { return ManagedBufferInterface.BoardCount(); } }

        /// <summary>
        /// All four Open overloads forward to Board, which tracks the open state and the board
        /// number that IsBoardOpen and GetBoardNumber read back; the camera-file forms also pass
        /// the file name.
        /// </summary>
        public void Open(uint boardNumber)
        {
            m_Board.Open(boardNumber);
        }

        public void Open(uint boardNumber, OpenOptions Options)
        {
            m_Board.Open(boardNumber, Options);
        }

        public void Open(uint boardNumber, string camFileName)
        {
            m_Board.Open(boardNumber, camFileName);
        }
        
        public void Open(uint boardNumber, string camFileName, OpenOptions Options)
        {
            m_Board.Open(boardNumber, camFileName, Options);
        }

        /// <summary>
        /// Opens by switch and connector instead of by board number; the same pair can be read back
        /// with GetBoardSwitch, GetBoardConnector or GetBoardSWConnector.
        /// </summary>
        public void OpenSWConnector(uint Switch, uint Connector)
        {
            m_Board.OpenSWConnector(Switch, Connector);
        }

        public void OpenSWConnector(uint Switch, uint Connector,OpenOptions Options)
        {
            m_Board.OpenSWConnector(Switch, Connector, Options);
        }

        /// <summary>
        /// Cleanup runs first so that buffers set up through the acquisition engine are released
        /// while the board is still open. The board tests call Close twice in a row and expect no
        /// exception and the board to stay closed.
        /// </summary>
        public void Close()
        {
            Cleanup();
            m_Board.Close();
        }

        public IntPtr GetBoardHandle()
        {
            return m_Board.GetBoardHandle();
        }

        public uint GetBoardInfo(InquireParams brdInqVariable)
        {
            return m_Board.GetBoardInfo(brdInqVariable);
        }

        public bool IsBoardOpen()
        {
            return m_Board.IsBoardOpen;
        }

        public uint GetBoardNumber()
        {
            return m_Board.BoardNumber;
        }

        public uint GetBoardSwitch()
        {
            return m_Board.BoardSwitch;
        }
        public uint GetBoardConnector()
        {
            return m_Board.BoardConnector;
        }

        public void GetBoardSWConnector(out uint Switch, out uint Connector)
        {
            m_Board.GetBoardSWConnector(out Switch, out Connector);
        }

        /// <summary>
        /// Returns the Board's BoardProperties object, whose getters query the property set that it
        /// fetched from GetProperties when it was constructed.
        /// </summary>
        public BoardProperties Properties { get { return m_Board.Properties; } }

        public uint GetMajorVersion()
        {
            return m_Version.GetMajorVersion();
        }

        public uint GetMinorVersion()
        {
            return m_Version.GetMinorVersion();
        }

        /// <summary>
        /// Fills two arrays, one with mode names and one with descriptions, and returns the count
        /// reported by the buffer interface.
        /// </summary>
        public uint EnumerateCameraModes(out string[] modes, out string[] descriptions)
        {
            return m_Board.BufferInterface.EnumerateCameraModes(out modes, out descriptions);
        }
        /// <summary>
        /// Each read calls EnumerateCameraModes again and throws away the count and the
        /// descriptions, keeping only the names.
        /// </summary>
        public string[] CameraModes
        {
            get
            {
                string[] modes;
                string[] descript;
                EnumerateCameraModes(out modes, out descript);
                return modes;
            }
        }

        public string CameraMode{
                get { return m_Board.BufferInterface.GetCameraMode(); }
                set { m_Board.BufferInterface.SetCameraMode(value); }
         }

        /// <summary>
        /// The first two overloads give only a count, or a count and an alignment, to the engine;
        /// the List overloads pass in buffers supplied by the caller. IsBoardSetup reports the
        /// engine's resulting state, and Cleanup undoes it.
        /// </summary>
        public void Setup(uint numberOfBuffers)
        {
            m_Board.AcqEngine.Setup(numberOfBuffers);
        }

        public void Setup(uint numberOfBuffers, uint alignment)
        {
            m_Board.AcqEngine.Setup(numberOfBuffers, alignment);
        }

        public void Setup(List<byte[]> bufferPtrList, uint numberOfBuffers)
        {
            m_Board.AcqEngine.Setup(bufferPtrList, numberOfBuffers);
        }

        public void Setup(List<IntPtr> bufferPtrList, uint numberOfBuffers)
        {
            m_Board.AcqEngine.Setup(bufferPtrList, numberOfBuffers);
        }

        /// <summary>
        /// Close also calls this. The CircularAcquisition finalizer calls Cleanup and then Close,
        /// so in that path it runs twice.
        /// </summary>
        public void Cleanup()
        {
            m_Board.AcqEngine.Cleanup();
        }

        public bool IsBoardSetup()
        {
            return m_Board.AcqEngine.IsSetup;
        }

        public void SetSetupOptions(SetupOptions options)
        {
            m_Board.AcqEngine.SetupOptions = options;
        }

        public void SetAcqFrameSize(uint xSize, uint ySize)
        {
            m_Board.AcqEngine.SetAcqFrameSize(xSize, ySize);
        }

        /// <summary>
        /// An ApplicationException from the buffer interface is caught and thrown again to the
        /// caller; other exception types pass through without being caught.
        /// </summary>
        public void SetAcqROI(uint XOffset, uint YOffset, uint xSize, uint ySize)
        {
            try
            {
                m_Board.BufferInterface.SetAcqROI(XOffset, YOffset, xSize, ySize);
            }
            catch (ApplicationException ex)
            {
                throw ex;
            }
        }                     

        public void SetGPOut(uint GPOut, uint Val)
        {
            m_Board.AcqEngine.SetGPOut(GPOut, Val);
        }

        public uint GetGPIn(uint GPIn)
        {
            return m_Board.AcqEngine.GetGPIn(GPIn);
        }

        public SetupOptions GetSetupOptions()
        {
            return m_Board.AcqEngine.SetupOptions;
        }

        /// <summary>
        /// Each of the five control methods defaults to AcqControlOptions.Wait and passes the
        /// option to the engine unchanged.
        /// </summary>
        public void StartAcquisition(AcqControlOptions options = AcqControlOptions.Wait)
        {
            m_Board.AcqEngine.StartAcquisition(options);
        }

        public void StopAcquisition(AcqControlOptions options = AcqControlOptions.Wait)
        {
            m_Board.AcqEngine.StopAcquisition(options);
        }

        public void AbortAcquisition(AcqControlOptions options = AcqControlOptions.Wait)
        {
            m_Board.AcqEngine.AbortAcquisition(options);
        }

        public void PauseAcquisition(AcqControlOptions options = AcqControlOptions.Wait)
        {
            m_Board.AcqEngine.PauseAcquisition(options);
        }

        public void ResumeAcquisition(AcqControlOptions options = AcqControlOptions.Wait)
        {
            m_Board.AcqEngine.ResumeAcquisition(options);
        }

        public void SetTimeout(uint timeoutValue)
        {
            m_Board.AcqEngine.SetTimeout(timeoutValue);
        }

        /// <summary>
        /// The five virtuals from here through ClearBufferInfo throw NotSupportedException in the
        /// base class with a message about circular acquisition. CircularAcquisition does not
        /// override any of them, so for it every call throws.
        /// </summary>
        public virtual SeqDoneReturns WaitForSequenceDone(uint timeout)
        {
            throw new NotSupportedException("WaitForSequenceDone is not supported for circular acquisition.");
        }

        public virtual void SetSeqSettings(uint startFrame, uint numberOfFrames)
        {
           throw new NotSupportedException("SetSeqSettings is not supported for circular acquisition.");
        }

        public virtual uint GetCurrentFrameAcquired()
        {
           throw new NotSupportedException("GetCurrentFrameAcquired is not supported for circular acquisition.");
        }


        public virtual BufferInfo GetBufferInfo(uint bufferNumber)
        {
           throw new NotSupportedException("GetBufferInfo is not supported for circular acquisition.");
        }

        public virtual void ClearBufferInfo()
        {
           throw new NotSupportedException("ClearBufferInfo is not supported for circular acquisition.");
        }

        /// <summary>
        /// The buffer number selects one of the engine's buffers. The test helper casts the
        /// returned address to a byte pointer and reads FrameSize bytes from it. GetBufferData and
        /// GetBufferBitmap return the buffer as a byte array or a Bitmap instead.
        /// </summary>
        public IntPtr GetBufferPointer(uint bufferNumber)
        {
            return m_Board.AcqEngine.GetBufferPointer(bufferNumber);
        }

        public byte[] GetBufferData(uint bufferNumber)
        {
            return m_Board.AcqEngine.GetBufferData(bufferNumber);
        }

        public Bitmap GetBufferBitmap(uint bufferNumber)
        {
            return m_Board.AcqEngine.GetBufferBitmap(bufferNumber);
        }

        public uint GetNumberOfBuffers()
        {
            return m_Board.AcqEngine.NumberOfBuffers;
        }

        public void ClearBuffers()
        {
           m_Board.AcqEngine.ClearBuffers();
        }

        /// <summary>
        /// These four virtuals throw in the base class. CircularAcquisition overrides all four to
        /// forward to the engine; three of them go through the engine's CirManagment object.
        /// </summary>
        public virtual void SetOverwriteMethod(OverwriteMethod overwriteMethod)
        {
            throw new NotSupportedException("SetCircularErrorMode is not supported for sequence acquisition.");
        }

        public virtual uint GetBufferQueueSize()
        {
            throw new NotSupportedException("GetBufferQueueSize is not supported for sequence acquisition.");
        }

        public virtual uint SetBufferStatus(uint bufferNumber, BufferStatus status)
        {
            throw new NotSupportedException("SetBufferStatus is not supported for sequence acquisition.");
        }
        public virtual CirBufferStatus GetBufferStatus(uint bufferNumber)
        {
            throw new NotSupportedException("GetBufferStatus is not supported for sequence acquisition.");
        }


        /// <summary>
        /// Both overloads return the engine's WaitFrameDoneReturns result; the second also passes
        /// the caller's BufferInfo by ref to the engine's matching overload.
        /// </summary>
        public WaitFrameDoneReturns WaitForFrameDone(uint timeout)
        {
            return m_Board.AcqEngine.WaitForFrameDone(timeout);
        }

        public WaitFrameDoneReturns WaitForFrameDone(uint timeout, ref BufferInfo bufInfo)
        {
            return m_Board.AcqEngine.WaitForFrameDone(timeout, ref bufInfo);
        }

       
        #region Acquisition Flag interface

        public bool GetAcqStartFlag()
        {
            return m_Board.AcqEngine.GetAcqStartFlag();
        }

        public bool GetAcqStopFlag()
        {
            return m_Board.AcqEngine.GetAcqStopFlag();
        }

        public bool GetAcqAbortFlag()
        {
            return m_Board.AcqEngine.GetAcqAbortFlag();
        }

        public bool GetAcqPauseFlag()
        {
            return m_Board.AcqEngine.GetAcqPauseFlag();
        }

        #endregion

        #region Error Interface
        /// <summary>
        /// Frame counters come straight from the engine. The error calls below all go to the
        /// engine's AcquisitionError object, and GetErrorText and ShowErrorDialog take a code such
        /// as one returned by GetErrorCode.
        /// </summary>
        public uint GetNumberOfFramesAcquired()
        {
            return m_Board.AcqEngine.GetNumberOfFramesAcquired();
        }

        public uint GetNumberOfFramesOverwritten()
        {
            return m_Board.AcqEngine.GetNumberOfFramesOverwritten();
        }

        public uint WaitForError()
        {
            return m_Board.AcqEngine.AcquisitionError.WaitForError();
        }
        public uint GetErrorCode()
        {
            return m_Board.AcqEngine.AcquisitionError.GetErrorCode();
        }
        public string GetErrorText(uint errorCode)
        {
            return m_Board.AcqEngine.AcquisitionError.GetErrorText(errorCode);
        }

        public uint ShowErrorDialog(uint errorCode)
        {
            return m_Board.AcqEngine.AcquisitionError.ShowErrorDialog(errorCode);
        }
        #endregion

        #region Trigger interface
        /// <summary>
        /// The mode and the polarity are set in one call but read back through two separate
        /// getters.
        /// </summary>
        public void SetTriggerMode(TriggerModes triggerMode, TriggerPolarity triggerPolarity)
        {
            m_Board.AcqEngine.AcqTrigger.SetTriggerMode(triggerMode, triggerPolarity);
        }

        public TriggerModes GetTriggerMode()
        {
            return m_Board.AcqEngine.AcqTrigger.GetTriggerMode();
        }

        public TriggerPolarity GetTriggerPolarity()
        {
            return m_Board.AcqEngine.AcqTrigger.GetTriggerPolarity();
        }

        public void IssueSoftwareTrigger()
        {
            m_Board.AcqEngine.AcqTrigger.IssueSoftwareTrigger();
        }
        #endregion

        #region NonInterlacedTriggerModes
        /// <summary>
        /// Requires an open board. TriggerPolarity becomes the bool the buffer interface expects:
        /// AssertedHigh becomes true and every other value becomes false. The mode and
        /// output-signal enums are passed as their uint values.
        /// </summary>
        public void SetExposureControl(double ExposurePeriod, double LineFramePeriod, NTGTrigModes TriggerMode, TriggerPolarity AssertionPolarity, NTGOutputSignal OutputSignal)
        {
            if (!m_Board.IsBoardOpen)
                throw new InvalidOperationException("Board is not open. Please call the Open method before calling this method.");

            bool Polarity =  AssertionPolarity == TriggerPolarity.AssertedHigh;
            try
            {
                m_Board.BufferInterface.SetExposureControl(ExposurePeriod, LineFramePeriod,(uint)TriggerMode, Polarity, (uint)OutputSignal);
            }
            catch (ApplicationException ex)
            {
                throw ex;
            }

        }

        /// <summary>
        /// This reverses SetExposureControl's mapping: true becomes AssertedHigh and false becomes
        /// AssertedLow. The uint mode and signal are cast back to enums without a range check, so a
        /// number with no named member is returned as that number.
        /// </summary>
        public void GetExposureControl(out double ExposurePeriod, out double LineFramePeriod, out NTGTrigModes TriggerMode, out TriggerPolarity AssertionPolarity, out NTGOutputSignal OutputSignal)
        {
            if (!m_Board.IsBoardOpen)
                throw new InvalidOperationException("Board is not open. Please call the Open method before calling this method.");

            bool Polarity;
            uint Mode;
            uint Signal;
            try
            {
               m_Board.BufferInterface.GetExposureControl(out ExposurePeriod, out LineFramePeriod, out Mode,out Polarity, out Signal);             
            }
            catch (ApplicationException ex)
            {
                throw ex;
            }
            TriggerMode = (NTGTrigModes)Mode;
            AssertionPolarity = Polarity ? TriggerPolarity.AssertedHigh : TriggerPolarity.AssertedLow;
            OutputSignal = (NTGOutputSignal)Signal;

        }
        #endregion

        #region WriteRead image buffers and files
        /// <summary>
        /// Stores the options on the same FileIO object that WriteBuffer, WriteBuffers and
        /// ReadImageFiles call.
        /// </summary>
        public void SetWriteBufferOptions(WriteOptions options)
        {
            FileIO.WriteOptions = options;
        }

        public void WriteBuffer(string fileName, uint bufferNumber)
        {
            FileIO.WriteBuffer(fileName, bufferNumber);
        }

        public void WriteBuffers(string fileName, uint startBufferNumber, uint numBuffers)
        {
            FileIO.WriteBuffers(fileName, startBufferNumber, numBuffers);
        }

        public void ReadImageFiles(string FileName, uint startBufferNumber, uint numBuffers)
        {
            FileIO.ReadFiles(FileName, startBufferNumber,numBuffers);
        }

        #endregion
           
        /// <summary>
        /// The board tests call this after Open and before GetBoardInfo, then call UnloadCameraFile
        /// before Close.
        /// </summary>
        public void LoadCameraFile(string cameraFileName)
        {
            m_Board.AcqEngine.LoadCameraFile(cameraFileName);
        }

        public void UnloadCameraFile()
        {
            m_Board.AcqEngine.UnloadCameraFile();
        }

        #region CXP interface
        /// <summary>
        /// Each CXP overload without a link forwards without one; each overload with a link passes
        /// the link to Board's matching overload as its first argument.
        /// </summary>
        public uint CXPReadReg(uint address)
        {
            return m_Board.CXPReadReg(address);
        }

        public uint CXPReadReg(uint link, uint address)
        {
            return m_Board.CXPReadReg(link, address);
        }

        public void CXPWriteReg(uint address, uint value)
        {
            m_Board.CXPWriteReg(address, value);
        }

        public void CXPWriteReg(uint link, uint address, uint value)
        {
            m_Board.CXPWriteReg(link, address, value);
        }

        public byte[] CXPReadData(uint address, uint bytes)
        {
            return m_Board.CXPReadData( address, bytes);
        }

        public byte[] CXPReadData(uint link, uint address, uint bytes)
        {
            return m_Board.CXPReadData(link, address, bytes);
        }

        public void CXPWriteData(uint address, byte[] data)
        {
            m_Board.CXPWriteData(address,data);
        }

        public void CXPWriteData(uint link, uint address, byte[] data)
        {
            m_Board.CXPWriteData(link, address, data);
        }

        #endregion
        #region RegFile
        /// <summary>
        /// Every register-file method first requires an open board and otherwise throws
        /// InvalidOperationException with the shared message. BFRegName and BFRegId convert between
        /// a register id and its name.
        /// </summary>
        public String BFRegName(uint RegId)
        {
            if (!m_Board.IsBoardOpen)
                throw new InvalidOperationException("Board is not open. Please call the Open method before calling this method.");
            try
            {
                return m_Board.BufferInterface.BFRegNameManaged(RegId);
            }
            catch (ApplicationException ex)
            {
                throw ex;
            }

        }
        public uint BFRegId(string RegName)
        {
            if (!m_Board.IsBoardOpen)
                throw new InvalidOperationException("Board is not open. Please call the Open method before calling this method.");
            try
            {
                return m_Board.BufferInterface.BFRegIdManaged(RegName);
            }
            catch (ApplicationException ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Reads the value for a register id; unlike its neighbours, it has no catch around the
        /// call, so any exception reaches the caller directly.
        /// </summary>
        public uint BFRegPeek(uint RegId)
        {
            if (!m_Board.IsBoardOpen)
                throw new InvalidOperationException("Board is not open. Please call the Open method before calling this method.");
            return m_Board.BufferInterface.BFRegPeekManaged(RegId);
        }
        public void BFRegPoke(uint RegId, uint Value)
        {
            if (!m_Board.IsBoardOpen)
                throw new InvalidOperationException("Board is not open. Please call the Open method before calling this method.");
            try
            {
                m_Board.BufferInterface.BFRegPokeManaged(RegId, Value);
            }
            catch (ApplicationException ex)
            {
                throw ex;
            }
        }
        #endregion
    }
}
