namespace Brimeto.IS.Reporting
{
	/// <summary>
	/// The event data of <see cref="IReportScheduler.JobAdded"/> and <see cref="IReportScheduler.JobRemoved"/>.
	/// </summary>
	public interface IReportJobEventArg
	{
	}

	/// <summary>
	/// The result of <see cref="IReportGenerator.GenerateReport"/>.
	/// </summary>
	[System.Serializable]
	public class ReportingResult
	{
	}

	/// <summary>
	/// The scale of a monitoring chart.
	/// </summary>
	public enum ScaleMode
	{
	}

	/// <summary>
	/// The points a monitoring chart shows.
	/// </summary>
	public enum PointGroup
	{
	}

	/// <summary>
	/// How a monitoring chart shows the three-sigma range.
	/// </summary>
	public enum ThreeSigma
	{
	}
}
