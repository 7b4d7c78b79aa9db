#region Using_Directives

using Brimeto.IS.Base;

#endregion

namespace Brimeto.IS.Logging
{
    /// <summary>
    /// The LogItem-Collection isn't reduced. 
    /// Comes from "Reduction". ;-)
    /// </summary>
    public class RedNone : IReduction
    {
        #region Reduce
        /// <summary>
        /// Reduces the specified items. This method doesn't reduce the items, only puts the LogtItems in an EventLogItemCollection 
        /// and returns it.
        /// </summary>
        /// <param name="allItems">All items.</param>
        /// <returns></returns>
        public EventLogItemCollection Reduce(EventLogItem[] allItems) {
            // The items are returned in input order, with no reduction, sorting or cancellation
            // check.
            return new EventLogItemCollection(allItems);
        }
        #endregion Reduce
    }
}
