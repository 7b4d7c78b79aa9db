/*
 * Event arguments carrying one antenna-and-receiver descriptor in a public field set by the
 * constructor.
 */
using System;

namespace Brimeto.IS.Base.Messages
{
    public class AntRecDescrArgs : EventArgs
    {
        public AntennaAndReceiverDescriptor AntRecDescr;

        public AntRecDescrArgs(AntennaAndReceiverDescriptor antRecDescr) : base()
        {
            AntRecDescr = antRecDescr;
        }
    }
}
