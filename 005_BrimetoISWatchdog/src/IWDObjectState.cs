/*
 * Contract for a watched object's health, running state, health-change reason and optional restart
 * time in UTC.
 */
using System;

namespace Brimeto.IS.Watchdog
{
    public interface IWDObjectState
    {
        Brimeto.IS.Base.HealthState Health { get; set; }
        RunningState Running { get; set; }
        Nullable<DateTime> RestartUtc { get; set; }
        Brimeto.IS.Base.HealthChangeReasons HealthChangeReason { get; set; }
    } //  IWDObjectState
}
