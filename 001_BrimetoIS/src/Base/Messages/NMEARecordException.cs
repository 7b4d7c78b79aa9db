using System;

namespace Brimeto.IS.Base.Messages
{
    /// <summary>
    /// Generic NMEA message Processing exception
    /// </summary>
    public class NMEARecordException : ApplicationException
    {
        /// <summary>
        /// Construct a Record Exception
        /// </summary>
        public NMEARecordException(){}
    }

    /// <summary>
    /// Exception indicating that the NMEA message record is invalid, and could not 
    /// be processed.
    /// </summary>
    public class InvalidNMEARecordException : NMEARecordException
    {
        /// <summary>
        /// Construct a Invalid record Exception
        /// </summary>
        public InvalidNMEARecordException(){}
    }
}
