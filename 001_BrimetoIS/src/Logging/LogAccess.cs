using Brimeto.IS.Base;

namespace Brimeto.IS.Logging
{
	/// <summary>
	/// Access levels of the logins in the administrators table (the codes of <see cref="LoginAspects"/>).
	/// </summary>
	public enum LogAccess
	{
		LogAccessGuest = LoginAspects.AL_Guest,
		LogAccessUser = LoginAspects.AL_Operator,
		LogAccessAdmin = LoginAspects.AL_Administrator,
	}
}
