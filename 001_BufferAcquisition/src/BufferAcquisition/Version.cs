using System;

namespace BufferAcquisition
{
    /// <summary>
    /// Provides the SDK version for MIL and the SDK used in this sample
    /// </summary>
    class Version
    {
        /// <summary>
        /// Shared with the owning acquisition; both version calls go through it.
        /// </summary>
        private ManagedBufferInterface m_ManBufIn;

        /// <summary>
        /// The interface is stored as given, so it must be non-null before either version method is
        /// called.
        /// </summary>
        public Version(ManagedBufferInterface bufInterface)
        {
            this.m_ManBufIn = bufInterface;
        }
        /// <summary>
        /// Returns the major version of MIL.
        /// </summary>
        public uint GetMajorVersion()
        {
            return m_ManBufIn.GetMajorVersion();
        }
        /// <summary>
        /// Returns the minor version of MIL.
        /// </summary>
        public uint GetMinorVersion()
        {
            return m_ManBufIn.GetMinorVersion();
        }
    }
}
