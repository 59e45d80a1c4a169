using System;

namespace BufferAcquisition
{
    /// <summary>
    /// Contains info about a buffer returned by AcqEngine.GetBufferInfo
    /// </summary>
    public partial class BufferInfo
    {
        /// <summary>
        /// Address of the buffer's data; only meaningful while that buffer stays allocated.
        /// </summary>
        public System.IntPtr m_BufData;
        public BFTimeManaged m_TimeStamp;
        /// <summary>
        /// The timestamp is created here so it is never null, even before any info is filled in.
        /// </summary>
        public BufferInfo()
        {
            m_TimeStamp = new BFTimeManaged();
        }

    }
}
