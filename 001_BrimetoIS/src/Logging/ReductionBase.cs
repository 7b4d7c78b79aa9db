using System.Threading;

namespace Brimeto.IS.Logging
{
    /// <summary>
    /// is base class for all other classes to subscribe to the reducer's event that
    /// delivers new log items. Subscribing the event is done by passing a waithandle
    /// which needs to be signaled when the event processing is finished on the consumer appplication.
    /// </summary>
    public abstract class ReductionBase
    {
        private WaitHandle m_WaitHandle;

        public ReductionBase()
        {
        }

        public ReductionBase(WaitHandle waitHandle)
        {
            m_WaitHandle = waitHandle;
        }

        public WaitHandle WaitHandle
        {
            get { return m_WaitHandle; }
        }
    }
}
