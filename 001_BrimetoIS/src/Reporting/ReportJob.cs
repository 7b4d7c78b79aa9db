using Brimeto.IS.Logging;

namespace Brimeto.IS.Reporting
{
    // JobAddedEventHandler and JobRemovedEventHandler are declared in IReportScheduler.cs.

    /// <summary>
    /// Outcome of a report job, ordered from success to failure.
    /// </summary>
    public enum ReportingSuccess { Success, Warning, Failure}
}
