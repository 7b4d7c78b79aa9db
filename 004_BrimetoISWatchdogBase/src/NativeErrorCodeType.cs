using System;

namespace Brimeto.IS.Watchdog.Base
{
	/// <summary>
	/// Win32 error codes compared with Win32Exception.NativeErrorCode.
	/// </summary>
	public static class NativeErrorCodeType
	{
		public const int ERROR_INVALID_HANDLE = 6;
		public const int ERROR_SERVICE_ALREADY_RUNNING = 1056;
		public const int ERROR_SERVICE_LOGON_FAILED = 1069;
	}
}
