namespace BufferAcquisition
{
    /// <summary>
    /// Used in BufferedAcquisition, buffer status for reusable buffer for acquisition
    /// </summary>
    public enum BufferStatus
    {
        /// <summary>
        /// The values are the same as CirBufferStatus Available and Hold, so the two enums can be
        /// compared by number.
        /// </summary>
        Available = 0,
        Hold      = 3
    }
    /// <summary>
    /// Used in BufferedAcquisition, buffer status for circular buffer for acquisition
    /// </summary>
    public enum CirBufferStatus
    {
        Available = 0,
        Fresh     = 1,
        New       = 2,
        Hold      = 3,
        Queued    = 4
    }
}
