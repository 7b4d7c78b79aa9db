/*
 * A serializable value that pairs a view handle with a 16-bit request id and two flags telling
 * whether time or zoom changed; ToString renders all four fields on one line.
 */
using System;
using Brimeto.IS.Base;
using Brimeto.Geodetic.Antenna;
using Brimeto.Geodetic.Math;
using Brimeto.IS.GlobalStringTables;
namespace Brimeto.IS.Logging
{
    [Serializable()]
    public struct BpsRequestId
    {
        public Int64 ViewId;
        public bool TimeChanged;
        public bool ZoomChanged;
        public UInt16 Id;

        public override string ToString()
        {
            return "View Handle: " + ViewId + "; Id: " + Id 
                + "; Time changed: " + TimeChanged
                                + " Zoom changed: " + ZoomChanged;
        }

    }
}
