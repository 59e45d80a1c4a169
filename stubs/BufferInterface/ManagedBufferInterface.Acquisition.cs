// Stand-in for the frame grabber boards, their driver and its managed interface, which no machine
// here has: buffers and acquisition. A worker thread fills a buffer with the camera's ramp every
// FramePeriodMs, in circular mode through a ring behind a done queue, in sequence mode once over the
// sequence's buffers per start. Errors go on a stack that GetError reads from the top.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;

namespace BufferAcquisition
{
    public partial class ManagedBufferInterface
    {
        const int FramePeriodMs = 2;
        // Return codes of WaitForFrameDone and WaitForSequenceDone.
        const uint FrameStopped = 0x10008, FrameAborted = 0x10009, FrameCleanup = 0x1000A;
        const uint SeqRunning = uint.MaxValue, SeqAborted = 0x10001, SeqStopped = 0x10002, SeqCleanup = 0x10007;
        // Buffer statuses, as CirBufferStatus numbers them.
        const uint Available = 0, Fresh = 1, Hold = 3, Queued = 4;
        const uint ErrWorker = 1, ErrOverwritten = 2, ErrNoBuffers = 3;
        static readonly string[] s_ErrorTexts =
        {
            "Operation was Successful.",
            "An error has occured within the working thread. Look at error stack to find error.",
            "Buffers have been overwritten.",
            "There are no buffers available for data. Try allocating more buffers or reduce acquisition speed."
        };

        class DoneEntry
        {
            public uint Code, Buffer, FrameCount;
            public BFTimeManaged Time;
        }

        readonly bool m_Circular;
        readonly object m_Lock = new object();
        IntPtr[] m_Bufs;
        IntPtr m_Owned;
        uint m_FrameSize, m_Lines;
        byte[] m_Row;
        uint[] m_Status, m_FrameCountOf, m_LinesOf;
        BFTimeManaged[] m_TimeOf;
        uint[] m_SeqList;
        uint m_SeqStatus = SeqRunning;
        Queue<DoneEntry> m_Done = new Queue<DoneEntry>();
        uint m_Frames, m_Overwritten, m_SeqFrames, m_Next;
        bool m_Acquiring, m_Paused, m_StartFlag, m_StopFlag, m_AbortFlag;
        uint m_Request, m_Generation, m_Triggers;
        uint m_OverwriteMethod = (uint)OverwriteMethod.Stop;
        uint m_TriggerMode = (uint)TriggerModes.FreeRun, m_TriggerPolarity = (uint)TriggerPolarity.AssertedHigh;
        uint m_Timeout = 3000;
        Stack<uint> m_Errors = new Stack<uint>();
        uint m_ErrorCount, m_LastError, m_RaisedThisRun;

        #region Buffers
        public void Setup(uint numberOfBuffers, uint options) { Setup(numberOfBuffers, options, 1); }

        public void Setup(uint numberOfBuffers, uint options, uint alignment)
        {
            uint frameSize = CheckSetup(numberOfBuffers);
            long align = Math.Max(alignment, 1u);
            long stride = (frameSize + align - 1) / align * align;
            IntPtr owned = Marshal.AllocHGlobal(new IntPtr(stride * numberOfBuffers + align));
            long first = (owned.ToInt64() + align - 1) / align * align;
            IntPtr[] bufs = new IntPtr[numberOfBuffers];
            for (uint i = 0; i < numberOfBuffers; i++)
                bufs[i] = new IntPtr(first + i * stride);
            m_Owned = owned;
            UseBuffers(bufs, frameSize);
        }

        public unsafe void Setup(byte** bufferPtrs, uint numberOfBuffers, uint options)
        {
            uint frameSize = CheckSetup(numberOfBuffers);
            IntPtr[] bufs = new IntPtr[numberOfBuffers];
            for (uint i = 0; i < numberOfBuffers; i++)
                bufs[i] = (IntPtr)bufferPtrs[i];
            UseBuffers(bufs, frameSize);
        }

        public void Setup(List<IntPtr> bufferPtrList, uint numberOfBuffers, uint options)
        {
            uint frameSize = CheckSetup(numberOfBuffers);
            UseBuffers(bufferPtrList.GetRange(0, (int)numberOfBuffers).ToArray(), frameSize);
        }

        uint CheckSetup(uint numberOfBuffers)
        {
            if (numberOfBuffers == 0)
                throw new ArgumentException("At least one buffer is needed.", "numberOfBuffers");
            return GetBoardInfo((uint)InquireParams.FrameSize);
        }

        /// <summary>Buffers start zeroed and available, with the whole set as the sequence.</summary>
        void UseBuffers(IntPtr[] bufs, uint frameSize)
        {
            uint n = (uint)bufs.Length;
            m_FrameSize = frameSize;
            m_Lines = m_YSize;
            m_Row = RampRow();
            lock (m_Lock)
            {
                m_Bufs = bufs;
                m_Status = new uint[n];
                m_FrameCountOf = new uint[n];
                m_LinesOf = new uint[n];
                m_TimeOf = new BFTimeManaged[n];
                m_SeqList = new uint[n];
                for (uint i = 0; i < n; i++)
                    m_SeqList[i] = i;
                m_SeqStatus = SeqRunning;
                m_Done.Clear();
                m_Errors.Clear();
                m_Frames = m_Overwritten = m_SeqFrames = m_Next = m_Triggers = 0;
                ClearInfo();
            }
            ClearBuffers();
        }

        /// <summary>
        /// One line of the ramp: each pixel holds its sensor column, wrapping after the largest value
        /// a pixel holds (255 for one byte a pixel); pixels of two bytes are little-endian.
        /// </summary>
        byte[] RampRow()
        {
            uint bytesPerPix = Camera["BytesPerPix"];
            byte[] row = new byte[m_XSize * bytesPerPix];
            if (bytesPerPix == 2)
                for (uint x = 0; x < m_XSize; x++)
                    BitConverter.GetBytes((ushort)((m_XOffset + x) % (1u << (int)m_Cam["BitsPerPix"]))).CopyTo(row, x * 2);
            else
                for (uint x = 0; x < row.Length; x++)
                    row[x] = (byte)(m_XOffset * bytesPerPix + x);
            return row;
        }

        public void Cleanup()
        {
            Thread worker;
            lock (m_Lock)
            {
                m_Request = FrameCleanup;
                m_Generation++;
                Monitor.PulseAll(m_Lock);
                worker = m_Acquiring ? m_Worker : null;
            }
            if (worker != null)
                worker.Join(1000);
            lock (m_Lock)
            {
                m_Acquiring = false;
                m_Bufs = null;
                m_Done.Clear();
                if (m_Owned != IntPtr.Zero)
                    Marshal.FreeHGlobal(m_Owned);
                m_Owned = IntPtr.Zero;
            }
        }

        IntPtr[] Buffers
        {
            get
            {
                if (m_Bufs == null)
                    throw new InvalidOperationException("No buffers are set up.");
                return m_Bufs;
            }
        }

        uint CheckBuffer(uint bufferNumber)
        {
            if (bufferNumber >= Buffers.Length)
                throw new ArgumentOutOfRangeException("bufferNumber", "Buffer " + bufferNumber + " is not set up.");
            return bufferNumber;
        }

        public IntPtr GetBufferPointer(uint bufferNumber) { return m_Bufs[CheckBuffer(bufferNumber)]; }

        public void ClearBuffers()
        {
            lock (m_Lock)
            {
                if (m_Acquiring)
                    throw new InvalidOperationException("Buffers cannot be cleared while the board is acquiring.");
                byte[] zeros = new byte[m_FrameSize];
                foreach (IntPtr buf in Buffers)
                    Marshal.Copy(zeros, 0, buf, zeros.Length);
            }
        }

        public void GetBufferInfo(uint bufferNumber, ManBufferInfo info)
        {
            lock (m_Lock)
            {
                CheckBuffer(bufferNumber);
                info.m_BufData = m_Bufs[bufferNumber];
                info.m_BufferNumber = bufferNumber;
                info.m_FrameCount = m_FrameCountOf[bufferNumber];
                info.m_NumLinesAcquired = m_LinesOf[bufferNumber];
                info.m_NumItemsOnQueue = m_Circular ? GetBufferQueueSize() : 0;
                info.m_TimeStamp = m_TimeOf[bufferNumber] ?? new BFTimeManaged();
            }
        }

        /// <summary>Clears each buffer's info, the frame counts and the acquisition flags.</summary>
        public void ClearBufferInfo()
        {
            lock (m_Lock)
            {
                _ = Buffers;
                ClearInfo();
                m_Frames = m_Overwritten = m_SeqFrames = 0;
                m_StartFlag = m_StopFlag = m_AbortFlag = false;
            }
        }

        void ClearInfo()
        {
            Array.Clear(m_FrameCountOf, 0, m_FrameCountOf.Length);
            Array.Clear(m_LinesOf, 0, m_LinesOf.Length);
            Array.Clear(m_TimeOf, 0, m_TimeOf.Length);
        }

        public void SetCircularErrorMode(uint errorMode)
        {
            if (!m_Circular)
                throw new NotSupportedException("The overwrite method is for circular acquisition only.");
            if (errorMode != (uint)OverwriteMethod.Stop && errorMode != (uint)OverwriteMethod.Ignore)
                throw new ApplicationException("Overwrite method " + errorMode + " is not supported.");
            m_OverwriteMethod = errorMode;
        }

        public uint SetBufferStatus(uint bufferNumber, uint status)
        {
            if (status != Available && status != Hold)
                throw new ApplicationException("A buffer can only be made available or held.");
            lock (m_Lock)
                m_Status[CheckBuffer(bufferNumber)] = status;
            return 0;
        }

        public uint GetBufferStatus(uint bufferNumber)
        {
            lock (m_Lock)
                return m_Status[CheckBuffer(bufferNumber)];
        }

        public uint GetBufferQueueSize()
        {
            lock (m_Lock)
            {
                uint count = 0;
                foreach (DoneEntry entry in m_Done)
                    if (entry.Code == 0)
                        count++;
                return count;
            }
        }

        public void InitSeq(uint[] BufferList)
        {
            lock (m_Lock)
            {
                if (BufferList.Length == 0)
                    throw new ApplicationException("A sequence needs at least one buffer.");
                foreach (uint buffer in BufferList)
                    CheckBuffer(buffer);
                m_SeqList = (uint[])BufferList.Clone();
            }
        }

        /// <summary>The sequence runs numberOfFrames buffers from startFrame; it takes two frames at least.</summary>
        public void SequenceSettings(uint startFrame, uint numberOfFrames)
        {
            uint n = m_Bufs == null ? 0 : (uint)m_Bufs.Length;
            if (startFrame >= n)
                throw new ArgumentOutOfRangeException("startFrame", "The start frame is past the last buffer.");
            if (numberOfFrames > n || startFrame + numberOfFrames > n)
                throw new ArgumentOutOfRangeException("numberOfFrames", "The sequence runs past the last buffer.");
            if (numberOfFrames < 2)
                throw new ApplicationException("A sequence needs at least two frames.");
            uint[] list = new uint[numberOfFrames];
            for (uint i = 0; i < numberOfFrames; i++)
                list[i] = startFrame + i;
            InitSeq(list);
        }
        #endregion

        #region Acquisition control
        Thread m_Worker;

        public void StartAcqusition(uint options)
        {
            lock (m_Lock)
            {
                _ = Buffers;
                if (m_Acquiring)
                    throw new InvalidOperationException("The acquisition engine is already acquiring.");
                m_StartFlag = true;
                m_StopFlag = m_AbortFlag = m_Paused = false;
                m_Request = 0;
                m_RaisedThisRun = 0;
                m_SeqFrames = 0;
                m_SeqStatus = SeqRunning;
                m_Done.Clear();
                m_Acquiring = true;
                m_Worker = new Thread(Acquire);
                m_Worker.IsBackground = true;
                m_Worker.Start();
            }
        }

        public void StopAcquisition(uint options) { End(options, FrameStopped); }
        public void AbortAcquisition(uint options) { End(options, FrameAborted); }

        /// <summary>
        /// Ends the acquisition; its end code follows the frames already on the done queue. With the
        /// Wait option this returns once the worker has ended, or throws after the acquisition timeout.
        /// </summary>
        void End(uint options, uint code)
        {
            lock (m_Lock)
            {
                _ = Buffers;
                m_StartFlag = m_Paused = false;
                m_StopFlag = code == FrameStopped;
                m_AbortFlag = code == FrameAborted;
                if (!m_Acquiring)
                {
                    m_Done.Enqueue(new DoneEntry { Code = code });
                    Monitor.PulseAll(m_Lock);
                    return;
                }
                m_Request = code;
                Monitor.PulseAll(m_Lock);
                if ((options & (uint)AcqControlOptions.Wait) != 0 && !WaitFor(() => !m_Acquiring, m_Timeout))
                    throw new TimeoutException("The acquisition did not end within " + m_Timeout + " ms.");
            }
        }

        public void PauseAcquisition(uint options)
        {
            lock (m_Lock)
            {
                _ = Buffers;
                if (!m_Acquiring)
                    throw new InvalidOperationException("The acquisition engine needs to be acquiring in order to issue a pause.");
                if (m_Paused)
                    throw new InvalidOperationException("The acquisition engine has already been paused.");
                m_Paused = true;
            }
        }

        public void ResumeAcquisition(uint options)
        {
            lock (m_Lock)
            {
                _ = Buffers;
                if (!m_Acquiring || !m_Paused)
                    throw new InvalidOperationException("The acquisition engine needs to be paused in order to issue a resume.");
                m_Paused = false;
            }
        }

        public void SetAcqTimeout(uint timeoutValue) { m_Timeout = timeoutValue; }

        public bool GetAcqStartFlag() { return m_StartFlag; }
        public bool GetAcqStopFlag() { return m_StopFlag; }
        public bool GetAcqAbortFlag() { return m_AbortFlag; }
        public bool GetAcqPauseFlag() { return m_Paused; }

        public void SetTriggerMode(uint mode, uint polarity)
        {
            if (!Enum.IsDefined(typeof(TriggerModes), (int)mode) || !Enum.IsDefined(typeof(TriggerPolarity), (int)polarity))
                throw new ApplicationException("Trigger mode " + mode + " with polarity " + polarity + " is not supported.");
            m_TriggerMode = mode;
            m_TriggerPolarity = polarity;
        }

        public uint GetTriggerMode() { return m_TriggerMode; }
        public uint GetTriggerPolarity() { return m_TriggerPolarity; }

        public void IssueSoftwareTrigger()
        {
            lock (m_Lock)
                m_Triggers++;
        }

        /// <summary>In the one-shot and command modes each frame waits for a trigger.</summary>
        bool WaitsForTrigger
        {
            get { return m_TriggerMode != (uint)TriggerModes.FreeRun && m_TriggerMode != (uint)TriggerModes.ContinuousData; }
        }

        void Acquire()
        {
            while (true)
            {
                // Frames come at this fixed period here, whatever the camera's frame rate, while a
                // real board fills buffers as the camera sends frames.
                Thread.Sleep(FramePeriodMs);
                lock (m_Lock)
                {
                    if (m_Request != 0)
                    {
                        if (m_Request != FrameCleanup)
                            m_Done.Enqueue(new DoneEntry { Code = m_Request });
                        if (m_SeqStatus == SeqRunning)
                            m_SeqStatus = m_Request == FrameStopped ? SeqStopped : m_Request == FrameAborted ? SeqAborted : SeqCleanup;
                        Ended();
                        return;
                    }
                    if (m_Paused || (WaitsForTrigger && m_Triggers == 0))
                        continue;
                    int buffer = m_Circular ? NextRingBuffer() : (int)m_SeqList[m_SeqFrames];
                    if (buffer < 0)
                        continue;
                    if (WaitsForTrigger)
                        m_Triggers--;
                    Fill((uint)buffer);
                    if (!m_Circular && m_SeqFrames == m_SeqList.Length)
                    {
                        m_SeqStatus = 0;
                        Ended();
                        return;
                    }
                }
            }
        }

        void Ended()
        {
            m_Acquiring = false;
            m_Request = 0;
            Monitor.PulseAll(m_Lock);
        }

        /// <summary>
        /// The next buffer of the ring that may be filled: held buffers are skipped; with the Stop
        /// method only available ones are taken, with Ignore the others are overwritten.
        /// </summary>
        int NextRingBuffer()
        {
            uint n = (uint)m_Bufs.Length;
            for (uint k = 0; k < n; k++)
            {
                uint i = (m_Next + k) % n;
                if (m_Status[i] == Hold || (m_Status[i] != Available && m_OverwriteMethod == (uint)OverwriteMethod.Stop))
                    continue;
                if (m_Status[i] != Available)
                {
                    m_Overwritten++;
                    RaiseError(ErrOverwritten);
                }
                m_Next = i + 1;
                return (int)i;
            }
            RaiseError(ErrNoBuffers);
            return -1;
        }

        void Fill(uint buffer)
        {
            for (uint line = 0; line < m_Lines; line++)
                Marshal.Copy(m_Row, 0, m_Bufs[buffer] + (int)(line * m_Row.Length), m_Row.Length);
            m_Frames++;
            m_SeqFrames++;
            m_FrameCountOf[buffer] = m_Frames;
            m_LinesOf[buffer] = m_Lines;
            m_TimeOf[buffer] = BFTimeManaged.Now();
            if (m_Circular)
                m_Status[buffer] = Queued;
            m_Done.Enqueue(new DoneEntry { Buffer = buffer, FrameCount = m_Frames, Time = m_TimeOf[buffer] });
            Monitor.PulseAll(m_Lock);
        }

        /// <summary>Waits under m_Lock until done holds; false when the timeout (ms) ran out first.</summary>
        bool WaitFor(Func<bool> done, uint timeout)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!done())
            {
                long left = timeout == uint.MaxValue ? Timeout.Infinite : timeout - clock.ElapsedMilliseconds;
                if (timeout != uint.MaxValue && left <= 0)
                    return false;
                Monitor.Wait(m_Lock, (int)Math.Min(left, int.MaxValue));
            }
            return true;
        }

        public uint WaitForFrameDone(uint timeout, ManBufferInfo info)
        {
            lock (m_Lock)
            {
                uint generation = m_Generation;
                if (!WaitFor(() => m_Done.Count > 0 || generation != m_Generation, timeout))
                    throw new TimeoutException("No frame was acquired within " + timeout + " ms.");
                if (generation != m_Generation)
                    return FrameCleanup;
                DoneEntry entry = m_Done.Dequeue();
                if (entry.Code == 0)
                {
                    info.m_BufData = m_Bufs[entry.Buffer];
                    info.m_BufferNumber = entry.Buffer;
                    info.m_FrameCount = entry.FrameCount;
                    info.m_NumLinesAcquired = m_Lines;
                    info.m_NumItemsOnQueue = m_Circular ? GetBufferQueueSize() : 0;
                    info.m_TimeStamp = entry.Time;
                    if (m_Circular && m_Status[entry.Buffer] == Queued)
                        m_Status[entry.Buffer] = Fresh;
                }
                return entry.Code;
            }
        }

        public uint WaitForSequenceDone(uint timeout)
        {
            lock (m_Lock)
            {
                uint generation = m_Generation;
                if (!WaitFor(() => m_SeqStatus != SeqRunning || generation != m_Generation, timeout))
                    throw new TimeoutException("The sequence did not end within " + timeout + " ms.");
                return generation != m_Generation ? SeqCleanup : m_SeqStatus;
            }
        }

        public uint GetCurrentFrameAcquired() { return m_SeqFrames; }
        public uint GetNumberOfFramesAcquired() { return m_Frames; }
        public uint GetNumberOfFramesOverwritten() { return m_Overwritten; }
        #endregion

        #region Errors
        /// <summary>A cause goes on the stack once a run, with the worker's error on top of it.</summary>
        void RaiseError(uint cause)
        {
            if ((m_RaisedThisRun & 1u << (int)cause) != 0)
                return;
            m_RaisedThisRun |= 1u << (int)cause;
            m_Errors.Push(cause);
            m_Errors.Push(ErrWorker);
            m_LastError = cause;
            m_ErrorCount++;
            Monitor.PulseAll(m_Lock);
        }

        /// <summary>Blocks until an error is raised (its code) or Cleanup is called (0).</summary>
        public uint WaitForError()
        {
            lock (m_Lock)
            {
                uint count = m_ErrorCount, generation = m_Generation;
                WaitFor(() => m_ErrorCount != count || generation != m_Generation, uint.MaxValue);
                return m_ErrorCount != count ? m_LastError : 0;
            }
        }

        public uint GetError()
        {
            lock (m_Lock)
                return m_Errors.Count > 0 ? m_Errors.Pop() : 0;
        }

        public string GetErrorText(uint errorCode)
        {
            if (errorCode >= s_ErrorTexts.Length)
                throw new ArgumentOutOfRangeException("errorCode", "Error code " + errorCode + " is unknown.");
            return s_ErrorTexts[errorCode];
        }

        /// <summary>No dialog here: the text goes to standard error and the code is answered.</summary>
        public uint ShowErrorDialog(uint errorCode)
        {
            Console.Error.WriteLine("Error {0}: {1}", errorCode, GetErrorText(errorCode));
            return errorCode;
        }
        #endregion
    }
}
