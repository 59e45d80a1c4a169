/*
 * Tests CircularAcquisition features on two simulated boards: board 0 is CXP and board 1 is CL.
 * Each test gets a new object in SetUp, and TearDown closes it. A test may therefore end with the
 * board open or already closed. AcquireFrame is the shared path that sets up two buffers, takes
 * one frame, stops and returns that frame's bytes. The other tests cover board lookup, properties,
 * modes, frame size and ROI, user buffers, bitmaps, exposure, CXP registers, the register file and
 * GP lines.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using BufferAcquisition;
using NUnit.Framework;
using TestSupportClasses;

namespace BufferAcquisitionTests
{
    /// <summary>Library features that the other test folders leave out, on the simulated boards.</summary>
    [TestFixture]
    public class LibraryTests
    {
        CircularAcquisition m_Cir;

        [SetUp]
        public void SetUp() { m_Cir = new CircularAcquisition(); }

        /// <summary>
        /// Several tests close the board themselves, so this Close also runs on an object that is
        /// already closed.
        /// </summary>
        [TearDown]
        public void TearDown() { m_Cir.Close(); }

        [Test]
        public void TestOpenAndLocateBoards()
        {
            // BoardCount is static and is read without opening a board.
            Assert.AreEqual(2u, BufferedAcquisition.BoardCount);
            for (uint board = 0; board < BufferedAcquisition.BoardCount; board++)
            {
                uint sw, connector;
                // The board is opened by number to learn its switch and connector, then reopened
                // through those to check that they lead back to the same board.
                m_Cir.Open(board, OpenOptions.Exclusive);
                m_Cir.GetBoardSWConnector(out sw, out connector);
                m_Cir.Close();
                m_Cir.OpenSWConnector(sw, connector, OpenOptions.Initialize);
                Assert.AreEqual(board, m_Cir.GetBoardNumber());
                Assert.AreEqual(sw, m_Cir.GetBoardSwitch());
                Assert.AreEqual(connector, m_Cir.GetBoardConnector());
                m_Cir.Close();
            }
            // Once the board is closed, board queries throw InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => m_Cir.GetBoardSwitch());
            // No board answers to switch 7 on connector 7.
            Assert.Throws<ArgumentException>(() => m_Cir.OpenSWConnector(7, 7));
            m_Cir.Open(0, OpenOptions.NoCameraOpen);
            // Opened with NoCameraOpen, the board has no camera, so frame geometry such as XSize
            // cannot be inquired.
            Assert.Throws<ArgumentException>(() => m_Cir.GetBoardInfo(InquireParams.XSize));
        }

        [Test]
        public void TestPropertiesFollowTheOpenBoard()
        {
            // Indexed by board number: board 0 is CXP, board 1 is CL.
            InterfaceType[] types = { InterfaceType.CXP, InterfaceType.CL };
            for (uint board = 0; board < 2; board++)
            {
                m_Cir.Open(board);
                Assert.AreEqual(types[board], m_Cir.Properties.InterfaceType);
                Assert.AreEqual(board == 0, m_Cir.Properties.Test(Trait.CXP));
                Assert.AreEqual(board, m_Cir.Properties.VfgNumber);
                Assert.AreEqual(board == 0 ? "Synthetic CXP" : "Synthetic CL", m_Cir.Properties.ModelName);
                Assert.AreEqual("Synthetic", m_Cir.Properties.FamilyName);
                // Both boards report version 1.0.
                Assert.AreEqual(new[] { 1u, 0u }, new[] { m_Cir.GetMajorVersion(), m_Cir.GetMinorVersion() });
                m_Cir.Close();
            }
        }

        [Test]
        public void TestCameraModesFrameSizeAndROI()
        {
            string[] modes, descriptions;
            m_Cir.Open(0);
            // The count returned and the modes array agree with the CameraModes property.
            Assert.AreEqual(2u, m_Cir.EnumerateCameraModes(out modes, out descriptions));
            CollectionAssert.AreEqual(modes, m_Cir.CameraModes);
            Assert.AreEqual("Full", m_Cir.CameraMode);
            m_Cir.CameraMode = "Center";
            // The Center mode gives 128 lines.
            Assert.AreEqual(128u, m_Cir.GetBoardInfo(InquireParams.YSize));
            m_Cir.SetAcqFrameSize(64, 32);
            m_Cir.Setup(1);
            // A 64x32 frame at one byte a pixel gives a 2048-byte buffer.
            Assert.AreEqual(64u * 32, (uint)m_Cir.GetBufferData(0).Length);
            // The frame size is locked while buffers are set up; Cleanup lifts the lock for the
            // ROI below.
            Assert.Throws<InvalidOperationException>(() => m_Cir.SetAcqFrameSize(8, 8));
            m_Cir.Cleanup();
            // An ROI starting at column 250 and 16 wide is refused, while the next one is
            // accepted.
            Assert.Throws<ApplicationException>(() => m_Cir.SetAcqROI(250, 0, 16, 16));
            // The ROI starts at sensor column 16 and is 32 pixels by 4 lines, so the frame holds
            // 128 bytes.
            m_Cir.SetAcqROI(16, 8, 32, 4);
            byte[] frame = AcquireFrame();
            Assert.AreEqual(32 * 4, frame.Length);
            // The ramp holds the sensor column: the first byte is 16, byte 31 is 16 + 31 = 47, and
            // byte 32 starts the next line at 16 again.
            Assert.AreEqual(new byte[] { 16, 47, 16 }, new[] { frame[0], frame[31], frame[32] });
        }

        /// <summary>
        /// The buffer number comes from the wait's info, so either of the two buffers may be
        /// returned.
        /// </summary>
        byte[] AcquireFrame()
        {
            BufferInfo info = new BufferInfo();
            m_Cir.Setup(2);
            m_Cir.StartAcquisition();
            // A timeout or an end code instead of a frame fails the test here.
            Assert.AreEqual(WaitFrameDoneReturns.FrameAcquired, m_Cir.WaitForFrameDone(TestParameters.Timeout, ref info));
            m_Cir.StopAcquisition();
            return m_Cir.GetBufferData(info.m_BufferNumber);
        }

        [Test]
        public void TestUserBuffersStayPinned()
        {
            // Assigned inside the setup thread, so this method keeps its own reference to the
            // arrays.
            List<byte[]> buffers = null;
            BufferInfo info = new BufferInfo();
            m_Cir.Open(0);
            m_Cir.SetAcqFrameSize(16, 4);
            // Set up on a thread of its own, so no stale stack word pins the arrays in the GC.
            Thread setup = new Thread(() => m_Cir.Setup(buffers = new List<byte[]> { new byte[64], new byte[64] }, 2));
            setup.Start();
            setup.Join();
            // The collection runs after setup and before acquisition, so the frame has to reach
            // the very arrays the list still holds.
            GC.Collect();
            m_Cir.StartAcquisition();
            m_Cir.WaitForFrameDone(TestParameters.Timeout, ref info);
            m_Cir.StopAcquisition();
            // With a 16x4 frame, byte 63 is column 15 of the last line, and the ramp puts 15
            // there.
            Assert.AreEqual(15, buffers[(int)info.m_BufferNumber][63]);
        }

        [Test]
        public void TestBitmapOfTwoBytePixels()
        {
            // The named camera file gives two-byte pixels of 12 bits.
            m_Cir.Open(0, "sim-256x256-12bit.r64");
            m_Cir.SetAcqFrameSize(250, 16);
            AcquireFrame();
            Bitmap bitmap = m_Cir.GetBufferBitmap(0);
            Assert.AreEqual(PixelFormat.Format8bppIndexed, bitmap.PixelFormat);
            // The bitmap is 8-bit indexed, so each 12-bit value loses its low four bits: column 17
            // shows 1, and column 249 shows 15.
            foreach (int x in new[] { 0, 17, 249 })
                Assert.AreEqual(x >> 4, bitmap.GetPixel(x, 9).R);
        }

        [Test]
        public void TestBitmapOfThreeBytePixels()
        {
            // Writes a 5x2 camera file with three bytes a pixel into the working directory.
            File.WriteAllText("rgb.r64", "XSize=5\nYSize=2\nFormat=1\nBitsPerPix=24\nBytesPerPix=3\nLUT=0\nAqTimeout=9");
            m_Cir.Open(0, "rgb.r64");
            AcquireFrame();
            // Pixel 4 of a line spans ramp bytes 12, 13 and 14, and the colour must read R = 14, G
            // = 13, B = 12, so the first byte is blue.
            Assert.AreEqual(Color.FromArgb(14, 13, 12), m_Cir.GetBufferBitmap(0).GetPixel(4, 1));
        }

        [Test]
        public void TestExposureControl()
        {
            double exposure, period;
            NTGTrigModes mode;
            TriggerPolarity polarity;
            NTGOutputSignal signal;
            m_Cir.Open(1);
            // Each row holds exposure, period, trigger mode, polarity and output signal, set and
            // then read back unchanged.
            object[][] settings = { new object[] { 2.5, 20.0, NTGTrigModes.OneShotTrigger, TriggerPolarity.AssertedLow, NTGOutputSignal.InputTrig },
                                    new object[] { 1.0, 1.0, NTGTrigModes.FreeRun, TriggerPolarity.AssertedHigh, NTGOutputSignal.OutputGP6 } };
            foreach (object[] set in settings)
            {
                m_Cir.SetExposureControl((double)set[0], (double)set[1], (NTGTrigModes)set[2], (TriggerPolarity)set[3], (NTGOutputSignal)set[4]);
                m_Cir.GetExposureControl(out exposure, out period, out mode, out polarity, out signal);
                Assert.AreEqual(set, new object[] { exposure, period, mode, polarity, signal });
            }
            // Exposure 30 with period 20 and signal 0 is refused.
            Assert.Throws<ApplicationException>(() => m_Cir.SetExposureControl(30, 20, NTGTrigModes.FreeRun, TriggerPolarity.AssertedHigh, 0));
            m_Cir.Close();
            // Once the board is closed, reads throw InvalidOperationException instead.
            Assert.Throws<InvalidOperationException>(() => m_Cir.GetExposureControl(out exposure, out period, out mode, out polarity, out signal));
        }

        [Test]
        public void TestCXPRegistersAndData()
        {
            m_Cir.Open(0);
            // The two-argument forms and the forms with a leading number keep separate registers:
            // 0x40 holds 0xCAFE0001 in one and 7 under number 3.
            m_Cir.CXPWriteReg(0x40, 0xCAFE0001);
            m_Cir.CXPWriteReg(3, 0x40, 7);
            Assert.AreEqual(0xCAFE0001, m_Cir.CXPReadReg(0x40));
            // Data reads are big-endian: 0xCAFE0001 comes back as CA FE 00 01.
            Assert.AreEqual(new byte[] { 0xCA, 0xFE, 0, 1 }, m_Cir.CXPReadData(0x40, 4));
            Assert.AreEqual(7u, m_Cir.CXPReadReg(3, 0x40));
            m_Cir.CXPWriteData(2, 0x100, new byte[] { 1, 2, 3, 4, 5 });
            // This write to 0x100 without a number leaves the bytes under number 2 untouched, as
            // the next assertion shows.
            m_Cir.CXPWriteData(0x100, new byte[] { 9 });
            Assert.AreEqual(new byte[] { 1, 2, 3, 4, 5 }, m_Cir.CXPReadData(2, 0x100, 5));
            // The first four bytes 1, 2, 3, 4 read as the register 0x01020304.
            Assert.AreEqual(0x01020304u, m_Cir.CXPReadReg(2, 0x100));
            // Both register 0xFFFE and any data under number 4 throw ApplicationException.
            Assert.Throws<ApplicationException>(() => m_Cir.CXPReadReg(0xFFFE));
            Assert.Throws<ApplicationException>(() => m_Cir.CXPReadData(4, 0, 1));
            m_Cir.Close();
            m_Cir.Open(1);
            // Board 1 is CL and has no CXP registers.
            Assert.Throws<ApplicationException>(() => m_Cir.CXPReadReg(0));
            m_Cir.Close();
            Assert.Throws<InvalidOperationException>(() => m_Cir.CXPWriteReg(0, 1));
        }

        [Test]
        public void TestRegisterFile()
        {
            m_Cir.Open(0);
            // Register ids come from names, and BFRegName maps an id back to its name.
            uint window = m_Cir.BFRegId("WINDOW_X"), scratch = m_Cir.BFRegId("SCRATCH0");
            Assert.AreEqual("WINDOW_X", m_Cir.BFRegName(window));
            m_Cir.BFRegPoke(window, 0xBEEF);
            m_Cir.BFRegPoke(scratch, 0xFFFFFFFF);
            Assert.AreEqual(0xBEEFu, m_Cir.BFRegPeek(window));
            Assert.AreEqual(0xFFFFFFFFu, m_Cir.BFRegPeek(scratch));
            // WINDOW_X took 0xBEEF but refuses 0x10000, while SCRATCH0 holds all 32 bits.
            Assert.Throws<ApplicationException>(() => m_Cir.BFRegPoke(window, 0x10000));
            Assert.Throws<ApplicationException>(() => m_Cir.BFRegId("NO_SUCH_REG"));
            m_Cir.Close();
            Assert.Throws<InvalidOperationException>(() => m_Cir.BFRegPeek(window));
        }

        [Test]
        public void TestGeneralPurposeLines()
        {
            m_Cir.Open(0);
            // Outputs loop back to inputs: the lines are set to 0,1,0,1 and then 1,0,1,0, and each
            // input must read what its output was set to.
            for (uint value = 0; value < 2; value++)
            {
                for (uint line = 0; line < 4; line++)
                    m_Cir.SetGPOut(line, (line + value) % 2);
                for (uint line = 0; line < 4; line++)
                    Assert.AreEqual((line + value) % 2, m_Cir.GetGPIn(line));
            }
            // Only 0 and 1 are accepted for a line.
            Assert.Throws<ApplicationException>(() => m_Cir.SetGPOut(0, 2));
            m_Cir.Close();
            Assert.Throws<InvalidOperationException>(() => m_Cir.GetGPIn(0));
        }
    }
}
