/*
 * Declares the contract for a report type: which output formats it supports, its data, time and
 * table filters, database access per logging database type, names, and the links, images, charts
 * and user data it contains. Most lists come back as untyped ArrayLists, so callers must cast the
 * elements.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing.Printing;


namespace Brimeto.IS.Reporting {
    public interface IReportType {
        ArrayList GetSupportedFormatTypes();
        ArrayList GetSupportedFormats();
        bool SupportsFormatType(FormatTypes formatType);

        void SetReportLinks(ArrayList list);

        ArrayList GetAllDataFilters();
        ArrayList GetVisibleDataFilters();
        ArrayList GetVisibleMultidocDataFilters();
        ArrayList GetTimeFilters();
        IDatabase GetDatabase(Brimeto.IS.Logging.DBTypes dbType);
        List<ITableFilter> TableFilters { get; }

        ArrayList GetSupportedDatabaseTypes();
        INames GetNames();

        ArrayList GetReportLinks();
        ArrayList GetDynamicLinks();
        ArrayList GetStaticImages();
        ArrayList GetTriggeredImages();
        ArrayList GetMonitorCharts();
        ArrayList GetBarCharts();
        ArrayList GetUserDatas();
    }
}
