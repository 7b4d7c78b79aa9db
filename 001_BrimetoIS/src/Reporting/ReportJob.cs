using Brimeto.IS.Logging;

namespace Brimeto.IS.Reporting
{
    public delegate void JobAddedEventHandler(IReportJob job);
    public delegate void JobRemovedEventHandler(int id);

    /// <summary>
    /// Outcome of a report job, ordered from success to failure.
    /// </summary>
    public enum ReportingSuccess { Success, Warning, Failure}
}
