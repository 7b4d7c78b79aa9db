using System;
using System.Threading;

using Brimeto.IS.Logging;

namespace Brimeto.IS.Base
{
    /// <summary>
    /// This pings the remote IMonitoredObject asynchronous - usually
    /// this call waits for 20 Seconds if the network connection is lost (remote service is no longer there).
    /// There are no timeout parameters so the 20 seconds are hardwired into the .net framework.
    /// </summary>
    public class TimeoutConnector
    {
        /// <summary>
        /// The finalizer closes the wait handle.
        /// </summary>
        ~TimeoutConnector()
        {
            m_ConnectSignal.Close();
        }

        /// <summary>
        /// Signalled by DoConnect once AnswerPing returns or throws. Connect waits on it.
        /// </summary>
        AutoResetEvent m_ConnectSignal = new AutoResetEvent(false);

        /// <summary>
        /// Set by DoConnect when AnswerPing returned without an exception.
        /// </summary>
        private volatile bool m_Answered = false;

        private IMonitoredObject m_Target = null; 

        /// <summary>
        /// Milliseconds, so at most 65535.
        /// </summary>
        private ushort m_Timeout = 0;

        /// <summary>
        /// Constructs an instance from the TimeoutConnector class that closes the Connection after
        /// a specified timeout and returns with false insteed of 20 seconds.
        /// </summary>
        /// <param name="target">The remote object to connect to</param>
        /// <param name="timeoutMilliseconds">The timeout in milliseconds</param>
        public TimeoutConnector(IMonitoredObject target, ushort timeoutMilliseconds)
        {
            if(target == null) 
                throw new ArgumentException("Connection target cannot be null.");
            
            m_Target = target;
            m_Timeout = timeoutMilliseconds;
        }

        /// <summary>
        /// Connects the IMonitoredObject asynchronously
        /// </summary>
        /// <returns>Returns true if connected, false if disconnected</returns>
        public bool Connect()
        {
            // The ping runs on its own thread so the caller waits at most m_Timeout. The thread is
            // foreground, so it keeps the process alive until AnswerPing returns.
            m_Answered = false;
            m_ConnectSignal.Reset();
            ThreadStart tStart = new ThreadStart(DoConnect);
            Thread t = new Thread(tStart);
            t.Name = "TimeoutConnector Thread";
            t.IsBackground = false;
            t.Start();
            // Returns true when DoConnect signalled within the timeout and the ping was answered.
            if (m_ConnectSignal.WaitOne(m_Timeout,true) && m_Answered)
                return true;
            else
                return false;
        }

        private void DoConnect()
        {
            try
            {
                // Socket and remoting exceptions are swallowed without logging. Other exceptions
                // are logged. The finally block signals in every case.
                m_Target.AnswerPing();
                m_Answered = true;
            }
            catch (System.Net.Sockets.SocketException)
            {
            }
            catch (System.Runtime.Remoting.RemotingException)
            {
            }
            catch(Exception ex)
            {
                EventLogger.Log(ex,true,"TimeoutConnector",Groups.Group_Framework,DateTime.UtcNow);
            }
            finally
            {
                m_ConnectSignal.Set();
            }
        }
    }
}
