/*
 * Event arguments carrying one antenna reference point descriptor in a public field set at
 * construction.
 */
using System;

namespace Brimeto.IS.Base.Messages
{
    public class ArpDescrArgs : EventArgs
    {
        public AntennaReferencePointDescriptor ArpDescr;

        public ArpDescrArgs(AntennaReferencePointDescriptor arpDescr) : base()
        {
            ArpDescr = arpDescr;
        }
    }
}
