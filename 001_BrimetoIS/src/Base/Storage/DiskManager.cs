using System;
using System.IO;

namespace Brimeto.IS.Base.Storage
{
	/// <summary>
	/// Summary description for DiskManager.
	/// </summary>
	public class DiskManager
	{
		///
		/// <summary>
		/// Check the size of a particular drive
		/// </summary>
		///
		/// <param name="absolutePath">path to the file or directory</param>
		///
		/// <returns>free disk space in bytes</returns>
		public static ulong GetFreeDiskSpace(string absolutePath)
		{
			// Find out in which drive this directory exists
			string drive = absolutePath.Substring(0,2);
			// Only the first two characters are used, e.g. "D:\\data\\x.org" becomes "D:". A UNC
			// path or a path shorter than two characters will not resolve to a drive.
			DriveInfo info = new DriveInfo(drive);
			// Convert that value back to 64-bit unsigned integer
			return (ulong)info.TotalFreeSpace;
		}

		///
		/// <summary>
		/// Check the size of a particular drive
		/// </summary>
		///
		/// <param name="absolutePath">path to the file or directory</param>
		///
		/// <returns>total disk space in bytes</returns>
		public static ulong GetTotalDiskSpace(string absolutePath)
		{
			// Find out in which drive this directory exists
			string drive = absolutePath.Substring(0,2);
			// Same two-character drive extraction as GetFreeDiskSpace, with the same limits.
			DriveInfo info = new DriveInfo(drive);
			// Convert that value back to 64-bit unsigned integer
			return (ulong)info.TotalSize;
		}

	}
}
