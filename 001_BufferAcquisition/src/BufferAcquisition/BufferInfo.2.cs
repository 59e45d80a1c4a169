using System;

namespace BufferAcquisition
{
    /// <summary>
    /// Contains info about a buffer returned by AcqEngine.GetBufferInfo
    /// </summary>
    public class BufferInfo
    {
        /// <summary>
        /// Address of the buffer's data; only meaningful while that buffer stays allocated.
        /// </summary>
        public System.IntPtr m_BufData;
        public uint m_FrameCount;
        public BFTimeManaged m_TimeStamp;
        public uint m_BufferNumber;
        public uint m_NumLinesAcquired;
        public uint m_NumItemsOnQueue;
        /// <summary>
        /// The timestamp is created here so it is never null, even before any info is filled in.
        /// </summary>
        public BufferInfo()
        {
            m_TimeStamp = new BFTimeManaged();
        }

    }
}
