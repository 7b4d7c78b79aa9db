using System;
using System.Diagnostics;

namespace Brimeto.IS.Base.Notifier.Internal
{
	/// <summary>
	/// Summary description for TraceNotifyCategorySwitch.
	/// </summary>
	internal class TraceNotifyCategorySwitch : TraceSwitch
	{
		public TraceNotifyCategorySwitch(string traceName, string traceDescription) : base(traceName, traceDescription)
		{
		}

		/// <summary>
		/// One shared switch for the whole engine; turning it on raises every category switch.
		/// </summary>
		static private TraceSwitch all = new TraceSwitch("Notify[all]", "Trace all the happenings inside the Notify engine."); 

		/// <summary>
		/// Gets the current tracing level.
		/// </summary>
		public new TraceLevel Level 
		{ 
			get
			{
				// The higher of the shared and the own level wins, so either switch can enable
				// tracing but neither can lower the other.
				return (TraceLevel)Math.Max((int)all.Level, (int)base.Level);
			}
		}

		/// <summary>
		/// Gets whether the Error property is set to output error-handling messages.
		/// </summary>
		public new bool TraceError
		{
			get
			{
				return all.TraceError || base.TraceError;
			}
		}

		/// <summary>
		/// Gets whether the Info property has been set to output general information messages.
		/// </summary>
		public new bool TraceInfo
		{ 
			get
			{
				return all.TraceInfo || base.TraceInfo;
			}
		}

		/// <summary>
		/// Gets whether the Verbose property has been set to output all messages.
		/// </summary>
		public new bool TraceVerbose
		{
			get
			{
				return all.TraceVerbose || base.TraceVerbose;
			}
		}

		/// <summary>
		/// Gets whether the Warning property has been set to output warning messages.
		/// </summary>
		public new bool TraceWarning
		{ 
			get
			{
				return all.TraceWarning || base.TraceWarning;
			}
		}
	}
}
