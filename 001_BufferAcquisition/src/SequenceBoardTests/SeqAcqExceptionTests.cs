namespace SequenceBoardTests
{
    using System;

    using NUnit.Framework;

    using BufferAcquisition;

    using TestSupportClasses;
    
    /// <summary>
    /// Tests for the exceptions thrown by the sequence acquisition class.  The sequence acquisition
    /// interface is the same as the circular interface, so most of these tests are the same for both.
    /// </summary>
    [TestFixture]
    public class SeqAcqExceptionTests
    {
        #region Private Members
        

        /// <summary>
        /// Number of buffers used. 
        /// </summary>
        private UInt32 NumBuffers = 10;
        
        /// <summary>
        ///  Buffer alignment
        /// </summary>
        private UInt32 Alignment = 4096;

        /// <summary>
        ///  Specifies timeout 
        /// </summary>
        private UInt32 Timeout = 3000;
        #endregion Private Members

        /// <summary>
        /// Board Number that will used for all unit testing.
        /// </summary>
        /// 
        private UInt32 BoardNumber;
        
        /// <summary>
        /// SetUp used by the NUnit unit test framework...called before every
        /// test method is executed
        /// </summary>
        [SetUp]
        protected void SetUp()
        {
           
        }

        /// <summary>
        /// TearDown used by the NUnit unit test framework...called after every
        /// test method is executed.
        /// </summary>
        [TearDown]
        protected void TearDown()
        {
            // Without this call after every test method the board may not be finalized, and
            // the next test throws an exception saying that the board number is already open

            // Call the Garbage collector for all generations
            GC.Collect();

            // Check for the pending finalizers
            GC.WaitForPendingFinalizers();
        }

        /// <summary>
        /// Tests closing the board without calling cleanup
        /// </summary>
        [Test]
        public void TestCloseBrdWithoutCleanup()
        {
            // board
            BufferedAcquisition seqAcq = new SequenceAcquisition();

            // Open the board
            seqAcq.Open(BoardNumber);

            // Check if board is setup....should not be setup yet
            Assert.IsFalse(seqAcq.IsBoardSetup());

            // Standard sequence settings
            seqAcq.SetSetupOptions(SetupOptions.Default);
            
            // Intialize...Call setup
            seqAcq.Setup(NumBuffers, Alignment);

            // Is board setup
            Assert.IsTrue(seqAcq.IsBoardSetup());

            // Close the board
            seqAcq.Close();
        }

        /// <summary>
        /// Tests for the Setup exceptions
        /// </summary>
        [Test, ExpectedException(typeof(InvalidOperationException))]
        public void TestSetup_NotOpenException()
        {
            // Setup without a prior Open must fail with InvalidOperationException.
            SequenceAcquisition seqAcq = new SequenceAcquisition();
            seqAcq.Setup(NumBuffers);
        }

        /// <summary>
        /// A second Setup on a board already set up must fail rather than allocate again.
        /// </summary>
        [Test, ExpectedException(typeof(InvalidOperationException))]
        public void TestSetup_AlreadySetupEx()
        {
            SequenceAcquisition seqAcq = new SequenceAcquisition();
            seqAcq.Open(BoardNumber);
            seqAcq.Setup(NumBuffers);
            seqAcq.Setup(NumBuffers);
        }

        /// <summary>
        /// If the number of frames is 0 then an argument exception is thrown
        /// </summary>
        [Test, ExpectedException(typeof(ArgumentException))]
        public void TestSetup_ZeroNumBuffers()
        {
            // A zero buffer count is rejected as an argument error, not as an operation-state
            // error.
            SequenceAcquisition seqAcq = new SequenceAcquisition();
            seqAcq.Open(BoardNumber);
            seqAcq.Setup(0);
        }

        /// <summary>
        /// Tests for the Setup exceptions with alignment
        /// </summary>
        [Test, ExpectedException(typeof(InvalidOperationException))]
        public void TestSetupAlign_NotOpenException()
        {
            // The aligned Setup overload follows the same open-before-setup rule as the plain
            // overload.
            SequenceAcquisition seqAcq = new SequenceAcquisition();
            seqAcq.Setup(NumBuffers, Alignment);
        }

        /// <summary>
        /// The aligned overload also refuses a second Setup.
        /// </summary>
        [Test, ExpectedException(typeof(InvalidOperationException))]
        public void TestSetupAlign_AlreadySetupEx()
        {
            SequenceAcquisition seqAcq = new SequenceAcquisition();
            seqAcq.Open(BoardNumber);
            seqAcq.Setup(NumBuffers, Alignment);
            seqAcq.Setup(NumBuffers, Alignment);
        }

        /// <summary>
        /// If the number of frames is 0 then an argument exception is thrown
        /// </summary>
        [Test, ExpectedException(typeof(ArgumentException))]
        public void TestSetupAlign_ZeroNumBuffers()
        {
            // A zero buffer count is rejected even when a valid alignment is given.
            SequenceAcquisition seqAcq = new SequenceAcquisition();
            seqAcq.Open(BoardNumber);
            seqAcq.Setup(0, Alignment);
        }

        /// <summary>
        /// Tests for the start acquisition interface 
        /// </summary>
        [Test, ExpectedException(typeof(InvalidOperationException))]
        public void TestStartAcqNotOpen()
        {
            // Starting without Open is an invalid operation.
            SequenceAcquisition seqAcq = new SequenceAcquisition();
            seqAcq.StartAcquisition(AcqControlOptions.Wait);
        }

        /// <summary>
        /// An opened but not set up board cannot start acquisition.
        /// </summary>
        [Test, ExpectedException(typeof(InvalidOperationException))]
        public void TestStartAcq_NotSetup()
        {
            SequenceAcquisition seqAcq = new SequenceAcquisition();
            seqAcq.Open(BoardNumber);
            seqAcq.StartAcquisition(AcqControlOptions.Wait);
        }

        /// <summary>
        /// Starting an acquisition which is in progress in an invalid operation
        /// </summary>

        [Test, ExpectedException(typeof(InvalidOperationException))]
        public void TestStartAcqInvalidStartSeq()
        {
            // The second start hits an acquisition that is already running and must throw.
            SequenceAcquisition seqAcq = new SequenceAcquisition();
            seqAcq.Open(BoardNumber);
            seqAcq.Setup(NumBuffers);
            seqAcq.StartAcquisition(AcqControlOptions.Wait);
            seqAcq.StartAcquisition(AcqControlOptions.Wait);
        }

        /// <summary>
        /// Tests for the stop acquisition interface
        /// </summary>
        [Test, ExpectedException(typeof(InvalidOperationException))]
        public void TestStopAcqNotOpen()
        {
            // Stopping a board that was never opened is an invalid operation.
            SequenceAcquisition seqAcq = new SequenceAcquisition();
            seqAcq.StopAcquisition(AcqControlOptions.Wait);
        }

        /// <summary>
        /// Acquisition on a board that is open but not setup is an exception
        /// </summary>
        /// 
        [Test, ExpectedException(typeof(InvalidOperationException))]
        public void TestStopAcqNotSetup()
        {
            SequenceAcquisition seqAcq = new SequenceAcquisition();
            seqAcq.Open(BoardNumber);
            seqAcq.StopAcquisition(AcqControlOptions.Wait);
        }

        /// <summary>
        /// Test the resume acquisition()
        /// </summary>

        [Test, ExpectedException(typeof(InvalidOperationException))]
        public void TestStartResume()
        {
            // The buffer count is ten times NumBuffers, giving a sequence long enough to still be
            // running when resume is called.
            SequenceAcquisition seqAcq = new SequenceAcquisition();
            seqAcq.Open(BoardNumber);
            seqAcq.Setup(NumBuffers * 10);
            seqAcq.StartAcquisition(AcqControlOptions.Wait);

            // Resuming while the acquisition is in progress returns an exception
            seqAcq.ResumeAcquisition(AcqControlOptions.Wait);

            // This assertion and the checks below run only if ResumeAcquisition does not throw.
            Assert.IsTrue(seqAcq.WaitForSequenceDone(Timeout)==SeqDoneReturns.SequenceCaptured);

            // Check the image data
            TestSimulatorData.TheInstance.CheckImageData(seqAcq);
            seqAcq.Cleanup();
            seqAcq.Close();
        }

        /// <summary>
        /// Resume without asking for a acquisition
        /// </summary>
        [Test, ExpectedException(typeof(InvalidOperationException))]
        public void TestResumeNoAcqusition()
        {
            // The resume below comes after the whole sequence is captured; the expected exception
            // shows resume is valid only mid-sequence.
            SequenceAcquisition sAcq = new SequenceAcquisition();
            sAcq.Open(BoardNumber);
            sAcq.SetSetupOptions(SetupOptions.Default);
            sAcq.Setup(NumBuffers);
            sAcq.StartAcquisition(AcqControlOptions.Wait);

            // wait for the intruppt for the sequence need to be captured. Same as
            // Grab Handler
            Assert.IsTrue(sAcq.WaitForSequenceDone(Timeout) == SeqDoneReturns.SequenceCaptured);

            // Resume after the sequence has been captured
            sAcq.ResumeAcquisition(AcqControlOptions.Wait);
            // Reached only if the resume does not throw.
            TestSimulatorData.TheInstance.CheckImageData(sAcq);
            sAcq.Cleanup();
            sAcq.Close();
        }

        /// <summary>
        /// Get the buffer exception
        /// </summary>
        [Test, ExpectedException(typeof(ArgumentOutOfRangeException))]
        public void TestGetBufferException()
        {
            // Buffers are numbered from 0, so NumBuffers+1 lies past the last valid buffer,
            // NumBuffers-1.
            SequenceAcquisition sAcq = new SequenceAcquisition();
            sAcq.Open(BoardNumber);
            sAcq.SetSetupOptions(SetupOptions.Default);
            sAcq.Setup(NumBuffers);
            sAcq.StartAcquisition(AcqControlOptions.Wait);

            // wait for the intruppt for the sequence need to be captured. Same as
            // Grab Handler
            Assert.IsTrue(sAcq.WaitForSequenceDone(Timeout) == SeqDoneReturns.SequenceCaptured);

            // Buffer number out of range
            sAcq.GetBufferPointer(NumBuffers+1);
        }    
    }
}
