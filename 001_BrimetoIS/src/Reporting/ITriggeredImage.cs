/*
 * Triggered image whose Create takes int-keyed row lists and a time filter, returning a bool plus
 * a file name and image stream.
 */
using System.IO;
using System.Collections.Generic;
using System.Data;

namespace Brimeto.IS.Reporting {
    public interface ITriggeredImage : IImage, IReportTypeElement {
        string Trigger { get; }
        bool Create(Dictionary<int, List<DataRow>> rows, out string fileName, out MemoryStream image, bool displayXAxisDescription, ITimeFilter timefilter, string modulePath);
    }
}
