/*
 * Drives one shared CircularAcquisition instance through NUnit tests that set up ring buffers, run
 * and control acquisitions, wait for frames and errors, and write and read image files. A setup
 * fixture opens the board and loads the camera file once. Every test then calls Cleanup first, so
 * it starts from an unset board whatever an earlier test left behind. Most tests follow the same
 * order: SetOverwriteMethod and SetSetupOptions, then Setup, then start, pause, resume, stop or
 * abort, then a data check through TestSimulatorData and a final Cleanup. Tests marked
 * ExpectedException pass only when the named exception escapes, which is how call order and
 * argument ranges are checked.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using BufferAcquisition;
using TestSupportClasses;
using NUnit.Framework;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;
using System.IO;

namespace CircularAcquisitionTests
{
    // Note: This unit test assumes the simulator is outputting 256x256, 7-bit pixels in GS

    [TestFixture()]
    public class CircularAcquisitionTests
    {
        /// <summary>
        /// Static so the nested setup fixture can create it and every test can reuse the same
        /// opened board and loaded camera file; each test must leave it in a state that Cleanup can
        /// reset.
        /// </summary>
        static private CircularAcquisition Cir;
        /// <summary>
        /// Ring size used by nearly every Setup call. The per-frame loops and the buffer-index
        /// checks run from 0 to this value minus one, so buffers 0 to 9 exist after Setup.
        /// </summary>
        private uint NumBuffers     = 10;
        /// <summary>
        /// Power-of-two alignment passed to the two-argument Setup; a value that is not a power of
        /// two, such as 5, is rejected with ArgumentException.
        /// </summary>
        private uint Alignment      = 4096;
        /// <summary>
        /// Timeout handed to each WaitForFrameDone call in tests that expect frames to arrive; the
        /// timeout tests pass 1 instead so that the wait throws.
        /// </summary>
        private uint Timeout        = 3000;

        /// <summary>
        /// NUnit runs this fixture's SetUp once before the tests in the namespace and its TearDown
        /// once after them, so the board is opened and closed a single time for the whole run.
        /// </summary>
        [SetUpFixture()]
        public class OneTimeSetupClass
        {
            /// <summary>
            /// Never assigned, so it keeps its default of zero and Open receives board 0.
            /// </summary>
            uint BoardNumber;

            [SetUp()]
            public void OneTimeSetup()
            {
                // Open must come before LoadCameraFile, and the GetBoardInfo queries in the tests
                // depend on the camera file loaded here.
                Cir = new CircularAcquisition();
                Cir.Open(BoardNumber);
                Cir.LoadCameraFile("cls211-256x256-E1.r64");
            }

            [TearDown()]
            public void OneTimeTearDown()
            {
                // Reverses the setup order: the camera file is unloaded before the board is
                // closed.
                Cir.UnloadCameraFile();
                Cir.Close();
            }
        }

        #region Test Setup

        /// <summary>
        /// Checks that IsBoardSetup follows a Cleanup, Setup, Cleanup cycle, and that calling
        /// Cleanup on a board that is not set up is accepted.
        /// </summary>
        [Test()]
        public void TestSetupTwoParams()
        {
            Cir.Cleanup();
            Assert.IsFalse(Cir.IsBoardSetup());

            // Options are applied before Setup because TestSetOptionsAfterSetup shows that
            // changing them afterwards throws InvalidOperationException.
            Cir.SetSetupOptions(SetupOptions.Default);
            Cir.Setup(NumBuffers, Alignment);
            Assert.IsTrue(Cir.IsBoardSetup());

            Cir.Cleanup();

            Assert.IsFalse(Cir.IsBoardSetup());
        }

        [Test()]
        public void TestSetup_TestOringOptions()
        {
            // Setup options are flags and can be combined with a bitwise or; the test passes as
            // long as Setup and Cleanup accept the combination.
            Cir.SetSetupOptions(SetupOptions.UseStopCmd | SetupOptions.OverwriteLimit);
            Cir.Setup(NumBuffers);

            Cir.Cleanup();            
        }

        /// <summary>
        /// Tries a range of power-of-two alignments from 1 to 4096, with a full Setup and Cleanup
        /// for each one so the ring is rebuilt every time.
        /// </summary>
        public void TestSetupAlign()
        {
            Cir.Cleanup();
            Assert.IsFalse(Cir.IsBoardSetup());

            Cir.Setup(NumBuffers, 1024);
            Assert.IsTrue(Cir.IsBoardSetup());

            Cir.Cleanup();

            Assert.IsFalse(Cir.IsBoardSetup());

            // Every value is a power of two; TestSetupNonPower2Align shows that 5 would throw.
            uint[] alignments = { 1, 2, 8, 128, 256, 4096 };
            foreach (uint align in alignments)
            {
                Cir.Setup(NumBuffers, align);
                Cir.Cleanup();
            }
        }

        [Test()]
        public void TestSetupAlign_TestOringOptions()
        {
            Cir.SetSetupOptions(SetupOptions.UseStopCmd | SetupOptions.OverwriteLimit);
            Cir.Setup(NumBuffers, Alignment);

            Cir.Cleanup();            
        }

        /// <summary>
        /// Setup locks the options, so calling SetSetupOptions on a board that is set up must raise
        /// InvalidOperationException.
        /// </summary>
        [Test()]
        [ExpectedException(typeof(System.InvalidOperationException))]
        public void TestSetOptionsAfterSetup()
        {
            Cir.Cleanup();

            Cir.Setup(NumBuffers);
            Cir.SetSetupOptions(SetupOptions.AbortMissedFrame);
        }
        
        /// <summary>
        /// 5 is not a power of two, so Setup must throw ArgumentException.
        /// </summary>
        [Test()]
        [ExpectedException(typeof(System.ArgumentException))]
        public void TestSetupNonPower2Align()
        {
            Cir.Cleanup();

            Cir.SetSetupOptions(SetupOptions.Default);
            Cir.Setup(NumBuffers, 5);
        }

        /// <summary>
        /// Hands the library managed byte arrays owned by the caller as the ring, acquires into
        /// them, then checks every byte against the simulator's line pattern after Cleanup, while
        /// the arrays still belong to the test.
        /// </summary>
        [Test()]
        public void TestSetupWithManagedBytePtrs()
        {
            // Expected pixel value. It carries over between buffers but is reset at the first byte
            // of every line, so nothing carries from one frame to the next.
            byte simulator_data = 0;
            Cir.Cleanup();
            // Ignore lets acquisition keep overwriting the ring during the run instead of stopping
            // once every buffer is full.
            Cir.SetOverwriteMethod(OverwriteMethod.Ignore);
            Cir.SetSetupOptions(SetupOptions.Default);

            // FrameSize is the byte count of one frame and XSize the bytes per line, both taken
            // from the loaded camera file, so each array holds exactly one frame.
            uint FrameSize = Cir.GetBoardInfo(InquireParams.FrameSize);
            uint XSize     = Cir.GetBoardInfo(InquireParams.XSize);

            List<byte[]> Buffers = new List<byte[]>((int)NumBuffers);

            for (int i = 0; i < NumBuffers; ++i)
            {
                Buffers.Add(new byte[FrameSize]);
            }

            // Setup takes the list plus the number of buffers to use; here that is all ten arrays.
            Cir.Setup(Buffers, NumBuffers);
            // Zeroes the arrays, so every byte checked later must have been written by the
            // acquisition.
            Cir.ClearBuffers();

            Cir.StartAcquisition(AcqControlOptions.Wait);
            Thread.Sleep(100);
            Cir.StopAcquisition(AcqControlOptions.Wait);

            Cir.Cleanup();

            for (int i = 0; i < NumBuffers; ++i)
            {
                byte[] Buffer = Buffers[i]; 

                for (uint b = 0; b < FrameSize; b++)
                {
                    // Rebuilds the expected ramp: 0 at the start of each line, then one higher per
                    // byte, wrapping to 0 after 255. With XSize 256, bytes 0 to 255 of a line
                    // expect 0 to 255 and byte 256 expects 0 again; with XSize 300, byte 256 also
                    // expects 0 because the value has reached 0xff.
                    if ( ((b % XSize) == 0) || (simulator_data == 0xff) )
                    {
                        simulator_data = 0;
                    }
                    else
                    {
                        simulator_data++;
                    }

                    if (Buffer[b] != simulator_data)
                    {
                        // Any mismatch fails the test, reporting the expected and actual values.
                        throw new System.BadImageFormatException("Campare Failure: Expected = "+simulator_data+" Actual = "+Buffer[b]);
                    }
                }
            }
        }

        // This test should be good enough to test the pointers passed as params
        [Test()]
        public unsafe void TestSetupWithIntPtrPtrs()
        {
            // Same check as the managed-array test, but the buffers are unmanaged blocks from
            // Marshal.AllocHGlobal. The test owns them and frees each one on both the failure path
            // and the success path.
            byte simulator_data = 0;
            // Frame geometry is read before Cleanup; it comes from the camera file, not from the
            // buffer setup.
            uint FrameSize = Cir.GetBoardInfo(InquireParams.FrameSize);
            uint XSize     = Cir.GetBoardInfo(InquireParams.XSize);

            Cir.Cleanup();
            Cir.SetOverwriteMethod(OverwriteMethod.Ignore);
            Cir.SetSetupOptions(SetupOptions.Default);

            List<IntPtr> Buffers = new List<IntPtr>((int)NumBuffers);

            for (int i = 0; i < NumBuffers; ++i)
            {
                // AllocHGlobal takes an int, so FrameSize is cast. The block's contents are not
                // initialized, and ClearBuffers below zeroes them before the acquisition.
                Buffers.Add(Marshal.AllocHGlobal((int)FrameSize));
            }

            Cir.Setup(Buffers, NumBuffers);
            Cir.ClearBuffers();

            Cir.StartAcquisition(AcqControlOptions.Wait);
            Thread.Sleep(100);
            Cir.StopAcquisition(AcqControlOptions.Wait);

            Cir.Cleanup();

            for (int i = 0; i < NumBuffers; ++i)
            {
                // Reads the unmanaged block through a raw pointer, which needs the unsafe modifier
                // on the method.
                byte* Buffer = (byte*)Buffers[i].ToPointer();

                for (uint b = 0; b < FrameSize; b++)
                {
                    if ( ((b % XSize) == 0) || (simulator_data == 0xff) )
                    {
                        simulator_data = 0;
                    }
                    else
                    {
                        simulator_data++;
                    }

                    if (Buffer[b] != simulator_data)
                    {
                        // Frees every block before throwing, because the throw skips the freeing
                        // loop at the end of the method.
                        for (int j = 0; j < NumBuffers; ++j)
                        {
                            Marshal.FreeHGlobal(Buffers[j]);
                        }
                        throw new System.BadImageFormatException("Campare Failure: Expected = "+simulator_data+" Actual = "+Buffer[b]);
                    }
                }
            }

            for (int i = 0; i < NumBuffers; ++i)
            {
                Marshal.FreeHGlobal(Buffers[i]);
            }
        }

        #endregion
        #region Test Acquisition functions

        /// <summary>
        /// Runs a short acquisition twice, once with the default alignment and once with Alignment,
        /// and checks the buffered data after each run.
        /// </summary>
        [Test()]
        public void TestStartAcquisition()
        {
            Cir.Cleanup();
            Cir.SetOverwriteMethod(OverwriteMethod.Ignore);
            Cir.SetSetupOptions(SetupOptions.Default);
            Cir.Setup(NumBuffers);

            Cir.StartAcquisition(AcqControlOptions.Wait);
            Thread.Sleep(100);
            Cir.StopAcquisition(AcqControlOptions.Wait);
            TestSimulatorData.TheInstance.CheckImageData(Cir);
            // Stops an acquisition that is already stopped; the test requires this second stop not
            // to throw.
            Cir.StopAcquisition(AcqControlOptions.Wait);
            Cir.Cleanup();

            Cir.SetSetupOptions(SetupOptions.Default);
            Cir.Setup(NumBuffers, Alignment);

            Cir.StartAcquisition(AcqControlOptions.Wait);
            Thread.Sleep(100);
            Cir.StopAcquisition(AcqControlOptions.Wait);
            TestSimulatorData.TheInstance.CheckImageData(Cir);
            Cir.StopAcquisition(AcqControlOptions.Wait);
            Cir.Cleanup();                      
        }

        /// <summary>
        /// Like TestStartAcquisition but ends each run with AbortAcquisition; the buffers must
        /// still hold valid simulator frames after an abort.
        /// </summary>
        [Test()]
        public void TestAbortAcq()
        {
            Cir.Cleanup();
            Cir.SetOverwriteMethod(OverwriteMethod.Ignore);
            Cir.SetSetupOptions(SetupOptions.Default);
            Cir.Setup(NumBuffers);

            Cir.StartAcquisition(AcqControlOptions.Wait);
            Thread.Sleep(100);
            Cir.AbortAcquisition(AcqControlOptions.Wait);
            TestSimulatorData.TheInstance.CheckImageData(Cir);
            Cir.Cleanup();

            Cir.SetSetupOptions(SetupOptions.Default);
            Cir.Setup(NumBuffers, Alignment);

            Cir.StartAcquisition(AcqControlOptions.Wait);
            Thread.Sleep(100);
            Cir.AbortAcquisition(AcqControlOptions.Wait);
            TestSimulatorData.TheInstance.CheckImageData(Cir);
            Cir.Cleanup(); 
        }

        /// <summary>
        /// Issues an asynchronous abort straight after a completed stop; the test passes only if
        /// this out-of-order call raises nothing.
        /// </summary>
        [Test()]
        public void TestAbortInvalidSeq()
        {
            Cir.Cleanup();
            Cir.SetOverwriteMethod(OverwriteMethod.Ignore);
            Cir.SetSetupOptions(SetupOptions.Default);
            Cir.Setup(NumBuffers);

            Cir.StartAcquisition(AcqControlOptions.Wait);
            Thread.Sleep(10);
            Cir.StopAcquisition(AcqControlOptions.Wait);
            Cir.AbortAcquisition(AcqControlOptions.Async);
            Cir.Cleanup();

            Cir.SetSetupOptions(SetupOptions.Default);
            Cir.Setup(NumBuffers, Alignment);

            Cir.StartAcquisition(AcqControlOptions.Wait);
            Thread.Sleep(10);
            Cir.StopAcquisition(AcqControlOptions.Wait);
            Cir.AbortAcquisition(AcqControlOptions.Async);
            Cir.Cleanup(); 
        }

        /// <summary>
        /// Pauses for 50 ms partway through the run and then resumes; the frames in the ring must
        /// still match the simulator afterwards.
        /// </summary>
        [Test()]
        public void TestPauseResumeTest()
        {
            Cir.Cleanup();
            Cir.SetOverwriteMethod(OverwriteMethod.Ignore);
            Cir.SetSetupOptions(SetupOptions.Default);
            Cir.Setup(NumBuffers);

            Cir.StartAcquisition(AcqControlOptions.Wait);
            Thread.Sleep(10);
            Cir.PauseAcquisition(AcqControlOptions.Wait);
            Thread.Sleep(50);
            Cir.ResumeAcquisition(AcqControlOptions.Wait);
            Thread.Sleep(100);
            Cir.StopAcquisition(AcqControlOptions.Wait);
            TestSimulatorData.TheInstance.CheckImageData(Cir);
            Cir.Cleanup();

            Cir.SetSetupOptions(SetupOptions.Default);
            Cir.Setup(NumBuffers, Alignment);

            Cir.StartAcquisition(AcqControlOptions.Wait);
            Thread.Sleep(10);
            Cir.PauseAcquisition(AcqControlOptions.Wait);
            Thread.Sleep(50);
            Cir.ResumeAcquisition(AcqControlOptions.Wait);
            Thread.Sleep(100);
            Cir.StopAcquisition(AcqControlOptions.Wait);
            TestSimulatorData.TheInstance.CheckImageData(Cir);
            Cir.Cleanup(); 
        }

        /// <summary>
        /// A second pause on an engine that is already paused throws InvalidOperationException. The
        /// handler checks its message, aborts so the engine is not left paused, and cleans up.
        /// </summary>
        [Test()]
        public void TestTwoPauses()
        {
            try
            {
                Cir.Cleanup();

                Cir.SetOverwriteMethod(OverwriteMethod.Ignore);
                Cir.SetSetupOptions(SetupOptions.Default);
                Cir.Setup(NumBuffers);

                Cir.StartAcquisition(AcqControlOptions.Wait);
                Cir.PauseAcquisition(AcqControlOptions.Wait);
                Cir.PauseAcquisition(AcqControlOptions.Wait);
            }
            catch(System.InvalidOperationException e)
            {
                Assert.AreEqual(e.Message, "The acquisition engine has already been paused.");
                Cir.AbortAcquisition(AcqControlOptions.Wait);

                Cir.Cleanup(); 
            }
        }

        /// <summary>
        /// A pause is valid only while acquiring; without StartAcquisition the call throws, and the
        /// handler checks the message.
        /// </summary>
        [Test()]
        public void TestPauseNoStart()
        {
            try
            {
                Cir.Cleanup();

                Cir.SetSetupOptions(SetupOptions.Default);
                Cir.Setup(NumBuffers);

                Cir.PauseAcquisition(AcqControlOptions.Wait);
            }
            catch (System.InvalidOperationException e)
            {
                Assert.AreEqual(e.Message, "The acquisition engine needs to be acquiring in order to issue a pause.");
                Cir.Cleanup();
            }
        }

        /// <summary>
        /// Traces the four state flags through start, pause, resume, stop, restart and abort. At
        /// each step exactly one of start, stop or abort reads true, and pause reads true only
        /// between pause and resume, while start stays true.
        /// </summary>
        [Test()]
        public void TestAcquisitionFlags()
        {
            Cir.Cleanup();
            Cir.SetOverwriteMethod(OverwriteMethod.Ignore);
            Cir.SetSetupOptions(SetupOptions.Default);
            Cir.Setup(NumBuffers);

            Cir.StartAcquisition(AcqControlOptions.Wait);
            Assert.IsTrue(Cir.GetAcqAbortFlag() == false);
            Assert.IsTrue(Cir.GetAcqPauseFlag() == false);
            Assert.IsTrue(Cir.GetAcqStartFlag() == true);
            Assert.IsTrue(Cir.GetAcqStopFlag() == false);

            Cir.PauseAcquisition(AcqControlOptions.Wait);
            Assert.IsTrue(Cir.GetAcqAbortFlag() == false);
            Assert.IsTrue(Cir.GetAcqPauseFlag() == true);
            Assert.IsTrue(Cir.GetAcqStartFlag() == true);
            Assert.IsTrue(Cir.GetAcqStopFlag() == false);

            Cir.ResumeAcquisition(AcqControlOptions.Wait);
            Assert.IsTrue(Cir.GetAcqAbortFlag() == false);
            Assert.IsTrue(Cir.GetAcqPauseFlag() == false);
            Assert.IsTrue(Cir.GetAcqStartFlag() == true);
            Assert.IsTrue(Cir.GetAcqStopFlag() == false);

            Cir.StopAcquisition(AcqControlOptions.Wait);
            Thread.Sleep(10); // give the looper time to change the flags
            Assert.IsTrue(Cir.GetAcqAbortFlag() == false);
            Assert.IsTrue(Cir.GetAcqPauseFlag() == false);
            Assert.IsTrue(Cir.GetAcqStartFlag() == false);
            Assert.IsTrue(Cir.GetAcqStopFlag() == true);

            // Restarting without Cleanup is allowed and sets start back to true and stop to false.
            Cir.StartAcquisition(AcqControlOptions.Wait);
            Thread.Sleep(10); // give the looper time to change the flags
            Assert.IsTrue(Cir.GetAcqAbortFlag() == false);
            Assert.IsTrue(Cir.GetAcqPauseFlag() == false);
            Assert.IsTrue(Cir.GetAcqStartFlag() == true);
            Assert.IsTrue(Cir.GetAcqStopFlag() == false);

            Cir.AbortAcquisition(AcqControlOptions.Wait);
            Thread.Sleep(10); // give the looper time to change the flags
            Assert.IsTrue(Cir.GetAcqAbortFlag() == true);
            Assert.IsTrue(Cir.GetAcqPauseFlag() == false);
            Assert.IsTrue(Cir.GetAcqStartFlag() == false);
            Assert.IsTrue(Cir.GetAcqStopFlag() == false);
        }
        
        #endregion
        #region WaitForFrameDone tests

        /// <summary>
        /// SetTimeout is called both before and after Setup, so both orders must be accepted.
        /// </summary>
        [Test()]
        public void TestSetTimeout()
        {
            Cir.Cleanup();
            Cir.SetOverwriteMethod(OverwriteMethod.Ignore);
            Cir.SetSetupOptions(SetupOptions.Default);
            Cir.SetTimeout(5000);
            Cir.Setup(NumBuffers);
            Cir.SetTimeout(5000);

            Cir.StartAcquisition(AcqControlOptions.Wait);
            Thread.Sleep(50);
            Cir.StopAcquisition(AcqControlOptions.Wait);

            Cir.Cleanup();            
        }

        /// <summary>
        /// Waits for the first ten frames one at a time and checks the BufferInfo that each wait
        /// fills in. Frames land in buffers in order, so frame i goes to buffer i with a running
        /// count of i + 1; for example, the third wait reports buffer 2 and count 3.
        /// </summary>
        [Test()]
        public void TestWaitFrameDoneWithBufInfo()
        {
            // Each completed frame must report as many lines as the camera file's YSize.
            uint FrameHeight = Cir.GetBoardInfo(InquireParams.YSize);
            BufferInfo bData = new BufferInfo();
            Cir.Cleanup();
            Cir.SetOverwriteMethod(OverwriteMethod.Ignore);
            Cir.SetSetupOptions(SetupOptions.Default);
            Cir.Setup(NumBuffers);

            // Async returns at once, so the loop can begin waiting for the first frame.
            Cir.StartAcquisition(AcqControlOptions.Async);
            for (uint i = 0; i < NumBuffers; i++)
            {
                Assert.IsTrue(Cir.WaitForFrameDone(Timeout, ref bData) == WaitFrameDoneReturns.FrameAcquired);
                Assert.IsTrue(bData.m_BufferNumber == i);
                Assert.IsTrue(bData.m_FrameCount == (i + 1));
                Assert.IsTrue(bData.m_NumLinesAcquired == FrameHeight);
                Assert.IsTrue(bData.m_BufData != IntPtr.Zero);
                // The timestamp checks are loose sanity checks: nonzero counters and an hour below
                // 24.
                Assert.IsTrue(bData.m_TimeStamp.m_HighResCount != 0);
                Assert.IsTrue(bData.m_TimeStamp.m_Hour < 24);
                Assert.IsTrue(bData.m_TimeStamp.m_uSec != 0);
                Assert.IsTrue(bData.m_TimeStamp.m_TotalSec != 0.0);
            }
            Cir.StopAcquisition(AcqControlOptions.Wait);
            TestSimulatorData.TheInstance.CheckImageData(Cir);
            Cir.Cleanup();

            Cir.SetSetupOptions(SetupOptions.Default);
            Cir.Setup(NumBuffers, Alignment);

            Cir.StartAcquisition(AcqControlOptions.Async);
            for (uint i = 0; i < NumBuffers; i++)
            {
                Assert.IsTrue(Cir.WaitForFrameDone(Timeout, ref bData) == WaitFrameDoneReturns.FrameAcquired);
                Assert.IsTrue(bData.m_BufferNumber == i);
                Assert.IsTrue(bData.m_FrameCount == (i + 1));
                Assert.IsTrue(bData.m_NumLinesAcquired == FrameHeight);
                Assert.IsTrue(bData.m_BufData != IntPtr.Zero);
                Assert.IsTrue(bData.m_TimeStamp.m_HighResCount != 0);
                Assert.IsTrue(bData.m_TimeStamp.m_Hour < 24);
                Assert.IsTrue(bData.m_TimeStamp.m_uSec != 0);
                Assert.IsTrue(bData.m_TimeStamp.m_TotalSec != 0.0);
            }
            Cir.StopAcquisition(AcqControlOptions.Wait);
            TestSimulatorData.TheInstance.CheckImageData(Cir);
            Cir.Cleanup();        
        }

        /// <summary>
        /// No acquisition is started, so the first wait with a timeout of 1 throws
        /// TimeoutException, which the attribute expects.
        /// </summary>
        [Test()]
        [ExpectedException(typeof(System.TimeoutException))]
        public void TestWaitFrameDoneWithBufInfoTimeout()
        {
            BufferInfo bData = new BufferInfo();
            Cir.Cleanup();
            Cir.SetSetupOptions(SetupOptions.Default);
            Cir.Setup(NumBuffers);

            for (uint i = 0; i < NumBuffers; i++)
            {
                Assert.IsTrue(Cir.WaitForFrameDone(1, ref bData) == WaitFrameDoneReturns.FrameAcquired);
                Assert.IsTrue(bData.m_BufferNumber == 0);
            }
        }

        /// <summary>
        /// Stops after the sixth frame (i == 5), then polls until the stopped status appears; any
        /// other return loops again after 1 ms. The second half restarts the same ring without
        /// Cleanup and repeats the check with an abort.
        /// </summary>
        [Test()]
        public void TestWaitFrameDoneWithBufInfoReturns()
        {
            BufferInfo bData = new BufferInfo();
            Cir.Cleanup();
            Cir.SetSetupOptions(SetupOptions.Default);
            Cir.Setup(NumBuffers);

            Cir.StartAcquisition(AcqControlOptions.Async);
            for (uint i = 0; i < NumBuffers; i++)
            {
                Assert.IsTrue(Cir.WaitForFrameDone(Timeout, ref bData) == WaitFrameDoneReturns.FrameAcquired);

                if (i == 5)
                {
                    Cir.StopAcquisition(AcqControlOptions.Wait);

                    while (Cir.WaitForFrameDone(Timeout, ref bData) != WaitFrameDoneReturns.AcqusitionStopped)
                    {
                        Thread.Sleep(1);
                    }

                    break;
                }
            }

            // Restarting a ring that is still set up after a stop is allowed.
            Cir.StartAcquisition(AcqControlOptions.Async);
            for (uint i = 0; i < NumBuffers; i++)
            {
                Assert.IsTrue(Cir.WaitForFrameDone(Timeout, ref bData) == WaitFrameDoneReturns.FrameAcquired);

                if (i == 5)
                {
                    Cir.AbortAcquisition(AcqControlOptions.Wait);

                    while (Cir.WaitForFrameDone(Timeout, ref bData) != WaitFrameDoneReturns.AcqusitionAborted)
                    {
                        Thread.Sleep(1);
                    }

                    break;
                }
            }

            Cir.Cleanup();    
        }

        /// <summary>
        /// WaitForFrameDone on a board that was set up and then cleaned up must throw
        /// InvalidOperationException.
        /// </summary>
        [Test()]
        [ExpectedException(typeof(System.InvalidOperationException))]
        public void TestWaitFrameDoneWithBufInfoCleanup()
        {
            BufferInfo bData = new BufferInfo();
            Cir.Cleanup();
            Cir.SetSetupOptions(SetupOptions.Default);
            Cir.Setup(NumBuffers);
            Cir.Cleanup();

            Cir.WaitForFrameDone(Timeout, ref bData);
        }

        /// <summary>
        /// The overload without BufferInfo reports only the status; each of ten frames must arrive
        /// within Timeout.
        /// </summary>
        [Test()]
        public void TestWaitFrameDone()
        {
            Cir.Cleanup();
            Cir.SetOverwriteMethod(OverwriteMethod.Ignore);
            Cir.SetSetupOptions(SetupOptions.Default);
            Cir.Setup(NumBuffers);

            Cir.StartAcquisition(AcqControlOptions.Async);
            for (uint i = 0; i < NumBuffers; i++)
            {
                Assert.IsTrue(Cir.WaitForFrameDone(Timeout) == WaitFrameDoneReturns.FrameAcquired);
            }
            Cir.StopAcquisition(AcqControlOptions.Wait);
            TestSimulatorData.TheInstance.CheckImageData(Cir);
            Cir.Cleanup();
        }

        /// <summary>
        /// Same as the BufferInfo timeout test, using the overload that returns only the status.
        /// </summary>
        [Test()]
        [ExpectedException(typeof(System.TimeoutException))]
        public void TestWaitFrameDoneTimeout()
        {
            Cir.Cleanup();
            Cir.SetSetupOptions(SetupOptions.Default);
            Cir.Setup(NumBuffers);
            Assert.IsTrue(Cir.WaitForFrameDone(1) == WaitFrameDoneReturns.FrameAcquired);
        }

        /// <summary>
        /// Status-only version of the stop and abort return checks.
        /// </summary>
        [Test()]
        public void TestWaitFrameDoneReturns()
        {
            Cir.Cleanup();
            Cir.SetOverwriteMethod(OverwriteMethod.Ignore);
            Cir.SetSetupOptions(SetupOptions.Default);
            Cir.Setup(NumBuffers);

            Cir.StartAcquisition(AcqControlOptions.Async);
            for (uint i = 0; i < NumBuffers; i++)
            {
                Assert.IsTrue(Cir.WaitForFrameDone(Timeout) == WaitFrameDoneReturns.FrameAcquired);

                if (i == 5)
                {
                    Cir.StopAcquisition(AcqControlOptions.Wait);

                    while (Cir.WaitForFrameDone(Timeout) != WaitFrameDoneReturns.AcqusitionStopped)
                    {
                        Thread.Sleep(1);
                    }

                    break;
                }
            }

            Cir.StartAcquisition(AcqControlOptions.Async);
            for (uint i = 0; i < NumBuffers; i++)
            {
                Assert.IsTrue(Cir.WaitForFrameDone(Timeout) == WaitFrameDoneReturns.FrameAcquired);

                if (i == 5)
                {
                    Cir.AbortAcquisition(AcqControlOptions.Wait);

                    while (Cir.WaitForFrameDone(Timeout) != WaitFrameDoneReturns.AcqusitionAborted)
                    {
                        Thread.Sleep(1);
                    }

                    break;
                }
            }
            Cir.Cleanup();
        }

        /// <summary>
        /// Status-only version of the check that waiting after Cleanup throws.
        /// </summary>
        [Test()]
        [ExpectedException(typeof(InvalidOperationException))]
        public void TestWaitFrameDoneCleanup()
        {
            Cir.Cleanup();
            Cir.SetSetupOptions(SetupOptions.Default);
            Cir.Setup(NumBuffers);
            Cir.Cleanup();

            Cir.WaitForFrameDone(Timeout);
        }

        #endregion WaitForFrameDone tests
        #region Unsupported Calls
        /// <summary>
        /// This class does not offer per-buffer info; the call throws NotSupportedException even
        /// when the board is set up.
        /// </summary>
        [Test()]
        [ExpectedException(typeof(System.NotSupportedException))]
        public void TestGetBufferInfo()
        {
            BufferInfo bData = new BufferInfo();
            Cir.Cleanup();
            Cir.SetSetupOptions(SetupOptions.Default);
            Cir.Setup(NumBuffers);
            Cir.GetBufferInfo(0);

        }

        /// <summary>
        /// ClearBufferInfo is rejected the same way.
        /// </summary>
        [Test()]
        [ExpectedException(typeof(System.NotSupportedException))]
        public void TestClearBufferInfo()
        {
            BufferInfo bData = new BufferInfo();
            Cir.Cleanup();
            Cir.SetSetupOptions(SetupOptions.Default);
            Cir.Setup(NumBuffers);
            Cir.ClearBufferInfo();
        }
        #endregion

        #region frame grabbing status

        /// <summary>
        /// Counts frames as WaitForFrameDone reports them and stops after five. It then counts the
        /// remaining reports until the stopped status, and expects the library's own frame count to
        /// equal the test's total.
        /// </summary>
        [Test()]
        public void TestNumFramesAcquired()
        {
            uint FrameCount = 0;
            Cir.Cleanup();
            Cir.SetSetupOptions(SetupOptions.Default);
            Cir.Setup(NumBuffers);

            Cir.StartAcquisition(AcqControlOptions.Async);
            while (Cir.WaitForFrameDone(Timeout) != WaitFrameDoneReturns.AcqusitionStopped)
            {
                FrameCount++;

                if (FrameCount == 5)
                {
                    Cir.StopAcquisition(AcqControlOptions.Wait);

                    while (Cir.WaitForFrameDone(Timeout) != WaitFrameDoneReturns.AcqusitionStopped)
                    {
                        FrameCount++;
                    }

                    break;
                }
            }

            Assert.AreEqual(FrameCount, Cir.GetNumberOfFramesAcquired());
            Cir.Cleanup();
        }

        /// <summary>
        /// After a 100 ms run into ten buffers, the overwritten-frame count must read 0.
        /// </summary>
        [Test()]
        public void TestNumFramesOverwritten()
        {
            Cir.Cleanup();
            Cir.SetSetupOptions(SetupOptions.Default);
            Cir.Setup(NumBuffers);

            Cir.StartAcquisition(AcqControlOptions.Async);
            Thread.Sleep(100);
            Cir.StopAcquisition(AcqControlOptions.Wait);

            Assert.AreEqual(0, Cir.GetNumberOfFramesOverwritten());
            Cir.Cleanup();
        }

        #endregion
        #region Test SetupBuffer related issues

        /// <summary>
        /// ClearBuffers zeroes every buffer in the ring: the data first matches the simulator, then
        /// CheckZeroData confirms that all of it is zero.
        /// </summary>
        [Test()]
        public void TestClearBuffers()
        {
            Cir.Cleanup();
            Cir.SetSetupOptions(SetupOptions.Default);
            Cir.SetOverwriteMethod(OverwriteMethod.Ignore);
            Cir.Setup(NumBuffers);

            Cir.StartAcquisition(AcqControlOptions.Async);
            Thread.Sleep(50);
            Cir.StopAcquisition(AcqControlOptions.Wait);
            TestSimulatorData.TheInstance.CheckImageData(Cir);
            Cir.ClearBuffers();
            TestSimulatorData.TheInstance.CheckZeroData(Cir);
            Cir.Cleanup();
        }

        /// <summary>
        /// ClearBuffers needs a ring that is set up; after Cleanup it throws.
        /// </summary>
        [Test()]
        [ExpectedException(typeof(System.InvalidOperationException))]
        public void TestClearBuffersException()
        {
            Cir.Cleanup();
            Cir.ClearBuffers();
        }

        #endregion
        #region Error handling
        /// <summary>
        /// A second thread blocks in WaitForError while a start and a stop run. With Ignore no
        /// error is expected, so that thread must get 0.
        /// </summary>
        [Test()]
        public void TestWaitForError()
        {
            Cir.Cleanup();
            Cir.SetOverwriteMethod(OverwriteMethod.Ignore); // should not stop
            Cir.SetSetupOptions(SetupOptions.Default);
            Cir.Setup(NumBuffers);

            Thread ErrorThread = new Thread(this.ErrorThreadNoError);
            ErrorThread.Start();
            Cir.StartAcquisition(AcqControlOptions.Wait);
            Cir.StopAcquisition(AcqControlOptions.Wait);

            Cir.Cleanup();
            ErrorThread.Join();
        }

        /// <summary>
        /// With OverwriteMethod.Stop, filling the ring counts as an error, so WaitForError on the
        /// worker thread must return nonzero. The test joins that thread before StopAcquisition.
        /// </summary>
        [Test()]
        public void TestWaitForErrorWithError()
        {
            Cir.Cleanup();
            Cir.SetSetupOptions(SetupOptions.Default);
            Cir.SetOverwriteMethod(OverwriteMethod.Stop);
            Cir.Setup(NumBuffers);

            Thread ErrorThread = new Thread(this.ErrorThreadWithError);
            ErrorThread.Start();
            Cir.StartAcquisition(AcqControlOptions.Async);
            ErrorThread.Join();
            Cir.StopAcquisition(AcqControlOptions.Wait);
            Cir.Cleanup();
        }

        /// <summary>
        /// WaitForError needs a board that is set up; after Cleanup it throws.
        /// </summary>
        [Test()]
        [ExpectedException(typeof(System.InvalidOperationException))]
        public void TestWaitForErrorNoSetup()
        {
            Cir.Cleanup();
            Cir.WaitForError();
        }

        /// <summary>
        /// Thread body for TestWaitForError; its assert runs on the worker thread, not on the test
        /// thread.
        /// </summary>
        public void ErrorThreadNoError()
        {
            Assert.IsTrue(Cir.WaitForError() == 0);
        }

        public void ErrorThreadWithError()
        {
            Assert.IsTrue(Cir.WaitForError() != 0);
        }

        [Test()]
        public void TestGetErrorCodeAndText()
        {
            Cir.Cleanup();
            Cir.SetOverwriteMethod(OverwriteMethod.Ignore); // should not stop
            Cir.SetSetupOptions(SetupOptions.Default);
            Cir.Setup(NumBuffers);

            // Successive GetErrorCode calls return one code each. Before acquiring, the code reads
            // as success. After a run with Ignore, three reads give the generic worker-thread
            // error, then the overwrite error, then success once nothing is left.
            Assert.AreEqual("Operation was Successful.", Cir.GetErrorText(Cir.GetErrorCode()));
            Cir.StartAcquisition(AcqControlOptions.Wait);
            Thread.Sleep(50);
            Cir.StopAcquisition(AcqControlOptions.Wait);
            Thread.Sleep(50);

            Assert.AreEqual("An error has occured within the working thread. Look at error stack to find error.", Cir.GetErrorText(Cir.GetErrorCode()));
            Assert.AreEqual("Buffers have been overwritten.", Cir.GetErrorText(Cir.GetErrorCode()));
            Assert.AreEqual("Operation was Successful.", Cir.GetErrorText(Cir.GetErrorCode()));

            Cir.Cleanup();
        }

        /// <summary>
        /// With Stop, running out of buffers is the recorded error; the same three reads give the
        /// generic error, the no-buffers error and then success.
        /// </summary>
        [Test()]
        public void TestGetErrorCodeTextWithError()
        {
            Cir.Cleanup();
            Cir.SetOverwriteMethod(OverwriteMethod.Stop);
            Cir.SetSetupOptions(SetupOptions.Default);
            Cir.Setup(NumBuffers);

            Assert.AreEqual("Operation was Successful.", Cir.GetErrorText(Cir.GetErrorCode()));
            Cir.StartAcquisition(AcqControlOptions.Wait);
            Thread.Sleep(50);
            Assert.AreEqual("An error has occured within the working thread. Look at error stack to find error.", Cir.GetErrorText(Cir.GetErrorCode()));
            Assert.AreEqual("There are no buffers available for data. Try allocating more buffers or reduce acquisition speed.", Cir.GetErrorText(Cir.GetErrorCode()));
            Assert.AreEqual("Operation was Successful.", Cir.GetErrorText(Cir.GetErrorCode()));
            Cir.StopAcquisition(AcqControlOptions.Wait);
            Cir.Cleanup();
        }

        /// <summary>
        /// GetErrorCode needs a board that is set up.
        /// </summary>
        [Test()]
        [ExpectedException(typeof(System.InvalidOperationException))]
        public void TestGetErrorCodeNoSetup()
        {
            Cir.Cleanup();
            Cir.GetErrorCode();
        }

        /// <summary>
        /// GetErrorText also needs a board that is set up, whatever code it is given.
        /// </summary>
        [Test()]
        [ExpectedException(typeof(System.InvalidOperationException))]
        public void TestGetErrorTextNoSetup()
        {
            Cir.Cleanup();
            Cir.GetErrorText(0);
        }
        #endregion Error Handling
        #region Non Supported
        /// <summary>
        /// WaitForSequenceDone is rejected with NotSupportedException by this class, even after
        /// Setup.
        /// </summary>
        [Test()]
        [ExpectedException(typeof(System.NotSupportedException))]
        public void TestWaitForSequenceDone()
        {
            Cir.Cleanup();
            Cir.SetOverwriteMethod(OverwriteMethod.Stop);
            Cir.SetSetupOptions(SetupOptions.Default);
            Cir.Setup(NumBuffers);

            Cir.WaitForSequenceDone(Timeout);
  
        }

        /// <summary>
        /// SetSeqSettings throws NotSupportedException even on a board that is not set up.
        /// </summary>
        [Test()]
        [ExpectedException(typeof(System.NotSupportedException))]
        public void TestSetSeqSettings()
        {
            Cir.Cleanup();
            Cir.SetSeqSettings(0, NumBuffers);
        }

        [Test()]
        [ExpectedException(typeof(System.NotSupportedException))]
        public void TestGetCurrentFrameAcquired()
        {
            Cir.Cleanup();
            Cir.SetOverwriteMethod(OverwriteMethod.Stop);
            Cir.SetSetupOptions(SetupOptions.Default);
            Cir.Setup(NumBuffers);
            Cir.GetCurrentFrameAcquired();
        }
        #endregion Not Supported
        #region Trigger modes

        /// <summary>
        /// Round-trips five pairs of trigger mode and polarity through the setters and getters on a
        /// set-up board, using both polarities, so each getter must return the value just set.
        /// </summary>
        [Test()]
        public void TestTriggerModes()
        {
            Cir.Cleanup();
            Cir.SetSetupOptions(SetupOptions.Default);
            Cir.Setup(NumBuffers);

            Cir.SetTriggerMode(TriggerModes.AcquisitionCommand, TriggerPolarity.AssertedLow);
            Assert.AreEqual(TriggerModes.AcquisitionCommand, Cir.GetTriggerMode());
            Assert.AreEqual(TriggerPolarity.AssertedLow, Cir.GetTriggerPolarity());

            Cir.SetTriggerMode(TriggerModes.OneShot, TriggerPolarity.AssertedHigh);
            Assert.AreEqual(TriggerModes.OneShot, Cir.GetTriggerMode());
            Assert.AreEqual(TriggerPolarity.AssertedHigh, Cir.GetTriggerPolarity());

            Cir.SetTriggerMode(TriggerModes.ContinuousData, TriggerPolarity.AssertedLow);
            Assert.AreEqual(TriggerModes.ContinuousData, Cir.GetTriggerMode());
            Assert.AreEqual(TriggerPolarity.AssertedLow, Cir.GetTriggerPolarity());

            Cir.SetTriggerMode(TriggerModes.OneShotStartStop, TriggerPolarity.AssertedHigh);
            Assert.AreEqual(TriggerModes.OneShotStartStop, Cir.GetTriggerMode());
            Assert.AreEqual(TriggerPolarity.AssertedHigh, Cir.GetTriggerPolarity());

            Cir.SetTriggerMode(TriggerModes.FreeRun, TriggerPolarity.AssertedHigh);
            Assert.AreEqual(TriggerModes.FreeRun, Cir.GetTriggerMode());
            Assert.AreEqual(TriggerPolarity.AssertedHigh, Cir.GetTriggerPolarity());

            Cir.Cleanup();
        }

        /// <summary>
        /// Starts an async acquisition and fires one software trigger per frame, waiting for each
        /// frame before the next trigger, then aborts and checks the data.
        /// </summary>
        public void TestIssueSoftwareTrigger()
        {
            Cir.Cleanup();
            Cir.SetOverwriteMethod(OverwriteMethod.Ignore);
            Cir.SetSetupOptions(SetupOptions.Default);
            Cir.Setup(NumBuffers);

            Cir.ClearBuffers();

            Cir.StartAcquisition(AcqControlOptions.Async);
            Thread.Sleep(100);
            // board is in acq_ctl mode, issue software trigger to start image
            for (uint i = 0; i < NumBuffers; i++)
            {
                Cir.IssueSoftwareTrigger();
                Assert.IsTrue(Cir.WaitForFrameDone(Timeout) == WaitFrameDoneReturns.FrameAcquired);
                Thread.Sleep(50);
            }

            Cir.AbortAcquisition(AcqControlOptions.Wait);
            TestSimulatorData.TheInstance.CheckImageData(Cir);

            Cir.Cleanup();
        }

        #endregion
        #region Test Writing to files

        /// <summary>
        /// Writes buffers 0, 1 and 2 to files in three formats. The buffer index is added as eight
        /// digits before the extension: image1.bmp for buffer 0 becomes image100000000.bmp, and
        /// image3.raw for buffer 2 becomes image300000002.raw plus a _Params.txt file. The deletes
        /// below match those names.
        /// </summary>
        [Test()]
        public void TestWriteBuffer()
        {
            Cir.Cleanup();
            Cir.SetSetupOptions(SetupOptions.Default);
            Cir.Setup(NumBuffers);
            Cir.StartAcquisition(AcqControlOptions.Wait);
            Thread.Sleep(100);
            Cir.StopAcquisition(AcqControlOptions.Wait);
            TestSimulatorData.TheInstance.CheckImageData(Cir);

            string[] fileNames = { "image1.bmp","image2.tif","image3.raw"};

            Cir.SetWriteBufferOptions(WriteOptions.Default);
            for (uint i = 0; i < fileNames.Length; i++)
            {
                Cir.WriteBuffer(fileNames[i], i);
            }

            File.Delete("image100000000.bmp");
            File.Delete("image200000001.tif");
            File.Delete("image300000002.raw");
            File.Delete("image300000002_Params.txt");

            Cir.Cleanup();
        }

        /// <summary>
        /// Round trip: writes all buffers, clears them, reads the files back and checks that the
        /// simulator data came back, once for bmp and once for tif.
        /// </summary>
        [Test()]
        public void TestWriteBuffers()
        {
            Cir.Cleanup();
            Cir.SetSetupOptions(SetupOptions.Default);
            Cir.Setup(NumBuffers);

            Cir.StartAcquisition(AcqControlOptions.Async);
            Thread.Sleep(100);
            Cir.StopAcquisition(AcqControlOptions.Wait);

            TestSimulatorData.TheInstance.CheckImageData(Cir);

            Cir.SetWriteBufferOptions(WriteOptions.Default);

            // Writes buffers 0 to 9 from the base name image.bmp, giving image00000000.bmp to
            // image00000009.bmp.
            Cir.WriteBuffers("image.bmp", 0, NumBuffers);
            Cir.ClearBuffers();
            TestSimulatorData.TheInstance.CheckZeroData(Cir);

            // ReadImageFiles takes the first numbered file, the first buffer and a count, and
            // fills consecutive buffers from consecutive files.
            Cir.ReadImageFiles("image00000000.bmp", 0, NumBuffers);
            string file_name = "";
            for (uint i = 0; i < NumBuffers; i++)
            {
                // Builds the eight-digit name by putting seven zeros before i, which matches only
                // while i is a single digit, so NumBuffers must stay at 10 or less.
                file_name = "image0000000" + i + ".bmp";
                System.IO.File.Delete(file_name);
                file_name = "";
            }

            // This check comes after CheckZeroData, so passing it shows the data came back from
            // the files and not from the earlier acquisition.
            TestSimulatorData.TheInstance.CheckImageData(Cir);

            Cir.WriteBuffers("image.tif", 0, NumBuffers);
            Cir.ClearBuffers();
            TestSimulatorData.TheInstance.CheckZeroData(Cir);

            Cir.ReadImageFiles("image00000000.tif", 0, NumBuffers);
            for (uint i = 0; i < NumBuffers; i++)
            {
                file_name = "image0000000" + i + ".tif";
                System.IO.File.Delete(file_name);
                file_name = "";
            }

            TestSimulatorData.TheInstance.CheckImageData(Cir);

            Cir.Cleanup();
        }

        /// <summary>
        /// Without OverwriteFile, writing the same name twice throws IOException; the handler
        /// deletes the file made by the first write.
        /// </summary>
        [Test()]
        public void TestWriteBufferIOException()
        {
            Cir.Cleanup();
            Cir.SetSetupOptions(SetupOptions.Default);
            Cir.Setup(NumBuffers);

            Cir.SetWriteBufferOptions(WriteOptions.Default);

            Cir.WriteBuffer("image.bmp", 0);

            try
            {
                Cir.WriteBuffer("image.bmp", 0);
            }
            catch (System.IO.IOException)
            {
                System.IO.File.Delete("image00000000.bmp");
            }
        }

        /// <summary>
        /// Buffer numbers run from 0 to NumBuffers - 1, so 11 is out of range and throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        [Test()]
        [ExpectedException(typeof(System.ArgumentOutOfRangeException))]
        public void TestWriteBufferBadBufferNum()
        {
            Cir.Cleanup();
            Cir.Setup(NumBuffers);

            Cir.SetWriteBufferOptions(WriteOptions.Default);

            Cir.WriteBuffer("image.bmp", NumBuffers + 1);
        }

        /// <summary>
        /// The .bad extension is not an accepted image type, so WriteBuffer throws
        /// ArgumentException.
        /// </summary>
        [Test()]
        [ExpectedException(typeof(System.ArgumentException))]
        public void TestWriteBufferBadFileExtention()
        {
            Cir.Cleanup();
            Cir.SetSetupOptions(SetupOptions.Default);
            Cir.Setup(NumBuffers);

            Cir.SetWriteBufferOptions(WriteOptions.Default);
            Cir.WriteBuffer("image.bad", 0);
        }

        /// <summary>
        /// The SwapRGB option on a bmp write of this board's data is rejected with
        /// ArgumentException.
        /// </summary>
        [Test()]
        [ExpectedException(typeof(System.ArgumentException))]
        public void TestWriteBufferBadSwapRGBOption()
        {
            Cir.Cleanup();
            Cir.SetSetupOptions(SetupOptions.Default);
            Cir.Setup(NumBuffers);

            Cir.SetWriteBufferOptions(WriteOptions.SwapRGB);
            Cir.WriteBuffer("image.bmp", 0);
        }

        /// <summary>
        /// The Pack32To24Bit option on a bmp write is rejected the same way.
        /// </summary>
        [Test()]
        [ExpectedException(typeof(System.ArgumentException))]
        public void TestWriteBufferBadPack24Option()
        {
            Cir.Cleanup();
            Cir.SetSetupOptions(SetupOptions.Default);
            Cir.Setup(NumBuffers);

            Cir.SetWriteBufferOptions(WriteOptions.Pack32To24Bit);
            Cir.WriteBuffer("image.bmp", 0);
        }

        /// <summary>
        /// With OverwriteFile, the second write to the same name succeeds, leaving one file to
        /// delete.
        /// </summary>
        [Test()]
        public void TestWriteBufferOverwriteOption()
        {
            Cir.Cleanup();
            Cir.SetSetupOptions(SetupOptions.Default);
            Cir.Setup(NumBuffers);

            Cir.SetWriteBufferOptions(WriteOptions.OverwriteFile);
            Cir.WriteBuffer("image.bmp", 0);
            Cir.WriteBuffer("image.bmp", 0);

            System.IO.File.Delete("image00000000.bmp");            
        }

        /// <summary>
        /// Writes buffer 0 with the asynchronous and top-down options, then reads the file back
        /// into buffer 0.
        /// </summary>
        public void TestWriteBufferBottomUpOption()
        {
            Cir.Cleanup();
            Cir.SetSetupOptions(SetupOptions.Default);
            Cir.Setup(NumBuffers);

            Cir.StartAcquisition(AcqControlOptions.Wait);
            Thread.Sleep(100);
            Cir.StopAcquisition(AcqControlOptions.Wait);

            TestSimulatorData.TheInstance.CheckImageData(Cir);

            Cir.SetWriteBufferOptions(WriteOptions.AsyncWrite | WriteOptions.TopDown);
            Cir.WriteBuffer("image.bmp", 0);

            Cir.ReadImageFiles("image00000000.bmp", 0, 1);

            System.IO.File.Delete("image00000000.bmp");            
        }

        #endregion
        #region Test ReadandWriteFile options and ReadImageFiles()
        /// <summary>
        /// Writes each buffer separately with OverwriteFile, clears the ring, then reads all ten
        /// files back with one call before checking the data.
        /// </summary>
        [Test()]
        public void TestReadImageFiles()
        {
            Cir.Cleanup();
            Cir.SetSetupOptions(SetupOptions.Default);
            Cir.Setup(NumBuffers);

            Cir.StartAcquisition(AcqControlOptions.Wait);
            Thread.Sleep(100);
            Cir.StopAcquisition(AcqControlOptions.Wait);

            TestSimulatorData.TheInstance.CheckImageData(Cir);

            Cir.SetWriteBufferOptions(WriteOptions.OverwriteFile);
            for (uint i = 0; i < NumBuffers; ++i)
            {
                Cir.WriteBuffer("image.bmp", i);
            }

            Cir.ClearBuffers();
            TestSimulatorData.TheInstance.CheckZeroData(Cir);

            string file_name = "image00000000.bmp";
            Cir.ReadImageFiles(file_name, 0, NumBuffers);

            for (uint i = 0; i < NumBuffers; i++)
            {
                file_name = "image0000000" + i + ".bmp";
                System.IO.File.Delete(file_name);
                file_name = "";
            }

            TestSimulatorData.TheInstance.CheckImageData(Cir);

            Cir.Cleanup();
        }

        /// <summary>
        /// Reading a raw file back is expected to raise ArgumentException; the handler removes both
        /// the raw file and its parameter file.
        /// </summary>
        [Test()]
        public void TestReadImageFilesRAW()
        {
            Cir.Cleanup();
            Cir.SetSetupOptions(SetupOptions.Default);
            Cir.Setup(NumBuffers);

            Cir.StartAcquisition(AcqControlOptions.Wait);
            Thread.Sleep(100);
            Cir.StopAcquisition(AcqControlOptions.Wait);

            Cir.SetWriteBufferOptions(WriteOptions.OverwriteFile);
            Cir.WriteBuffer("image.raw", 0);

            try
            {
                Cir.ReadImageFiles("image00000000.raw", 0, 1);
            }
            catch (System.ArgumentException)
            {
                System.IO.File.Delete("image00000000.raw");
                System.IO.File.Delete("image00000000_Params.txt");
            }

            Cir.Cleanup();
        }

        /// <summary>
        /// A missing file makes ReadImageFiles throw IOException.
        /// </summary>
        [Test()]
        [ExpectedException(typeof(System.IO.IOException))]
        public void TestReadNotFouldFile()
        {
            Cir.Cleanup();
            Cir.SetSetupOptions(SetupOptions.Default);
            Cir.Setup(NumBuffers);

            Cir.ReadImageFiles("image.bmp", 0, 1);
        }
        #endregion
        #region Queuing returns
        /// <summary>
        /// Before any acquisition, the buffer queue is empty.
        /// </summary>
        [Test()]
        public void TestGetBufferQueueSize()
        {
            Cir.Cleanup();
            Cir.SetSetupOptions(SetupOptions.Default);
            Cir.Setup(NumBuffers);
            Assert.AreEqual(0, Cir.GetBufferQueueSize());
        }

        // don't run this test when using default heap, because the default heap will 'Optimize Away'                                           
        // the allocated buffer locked shorts when they are disposed.                                                                   
        [Test()]
        public void TestBufferStatus()
        {
            // Buffers to hold: the first two and the last two of the ten in the ring.
            uint[] test_buffer = { 0, 1, 8, 9 };

            Cir.Cleanup();
            Cir.SetOverwriteMethod(OverwriteMethod.Ignore);
            Cir.SetSetupOptions(SetupOptions.Default);
            Cir.Setup(NumBuffers);

            // test holding the buffer with hold status                                                                                 
            Cir.ClearBuffers();
            for (uint i = 0; i < test_buffer.Length; i++)
            {
                // SetBufferStatus returns 0 for each hold it accepts.
                Assert.AreEqual(0u, Cir.SetBufferStatus(test_buffer[i], BufferStatus.Hold));
            }

            Cir.StartAcquisition(AcqControlOptions.Wait);
            Thread.Sleep(100);
            Cir.StopAcquisition(AcqControlOptions.Wait);

            TestSimulatorData.TheInstance.CheckSeqSettingsData(Cir);

            for (uint i = 0; i < test_buffer.Length; i++)
            {
                // A held buffer keeps its Hold status through the whole acquisition.
                Assert.AreEqual(CirBufferStatus.Hold, Cir.GetBufferStatus(test_buffer[i]));
            }

            Cir.Cleanup();                    
        }

        /// <summary>
        /// Index NumBuffers is one past the last buffer, so SetBufferStatus throws
        /// ArgumentException.
        /// </summary>
        [Test()]
        [ExpectedException(typeof(System.ArgumentException))]
        public void TestSetBufferStatusException()
        {
            Cir.Cleanup();
            Cir.SetSetupOptions(SetupOptions.Default);
            Cir.Setup(NumBuffers);
            Cir.SetBufferStatus(NumBuffers, BufferStatus.Hold);
        }

        /// <summary>
        /// GetBufferStatus rejects the same out-of-range index with ArgumentException.
        /// </summary>
        [Test()]
        [ExpectedException(typeof(System.ArgumentException))]
        public void TestGetBufferStatusException()
        {
            Cir.Cleanup();
            Cir.SetSetupOptions(SetupOptions.Default);
            Cir.Setup(NumBuffers);
            Cir.GetBufferStatus(NumBuffers);
        }

        #endregion
        #region Test Update CamFile Parameters

        /// <summary>
        /// Unloads and reloads the camera file on the shared board, then checks that a normal
        /// acquisition still works.
        /// </summary>
        public void TestMultipleCallsToLoadCamFile()
        {
            Cir.UnloadCameraFile();
            Cir.Cleanup();
            Cir.LoadCameraFile("cls211-256x256-E1.r64");

            Cir.SetSetupOptions(SetupOptions.Default);
            Cir.Setup(NumBuffers);

            Cir.StartAcquisition(AcqControlOptions.Wait);
            Thread.Sleep(100);
            Cir.StopAcquisition(AcqControlOptions.Wait);
            TestSimulatorData.TheInstance.CheckImageData(Cir);

            Cir.Cleanup();
        }

        /// <summary>
        /// An unknown camera file makes LoadCameraFile throw ApplicationException; the handler
        /// reloads the valid file so later tests still find one loaded.
        /// </summary>
        [Test()]
        public void TestBadCamFileName()
        {
            Cir.UnloadCameraFile();
            Cir.Cleanup();

            try
            {
                Cir.LoadCameraFile("InvalidCamFile.r64");
            }
            catch (System.ApplicationException)
            {
                // closed board/unloaded file and recover cleanly
                Cir.LoadCameraFile("cls211-256x256-E1.r64");
            }
        }

        /// <summary>
        /// Loading a camera file while the buffers are set up throws InvalidOperationException; the
        /// handler cleans up first and then reloads the file.
        /// </summary>
        [Test()]
        public void TestCallingSetupBeforeLoadCamFile()
        {
            Cir.Cleanup();
            Cir.SetSetupOptions(SetupOptions.Default);
            Cir.Setup(NumBuffers);

            try
            {
                Cir.LoadCameraFile("cls211-256x256-E1.r64");
            }
            catch (System.InvalidOperationException)
            {
                // closed board/unloaded file and recover cleanly
                Cir.Cleanup();
                Cir.LoadCameraFile("cls211-256x256-E1.r64");
            }
        }

        #endregion
    }
}
