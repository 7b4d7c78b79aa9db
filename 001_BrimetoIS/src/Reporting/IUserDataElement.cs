/*
 * Report element that receives a list of user data through ApplyUserData.
 */
using System.Collections;

namespace Brimeto.IS.Reporting {
    public interface IUserDataElement : IReportTypeElement {
        void ApplyUserData(ArrayList userDataList);
    }
}
