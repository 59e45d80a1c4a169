namespace SequenceBoardTests
{
    using System;

    using NUnit.Framework;

    using BufferAcquisition;

    using TestSupportClasses;
    
    /// <summary>
    /// This class test out the operations connected with the board..Only the basic similarities are being
    /// tested as most of the video acquisition should now be tested by the client
    /// </summary>
    [TestFixture]
    public class BoardTest
    {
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
        /// Test the Seq work load for exceptions
        /// </summary>
        [Test, ExpectedException(typeof(ArgumentException))]
        public void TestSeqBadBoardNumber()
        {
            // Open the Board
            BufferedAcquisition seqAcq = new SequenceAcquisition();

            // Open Board 1000...Exception is expected..As 1000 exceeds max count
            seqAcq.Open(1000);
        }

        /// <summary>
        /// Test the Seq work load for exceptions
        /// </summary>
        [Test, ExpectedException(typeof(InvalidOperationException))]
        public void TestSeqAlreadyOpenException()
        {
            // Open the Board
            BufferedAcquisition seqAcq = new SequenceAcquisition();
            // BoardNumber is never assigned, so it keeps its default of 0 throughout these tests.
            seqAcq.Open(BoardNumber);

            // Open Board 0
            seqAcq.Open(BoardNumber);

            // Board already open so exception expected
        }

        /// <summary>
        /// Test the exception message to be thrown..A case where the board number is already
        /// open
        /// </summary>
        [Test]
        public void TestSeqAlreadyOpenExceptionMsg()
        {
            // If no exception is thrown this test still passes, because only the message text is
            // asserted inside the catch.
            try
            {
                // Open the Board
                BufferedAcquisition seqAcq = new SequenceAcquisition();
                seqAcq.Open(BoardNumber);

                // Open Board 0
                seqAcq.Open(BoardNumber);
            }
            catch (InvalidOperationException invEx)
            {
                // The expected text must match the library's message exactly, including the final
                // period.
                Assert.AreEqual(invEx.Message, "Board handle is already open.");
            }
        }

        /// <summary>
        /// Tests the BufferInterface and BufferAcquisition .NET feature for = sign and == 
        /// sign.Checks if == and != compare referances..Checks if = only has a value type
        /// seman only
        /// </summary>
        [Test]
        public void TestSeqBFBoardEquals()
        {
            // Open the .NET buffer interface and buffer acquisition
            BufferedAcquisition seqAcq1 = new SequenceAcquisition();
            // Two separate objects; neither one opens a board until after the assignment below.
            BufferedAcquisition seqAcq2 = new SequenceAcquisition();
            
            // Two references now
            Assert.AreNotSame(seqAcq1, seqAcq2);
            
            // Seq --Assigning......one reference now...ok upto here
            seqAcq1 = seqAcq2;
            // After the assignment both variables refer to the same object, so opening through one
            // is visible through the other.
            Assert.AreSame(seqAcq1, seqAcq2);

            // Open Board 0
            seqAcq1.Open(0);
            // Both checks read the same object, so they show that assignment copies the reference,
            // not the board state.
            Assert.IsTrue(seqAcq1.GetBoardNumber() == 0);
            Assert.IsTrue(seqAcq2.GetBoardNumber() == 0);            

            // Both references share the same board handle
            Assert.AreEqual(seqAcq1.GetBoardHandle(), seqAcq2.GetBoardHandle());
            // Closing through either variable closes the single shared board.
            seqAcq2.Close();
        }

       

        /// <summary>
        /// Get the Board Handle..Active Board Handle.Should throws exception
        /// </summary>
        [Test, ExpectedException(typeof(InvalidOperationException))]
        public void TestSeqBrdHandleNotOpenException()
        {
            // Asking for the handle before Open must throw rather than return a handle.
            BufferedAcquisition seqAcq = new SequenceAcquisition();
            seqAcq.GetBoardHandle();
        }

        /// <summary>
        /// Get the Board info when the board is not open.Should throw Invalid Op.Exception
        /// </summary>
        [Test, ExpectedException(typeof(InvalidOperationException))]
        public void TestSeqBrdInfoNotOpenException()
        {
            // Board queries need an open board; any inquiry parameter is rejected before Open.
            BufferedAcquisition seqAcq = new SequenceAcquisition();
            seqAcq.GetBoardInfo(InquireParams.XSize);
        }

        /// <summary>
        /// Test for the open cam with .r64 file
        /// </summary>
        [Test]
        public void TestSeqBrdOpenCam()
        {
            // Swift Config
            BufferedAcquisition seqAcq = new SequenceAcquisition();

            // The file name has no path, so it is resolved against the test process's current
            // directory.
            seqAcq.Open(BoardNumber, @"cls211-256x256-E1.r64");
            seqAcq.SetSetupOptions(SetupOptions.Default);
            seqAcq.Setup(TestParameters.NumBuffers);
            // Async returns at once; the wait below is what blocks until the sequence completes.
            seqAcq.StartAcquisition(AcqControlOptions.Async);
            // 500 ms is the whole time allowed for the ten-frame sequence to be captured.
            Assert.IsTrue(seqAcq.WaitForSequenceDone(500) == SeqDoneReturns.SequenceCaptured);
            TestSimulatorData.TheInstance.CheckImageData(seqAcq);
            
            // Cleanup
            seqAcq.Cleanup();
            // Cleanup comes before Close so buffers are freed while the board is still open.
            seqAcq.Close();
        }

        /// <summary>
        /// Test for open. cam with board number out of range
        /// </summary>
        [Test, ExpectedException(typeof(ArgumentException))]
        public void TestBrdOpenCamBadBoardNumber()
        {
            // Swift Config
            BufferedAcquisition seqAcq = new SequenceAcquisition();
            // 1000 is past the highest board number allowed, so this must throw ArgumentException
            // before the camera file is used.
            seqAcq.Open(1000, @"cls211-256x256-E1.r64");
        }

        /// <summary>
        /// Test ....open Camera and the open same board twice
        /// </summary>
        [Test, ExpectedException(typeof(InvalidOperationException))]
        public void TestBoardOpenCamOpenBrdTwice()
        {
            // Open the Board
            BufferedAcquisition seqAcq = new SequenceAcquisition();
            // Once the board is open, the overload that takes a camera file must also refuse a
            // second Open.
            seqAcq.Open(BoardNumber);

            // Open Camera
            seqAcq.Open(BoardNumber, @"cls211-256x256-E1.r64");
        }
    }
}
