/*
 * Shared contract for report parts: XML output under a parent node, a mandatory-data check, and
 * the required user data numbers.
 */
using System.Collections.Generic;
using System.Xml;


namespace Brimeto.IS.Reporting {
    public interface IReportTypeElement {
        void ToXml(XmlDocument doc, XmlNode parent);
        bool HasMandatoryData();
        List<uint> RequiredUserData();
    }
}
