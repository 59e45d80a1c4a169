/*
 * NUnit tests that drive CircularAcquisition through the BufferedAcquisition base type and check
 * its open, query and acquisition behaviour. Most tests expect an exception: ArgumentException for
 * an out-of-range board number, and InvalidOperationException for opening an already open board or
 * querying one never opened. One test opens a camera file and then runs Setup, StartAcquisition,
 * an image check and Cleanup before Close.
 */
using System;
using BufferAcquisition;
using NUnit.Framework;
using System.Threading;
using TestSupportClasses;
namespace CircularBoardTests
{
    /// <summary>
    /// Test class for circular acquisition board and camera functionality
    /// </summary>
   [TestFixture]
    public class BoardTest
    {
       /// <summary>
       /// Never assigned here, so as a uint field it stays 0; tests that pass it open board 0, the
       /// same board opened explicitly in TestCirBFBoardEquals.
       /// </summary>
       uint BoardNumber;
        [SetUp()]
        protected void SetUp()
        {
        }

        /// <summary>
        /// Runs after every test, including those ending in an exception with the board still open.
        /// </summary>
        [TearDown()]
        protected void TearDown()
        {
            GC.Collect();                               //force finialization of any object not used 
            GC.WaitForPendingFinalizers();              //wait for finalization to end
        }

        [Test]
        [ExpectedException(typeof(ArgumentException))]
        public void TestCirBadBoardNumber()
        {
            BufferedAcquisition dcheck = new CircularAcquisition();
            // Board number 1000 must be rejected with ArgumentException during Open.
            dcheck.Open(1000);

        }

        [Test]
        [ExpectedException(typeof(InvalidOperationException))]
        public void TestCirAlreadyOpenException()
        {
            BufferedAcquisition dcheck = new CircularAcquisition();
            dcheck.Open(BoardNumber);
            // A second Open on the same instance, with no Close between, must throw.
            dcheck.Open(BoardNumber);

        }

        [Test]
        public void TestCirAlreadyOpenExceptionMsg()
        {
            try
            {
                BufferedAcquisition dcheck = new CircularAcquisition();
                dcheck.Open(BoardNumber);
                dcheck.Open(BoardNumber);
            }
            catch (InvalidOperationException e)
            {
                // Checks the exact message text, so any change to its wording breaks this test.
                Assert.AreEqual(e.Message, "Board handle is already open.");
            }
        }

        [Test]
        public void TestCirBFBoardEquals()
        {
            BufferedAcquisition dcheck = new CircularAcquisition();
            BufferedAcquisition dcheck2 = new CircularAcquisition();
            Assert.AreNotSame(dcheck, dcheck2);
            // Both variables now refer to one object, so opening through dcheck is seen through
            // dcheck2 and a single Close suffices.
            dcheck = dcheck2;
            Assert.AreSame(dcheck, dcheck2);

            dcheck.Open(0);

            Assert.IsTrue(dcheck.GetBoardNumber() == 0);
            Assert.IsTrue(dcheck2.GetBoardNumber() == 0);
            Assert.AreEqual(dcheck.GetBoardHandle(), dcheck2.GetBoardHandle());
            dcheck2.Close();
        }

        [Test]
        [ExpectedException(typeof(InvalidOperationException))]
        public void TestCirBrdHandleNotOpenException()
        {
            BufferedAcquisition dcheck = new CircularAcquisition();
            // No Open precedes this call, so the handle query must throw
            // InvalidOperationException.
            dcheck.GetBoardHandle();

        }

        [Test]
        [ExpectedException(typeof(InvalidOperationException))]
        public void TestCirBrdInfoNotOpenException()
        {
            BufferedAcquisition dcheck = new CircularAcquisition();
            dcheck.GetBoardInfo(InquireParams.XSize);

        }

        [Test]
        public void TestCirBrdOpenCam()
        {
            BufferedAcquisition dcheck = new CircularAcquisition();           
            dcheck.Open(BoardNumber, "cls211-256x256-E1.r64");
            dcheck.SetSetupOptions(SetupOptions.Default);
            dcheck.Setup(TestParameters.NumBuffers);
            dcheck.StartAcquisition(AcqControlOptions.Wait);
            // Waits 100 ms after starting acquisition before the image data is checked.
            System.Threading.Thread.Sleep(100);
            TestSimulatorData.TheInstance.CheckImageData(dcheck);            
            dcheck.Cleanup();
            dcheck.Close();
        }

        [Test]
        [ExpectedException(typeof(ArgumentException))]
        public void TestBrdOpenCamBadBoardNumber()
        {
            BufferedAcquisition dcheck = new CircularAcquisition();
            dcheck.Open(1000, "cls211-256x256-E1.r64");

        }

        [Test]
        [ExpectedException(typeof(InvalidOperationException))]
        public void TestBoardOpenCamOpenBrdTwice()
        {
            BufferedAcquisition dcheck = new CircularAcquisition();
            dcheck.Open(BoardNumber);
            // The camera-file overload of Open must also refuse a board that is already open.
            dcheck.Open(BoardNumber, "cls211-256x256-E1.r64"); 

        }
    }
}
