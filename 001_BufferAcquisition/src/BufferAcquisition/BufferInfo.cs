namespace BufferAcquisition
{
	/// <summary>
	/// This structure contains information about a 
	/// specific frame buffer.
	/// </summary>
	public partial class BufferInfo
	{
		/// <summary>
		/// Indicates which buffer this structure represents. It will always 
		/// be a number between 0 and (numberOfBuffers-1).
		/// </summary>
		public uint m_BufferNumber;
		/// <summary>
		/// If AcqState equals CF the ME3 
		/// will increment this number each time the camera fires 
		/// a frame signal.
		/// </summary>
		public uint m_FrameCount;
		/// <summary>
		/// Will be zero until a frame has been acquired, 
		/// at which point it will always be non-zero.
		/// </summary>
		public uint m_NumLinesAcquired;
		/// <summary>
		/// The number of items currently queued at the done point.
		/// </summary>
		public uint m_NumItemsOnQueue;
	}
}
