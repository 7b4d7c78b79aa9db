using System.Windows.Forms;

namespace Brimeto.IS.Logging
{
	/// <summary>
	/// Interface for reduction parameter window.
	/// </summary>
	public interface IReduceWindow
	{
		/// <summary>
		/// Gets an ArrayList with current reduction parameters.
		/// </summary>
		/// <value>An System.Collections.ArrayList.</value>
		System.Collections.ArrayList Parameters { get; }

		/// <summary>
		/// Set user-defined reduction parameters into reduction parameter window.
		/// </summary>
		/// <param name="parent">An instance of System.Windows.Forms.Form.</param>
		/// <param name="redParams">An System.Collections.ArrayList.</param>
		void SetParameters(Form parent, System.Collections.ArrayList redParams);
	}
}
