/*
 * Checks buffer contents, read through raw pointers, against either all zeros or a ramp pattern
 * that restarts on each row; frame size and width come from board inquiries. Each public check
 * loops over every buffer and passes its pointer to one of two protected comparers. A comparer
 * throws BadImageFormatException at the first byte that does not match. One shared instance is
 * exposed through TheInstance.
 */
using System;
using BufferAcquisition;

namespace TestSupportClasses
{
    /// <summary>
    /// Singleton class that checks the image data of the buffers against the simulated test pattern.
    /// </summary>
    public class TestSimulatorData
    {
        #region Fields
       
        #endregion
        #region Constructor
        private TestSimulatorData()
        {
           
        }
        #endregion
        #region public

        /// <summary>
        /// FrameSize bytes are compared for each buffer, with XSize as the row length for the ramp
        /// pattern.
        /// </summary>
        public unsafe void CheckImageData(BufferedAcquisition Buf)
        {
            uint Xsize = Buf.GetBoardInfo(InquireParams.XSize);
            uint frameSize = Buf.GetBoardInfo(InquireParams.FrameSize);
            uint numBuffers = Buf.GetNumberOfBuffers();

            for (uint bufferNum = 0; bufferNum < numBuffers; bufferNum++)
            {
                byte* pBuf = (byte*)Buf.GetBufferPointer(bufferNum);
                CheckBufferData(pBuf, frameSize, Xsize);
            }
        }

        public unsafe void CheckZeroData(BufferedAcquisition Buf)
        {
            uint frameSize = Buf.GetBoardInfo(InquireParams.FrameSize);
            uint numBuffers = Buf.GetNumberOfBuffers();

            for (uint bufferNum = 0; bufferNum < numBuffers; bufferNum++)
            {
                byte* pBuf = (byte*)Buf.GetBufferPointer(bufferNum);
                CheckBufferZeroData(pBuf, frameSize);
            }
        }

        /// <summary>
        /// Buffers 0, 1, 8 and 9 must still hold zeros and all others must hold the pattern, which
        /// fits a run of ten buffers where only buffers 2 through 7 were filled. If there are fewer
        /// buffers, only the indices that exist are checked.
        /// </summary>
        public unsafe void CheckSeqSettingsData(BufferedAcquisition Buf)
        {
            uint Xsize = Buf.GetBoardInfo(InquireParams.XSize);
            uint frameSize = Buf.GetBoardInfo(InquireParams.FrameSize);
            uint numBuffers = Buf.GetNumberOfBuffers();

            for (uint bufferNum = 0; bufferNum < numBuffers; bufferNum++)
            {
                byte* pBuf = (byte*)Buf.GetBufferPointer(bufferNum);
                if (bufferNum == 0 || bufferNum ==1 || bufferNum == 8 || bufferNum == 9)
                {
                    CheckBufferZeroData(pBuf, frameSize);
                }
                else
                {
                    CheckBufferData(pBuf, frameSize, Xsize);
                }
            }
        }
        #endregion

        #region protected

        /// <summary>
        /// If imageSize is 0, nothing is compared and the method returns without throwing.
        /// </summary>
        protected unsafe void CheckBufferZeroData(byte *pBuf, uint imageSize)
        {
            uint expVal = 0x0;
            for (uint count = 0; count < imageSize; count++)
            {
                if (pBuf[count] != expVal)
                {
                    throw new BadImageFormatException("Campare Failure: Expected = " +
                                                      expVal + " Actual = " + pBuf[count]);
                }
            }
        }

        /// <summary>
        /// If xSize is 0, the modulo on the next line throws DivideByZeroException.
        /// </summary>
        protected unsafe void CheckBufferData(byte *pBuf, uint imageSize,uint xSize)
        {
            uint expVal = 0x0;
            for (uint count = 0; count < imageSize; count++)
            {
                // The value resets at each row start and after reaching 0xFF. For example, with
                // xSize 300, bytes 0 to 255 expect 0 to 255, byte 256 wraps to 0, byte 299 expects
                // 43, and byte 300 starts a new row at 0.
                if (count % xSize == 0 || expVal == 0xFF)
                {
                    expVal = 0x0; // first pixel in row always 0
                } 
                else 
                {
                    expVal++;
                }

                if (pBuf[count] != expVal)
                {
                    throw new BadImageFormatException("Campare Failure: Expected = " +
                                                      expVal + " Actual = " + pBuf[count]);
                }
            }
        }
        #endregion
        #region private


        #endregion
        #region Static
       
        public static readonly TestSimulatorData TheInstance = new TestSimulatorData();
        #endregion
    }
}
