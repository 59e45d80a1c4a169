/*
 * These NUnit tests exercise open/close, error messages and board inquiries on both
 * SequenceAcquisition and CircularAcquisition, and check BufferInfo's default values, equality,
 * ToString and assignment. Each board test builds one object of each kind and runs the same steps
 * on both in a loop. TearDown forces a garbage collection and waits for finalizers, so the
 * CircularAcquisition finalizer, which cleans up and closes, runs before the next test starts.
 */
using System;
using NUnit.Framework;
using BufferAcquisition;

namespace CommonBoardTests
{
    [TestFixture]
    public class BoardTest
    {
        /// <summary>
        /// Has no initializer, so it holds 0 and every board test opens board 0.
        /// </summary>
        uint BoardNumber ;
        [SetUp()]
        protected void SetUp()
        {}

        [TearDown()]
        protected void TearDown()
        {
            // Objects from the finished test are collected and their finalizers are waited for
            // here, so a board left open by one test is closed before the next test begins.
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
        }

        [Test]
        public void TestDefaultOpenClose() 
        {
            BufferedAcquisition []bufArr = {new SequenceAcquisition(),new CircularAcquisition()};

            for (uint i = 0; i < bufArr.Length; i++)
            {
                // Opens each kind, checks the open state and board number, then closes twice to
                // confirm that a second Close leaves the board closed without throwing.
                bufArr[i].Open(BoardNumber);
                Assert.IsTrue(bufArr[i].IsBoardOpen());
                Assert.IsTrue(bufArr[i].GetBoardNumber() == BoardNumber);
                bufArr[i].Close();
                Assert.IsFalse(bufArr[i].IsBoardOpen());
                //Test double Close
                bufArr[i].Close();
                Assert.IsFalse(bufArr[i].IsBoardOpen());
            }
        }

        [Test]
        public void TestBadBoardNumberMsg()
        {
            BufferedAcquisition[] bufArr = { new SequenceAcquisition(), new CircularAcquisition() };

            for (uint i = 0; i < bufArr.Length; i++)
            {
                try
                {
                    // Board 1000 is expected not to exist. The message is compared only if an
                    // ArgumentException is raised.
                    bufArr[i].Open(1000);
                }
                catch (ArgumentException ex)
                {
                    Assert.AreEqual(ex.Message, "Board number 1000 could not be found in the system.");
                }


            }
        }

        [Test]
        public void TestBrdHandleNotOpenExceptionMsg()
        {
            BufferedAcquisition[] bufArr = { new SequenceAcquisition(), new CircularAcquisition() };

            for (uint i = 0; i < bufArr.Length; i++)
            {
                try
                {
                    // Asks for a handle without calling Open. The expected text matches the guard
                    // message used throughout BufferedAcquisition.
                    IntPtr id = bufArr[i].GetBoardHandle();
                }
                catch (InvalidOperationException ex)
                {
                    Assert.AreEqual(ex.Message , "Board is not open. Please call the Open method before calling this method.");
                }
            }
        }


        [Test]
        public void TestBoardOpenCam()
        {
            BufferedAcquisition[] bufArr = { new SequenceAcquisition(), new CircularAcquisition() };

            for (uint i = 0; i < bufArr.Length; i++)
            {
                // Opens with a camera file name and closes; the test passes as long as neither
                // call throws.
                bufArr[i].Open(BoardNumber, "cls211-256x256-E1.r64");
                bufArr[i].Close();
            }
        }

        [Test]
        public void TestGetBoardInfo()
        {
            BufferedAcquisition[] bufArr = { new SequenceAcquisition(), new CircularAcquisition() };

            for (uint i = 0; i < bufArr.Length; i++)
            {
                bufArr[i].Open(BoardNumber);
                // The camera file is loaded before the inquiries below, whose expected values
                // describe a 256 by 256 frame of 8-bit, 1-byte pixels.
                bufArr[i].LoadCameraFile("cls211-256x256-E1.r64");

                Assert.IsTrue(bufArr[i].GetBoardInfo(InquireParams.LUT) == 4147);
                Assert.IsTrue(bufArr[i].GetBoardInfo(InquireParams.XSize) == 256);
                Assert.IsTrue(bufArr[i].GetBoardInfo(InquireParams.YSize) == 256);
                Assert.IsTrue(bufArr[i].GetBoardInfo(InquireParams.Format) == 1);
                Assert.IsTrue(bufArr[i].GetBoardInfo(InquireParams.BitsPerPix) == 8);
                Assert.IsTrue(bufArr[i].GetBoardInfo(InquireParams.BytesPerPix) == 1);
                Assert.IsTrue(bufArr[i].GetBoardInfo(InquireParams.AqTimeout) == 4096);
                // 65536 is 256 × 256 × 1 byte per pixel.
                Assert.IsTrue(bufArr[i].GetBoardInfo(InquireParams.FrameSize) == 65536);
                Assert.IsTrue(bufArr[i].GetBoardInfo(InquireParams.DisplayFrameSize) == 65536);
                Assert.IsTrue(bufArr[i].GetBoardInfo(InquireParams.FrameWidth) == 256);
                Assert.IsTrue(bufArr[i].GetBoardInfo(InquireParams.DisplayFrameWidth) == 256);
                Assert.IsTrue(bufArr[i].GetBoardInfo(InquireParams.BitsPerPixDisplay) == 8);
                Assert.IsTrue(bufArr[i].GetBoardInfo(InquireParams.BytesPerPixDisplay) == 1);
                Assert.IsTrue(bufArr[i].GetBoardInfo(InquireParams.BitsPerSequence) == 8);
                Assert.IsTrue(bufArr[i].GetBoardInfo(InquireParams.BitsPerSequenceDisplay) == 8);

                bufArr[i].UnloadCameraFile();
                bufArr[i].Close();
            }
        }

        [Test]
        public void TestInitilization()
        {
            BufferInfo bufInfo = new BufferInfo();
            // A newly constructed BufferInfo is expected to have a zero pointer and zero in every
            // counter and time-stamp field.
            Assert.AreEqual(System.IntPtr.Zero, bufInfo.m_BufData);
            Assert.AreEqual(0u, bufInfo.m_BufferNumber);
            Assert.AreEqual(0u, bufInfo.m_FrameCount);
            Assert.AreEqual(0u, bufInfo.m_NumItemsOnQueue);
            Assert.AreEqual(0u, bufInfo.m_NumLinesAcquired);
            Assert.AreEqual((ulong)0, bufInfo.m_TimeStamp.m_HighResCount);
            Assert.AreEqual(0u, bufInfo.m_TimeStamp.m_Hour);
            Assert.AreEqual(0u, bufInfo.m_TimeStamp.m_Min);
            Assert.AreEqual(0u, bufInfo.m_TimeStamp.m_Sec);
            // Both sides are boxed, so the object overload of AreEqual compares the double with
            // 0d.
            Assert.AreEqual((object)0d, (object)bufInfo.m_TimeStamp.m_TotalSec);
            Assert.AreEqual(0u, bufInfo.m_TimeStamp.m_uSec);
        }
        [Test]
        public void TestEquals()
        {
            BufferInfo bufInfo = new BufferInfo();
            BufferInfo otherInfo = new BufferInfo();

            // Two separately constructed instances are expected to be unequal, and to become equal
            // once both variables refer to the same instance.
            Assert.AreNotEqual(bufInfo, otherInfo);
            bufInfo = otherInfo;
            Assert.AreEqual(bufInfo, otherInfo);
            Assert.IsTrue(bufInfo.Equals(otherInfo));
          
        }
        [Test]
        public void TestGetType()
        {
          BufferInfo bufInfo = new BufferInfo();
          // This test and TestGetHashCode only check that the call does not throw; the result is
          // not used.
          bufInfo.GetType();
        }

        [Test]
        public void TestGetHashCode()
        {
            BufferInfo bufInfo = new BufferInfo();
            bufInfo.GetHashCode();
        }

       [Test]
        public void TestToString()
        {
            BufferInfo bufInfo = new BufferInfo();
            string bufInfoString = bufInfo.ToString();

            // ToString is expected to return the fully qualified type name.
            Assert.AreEqual("BufferAcquisition.BufferInfo", bufInfoString);
        }

        [Test]
        public void TestAssignmentOperator()
        {
            BufferInfo bufInfo = new BufferInfo();
            bufInfo.m_BufferNumber = 41120;
            bufInfo.m_FrameCount = 20560;
            bufInfo.m_NumItemsOnQueue = 65535;
            bufInfo.m_NumLinesAcquired = 52428;
            bufInfo.m_TimeStamp.m_Min = 47;

            // The fields are checked after assignment in two ways: by initializing a new variable
            // and by overwriting one that already held a fresh instance.
            BufferInfo otherInfo = bufInfo;
            Assert.AreEqual(bufInfo.m_BufferNumber, otherInfo.m_BufferNumber);
            Assert.AreEqual(bufInfo.m_FrameCount, otherInfo.m_FrameCount);
            Assert.AreEqual(bufInfo.m_NumItemsOnQueue, otherInfo.m_NumItemsOnQueue);
            Assert.AreEqual(bufInfo.m_NumLinesAcquired, otherInfo.m_NumLinesAcquired);
            Assert.AreEqual(bufInfo.m_TimeStamp.m_Min, otherInfo.m_TimeStamp.m_Min);

            BufferInfo thirdInfo = new BufferInfo();
            thirdInfo = bufInfo;
            Assert.AreEqual(bufInfo.m_BufferNumber, thirdInfo.m_BufferNumber);
            Assert.AreEqual(bufInfo.m_FrameCount, thirdInfo.m_FrameCount);
            Assert.AreEqual(bufInfo.m_NumItemsOnQueue, thirdInfo.m_NumItemsOnQueue);
            Assert.AreEqual(bufInfo.m_NumLinesAcquired, thirdInfo.m_NumLinesAcquired);
            Assert.AreEqual(bufInfo.m_TimeStamp.m_Min, thirdInfo.m_TimeStamp.m_Min);

        }


    }
}
