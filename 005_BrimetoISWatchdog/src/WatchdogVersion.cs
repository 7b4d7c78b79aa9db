/*
 * Serializable pair of a version and file version comments, set by one constructor into public
 * fields.
 */
using System;

namespace Brimeto.IS.Watchdog
{
    [Serializable]
    public class WatchdogVersion
    {
        public Version Version;
        public string FileVersionInfoComments;

        public WatchdogVersion(Version v, string comments)
        {
            this.Version = v;
            this.FileVersionInfoComments = comments;
        }
    }
}
