/*
 * Contract for a watched object's configuration: enable and auto-restart flags, identifier,
 * cloning, equality and a Uri loaded from the registry.
 */
using System;

namespace Brimeto.IS.Watchdog
{
    public interface IWDObjectProperties
    {
        bool Enabled { get; set; }
        bool AutoRestart { get; set; }
        bool CanAutoRestart { get; }
        string Identifier { get; }
        IWDObjectProperties Clone();
        bool Equals(object o);

        string Uri { get; }
        void ReadUriFromRegistry();
    }   //  IWDObjectProperties
}
