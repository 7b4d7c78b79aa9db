/*
 * Time filter contract with a relative span, alignment and a time system; Begin and End are
 * write-only, so callers can set them but cannot read them back.
 */
using System;


namespace Brimeto.IS.Reporting {
    public interface ITimeFilter : IReportTypeElement {
        bool Align { get; }
        bool UserDefined { get; }
        bool All { get; }
        TimeSpan RelativeTime { get; }
        DateTime Begin { set; }
        DateTime End { set; }
        string Name { get; }
        TimeType TimeType { get; }
        Brimeto.IS.Base.ChartTimeType TimeSystem { get; }
    }

    public enum TimeType { Ticks, DateTime }
}
