using System;

namespace Brimeto.IS.Logging
{
    /// <summary>
    /// Thins a time series, always keeping the first and last items and keeping an inner item only
    /// when it lies more than the minimum gap after the last kept one.
    /// </summary>
    public class RedMinDist : ReductionBase, IReduction
    {
        private int m_Threshold = 10;
        private TimeSpan m_MinDist = new TimeSpan(0, 0, 0, 0, 0);

        public RedMinDist()
        {
        }

        public RedMinDist(int threshold, TimeSpan minDist, System.Threading.WaitHandle waitHandle)
            : base(waitHandle)
        {
            // A threshold below 2 is raised to 2, and a negative gap is used by its absolute
            // value.
            if (threshold < 2)
            {
                threshold = 2;
            }
            m_Threshold = threshold;

            if (minDist.TotalMilliseconds < 0.0)
            {
                minDist = minDist.Negate();
            }
            m_MinDist = minDist;
        }

        #region IReduction Members

        public EventLogItemCollection Reduce(EventLogItem[] allItems)
        {
            // error handling first: empty or too short arrays
            if (allItems == null)
            {
                return null;
            }
            if (allItems.Length == 0)
            {
                return new EventLogItemCollection();
            }

            //too short? -> completely return
            if (allItems.Length < m_Threshold)
            {
                return new EventLogItemCollection(allItems);
            }

            // now loop items: add next if next is oldest one or
            // new one is falling out of min dist range
            EventLogItemCollection ret = new EventLogItemCollection();

            for (int i = 0; i < allItems.Length; ++i)
            {
                // Items are assumed ordered oldest first. The final item is kept even when it lies
                // close to the previous kept one.
                if ((i == 0)
                    || (i == allItems.Length - 1))
                {
                    // oldest or newest one -> add
                    ret.Add(allItems[i]);
                }
                else
                {
                    // falls out of "safe" distance?
                    // if the last item added and the comparison target are at least SafeDist appart,
                    // add the new item.
                    DateTime rec1 = ret.LastItem.EventTime;
                    DateTime rec2 = allItems[i].EventTime;

                    TimeSpan dist = rec2 - rec1;

                    // The comparison is strict, so with a zero gap two items with the same
                    // timestamp keep only the first.
                    if (dist > m_MinDist)
                    {
                        ret.Add(allItems[i]);
                    }
                }
            }
            return ret;
        }

        #endregion
    }
}
