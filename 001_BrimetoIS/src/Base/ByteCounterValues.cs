namespace Brimeto.IS.Base
{
    /// <summary>
    /// Used to record the number of bytes that has been transmitted
    /// </summary>
    [System.Serializable]
    public class ByteCounterValues
    {
        /// <summary>
        /// The Zipped fields sit next to these plain counts, so each direction and side is kept
        /// twice.
        /// </summary>
        public long ClientCountIn;
        public long ClientCountOut;
        public long ServerCountIn;
        public long ServerCountOut;
        public long ClientCountInZipped;
        public long ClientCountOutZipped;
        public long ServerCountInZipped;
        public long ServerCountOutZipped;
    }
}
