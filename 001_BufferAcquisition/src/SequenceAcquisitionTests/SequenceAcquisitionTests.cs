using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Drawing;
using System.Runtime.InteropServices;
using NUnit.Framework;
using TestSupportClasses;

namespace SequenceAcquisitionTests
{
    [TestFixture()]
    public class SequenceAcquisitionTests
    {
        /// <summary>
        /// Shared by every test: it is opened once by the nested set-up fixture, so each test calls
        /// Cleanup first to discard buffers left by an earlier test.
        /// </summary>
        private static BufferAcquisition.SequenceAcquisition Seq;
        /// <summary>
        /// Ten buffers are used throughout. The file-name loops build names as "image0000000" + i,
        /// which only gives eight digits while i stays below 10.
        /// </summary>
        private uint NumBuffers = 10;
        /// <summary>
        /// Power-of-two alignment in bytes. A value that is not a power of two, such as 5, is
        /// expected to raise ArgumentException.
        /// </summary>
        private uint Alignment = 4096;
        /// <summary>
        /// Milliseconds passed to the waits. It is long enough for a full sequence of ten frames
        /// from the simulator.
        /// </summary>
        private uint Timeout = 3000;

        /// <summary>
        /// NUnit runs this fixture's SetUp once before the tests in this namespace and its TearDown
        /// once after them. The board and camera file therefore stay open across all tests.
        /// </summary>
        [SetUpFixture]
        public class OneTimeSetupClass
        {
            /// <summary>
            /// This field is never assigned, so the board that gets opened is number 0.
            /// </summary>
            private uint BoardNumber;

            [SetUp]
            public void OneTimeSetup()
            {
                SequenceAcquisitionTests.Seq = new BufferAcquisition.SequenceAcquisition();
                // The board must be open before a camera file can be loaded onto it.
                SequenceAcquisitionTests.Seq.Open(BoardNumber);
                // The image checks depend on the pixel pattern and frame size produced under this
                // camera file.
                SequenceAcquisitionTests.Seq.LoadCameraFile("cls211-256x256-E1.r64");
            }

            [TearDown]
            public void OneTimeTearDown()
            {
                // This runs in reverse order of set-up: the camera file is unloaded before the
                // board is closed.
                SequenceAcquisitionTests.Seq.UnloadCameraFile();
                SequenceAcquisitionTests.Seq.Close();
            }
        }

        [Test()]
        public void TestSetupTwoParams()
        {
            // Clean up before we do setup
            Seq.Cleanup();

            // Confirm the board is not setup
            Assert.AreEqual(0, Seq.GetNumberOfBuffers());
            // After Cleanup, the board reports no buffers and is not set up. The tests below rely
            // on this as their starting state.
            Assert.IsFalse(Seq.IsBoardSetup());

            // Setup the grab and confirm its setup
            Seq.SetSetupOptions(BufferAcquisition.SetupOptions.Default);
            // The two-argument overload takes the buffer count followed by the alignment.
            Seq.Setup(NumBuffers, Alignment);
            Assert.IsTrue(Seq.IsBoardSetup());
            Assert.AreEqual(NumBuffers, Seq.GetNumberOfBuffers());

            // Clean up Grabber and confirm its not setup
            Seq.Cleanup();
            Assert.IsFalse(Seq.IsBoardSetup());
            Assert.AreEqual(0, Seq.GetNumberOfBuffers());
        }

        [Test()]
        public void TestSetup_TestOringOptions()
        {
            // Clean up before we do setup
            Seq.Cleanup();

            // Setup with some Oring of OptionFlags
            Seq.SetSetupOptions(BufferAcquisition.SetupOptions.SkipMissedFrames | BufferAcquisition.SetupOptions.OverwriteBuffer | BufferAcquisition.SetupOptions.UserProvidedBuffers);
            Seq.Setup(NumBuffers);  // No constrants Needed since user provides buffers and they can't overwrite any individual buffer
            Seq.Cleanup();
        }

        [Test()]
        public void TestSetupAlign()
        {
            // Clean up before we do setup
            Seq.Cleanup();

            // Confirm the board is not setup
            Assert.AreEqual(0, Seq.GetNumberOfBuffers());
            Assert.IsFalse(Seq.IsBoardSetup());

            // Setup the grab and confirm its setup
            Seq.SetSetupOptions(BufferAcquisition.SetupOptions.Default);
            Seq.Setup(NumBuffers, 1024);
            Assert.IsTrue(Seq.IsBoardSetup());
            Assert.AreEqual(NumBuffers, Seq.GetNumberOfBuffers());
            
            // Clean up Grabber and confirm its not setup
            Seq.Cleanup();
            Assert.IsFalse(Seq.IsBoardSetup());
            Assert.AreEqual(0, Seq.GetNumberOfBuffers());

            // Set up may have some address restraisn on buffer address 
            Seq.Setup(NumBuffers, 1);
            Seq.Cleanup();
            Seq.Setup(NumBuffers, 2);
            Seq.Cleanup();
            Seq.Setup(NumBuffers, 8);
            Seq.Cleanup();
            Seq.Setup(NumBuffers, 128);
            Seq.Cleanup();
            Seq.Setup(NumBuffers, 256);
            Seq.Cleanup();
            Seq.Setup(NumBuffers, 4096);
            Seq.Cleanup();
        }

        [Test()]
        public void TestSetupAlign_TestOringOptions()
        {
            // Clean up before we do setup
            Seq.Cleanup();

            // Setup with some Oring of OptionFlags
            Seq.SetSetupOptions(BufferAcquisition.SetupOptions.SkipMissedFrames | BufferAcquisition.SetupOptions.OverwriteBuffer | BufferAcquisition.SetupOptions.UserProvidedBuffers);
            Seq.Setup(NumBuffers, Alignment);
            Seq.Cleanup();
        }

        /// <summary>
        /// The options are fixed once Setup has run. Changing them afterwards must raise
        /// InvalidOperationException until Cleanup is called.
        /// </summary>
        [Test, ExpectedException(typeof(InvalidOperationException))]
        public void TestSetOptionsAfterSetup()
        {
            // Clean up before we do setup
            Seq.Cleanup();

            // Setup the grab and confirm its setup
            Seq.Setup(NumBuffers);

            // Try to change setup options after we have setup.
            Seq.SetSetupOptions(BufferAcquisition.SetupOptions.AbortMissedFrame);
        }

        /// <summary>
        /// An alignment of 5 is not a power of two, so Setup must reject it with ArgumentException.
        /// </summary>
        [Test, ExpectedException(typeof(ArgumentException))]
        public void TestSetupNonPower2Align()
        {
            // Clean up before we do setup
            Seq.Cleanup();

            // Barf as alignment is not a power of two.
            Seq.SetSetupOptions(BufferAcquisition.SetupOptions.Default);
            // The exception must come from this call. No Cleanup follows it, so the next test's
            // own Cleanup releases the board.
            Seq.Setup(NumBuffers, 5);            
        }

        [Test()]
        public void TestSetupWithManagedBytePtrs()
        {
            // This value is carried across rows and buffers. It still resets at index 0, because 0
            // % XSize is 0.
            uint PixVal = 0;

            // Clean up before we do setup
            Seq.Cleanup();

            // Set up options
            Seq.SetSetupOptions(BufferAcquisition.SetupOptions.Default);

            // obtain buffer frame size and x frame size.
            uint FrameSize = Seq.GetBoardInfo(BufferAcquisition.InquireParams.FrameSize);
            // Width in bytes of one row. The simulator pattern restarts at 0 at the start of every
            // row.
            uint XSize = Seq.GetBoardInfo(BufferAcquisition.InquireParams.XSize);

            // Set up buffers to Setup with
            List<Byte[]> dataPtrs = new List<byte[]>((int)NumBuffers);
            // Each managed array is exactly one frame in size, so the pattern check below covers
            // the whole buffer.
            for(int i=0; i<NumBuffers; i++)
                dataPtrs.Add(new byte[FrameSize]);

            // Setup the Buffers
            Seq.Setup(dataPtrs, NumBuffers);
            // Zeroing first means stale data cannot match the pattern; a missed frame would show
            // up as zeros.
            Seq.ClearBuffers();

            // Inititate and wait for acq to complete
            Seq.StartAcquisition();
            // The return value is not checked here. A short or failed capture is caught only by
            // the pixel comparison.
            Seq.WaitForSequenceDone(500);

            // Cleanup.
            Seq.Cleanup();

            // all done check if data is correct.
            foreach (byte[] buffer in dataPtrs)
            {
                // Check image data.
                for (uint Indx = 0; Indx < FrameSize; Indx++)
                {

                    // Expected pattern: each row counts 0, 1, 2 and so on, and after 255 it wraps
                    // to 0 again. For example, with XSize 256 a row holds 0 to 255. With XSize
                    // 300, positions 0 to 255 hold 0 to 255, position 256 holds 0, and position
                    // 299 holds 43.
                    if (((Indx % XSize) == 0) || (PixVal == 255))
                        PixVal = 0;
                    else
                        PixVal++;

                    // Throwing stops at the first mismatch, and the message reports the expected
                    // and actual bytes.
                    if (buffer[Indx] != PixVal)
                    {
                        throw new BadImageFormatException("Campare Failure: Expected = " + PixVal + " Actual = " + buffer[Indx]);
                    }
                }
            }
        }


        /// <summary>
        /// Same check as the managed test, but using unmanaged buffers that the test allocates and
        /// frees itself.
        /// </summary>
        [Test()]
        public unsafe void TestSetupWithIntPtrPtrs()
        {
            uint PixVal = 0;

            // obtain buffer frame size and x frame size.
            uint FrameSize = Seq.GetBoardInfo(BufferAcquisition.InquireParams.FrameSize);
            // These values are read before Cleanup. They come from the loaded camera file, not
            // from the buffer set-up.
            uint XSize = Seq.GetBoardInfo(BufferAcquisition.InquireParams.XSize);


            // Clean up before we do setup
            Seq.Cleanup();

            // Set up options
            Seq.SetSetupOptions(BufferAcquisition.SetupOptions.Default);

            // Allocate space for the buffers
            List<IntPtr> dataPtrs = new List<IntPtr>((int)NumBuffers);
            // AllocHGlobal memory is not zeroed, so ClearBuffers below is what makes missing data
            // detectable.
            for (int i = 0; i < NumBuffers; i++)
                dataPtrs.Add(Marshal.AllocHGlobal((int)FrameSize));

            // Setup the Buffers
            Seq.Setup(dataPtrs, NumBuffers);
            Seq.ClearBuffers();

            // Inititate and wait for acq to complete
            Seq.StartAcquisition();
            Seq.WaitForSequenceDone(500);

            // Cleanup.
            Seq.Cleanup();

            // all done check if data is correct.
            foreach (IntPtr buffer in dataPtrs)
            {
                // Reading through a raw pointer needs an unsafe context, which is why the method
                // is marked unsafe.
                byte* bufPtr = (byte*)buffer.ToPointer();

                // Check image data.
                for (uint Indx = 0; Indx < FrameSize; Indx++)
                {

                    if (((Indx % XSize) == 0) || (PixVal == 255))
                        PixVal = 0;
                    else
                        PixVal++;

                    // On a mismatch, every buffer is freed before throwing so the unmanaged blocks
                    // are not leaked.
                    if (bufPtr[Indx] != PixVal)
                    {
                        // Free memory before we go.
                        for (int i = 0; i < NumBuffers; i++)
                            Marshal.FreeHGlobal(dataPtrs[i]);

                        throw new BadImageFormatException("Campare Failure: Expected = " + PixVal + " Actual = " + bufPtr[Indx]);
                    }
                }
            }

            // Free memory
            for (int i = 0; i < NumBuffers; i++ )
                Marshal.FreeHGlobal(dataPtrs[i]);
        }


        /// <summary>
        /// Each half of this test runs a blocking start. The first half uses default alignment and
        /// the second uses 4096.
        /// </summary>
        [Test()]
        public void TestStartAcquisition()
        {
            // Clean up before we do setup
            Seq.Cleanup();

            // Setup to grab some buffers.
            Seq.SetSetupOptions(BufferAcquisition.SetupOptions.Default);
            Seq.Setup(NumBuffers);

            // Start an async Acquisition
            Seq.StartAcquisition();
            // Right after starting, only the start flag should be set.
            Assert.IsTrue(!Seq.GetAcqAbortFlag());
            Assert.IsTrue(!Seq.GetAcqPauseFlag());
            Assert.IsTrue(Seq.GetAcqStartFlag());
            Assert.IsTrue(!Seq.GetAcqStopFlag());

            // The whole sequence of ten frames must complete within Timeout.
            Assert.IsTrue(Seq.WaitForSequenceDone(Timeout) == BufferAcquisition.SeqDoneReturns.SequenceCaptured);
            TestSimulatorData.TheInstance.CheckImageData(Seq);

            // Cleanup
            Seq.Cleanup();

            // Confirm that the default settings pass the tests
            Seq.SetSetupOptions(BufferAcquisition.SetupOptions.Default);
            Seq.Setup(NumBuffers, Alignment);
            Seq.StartAcquisition();
            Assert.IsTrue(Seq.WaitForSequenceDone(Timeout) == BufferAcquisition.SeqDoneReturns.SequenceCaptured);
            TestSimulatorData.TheInstance.CheckImageData(Seq);

            // Cleanup
            Seq.Cleanup();
        }

        /// <summary>
        /// A stop clears the start flag and sets the stop flag, and the sequence done wait then
        /// reports AcqusitionStopped.
        /// </summary>
        [Test()]
        public void TestStopAcq()
        {
            // Clean up before we do setup
            Seq.Cleanup();

            // Setup to grab some buffers.
            Seq.SetSetupOptions(BufferAcquisition.SetupOptions.Default);
            Seq.Setup(NumBuffers);

            // Start an async Acquisition
            Seq.StartAcquisition();

            // Stop an Acquisition 
            Seq.StopAcquisition();

            // Ensure that the stop request was available
            System.Threading.Thread.Sleep(10);

            // Check the status flags
            Assert.IsTrue(!Seq.GetAcqAbortFlag());
            // These flags are read after the 10 ms sleep, so the stop request has had time to
            // register.
            Assert.IsTrue(!Seq.GetAcqPauseFlag());
            Assert.IsTrue(!Seq.GetAcqStartFlag());
            Assert.IsTrue(Seq.GetAcqStopFlag());

            // The sequence is expected to finish as stopped, not as fully captured.
            Assert.IsTrue(Seq.WaitForSequenceDone(Timeout) == BufferAcquisition.SeqDoneReturns.AcqusitionStopped);

            // Try a second time to see its handeled gracefully.
            Seq.StopAcquisition();

            // Cleanup
            Seq.Cleanup();

            // Confirm that the default settings pass the tests
            Seq.SetSetupOptions(BufferAcquisition.SetupOptions.Default);
            // Second pass with explicit alignment. An asynchronous stop must lead to the same
            // final state.
            Seq.Setup(NumBuffers, Alignment);

            Seq.StartAcquisition();

            Seq.StopAcquisition(BufferAcquisition.AcqControlOptions.Async);
            Assert.IsTrue(Seq.WaitForSequenceDone(Timeout) == BufferAcquisition.SeqDoneReturns.AcqusitionStopped);

            // A stop after the sequence has already ended must not throw.
            Seq.StopAcquisition();

            // Cleanup
            Seq.Cleanup();
        }

        /// <summary>
        /// An abort sets only the abort flag, and the done wait reports AcqusitionAborted.
        /// </summary>
        [Test()]
        public void TestAbortAcq()
        {
            // Clean up before we do setup
            Seq.Cleanup();

            // Setup to grab some buffers.
            Seq.SetSetupOptions(BufferAcquisition.SetupOptions.Default);
            Seq.Setup(NumBuffers);

            // Start an async Acquisition
            Seq.StartAcquisition();

            // Abort an Acquisition 
            Seq.AbortAcquisition();

            // Check the status flags
            Assert.IsTrue(Seq.GetAcqAbortFlag());
            // No sleep is needed here, unlike the stop test. The flags are checked immediately
            // after AbortAcquisition returns.
            Assert.IsTrue(!Seq.GetAcqPauseFlag());
            Assert.IsTrue(!Seq.GetAcqStartFlag());
            Assert.IsTrue(!Seq.GetAcqStopFlag());

            Assert.IsTrue(Seq.WaitForSequenceDone(Timeout) == BufferAcquisition.SeqDoneReturns.AcqusitionAborted);

            // Cleanup
            Seq.Cleanup();

            // Confirm that the default settings pass the tests
            Seq.SetSetupOptions(BufferAcquisition.SetupOptions.Default);
            Seq.Setup(NumBuffers, Alignment);

            Seq.StartAcquisition();

            Seq.AbortAcquisition();

            Assert.IsTrue(Seq.WaitForSequenceDone(Timeout) == BufferAcquisition.SeqDoneReturns.AcqusitionAborted);

            // Cleanup
            Seq.Cleanup();

        }

        /// <summary>
        /// Aborting after the sequence has already been stopped must be tolerated without an
        /// exception.
        /// </summary>
        [Test()]
        public void TestAbortInvalidSeq()
        {
            // Clean up before we do setup
            Seq.Cleanup();

            // Setup to grab some buffers.
            Seq.SetSetupOptions(BufferAcquisition.SetupOptions.Default);
            Seq.Setup(NumBuffers);

            // Start and End an Acquisition
            Seq.StartAcquisition();
            Seq.StopAcquisition();

            // Abort the invalid acquisition sequence.
            Seq.AbortAcquisition(BufferAcquisition.AcqControlOptions.Async);

            // Cleanup
            Seq.Cleanup();

            // Confirm that the default settings pass the tests
            Seq.SetSetupOptions(BufferAcquisition.SetupOptions.Default);
            Seq.Setup(NumBuffers, Alignment);

            Seq.StartAcquisition();
            Seq.StopAcquisition();
            Seq.AbortAcquisition(BufferAcquisition.AcqControlOptions.Async);

            // Cleanup
            Seq.Cleanup();

        }

        /// <summary>
        /// Pause keeps the start flag set and adds the pause flag. Resume clears only the pause
        /// flag, and the full sequence must still be captured.
        /// </summary>
        [Test()]
        public void TestPauseResumeTest()
        {
            // Clean up before we do setup
            Seq.Cleanup();

            // Setup to grab some buffers.
            Seq.SetSetupOptions(BufferAcquisition.SetupOptions.Default);
            Seq.Setup(NumBuffers);

            // Start an async Acquisition
            Seq.StartAcquisition();

            // Pause an Acquisition 
            Seq.PauseAcquisition();

            // Check the status flags
            Assert.IsTrue(!Seq.GetAcqAbortFlag());
            // While paused, the start flag stays set, so pause is not treated as a stop.
            Assert.IsTrue(Seq.GetAcqPauseFlag());
            Assert.IsTrue(Seq.GetAcqStartFlag());
            Assert.IsTrue(!Seq.GetAcqStopFlag());

            // Let sequence pause to ensure its had plenty of time to pause and the test code will pass.
            System.Threading.Thread.Sleep(50);

            // The 50 ms sleep before this line lets the engine actually reach the paused state
            // before it is resumed.
            Seq.ResumeAcquisition();

            // Check the status flags
            Assert.IsTrue(!Seq.GetAcqAbortFlag());
            Assert.IsTrue(!Seq.GetAcqPauseFlag());
            Assert.IsTrue(Seq.GetAcqStartFlag());
            Assert.IsTrue(!Seq.GetAcqStopFlag());

            // After resuming, all ten frames must still arrive, with no frames lost to the pause.
            Assert.IsTrue(Seq.WaitForSequenceDone(Timeout) == BufferAcquisition.SeqDoneReturns.SequenceCaptured);
            TestSimulatorData.TheInstance.CheckImageData(Seq);

            // Cleanup
            Seq.Cleanup();

            // Confirm that the default settings pass the tests
            Seq.SetSetupOptions(BufferAcquisition.SetupOptions.Default);
            Seq.Setup(NumBuffers, Alignment);
        
            Seq.StartAcquisition();
            Seq.PauseAcquisition();

            // Let sequence pause to ensure its had plenty of time to pause and the test code will pass.
            System.Threading.Thread.Sleep(50);

            Seq.ResumeAcquisition();

            Assert.IsTrue(Seq.WaitForSequenceDone(Timeout) == BufferAcquisition.SeqDoneReturns.SequenceCaptured);
            TestSimulatorData.TheInstance.CheckImageData(Seq);

            // Cleanup
            Seq.Cleanup();
        }

        /// <summary>
        /// A second pause must raise InvalidOperationException with exactly the message below.
        /// </summary>
        [Test()]
        public void TestTwoPauses()
        {
            try{
                // Clean up before we do setup
                Seq.Cleanup();

                // Setup to grab some buffers.
                Seq.SetSetupOptions(BufferAcquisition.SetupOptions.Default);
                Seq.Setup(NumBuffers);

                // Start an async Acquisition
                Seq.StartAcquisition();

                // Pause an Acquisition 
                Seq.PauseAcquisition();

                // Generate an Exception, no hardware call is made, just invalid sequence
                Seq.PauseAcquisition();

            }catch(System.InvalidOperationException ex)
            {
                 // The message is compared as an exact string, so any change to the library's
                 // wording breaks this test.
                 Assert.AreEqual(ex.Message, "The acquisition engine has already been paused.");

                // Cleanup and disassemble Acq. Just some protocol to ensure further tests will work.
                Seq.AbortAcquisition(BufferAcquisition.AcqControlOptions.Async); 
                // The abort above brings the paused engine down before Cleanup. Later tests rely
                // on the engine not being left paused.
                Seq.Cleanup();
            }
        }

        /// <summary>
        /// Pausing an engine that was set up but never started must raise InvalidOperationException
        /// with this exact message.
        /// </summary>
        [Test()]
        public void TestPauseNoStart()
        {
            try
            {
                // Clean up before we do setup
                Seq.Cleanup();

                // Setup to grab some buffers.
                Seq.SetSetupOptions(BufferAcquisition.SetupOptions.Default);
                Seq.Setup(NumBuffers);

                // Pause an Acquisition with out starting generates an exception
                Seq.PauseAcquisition();

            }
            catch (InvalidOperationException ex)
            {
                Assert.AreEqual(ex.Message, "The acquisition engine needs to be acquiring in order to issue a pause.");

                // Just cleanup Acq object. Just some protocol to ensure further tests will work.
                Seq.Cleanup();
            }
        }

        /// <summary>
        /// SetTimeout must be accepted both before and after Setup.
        /// </summary>
        [Test()]
        public void TestSetTimeout()
        {
            // Before Setup
            Seq.Cleanup();

            // Test PreSetup value
            Seq.SetSetupOptions(BufferAcquisition.SetupOptions.Default);
            Seq.SetTimeout(5000);
            Seq.Setup(NumBuffers);

            // Test PostSetup value
            Seq.SetTimeout(5000);

            // Start the acq and ensure the test still passes
            Seq.StartAcquisition();

            Seq.WaitForSequenceDone(Timeout);

            // Cleanup.
            Seq.Cleanup();
        }

        /// <summary>
        /// This test walks the ten frames one at a time, checking the per-buffer details that
        /// WaitForFrameDone returns.
        /// </summary>
        [Test()]
        public void TestWaitFrameDoneWithBufInfo()
        {
            // Read before Cleanup. Every complete frame must report this many lines.
            uint Height = Seq.GetBoardInfo(BufferAcquisition.InquireParams.YSize);
            BufferAcquisition.BufferInfo bufferInfo = new BufferAcquisition.BufferInfo();

            // Clean up before we do setup
            Seq.Cleanup();

            // Setup to grab some buffers.
            Seq.SetSetupOptions(BufferAcquisition.SetupOptions.Default);
            Seq.Setup(NumBuffers);

            // Start an async Acquisition
            Seq.StartAcquisition(BufferAcquisition.AcqControlOptions.Async);

            for (uint i = 0; i < NumBuffers; i++)
            {
                // Each wait must return the next frame in order. Missing one shifts every later
                // buffer number and frame count.
                Assert.IsTrue(Seq.WaitForFrameDone(Timeout, ref bufferInfo) == BufferAcquisition.WaitFrameDoneReturns.FrameAcquired);

                // Buffer numbers start at 0, while the frame count starts at 1. For example,
                // buffer 3 holds frame 4.
                Assert.IsTrue(bufferInfo.m_BufferNumber == i);
                Assert.IsTrue(bufferInfo.m_FrameCount == (i+1));
                Assert.IsTrue(bufferInfo.m_NumLinesAcquired == Height);
                Assert.IsTrue(bufferInfo.m_BufData != System.IntPtr.Zero);
                // The wait is keeping up with the capture, so nothing should be left queued.
                Assert.IsTrue(bufferInfo.m_NumItemsOnQueue == 0);

                // check time stamp.
                Assert.IsTrue(bufferInfo.m_TimeStamp.m_HighResCount != 0);
                Assert.IsTrue(bufferInfo.m_TimeStamp.m_Hour < 24);
                Assert.IsTrue(bufferInfo.m_TimeStamp.m_uSec != 0);
                Assert.IsTrue(bufferInfo.m_TimeStamp.m_TotalSec != 0);
            }

            Assert.IsTrue(Seq.WaitForSequenceDone(Timeout) == BufferAcquisition.SeqDoneReturns.SequenceCaptured);
            TestSimulatorData.TheInstance.CheckImageData(Seq);

            // Cleanup
            Seq.Cleanup();

            // Confirm that the default settings pass the tests
            Seq.SetSetupOptions(BufferAcquisition.SetupOptions.Default);
            Seq.Setup(NumBuffers, Alignment);

            // Start an async Acquisition and wait for done
            Seq.StartAcquisition(BufferAcquisition.AcqControlOptions.Async);

            for (uint i = 0; i < NumBuffers; i++)
            {
                Assert.IsTrue(Seq.WaitForFrameDone(Timeout, ref bufferInfo) == BufferAcquisition.WaitFrameDoneReturns.FrameAcquired);

                Assert.IsTrue(bufferInfo.m_BufferNumber == i);
                Assert.IsTrue(bufferInfo.m_FrameCount == (i + 1));
                Assert.IsTrue(bufferInfo.m_NumLinesAcquired == Height);
                Assert.IsTrue(bufferInfo.m_BufData != System.IntPtr.Zero);
                Assert.IsTrue(bufferInfo.m_NumItemsOnQueue == 0);

                // check time stamp.
                Assert.IsTrue(bufferInfo.m_TimeStamp.m_HighResCount != 0);
                Assert.IsTrue(bufferInfo.m_TimeStamp.m_Hour < 24);
                Assert.IsTrue(bufferInfo.m_TimeStamp.m_uSec != 0);
                Assert.IsTrue(bufferInfo.m_TimeStamp.m_TotalSec != 0);
            }

            Assert.IsTrue(Seq.WaitForSequenceDone(Timeout) == BufferAcquisition.SeqDoneReturns.SequenceCaptured);
            TestSimulatorData.TheInstance.CheckImageData(Seq);

            // Cleanup
            Seq.Cleanup();
        }

        /// <summary>
        /// No acquisition is started, so the first 1 ms wait must throw TimeoutException. The
        /// asserts inside the loop are never reached.
        /// </summary>
        [Test(), ExpectedException(typeof(TimeoutException))]
        public void TestWaitFrameDoneWithBufInfoTimeout()
        {
            BufferAcquisition.BufferInfo bufferInfo = new BufferAcquisition.BufferInfo();

            // Clean up before we do setup
            Seq.Cleanup();

            // Setup to grab some buffers.
            Seq.SetSetupOptions(BufferAcquisition.SetupOptions.Default);
            Seq.Setup(NumBuffers);

            // Skip starting the Acquisition
            for (uint i = 0; i < NumBuffers; i++)
            {
                // A 1 ms timeout is used so the expected exception comes quickly.
                Assert.IsTrue(Seq.WaitForFrameDone(1, ref bufferInfo) == BufferAcquisition.WaitFrameDoneReturns.FrameAcquired);
                Assert.IsTrue(bufferInfo.m_BufferNumber == 0);
            }
        }

        /// <summary>
        /// Stop, and later abort, are issued after the sixth frame (i is 5). Waits continue until
        /// they report the matching state.
        /// </summary>
        [Test()]
        public void TestWaitFrameDoneWithBufInfoReturns()
        {

            BufferAcquisition.BufferInfo bufferInfo = new BufferAcquisition.BufferInfo();

            // Clean up before we do setup
            Seq.Cleanup();

            // Setup to grab some buffers.
            Seq.SetSetupOptions(BufferAcquisition.SetupOptions.Default);
            Seq.Setup(NumBuffers);

            // Start an async Acquisition
            Seq.StartAcquisition(BufferAcquisition.AcqControlOptions.Async);

            for (uint i = 0; i < NumBuffers; i++)
            {
                Assert.IsTrue(Seq.WaitForFrameDone(Timeout, ref bufferInfo) == BufferAcquisition.WaitFrameDoneReturns.FrameAcquired);

                if (i == 5)
                {
                    // Frames captured before the stop may still be returned as FrameAcquired, so
                    // the loop below drains them.
                    Seq.StopAcquisition();

                    // This polls until the stopped state is reported. Each poll can block for up
                    // to Timeout if no frame or state change arrives.
                    while (Seq.WaitForFrameDone(Timeout, ref bufferInfo) != BufferAcquisition.WaitFrameDoneReturns.AcqusitionStopped)
                        System.Threading.Thread.Sleep(1);
                    break;
                }
            }

            // Start an async Acquisition
            Seq.StartAcquisition(BufferAcquisition.AcqControlOptions.Async);

            for (uint i = 0; i < NumBuffers; i++)
            {
                Assert.IsTrue(Seq.WaitForFrameDone(Timeout, ref bufferInfo) == BufferAcquisition.WaitFrameDoneReturns.FrameAcquired);

                if (i == 5)
                {
                    // An abort follows the same drain pattern, ending on AcqusitionAborted.
                    Seq.AbortAcquisition();

                    while (Seq.WaitForFrameDone(Timeout, ref bufferInfo) != BufferAcquisition.WaitFrameDoneReturns.AcqusitionAborted)
                        System.Threading.Thread.Sleep(1);
                    break;
                }
            }

            // Cleanup
            Seq.Cleanup();
        }

        /// <summary>
        /// After Cleanup there is nothing to wait on, so WaitForFrameDone must raise
        /// InvalidOperationException, not time out.
        /// </summary>
        [Test(), ExpectedException(typeof(InvalidOperationException))]
        public void TestWaitFrameDoneWithBufInfoCleanup()
        {
            BufferAcquisition.BufferInfo bufferInfo = new BufferAcquisition.BufferInfo();

            // Clean up before we do setup
            Seq.Cleanup();

            // Setup to grab some buffers.
            Seq.SetSetupOptions(BufferAcquisition.SetupOptions.Default);
            Seq.Setup(NumBuffers);

            // Cleanup
            Seq.Cleanup();

            // Should generate an exception.
            Seq.WaitForFrameDone(Timeout, ref bufferInfo);
        }

        /// <summary>
        /// This overload has no BufferInfo argument. Only the return value is checked for each
        /// frame.
        /// </summary>
        [Test()]
        public void TestWaitFrameDone()
        {
            uint Height = Seq.GetBoardInfo(BufferAcquisition.InquireParams.YSize);

            // Clean up before we do setup
            Seq.Cleanup();

            // Setup to grab some buffers.
            Seq.SetSetupOptions(BufferAcquisition.SetupOptions.Default);
            Seq.Setup(NumBuffers);

            // Start an async Acquisition
            Seq.StartAcquisition(BufferAcquisition.AcqControlOptions.Async);

            for (uint i = 0; i < NumBuffers; i++)
            {
                Assert.IsTrue(Seq.WaitForFrameDone(Timeout) == BufferAcquisition.WaitFrameDoneReturns.FrameAcquired);
            }

            Assert.IsTrue(Seq.WaitForSequenceDone(Timeout) == BufferAcquisition.SeqDoneReturns.SequenceCaptured);
            TestSimulatorData.TheInstance.CheckImageData(Seq);

            // Cleanup
            Seq.Cleanup();

            // Confirm that the default settings pass the tests
            Seq.SetSetupOptions(BufferAcquisition.SetupOptions.Default);
            Seq.Setup(NumBuffers, Alignment);

            // Start an async Acquisition and wait for done
            Seq.StartAcquisition(BufferAcquisition.AcqControlOptions.Async);

            for (uint i = 0; i < NumBuffers; i++)
            {
                Assert.IsTrue(Seq.WaitForFrameDone(Timeout) == BufferAcquisition.WaitFrameDoneReturns.FrameAcquired);
            }

            Assert.IsTrue(Seq.WaitForSequenceDone(Timeout) == BufferAcquisition.SeqDoneReturns.SequenceCaptured);
            TestSimulatorData.TheInstance.CheckImageData(Seq);

            // Cleanup
            Seq.Cleanup();
        }

        /// <summary>
        /// Same as the BufferInfo timeout test: the first 1 ms wait must throw TimeoutException.
        /// </summary>
        [Test(), ExpectedException(typeof(TimeoutException))]
        public void TestWaitFrameDoneTimeout()
        {

            // Clean up before we do setup
            Seq.Cleanup();

            // Setup to grab some buffers.
            Seq.SetSetupOptions(BufferAcquisition.SetupOptions.Default);
            Seq.Setup(NumBuffers);

            // Skip starting the Acquisition
            for (uint i = 0; i < NumBuffers; i++)
            {
                Assert.IsTrue(Seq.WaitForFrameDone(1) == BufferAcquisition.WaitFrameDoneReturns.FrameAcquired);
            }
        }

        /// <summary>
        /// Same stop and abort drain sequence as the BufferInfo version, using the overload without
        /// BufferInfo.
        /// </summary>
        [Test()]
        public void TestWaitFrameDoneReturns()
        {
            // Clean up before we do setup
            Seq.Cleanup();

            // Setup to grab some buffers.
            Seq.SetSetupOptions(BufferAcquisition.SetupOptions.Default);
            Seq.Setup(NumBuffers);

            // Start an async Acquisition
            Seq.StartAcquisition(BufferAcquisition.AcqControlOptions.Async);

            for (uint i = 0; i < NumBuffers; i++)
            {
                Assert.IsTrue(Seq.WaitForFrameDone(Timeout) == BufferAcquisition.WaitFrameDoneReturns.FrameAcquired);

                if (i == 5)
                {
                    Seq.StopAcquisition();

                    while (Seq.WaitForFrameDone(Timeout) != BufferAcquisition.WaitFrameDoneReturns.AcqusitionStopped)
                        System.Threading.Thread.Sleep(1);
                    break;
                }
            }

            // Start an async Acquisition
            Seq.StartAcquisition(BufferAcquisition.AcqControlOptions.Async);

            for (uint i = 0; i < NumBuffers; i++)
            {
                Assert.IsTrue(Seq.WaitForFrameDone(Timeout) == BufferAcquisition.WaitFrameDoneReturns.FrameAcquired);

                if (i == 5)
                {
                    Seq.AbortAcquisition();

                    while (Seq.WaitForFrameDone(Timeout) != BufferAcquisition.WaitFrameDoneReturns.AcqusitionAborted)
                        System.Threading.Thread.Sleep(1);
                    break;
                }
            }

            // Cleanup
            Seq.Cleanup();
        }

        [Test(), ExpectedException(typeof(InvalidOperationException))]
        public void TestWaitFrameDoneCleanup()
        {
            // Clean up before we do setup
            Seq.Cleanup();

            // Setup to grab some buffers.
            Seq.SetSetupOptions(BufferAcquisition.SetupOptions.Default);
            Seq.Setup(NumBuffers);

            // Cleanup
            Seq.Cleanup();

            // This should fail.
            Seq.WaitForFrameDone(Timeout);
        }

        /// <summary>
        /// GetBufferInfo must hold the same per-buffer data after the sequence as WaitForFrameDone
        /// reported. ClearBufferInfo must zero everything except the buffer number and data
        /// pointer.
        /// </summary>
        [Test()]
        public void TestGetBufferInfo()
        {
            BufferAcquisition.BufferInfo bufferInfo = new BufferAcquisition.BufferInfo();

            // Clean up before we do setup
            Seq.Cleanup();

            // Setup to grab some buffers.
            Seq.SetSetupOptions(BufferAcquisition.SetupOptions.Default);
            Seq.Setup(NumBuffers);

            // Get size of buffer.
            uint Height = Seq.GetBoardInfo(BufferAcquisition.InquireParams.YSize);

            // Start an async sequence.
            Seq.StartAcquisition(BufferAcquisition.AcqControlOptions.Async);
            Assert.IsTrue(Seq.WaitForSequenceDone(Timeout) == BufferAcquisition.SeqDoneReturns.SequenceCaptured);
            TestSimulatorData.TheInstance.CheckImageData(Seq);

            // Get the results.
            for (uint i = 0; i < NumBuffers; i++)
            {
                // Indices from 0 to NumBuffers - 1 are valid. NumBuffers itself raises
                // ArgumentOutOfRangeException, as the out-of-range test checks.
                bufferInfo = Seq.GetBufferInfo(i);
                Assert.IsTrue(bufferInfo.m_BufferNumber == i);
                Assert.IsTrue(bufferInfo.m_FrameCount == (i + 1));
                Assert.IsTrue(bufferInfo.m_NumLinesAcquired == Height);
                Assert.IsTrue(bufferInfo.m_BufData != System.IntPtr.Zero);
                Assert.IsTrue(bufferInfo.m_NumItemsOnQueue == 0);

                // check time stamp.
                Assert.IsTrue(bufferInfo.m_TimeStamp.m_HighResCount != 0);
                Assert.IsTrue(bufferInfo.m_TimeStamp.m_Hour < 24);
                Assert.IsTrue(bufferInfo.m_TimeStamp.m_uSec != 0);
                Assert.IsTrue(bufferInfo.m_TimeStamp.m_TotalSec != 0);
            }

            // This clears only the bookkeeping. The pixel data is left as it is.
            Seq.ClearBufferInfo();

            // Get the results and confirm they are cleared.
            for (uint i = 0; i < NumBuffers; i++)
            {
                bufferInfo = Seq.GetBufferInfo(i);
                Assert.IsTrue(bufferInfo.m_BufferNumber == i);
                // After clearing, the counts and time stamp are 0, but the buffer number and data
                // pointer are kept.
                Assert.IsTrue(bufferInfo.m_FrameCount == 0);
                Assert.IsTrue(bufferInfo.m_NumLinesAcquired == 0);
                Assert.IsTrue(bufferInfo.m_BufData != System.IntPtr.Zero);
                Assert.IsTrue(bufferInfo.m_NumItemsOnQueue == 0);

                // check time stamp.
                Assert.IsTrue(bufferInfo.m_TimeStamp.m_HighResCount == 0);
                Assert.IsTrue(bufferInfo.m_TimeStamp.m_Hour == 0);
                Assert.IsTrue(bufferInfo.m_TimeStamp.m_Min == 0);
                Assert.IsTrue(bufferInfo.m_TimeStamp.m_Sec == 0);
                Assert.IsTrue(bufferInfo.m_TimeStamp.m_uSec == 0);
                Assert.IsTrue(bufferInfo.m_TimeStamp.m_TotalSec == 0);
            }

            // Cleanup
            Seq.Cleanup();

            // Confirm that the default settings pass the tests
            Seq.SetSetupOptions(BufferAcquisition.SetupOptions.Default);
            Seq.Setup(NumBuffers, Alignment);

            // Start a Async Acquisition and wait for done
            Seq.StartAcquisition(BufferAcquisition.AcqControlOptions.Async);

            Assert.IsTrue(Seq.WaitForSequenceDone(Timeout) == BufferAcquisition.SeqDoneReturns.SequenceCaptured);
            TestSimulatorData.TheInstance.CheckImageData(Seq);

            // Get the results.
            for (uint i = 0; i < NumBuffers; i++)
            {
                bufferInfo = Seq.GetBufferInfo(i);
                Assert.IsTrue(bufferInfo.m_BufferNumber == i);
                Assert.IsTrue(bufferInfo.m_FrameCount == (i + 1));
                Assert.IsTrue(bufferInfo.m_NumLinesAcquired == Height);
                Assert.IsTrue(bufferInfo.m_BufData != System.IntPtr.Zero);
                Assert.IsTrue(bufferInfo.m_NumItemsOnQueue == 0);

                // check time stamp.
                Assert.IsTrue(bufferInfo.m_TimeStamp.m_HighResCount != 0);
                Assert.IsTrue(bufferInfo.m_TimeStamp.m_Hour < 24);
                Assert.IsTrue(bufferInfo.m_TimeStamp.m_uSec != 0);
                Assert.IsTrue(bufferInfo.m_TimeStamp.m_TotalSec != 0);
            }

            Seq.ClearBufferInfo();

            // Get the results and confirm they are cleared.
            for (uint i = 0; i < NumBuffers; i++)
            {
                bufferInfo = Seq.GetBufferInfo(i);
                Assert.IsTrue(bufferInfo.m_BufferNumber == i);
                Assert.IsTrue(bufferInfo.m_FrameCount == 0);
                Assert.IsTrue(bufferInfo.m_NumLinesAcquired == 0);
                Assert.IsTrue(bufferInfo.m_BufData != System.IntPtr.Zero);
                Assert.IsTrue(bufferInfo.m_NumItemsOnQueue == 0);

                // check time stamp.
                Assert.IsTrue(bufferInfo.m_TimeStamp.m_HighResCount == 0);
                Assert.IsTrue(bufferInfo.m_TimeStamp.m_Hour == 0);
                Assert.IsTrue(bufferInfo.m_TimeStamp.m_Min == 0);
                Assert.IsTrue(bufferInfo.m_TimeStamp.m_Sec == 0);
                Assert.IsTrue(bufferInfo.m_TimeStamp.m_uSec == 0);
                Assert.IsTrue(bufferInfo.m_TimeStamp.m_TotalSec == 0);
            }

            // Cleanup
            Seq.Cleanup();
        }

        /// <summary>
        /// Right after Setup, with no acquisition, each entry already has its number and data
        /// pointer, and every count and time field is zero.
        /// </summary>
        [Test()]
        public void TestGetBufInfoInit()
        {
            BufferAcquisition.BufferInfo bufferInfo = new BufferAcquisition.BufferInfo();

            // Clean up before we do setup
            Seq.Cleanup();

            // Setup to grab some buffers.
            Seq.SetSetupOptions(BufferAcquisition.SetupOptions.Default);
            Seq.Setup(NumBuffers);

            // Get the results (without an acquisition) to confirm its all zeros.
            for (uint i = 0; i < NumBuffers; i++)
            {
                bufferInfo = Seq.GetBufferInfo(i);
                Assert.IsTrue(bufferInfo.m_BufferNumber == i);
                Assert.IsTrue(bufferInfo.m_FrameCount == 0);
                Assert.IsTrue(bufferInfo.m_NumLinesAcquired == 0);
                Assert.IsTrue(bufferInfo.m_BufData != IntPtr.Zero);
                Assert.IsTrue(bufferInfo.m_NumItemsOnQueue == 0);

                // check time stamp.
                Assert.IsTrue(bufferInfo.m_TimeStamp.m_HighResCount == 0);
                Assert.IsTrue(bufferInfo.m_TimeStamp.m_Hour == 0);
                Assert.IsTrue(bufferInfo.m_TimeStamp.m_Min == 0);
                Assert.IsTrue(bufferInfo.m_TimeStamp.m_Sec == 0);
                Assert.IsTrue(bufferInfo.m_TimeStamp.m_uSec == 0);
                Assert.IsTrue(bufferInfo.m_TimeStamp.m_TotalSec == 0);
            }
        }

        /// <summary>
        /// Buffer indices are zero-based, so NumBuffers (10) is one past the last valid index.
        /// </summary>
        [Test(), ExpectedException(typeof(ArgumentOutOfRangeException))]
        public void TestGetBufInfoOutOfRange()
        {
            BufferAcquisition.BufferInfo bufferInfo = new BufferAcquisition.BufferInfo();

            // Clean up before we do setup
            Seq.Cleanup();

            // Setup to grab some buffers.
            Seq.SetSetupOptions(BufferAcquisition.SetupOptions.Default);
            Seq.Setup(NumBuffers);

            // Request the info of a buffer past the last one.
            Seq.GetBufferInfo(NumBuffers);
        }

        /// <summary>
        /// The frames the wait reports must match the library's acquired-frame count, including
        /// frames that arrive after the stop.
        /// </summary>
        [Test()]
        public void TestNumFramesAcquired()
        {
            uint TotalFrames = 0;

            // Clean up before we do setup
            Seq.Cleanup();

            // Setup to grab some buffers.
            Seq.SetSetupOptions(BufferAcquisition.SetupOptions.Default);
            Seq.Setup(NumBuffers);

            // Start a Async sequence and get the frames acquired.
            Seq.StartAcquisition(BufferAcquisition.AcqControlOptions.Async);
            // Each FrameAcquired return is counted. The loop ends early if a stop is reported
            // before five frames.
            while (Seq.WaitForFrameDone(Timeout) != BufferAcquisition.WaitFrameDoneReturns.AcqusitionStopped)
            {
                TotalFrames++;
                if (TotalFrames == 5)
                {
                    // After 5 frames, stop the acq and ensure that the number of frames acquired is correct.
                    Seq.StopAcquisition();
                    // Frames already in flight when the stop was issued are still counted here.
                    while (Seq.WaitForFrameDone(Timeout) != BufferAcquisition.WaitFrameDoneReturns.AcqusitionStopped)
                        TotalFrames++;
                    break;
                }
            }

            // The wait-side count and the library's count must agree exactly.
            Assert.AreEqual(TotalFrames, Seq.GetNumberOfFramesAcquired());

            // Cleanup
            Seq.Cleanup();
        }

        [Test()]
        public void TestNumFramesOverwritten()
        {
            // Clean up before we do setup
            Seq.Cleanup();

            // Setup to grab some buffers.
            Seq.SetSetupOptions(BufferAcquisition.SetupOptions.Default);
            Seq.Setup(NumBuffers);

            // Start a Async sequence and wait for done wo checking the images.
            Seq.StartAcquisition(BufferAcquisition.AcqControlOptions.Async);
            Seq.WaitForSequenceDone(Timeout);

            // With the default options and ten buffers for a ten-frame sequence, no buffer is
            // written twice.
            Assert.AreEqual(0, Seq.GetNumberOfFramesOverwritten());

            // Cleanup
            Seq.Cleanup();
        }

        [Test()]
        public void TestClearBuffers()
        {
            // Clean up before we do setup
            Seq.Cleanup();

            // Setup to grab some buffers.
            Seq.SetSetupOptions(BufferAcquisition.SetupOptions.Default);
            Seq.Setup(NumBuffers);

            // Start an Async Acquisition
            Seq.StartAcquisition(BufferAcquisition.AcqControlOptions.Async);
            // The image check must pass first, so that the zero check below proves ClearBuffers
            // actually changed the data.
            Seq.WaitForSequenceDone(Timeout);
            TestSimulatorData.TheInstance.CheckImageData(Seq);

            // Clear buffers
            Seq.ClearBuffers();
            TestSimulatorData.TheInstance.CheckZeroData(Seq);

            // Cleanup
            Seq.Cleanup();
        }

        /// <summary>
        /// ClearBuffers without a prior Setup must raise InvalidOperationException.
        /// </summary>
        [Test()]
        [ExpectedException(typeof(InvalidOperationException))]
        public void TestClearBuffersException()
        {
            // Clean up before we do setup
            Seq.Cleanup();

            // This should Throw an exception due to application not being setup.
            Seq.ClearBuffers();
        }

        [Test()]
        public void TestWaitForError()
        {
            // Clean up before we do setup
            Seq.Cleanup();

            // Setup to grab some buffers.
            Seq.SetSetupOptions(BufferAcquisition.SetupOptions.Default);
            Seq.Setup(NumBuffers);

            // Set up a test to ensure the error code is zero after this acquisition.
            System.Threading.Thread ErrorThread = new System.Threading.Thread(ErrorThreadNoError);
            ErrorThread.Start();

            // Start an Async Acquisition
            Seq.StartAcquisition(BufferAcquisition.AcqControlOptions.Async);

            // Run the test
            Seq.WaitForSequenceDone(Timeout);

            // Cleanup
            Seq.Cleanup();

            // Shut down the error thread.
            ErrorThread.Join();
        }

        /// <summary>
        /// This method has no [Test] attribute, so NUnit does not run it.
        /// </summary>
        public void TestWaitForErrorWithError()
        {
            // Clean up before we do setup
            Seq.Cleanup();

            // Setup to grab some buffers.
            Seq.SetSetupOptions(BufferAcquisition.SetupOptions.Default);
            Seq.Setup(NumBuffers);

            // Set up a test to ensure the error code is nonzero after this acquisition.
            System.Threading.Thread ErrorThread = new System.Threading.Thread(ErrorThreadWithError);
            ErrorThread.Start();

            // Start an Async Acquisition
            Seq.StartAcquisition(BufferAcquisition.AcqControlOptions.Async);

            // Run the test
            Seq.WaitForSequenceDone(Timeout);

            // Cleanup
            Seq.Cleanup();

            // Shut down the error thread.
            ErrorThread.Join();
        }

        /// <summary>
        /// This runs on the worker thread. It blocks in WaitForError and expects code 0 for an
        /// error-free sequence.
        /// </summary>
        public void ErrorThreadNoError()
        {
            Assert.IsTrue(Seq.WaitForError() == 0);
        }

        /// <summary>
        /// This is the counterpart that expects a non-zero error code.
        /// </summary>
        public void ErrorThreadWithError()
        {
            Assert.IsTrue(Seq.WaitForError() != 0);
        }
    
        [Test()]
        public void TestGetErrorCodeAndText()
        {
            // Clean up before we do setup
            Seq.Cleanup();

            // Setup to grab some buffers.
            Seq.SetSetupOptions(BufferAcquisition.SetupOptions.Default);
            Seq.Setup(NumBuffers);

            // The text is compared exactly. A code from a fresh Setup must already map to the
            // success message.
            Assert.AreEqual(Seq.GetErrorText(Seq.GetErrorCode()), "Operation was Successful.");

            // Start an Acquisition
            Seq.StartAcquisition();

            // Wait for Acquisition to Complete
            Seq.WaitForSequenceDone(Timeout);

            // Test the error description
            Assert.AreEqual(Seq.GetErrorText(Seq.GetErrorCode()), "Operation was Successful.");

            // Cleanup
            Seq.Cleanup();
        }

        /// <summary>
        /// Setup is what creates the error log, so after Cleanup there is no log and the call must
        /// throw.
        /// </summary>
        [Test(), ExpectedException(typeof(InvalidOperationException))]
        public void TestGetErrorCodeNoSetup()
        {
            // Clean up before we do setup
            Seq.Cleanup();

            // This should throw an exception as the error log was cleared in setup. When no setup there is no valid log
            Seq.GetErrorCode();
        }

        [Test(), ExpectedException(typeof(InvalidOperationException))]
        public void TestGetErrorTextNoSetup()
        {
            // Clean up before we do setup
            Seq.Cleanup();

            // This should throw an exception as the error log was cleared in setup. When no setup there is no valid log
            Seq.GetErrorText(0);
        }

        /// <summary>
        /// This method has no [Test] attribute, so NUnit does not run it. It may open a dialog.
        /// </summary>
        public void TestShowErDialog()
        {
            // Clean up before we do setup
            Seq.Cleanup();

            // Setup to grab some buffers.
            Seq.SetSetupOptions(BufferAcquisition.SetupOptions.Default);
            Seq.Setup(NumBuffers);

            // Start an Acquisition
            Seq.StartAcquisition();

            // Wait for Acquisition to Complete
            Seq.WaitForSequenceDone(Timeout);

            Assert.IsTrue(Seq.ShowErrorDialog(Seq.GetErrorCode()) == 0);
            // Code 1 is expected to come back unchanged from the dialog call.
            Assert.IsTrue(Seq.ShowErrorDialog(1) == 1);

            // Cleanup
            Seq.Cleanup();
        }

        /// <summary>
        /// This method has only ExpectedException and no [Test] attribute, so NUnit does not run
        /// it.
        /// </summary>
        [ExpectedException(typeof(ArgumentOutOfRangeException))]
        public void TestShowErDialogException()
        {
            // Clean up before we do setup
            Seq.Cleanup();

            // Setup to grab some buffers.
            Seq.SetSetupOptions(BufferAcquisition.SetupOptions.Default);
            Seq.Setup(NumBuffers);

            // Run Test.
            Seq.ShowErrorDialog(500);
        }

        /// <summary>
        /// This limits capture to buffers Start to End. ClearBuffers first leaves the buffers
        /// outside that range at zero for the data check.
        /// </summary>
        [Test()]
        public void TestSeqSettings()
        {
            // Both values are zero-based buffer indices inside the ten-buffer set.
            uint Start = 2;
            uint End = 6;

            // Clean up before we do setup
            Seq.Cleanup();

            // Setup to grab some buffers.
            Seq.SetSetupOptions(BufferAcquisition.SetupOptions.Default);
            Seq.Setup(NumBuffers);

            // Without this clear, data from an earlier test could make the untouched buffers look
            // captured.
            Seq.ClearBuffers();
            Seq.SetSeqSettings(Start, End);

            // Start an Acquisition
            Seq.StartAcquisition();

            // Wait for Acquisition to Complete
            Seq.WaitForSequenceDone(Timeout);

            // Confirm that the image data is correct
            TestSimulatorData.TheInstance.CheckSeqSettingsData(Seq);

            // Cleanup
            Seq.Cleanup();
        }

        [Test(), ExpectedException(typeof(ArgumentOutOfRangeException))]
        public void TestSettingsException1()
        {
            // Clean up before we do setup
            Seq.Cleanup();

            // Setup to grab some buffers.
            Seq.SetSetupOptions(BufferAcquisition.SetupOptions.Default);
            Seq.Setup(NumBuffers);

            // this should Throw an exception.
            Seq.SetSeqSettings(NumBuffers, 2);
        }

        [Test(), ExpectedException(typeof(ArgumentOutOfRangeException))]
        public void TestSettingsException2()
        {
            // Clean up before we do setup
            Seq.Cleanup();

            // Setup to grab some buffers.
            Seq.SetSetupOptions(BufferAcquisition.SetupOptions.Default);
            Seq.Setup(NumBuffers);

            // this should Throw an exception.
            Seq.SetSeqSettings(0, NumBuffers + 1);
        }

        [Test(), ExpectedException(typeof(ArgumentOutOfRangeException))]
        public void TestSettingsException3()
        {
            // Clean up before we do setup
            Seq.Cleanup();

            // Setup to grab some buffers.
            Seq.SetSetupOptions(BufferAcquisition.SetupOptions.Default);
            Seq.Setup(NumBuffers);

            // this should Throw an exception.
            Seq.SetSeqSettings(3, NumBuffers - 1);
        }


        /// <summary>
        /// The pair 0 and 1 is in range, but this call is expected to raise ApplicationException.
        /// </summary>
        [Test(), ExpectedException(typeof(ApplicationException))]
        public void TestSettingsException4()
        {
            // Clean up before we do setup
            Seq.Cleanup();

            // Setup to grab some buffers.
            Seq.SetSetupOptions(BufferAcquisition.SetupOptions.Default);
            Seq.Setup(NumBuffers);

            // This test, should notequal Default condition of 0, 0
            Seq.SetSeqSettings(0, 1);
            
        }

        /// <summary>
        /// The frame counter starts at 0 after Setup and equals NumBuffers after a complete
        /// sequence.
        /// </summary>
        [Test()]
        public void TestGetCurrentBuffer()
        {
            // Clean up before we do setup
            Seq.Cleanup();

            // Setup to grab some buffers.
            Seq.SetSetupOptions(BufferAcquisition.SetupOptions.Default);
            Seq.Setup(NumBuffers);

            // Confirm the buffer value is zero to start with, i.e., not acquired any frames.
            Assert.AreEqual(0, Seq.GetCurrentFrameAcquired());

            // Start an Acquisition
            Seq.StartAcquisition(BufferAcquisition.AcqControlOptions.Async);

            // Wait for Acquisition to Complete
            Seq.WaitForSequenceDone(Timeout);

            // Test the Current Frame Value
            Assert.AreEqual(NumBuffers, Seq.GetCurrentFrameAcquired());

            // Cleanup
            Seq.Cleanup();

        }

        [Test()]
        public void TestTriggerModes()
        {
            // Clean up before we do setup
            Seq.Cleanup();

            // Setup to grab some buffers.
            Seq.SetSetupOptions(BufferAcquisition.SetupOptions.Default);
            Seq.Setup(NumBuffers);

            // Each mode and polarity pair must read back exactly as set, and the two values are
            // set together in one call.
            Seq.SetTriggerMode(BufferAcquisition.TriggerModes.AcquisitionCommand, BufferAcquisition.TriggerPolarity.AssertedLow);
            Assert.AreEqual(BufferAcquisition.TriggerModes.AcquisitionCommand, Seq.GetTriggerMode());
            Assert.AreEqual(BufferAcquisition.TriggerPolarity.AssertedLow, Seq.GetTriggerPolarity());

            Seq.SetTriggerMode(BufferAcquisition.TriggerModes.OneShot, BufferAcquisition.TriggerPolarity.AssertedHigh);
            Assert.AreEqual(BufferAcquisition.TriggerModes.OneShot, Seq.GetTriggerMode());
            Assert.AreEqual(BufferAcquisition.TriggerPolarity.AssertedHigh, Seq.GetTriggerPolarity());

            Seq.SetTriggerMode(BufferAcquisition.TriggerModes.ContinuousData, BufferAcquisition.TriggerPolarity.AssertedLow);
            Assert.AreEqual(BufferAcquisition.TriggerModes.ContinuousData, Seq.GetTriggerMode());
            Assert.AreEqual(BufferAcquisition.TriggerPolarity.AssertedLow, Seq.GetTriggerPolarity());

            Seq.SetTriggerMode(BufferAcquisition.TriggerModes.OneShotStartStop, BufferAcquisition.TriggerPolarity.AssertedHigh);
            Assert.AreEqual(BufferAcquisition.TriggerModes.OneShotStartStop, Seq.GetTriggerMode());
            Assert.AreEqual(BufferAcquisition.TriggerPolarity.AssertedHigh, Seq.GetTriggerPolarity());

            // The test ends on FreeRun with high polarity. It calls Cleanup next, and the trigger
            // mode is not restored.
            Seq.SetTriggerMode(BufferAcquisition.TriggerModes.FreeRun, BufferAcquisition.TriggerPolarity.AssertedHigh);
            Assert.AreEqual(BufferAcquisition.TriggerModes.FreeRun, Seq.GetTriggerMode());
            Assert.AreEqual(BufferAcquisition.TriggerPolarity.AssertedHigh, Seq.GetTriggerPolarity());

            // Cleanup
            Seq.Cleanup();
        }

        /// <summary>
        /// This method has no [Test] attribute, so NUnit does not run it. Each frame is produced
        /// only by a software trigger.
        /// </summary>
        public void TestIssueSoftwareTrigger()
        {
            // Clean up before we do setup
            Seq.Cleanup();

            // Setup to grab some buffers.
            Seq.SetSetupOptions(BufferAcquisition.SetupOptions.Default);
            Seq.Setup(NumBuffers);

            // Clear the Buffers
            Seq.ClearBuffers();

            // Start an Async Acquisition
            Seq.StartAcquisition(BufferAcquisition.AcqControlOptions.Async);

            // Wait for acq to be ready, or initiaized
            System.Threading.Thread.Sleep(100);
            
            // One trigger per buffer gives exactly NumBuffers frames, so the sequence done wait
            // reports a full capture.
            for (uint i = 0; i < NumBuffers; i++)
            {
                // Issue a software trigger to grab a frame and ensure its acquired.
                Seq.IssueSoftwareTrigger();

                // Wait for Frame to Complete
                Assert.IsTrue(Seq.WaitForFrameDone(Timeout) == BufferAcquisition.WaitFrameDoneReturns.FrameAcquired);

                // Wait for a bit so camera can arm for next frame.
                System.Threading.Thread.Sleep(50);
            }

            // Wait for Acquisition to Complete
            Assert.IsTrue(Seq.WaitForSequenceDone(Timeout) == BufferAcquisition.SeqDoneReturns.SequenceCaptured);
            TestSimulatorData.TheInstance.CheckImageData(Seq);

            // Cleanup
            Seq.Cleanup();
        }

        [Test()]
        public void TestWriteBuffer()
        {
            // The extension selects the file format. The writer inserts an eight-digit buffer
            // index before the extension.
            string[] FileNames = { "image1.bmp", "image2.tif", "image3.raw" };

            // Clean up before we do setup
            Seq.Cleanup();

            // Setup to grab some buffers.
            Seq.SetSetupOptions(BufferAcquisition.SetupOptions.Default);
            Seq.Setup(NumBuffers);

            // Start an Acquisition
            Seq.StartAcquisition(BufferAcquisition.AcqControlOptions.Async);

            // Wait for Acquisition to Complete
            Seq.WaitForSequenceDone(Timeout);
            TestSimulatorData.TheInstance.CheckImageData(Seq);

            // Set up Write options
            Seq.SetWriteBufferOptions(BufferAcquisition.WriteOptions.Default);

            // Write different buffers to different file types
            for (uint i = 0; i < FileNames.Length; i++)
                Seq.WriteBuffer(FileNames[i], i);

            // Cleanup now so files can be deleted
            System.IO.File.Delete("image100000000.bmp");
            // Examples of the names written: "image2.tif" for buffer 1 becomes image200000001.tif.
            // The raw format also writes a _Params.txt file beside the image.
            System.IO.File.Delete("image200000001.tif");
            System.IO.File.Delete("image300000002.raw");
            System.IO.File.Delete("image300000002_Params.txt");

            // Cleanup
            Seq.Cleanup();
        }

        [Test()]
        public void TestWriteBuffers()
        {
            // Clean up before we do setup
            Seq.Cleanup();

            // Setup to grab some buffers.
            Seq.SetSetupOptions(BufferAcquisition.SetupOptions.Default);
            Seq.Setup(NumBuffers);

            // Start an Acquisition
            Seq.StartAcquisition(BufferAcquisition.AcqControlOptions.Async);

            // Wait for Acquisition to Complete
            Seq.WaitForSequenceDone(Timeout);
            TestSimulatorData.TheInstance.CheckImageData(Seq);

            // Set up Write options
            Seq.SetWriteBufferOptions(BufferAcquisition.WriteOptions.Default);
            
            // write different buffers to the multiple files.
            Seq.WriteBuffers("image.bmp", 0, NumBuffers);   

            // Clear the buffer.
            Seq.ClearBuffers();
            TestSimulatorData.TheInstance.CheckZeroData(Seq);

            // Read the results
            Seq.ReadImageFiles("image00000000.bmp", 0, NumBuffers);
            string FileName;
            for (uint i = 0; i < NumBuffers; i++)
            {
                // This gives "image00000000" to "image00000009" for i from 0 to 9. An i of 10 or
                // more would give nine digits.
                FileName = "image0000000" + i + ".bmp";
                File.Delete(FileName);
                FileName = "";
            }

            // The data read back must pass the same pattern check as a live capture, so the save
            // and load round trip must be lossless.
            TestSimulatorData.TheInstance.CheckImageData(Seq);

            // Write multiple files
            Seq.WriteBuffers("image.tif", 0, NumBuffers);   

            // Clear the buffer.
            Seq.ClearBuffers();
            TestSimulatorData.TheInstance.CheckZeroData(Seq);

            // Read the results
            Seq.ReadImageFiles("image00000000.tif", 0, NumBuffers);
            for (uint i = 0; i < NumBuffers; i++)
            {
                FileName = "image0000000" + i + ".tif";
                File.Delete(FileName);
                FileName = "";
            }

            TestSimulatorData.TheInstance.CheckImageData(Seq);

            // Cleanup
            Seq.Cleanup();
        }

        /// <summary>
        /// Writing the same name twice without OverwriteFile should raise IOException. The handler
        /// then removes the file so later tests start with no file.
        /// </summary>
        [Test()]
        public void TestWriteBufferIOException()
        {
            // Clean up before we do setup
            Seq.Cleanup();

            // Setup to grab some buffers.
            Seq.SetSetupOptions(BufferAcquisition.SetupOptions.Default);
            Seq.Setup(NumBuffers);
 
           // Set up Write options
            Seq.SetWriteBufferOptions(BufferAcquisition.WriteOptions.Default);

            // write to a file.
            Seq.WriteBuffer("image.bmp", 0);

            // write to the same file generates IO exception
            try
            {
                // The default options do not overwrite, so the existing image00000000.bmp blocks
                // this write.
                Seq.WriteBuffer("image.bmp", 0);
            }
            catch (IOException)
            {
                // cleanup so we can run other tests.
                System.IO.File.Delete("image00000000.bmp");
            }
        }

        /// <summary>
        /// NumBuffers + 1 (11) is past the last buffer index of 9.
        /// </summary>
        [Test(), ExpectedException(typeof(ArgumentOutOfRangeException))]
        public void TestWriteBufferBadBufferNum()
        {
            // Clean up before we do setup
            Seq.Cleanup();

            // Setup to grab some buffers.
            Seq.SetSetupOptions(BufferAcquisition.SetupOptions.Default);
            Seq.Setup(NumBuffers);
           
            // Set up Write options
            Seq.SetWriteBufferOptions(BufferAcquisition.WriteOptions.Default);

            // attempt to write a non-existant buffer.
            Seq.WriteBuffer("image.bmp", NumBuffers+1);
        }

        /// <summary>
        /// An extension outside the supported formats must raise ArgumentException.
        /// </summary>
        [Test(), ExpectedException(typeof(ArgumentException))]
        public void TestWriteBufferBadFileExtention()
        {
            // Clean up before we do setup
            Seq.Cleanup();

            // Setup to grab some buffers.
            Seq.SetSetupOptions(BufferAcquisition.SetupOptions.Default);
            Seq.Setup(NumBuffers);
       
            // Set up Write options
            Seq.SetWriteBufferOptions(BufferAcquisition.WriteOptions.Default);

            // attempt to write a file with a bad extention.
            Seq.WriteBuffer("image.bad", 0);
        }

        /// <summary>
        /// This camera gives single-channel data, so any colour-specific write option is rejected
        /// at write time, not when it is set.
        /// </summary>
        [Test(), ExpectedException(typeof(ArgumentException))]
        public void TestWriteBufferBadSwapRGBOption()
        {
            // Clean up before we do setup
            Seq.Cleanup();

            // Setup to grab some buffers.
            Seq.SetSetupOptions(BufferAcquisition.SetupOptions.Default);
            Seq.Setup(NumBuffers);

            // Subsequent call to Bulid Buffer will fail as this is a 24 bit RGB image and there is no point in swapping red and blue.
            Seq.SetWriteBufferOptions(BufferAcquisition.WriteOptions.SwapRGB);

            // The ArgumentException is expected here, not from SetWriteBufferOptions.
            Seq.WriteBuffer("image.bmp", 0);
        }

        [Test(), ExpectedException(typeof(ArgumentException))]
        public void TestWriteBufferBadPack24Option()
        {
            // Clean up before we do setup
            Seq.Cleanup();

            // Setup to grab some buffers.
            Seq.SetSetupOptions(BufferAcquisition.SetupOptions.Default);
            Seq.Setup(NumBuffers);

            // Since this is a monochrome camera Pack 32 to 24 is not available.
            Seq.SetWriteBufferOptions(BufferAcquisition.WriteOptions.Pack32To24Bit);
            // The same rule applies: the unsupported option fails on the write.
            Seq.WriteBuffer("image.bmp", 0);
        }

        /// <summary>
        /// With OverwriteFile set, the second write to the same name must succeed.
        /// </summary>
        [Test()]
        public void TestWriteBufferOverwriteOption()
        {
            // Clean up before we do setup
            Seq.Cleanup();

            // Setup to grab some buffers.
            Seq.SetSetupOptions(BufferAcquisition.SetupOptions.Default);
            Seq.Setup(NumBuffers);

            Seq.SetWriteBufferOptions(BufferAcquisition.WriteOptions.OverwriteFile);
            Seq.WriteBuffer("image.bmp", 0);
            Seq.WriteBuffer("image.bmp", 0);

            // Delete the results.
            System.IO.File.Delete("image00000000.bmp");
        }

        /// <summary>
        /// This method has no [Test] attribute, so NUnit does not run it.
        /// </summary>
        public void TestWriteBufferBottomUpOption()
        {
            // Clean up before we do setup
            Seq.Cleanup();

            // Setup to grab some buffers.
            Seq.SetSetupOptions(BufferAcquisition.SetupOptions.Default);
            Seq.Setup(NumBuffers);

            // Start an Acquisition
            Seq.StartAcquisition(BufferAcquisition.AcqControlOptions.Wait);

            // Wait for Acquisition to Complete
            Seq.WaitForSequenceDone(Timeout);
            TestSimulatorData.TheInstance.CheckImageData(Seq);

            // apply trunsformational settings
            Seq.SetWriteBufferOptions(BufferAcquisition.WriteOptions.Transpose|BufferAcquisition.WriteOptions.SwapBuf);

            // Write the results.
            Seq.WriteBuffer("image.bmp", 0);

            // Read it back in.
            Seq.ReadImageFiles("image00000000.bmp", 0, 1);

            // Clean up.
            System.IO.File.Delete("image00000000.bmp");
        }

        /// <summary>
        /// Every write uses one base name. Because the index is appended, this still produces ten
        /// separate files.
        /// </summary>
        [Test()]
        public void TestReadImageFiles()
        {
            // Clean up before we do setup
            Seq.Cleanup();

            // Setup to grab some buffers.
            Seq.SetSetupOptions(BufferAcquisition.SetupOptions.Default);
            Seq.Setup(NumBuffers);

            // Start an Acquisition
            Seq.StartAcquisition(BufferAcquisition.AcqControlOptions.Wait);

            // Wait for Acquisition to Complete
            Seq.WaitForSequenceDone(Timeout);
            TestSimulatorData.TheInstance.CheckImageData(Seq);

            // Set up Write options
            Seq.SetWriteBufferOptions(BufferAcquisition.WriteOptions.OverwriteFile);

            // write to the same file multiple times.
            for (uint i = 0; i < NumBuffers; i++)
                Seq.WriteBuffer("image.bmp", i);

            // Clear the buffer.
            Seq.ClearBuffers();
            TestSimulatorData.TheInstance.CheckZeroData(Seq);

            // Now read back the data to ensure it is correct.
            string FileName = "image00000000.bmp";
            // Reads back all ten files, starting with the first numbered name.
            Seq.ReadImageFiles(FileName, 0, NumBuffers);
            for (uint i = 0; i < NumBuffers; i++)
            { 
                FileName = "image0000000" + i + ".bmp";
                File.Delete(FileName);
                FileName = "";
            }

            // The check runs after the files are deleted, because the data is already in the
            // buffers.
            TestSimulatorData.TheInstance.CheckImageData(Seq);

            // Cleanup
            Seq.Cleanup();
        }

        /// <summary>
        /// Reading a raw file back is expected to raise ArgumentException. The handler then deletes
        /// the image and its parameter file.
        /// </summary>
        [Test()]
        public void TestReadImageFilesRAW()
        {
            // Clean up before we do setup
            Seq.Cleanup();

            // Setup to grab some buffers.
            Seq.SetSetupOptions(BufferAcquisition.SetupOptions.Default);
            Seq.Setup(NumBuffers);

            // Start an Acquisition
            Seq.StartAcquisition(BufferAcquisition.AcqControlOptions.Wait);

            // Wait for Acquisition to Complete
            Seq.WaitForSequenceDone(Timeout);

            // Set up Write options
            Seq.SetWriteBufferOptions(BufferAcquisition.WriteOptions.OverwriteFile);

            // Write the image
            Seq.WriteBuffer("image.raw", 0);

            // Try to read it back in.
            try
            {
                Seq.ReadImageFiles("image00000000.raw", 0, 1);
            }
            catch (ArgumentException)
            {
                System.IO.File.Delete("image00000000.raw");
                System.IO.File.Delete("image00000000_Params.txt");
            }

            // Cleanup
            Seq.Cleanup();
        }

        /// <summary>
        /// A base name without an index does not exist as a file, so this must raise IOException.
        /// </summary>
        [Test(), ExpectedException(typeof(IOException))]
        public void TestReadNotFouldFile()
        {
            // Clean up before we do setup
            Seq.Cleanup();

            // Setup to grab some buffers.
            Seq.SetSetupOptions(BufferAcquisition.SetupOptions.Default);
            Seq.Setup(NumBuffers);

            Seq.ReadImageFiles("image.bmp", 0, 1);
        }

        /// <summary>
        /// These buffer queue and buffer status calls are expected to raise NotSupportedException
        /// in this acquisition mode.
        /// </summary>
        [Test(), ExpectedException(typeof(NotSupportedException))]
        public void TestGetBufferQueueSize()
        {
            // Clean up before we do setup
            Seq.Cleanup();

            // Setup to grab some buffers.
            Seq.SetSetupOptions(BufferAcquisition.SetupOptions.Default);
            Seq.Setup(NumBuffers);

            // Run test.
            Seq.GetBufferQueueSize();
        }

        [Test(), ExpectedException(typeof(NotSupportedException))]
        public void TestSetBufferStatus()
        {
            // Clean up before we do setup
            Seq.Cleanup();

            // Setup to grab some buffers.
            Seq.SetSetupOptions(BufferAcquisition.SetupOptions.Default);
            Seq.Setup(NumBuffers);

            // Run test.
            Seq.SetBufferStatus(0, BufferAcquisition.BufferStatus.Available);
        }

        [Test(), ExpectedException(typeof(NotSupportedException))]
        public void TestGetBufferStatus()
        {
            // Clean up before we do setup
            Seq.Cleanup();

            // Setup to grab some buffers.
            Seq.SetSetupOptions(BufferAcquisition.SetupOptions.Default);
            Seq.Setup(NumBuffers);

            // Run test.
            Seq.GetBufferStatus(0);
        }
 
        [Test()]
        public void TestGetBufferData()
        {
            // This counter is carried across buffers and is reused for the copy checked after
            // Cleanup.
            uint Value = 0;

            // Clean up before we do setup
            Seq.Cleanup();

            // Setup to grab some buffers.
            Seq.SetSetupOptions(BufferAcquisition.SetupOptions.Default);
            Seq.Setup(NumBuffers);

            // Start an Acquisition
            Seq.StartAcquisition(BufferAcquisition.AcqControlOptions.Wait);

            // Wait for Acquisition to Complete
            Seq.WaitForSequenceDone(Timeout);

            // Check the data.
            uint fs = Seq.GetBoardInfo(BufferAcquisition.InquireParams.FrameSize);
            uint w = Seq.GetBoardInfo(BufferAcquisition.InquireParams.XSize);
            // GetBufferData returns a byte array of the frame. It is checked against the same row
            // pattern of 0 to 255 that wraps.
            for (uint i = 0; i < NumBuffers; i++)
            {
                // Get data.
                byte[] data = Seq.GetBufferData(i);
                for (uint j = 0; j < fs; j++)
                {
                    // Confirm data is index by a simulator.
                    if ((j % w == 0) || (Value == 255))
                        Value = 0;
                    else
                        Value++;

                    if (data[j] != Value)
                        throw new BadImageFormatException("Campare Failure: Expected = " + Value + " Actual = " + data[j]);
                }
            }

            // Specific Test.
            // Get a specific data array.
            byte[] mydata = Seq.GetBufferData(2);

            // Deallocate the memory area
            Seq.Cleanup();

            // Try to access the data that was intilaized... this will crash the test if not alloocated from 
            // unmanaged memory.
            for (uint j = 0; j < fs; j++)
            {
                // Confirm data is index by a simulator.
                if ((j % w == 0) || (Value == 255))
                    Value = 0;
                else
                    Value++;

                // Value continues from the last buffer, but it is reset at j = 0, so the expected
                // pattern starts cleanly.
                if (mydata[j] != Value)
                    throw new BadImageFormatException("Campare Failure: Expected = " + Value + " Actual = " + mydata[j]);
            }
        }

        [Test()]
        public void TestGetBufferBitmap()
        {
            // Clean up before we do setup
            Seq.Cleanup();

            // Setup to grab some buffers.
            Seq.SetSetupOptions(BufferAcquisition.SetupOptions.Default);
            Seq.Setup(NumBuffers);

            // ensure all buffers are cleared.
            Seq.ClearBuffers();

            // Start an Acquisition
            Seq.StartAcquisition(BufferAcquisition.AcqControlOptions.Wait);

            // Wait for Acquisition to Complete
            Seq.WaitForSequenceDone(Timeout);

            // Check the data.
            uint fs = Seq.GetBoardInfo(BufferAcquisition.InquireParams.FrameSize);
            uint w = Seq.GetBoardInfo(BufferAcquisition.InquireParams.XSize);
            // The gray level is carried across pixels in the same way as the byte pattern,
            // resetting at the start of each row.
            int grayVal = 0;
            for (uint i = 0; i < NumBuffers; i++)
            {
                // Get data.
                Bitmap data = Seq.GetBufferBitmap(i);
                for (uint j = 0; j < data.Height; j++)
                {
                    for (uint k = 0; k < data.Width; k++)
                    {
                        // Confirm data is index by a simulator.
                        Color c = data.GetPixel((int)k, (int)j);

                        // Column k, not a flat index, decides the row reset. This matches the flat
                        // index only when the bitmap width equals XSize.
                        if ((k % w == 0) || (grayVal == 255))
                            grayVal = 0;
                        else
                            grayVal++;

                        // A gray pixel must have equal R, G and B values, all matching the
                        // expected level.
                        if (c.R != grayVal || c.G != grayVal || c.B != grayVal)
                            throw new BadImageFormatException("Campare Failure: Expected = " + grayVal + " Actual is red = " + c.R + " green = " + c.G + " blud = " + c.B);
                    }
                }
                data.Dispose();
            }

            // Cleanup
            Seq.Cleanup();
        }

        [Test()]
        public unsafe void TestGetBufferPointer()
        {
            // Clean up before we do setup
            Seq.Cleanup();

            // Setup to grab some buffers.
            Seq.SetSetupOptions(BufferAcquisition.SetupOptions.Default);
            Seq.Setup(NumBuffers);

            // Start an Acquisition
            Seq.StartAcquisition(BufferAcquisition.AcqControlOptions.Wait);

            // Wait for Acquisition to Complete
            Seq.WaitForSequenceDone(Timeout);

            // Check the data.
            uint FrameSize = Seq.GetBoardInfo(BufferAcquisition.InquireParams.FrameSize);
            uint Width     = Seq.GetBoardInfo(BufferAcquisition.InquireParams.XSize);
            uint val = 0;
            for (uint i = 0; i < NumBuffers; i++)
            {
                // Get data.
                byte *data = (byte *)Seq.GetBufferPointer(i);
                for (uint j = 0; j < FrameSize; j++)
                {
                    // Confirm data is index by a simulator.
                    if ((j % Width == 0) || (val == 255))
                        val = 0;
                    else
                        val++;

                    if (data[j] != val)
                        throw new BadImageFormatException("Campare Failure: Expected = " + val + " Actual = " + data[j]);
                }
            }

            // Cleanup must come after the pointer reads, because the pointers refer to buffers
            // that it releases.
            Seq.Cleanup();
        }

        /// <summary>
        /// Unloading and then reloading the camera file must leave the board able to capture a
        /// correct sequence.
        /// </summary>
        [Test()]
        public void TestMultipleCallsToLoadCamFile()
        {
            // Gets rid of load done in the test firture.
            Seq.UnloadCameraFile();

            // Clean up before we do setup
            Seq.Cleanup();

            // Attempt to load multiple camfiles. Should succeed.
            Seq.LoadCameraFile("cls211-256x256-E1.r64");

            // Setup whith default.
            Seq.SetSetupOptions(BufferAcquisition.SetupOptions.Default);
            Seq.Setup(NumBuffers);

            // Start an Acquisition
            Seq.StartAcquisition(BufferAcquisition.AcqControlOptions.Wait);

            // Wait for Acquisition to Complete
            Assert.IsTrue(Seq.WaitForSequenceDone(Timeout) == BufferAcquisition.SeqDoneReturns.SequenceCaptured);
            TestSimulatorData.TheInstance.CheckImageData(Seq);

            // Cleanup
            Seq.Cleanup();
        }

        [Test()]
        public void TestBadCamFileName()
        {
            // Gets rid of load done in the test firture.
            Seq.UnloadCameraFile();

            // Clean up before we do setup
            Seq.Cleanup();

            // A missing camera file should raise ApplicationException. The handler reloads the
            // real file so the following tests still have one.
            try
            {
                Seq.LoadCameraFile("InvalidCamFile.r64");
            }
            catch (ApplicationException)
            {
                // Restore it.
                Seq.LoadCameraFile("cls211-256x256-E1.r64");
            }
        }

        [Test()]
        public void TestCallingSetupBeforeLoadCamFile()
        {
            // Clean up before we do setup
            Seq.Cleanup();

            // Setup with default.
            Seq.SetSetupOptions(BufferAcquisition.SetupOptions.Default);
            Seq.Setup(NumBuffers);

            // Loading a camera file while buffers are set up should raise
            // InvalidOperationException. The handler cleans up and reloads so later tests keep a
            // loaded file.
            try
            {
                // Try Calling Load, should generate an exception
                Seq.LoadCameraFile("cls211-256x256-E1.r64");
            }
            catch(InvalidOperationException)
            {
                // Cleanup so the next test passes.
                Seq.Cleanup();

                // Restore it.
                Seq.LoadCameraFile("cls211-256x256-E1.r64");
            }
        }
    }
}
