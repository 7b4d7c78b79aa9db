using Brimeto.IS.Base;


namespace Brimeto.IS.Base
{
	/// <summary>
	/// Reports the run state of a job.
	/// </summary>
	public interface IJob
	{
    #region bool methods
    /// <summary>
		/// Determines if a job is running.
		/// </summary>
    bool IsRunning();

    /// <summary>
		/// Determines if a job is temporarily paused but running.
		/// </summary>
    bool IsPaused();

    /// <summary>
		/// Determines if a job is aborted.
		/// </summary>
    bool IsAborted();
    #endregion
  }


	/// <summary>
	/// Gives indexed access to job identifiers; valid indices run from 0 to JobCount - 1.
	/// </summary>
	public interface IJobProvider
  {
    /// <summary>
    /// Returns the number of jobs. 
    /// </summary>
    /// <returns>The number of jobs.</returns>
    int JobCount { get;  }

    /// <summary>
    /// Returns the job ident at a certain index.
    /// </summary>
    /// <param name="index">The index to request the job ident from</param>
    /// <returns>The job ident at the specified index.</returns>
    string GetJobIdent(int index);

  }
}
