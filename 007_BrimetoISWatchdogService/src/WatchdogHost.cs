/*
 * Runs a Watchdog as a Windows service, creating it on the first start and starting or stopping it
 * when the service is started or stopped.
 */
using System.ComponentModel;
using System.ServiceProcess;
using Brimeto.IS.Base;

namespace Brimeto.IS.Watchdog.Service
{
    public class WatchdogHost : System.ServiceProcess.ServiceBase
	{
		Watchdog m_Watchdog;
		private System.ComponentModel.IContainer components;

		public WatchdogHost()
		{
		    InitializeComponent();
            // InitializeComponent must run first so that ServiceName is set before it names the
            // application event log logger.
            EventLogger.AddLoggerLast(EventLogger.CreateEventLoggerApplicLog(ServiceName));
		}


        protected override void OnStart(string[] args)
        {
            // A restart reuses the existing instance.
            if(m_Watchdog == null)
                m_Watchdog = new Watchdog();

            m_Watchdog.Start();
        }
 
        protected override void OnStop()
        {
            m_Watchdog.Stop();
        }

        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
            ServiceName = "TTSA";
            CanStop = true;
		}
    }
}
