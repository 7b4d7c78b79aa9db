#region Using_Directives

using System;
using Brimeto.IS.Base;

#endregion
namespace Brimeto.IS.Logging
{
    /// <summary>
    /// Reduction by Mean By MaximumNumber (MMM)
    /// </summary>
    public class RedMMM : ReductionBase, IReduction
    {
        #region member variables
        DateTime m_FirstEventTime;
        TimeSpan m_DataInterval;
        DateTime m_LastEventTime;
        int      m_TargetPointCount;           /* the maximum number of points left over from MMM */
        DateTime m_CutoffTime;                 /* time to stop reduction and retrieve all remaining data */

        TimeSpan m_OverallTime;                /* the overallTime we want to cover during reduction */
        int      m_CurrentPointCount;          /* number of points that have been generated in the current reduction */

        double   m_TargetValueCount;           /* how many data items will this reduction typically be calculated from */
        int      m_CurrentValueCount;          /* how many data items have been accessed in the current reduction */

        EventLogItemCollection m_TempData;     /* for storing intermediate data items */
        int      m_TargetTempLength;           /* how many data items will the intermediate data store contain */
        int      m_CurrentTempLength;          /* how many data items are currently in the intermediate data store */
        double   m_TTLDouble;                  /* A method needing the double value of m_TargetTempLength returns this double rather than recalculates calculus */

        EventLogItem m_LastLogItem;            /* the last event time, processed by the reduction ( if null, then the reduction has not started.) */
        #endregion member variables

        #region ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="RedMMM"/> class.
        /// </summary>
        /// <param name="firstEventTime">The time of the first event (that means lower bound of DateTime periode).</param>
        /// <param name="dataInterval">Data Interval (that means minimum TimeSpan between 2 reduced results (maybe the whole TimeSpan)).</param>
        /// <param name="lastEventTime">The Time of the last given event (that means upper Bound of DateTime periode).</param>
        /// <param name="numPoints">The numer of points you want to retrieve.</param>
        /// <param name="cutoff">The end of the reduction.</param>
        /// <param name="waitHandle">The wait handle.</param>
        public RedMMM(System.DateTime firstEventTime, TimeSpan dataInterval, System.DateTime lastEventTime, int numPoints, System.DateTime cutoff, System.Threading.WaitHandle waitHandle)
            : base(waitHandle)
        {
            // Both bounds are kept as given; only the derived spans below are made non-negative,
            // so a reversed range still yields a positive overall time.
            m_FirstEventTime = firstEventTime;
            m_LastEventTime = lastEventTime;
            m_DataInterval = dataInterval;
            m_OverallTime = lastEventTime - firstEventTime;
            m_TargetPointCount = numPoints;
            m_CutoffTime = cutoff;

            // A negative interval would flip every gap comparison in AddItem, so only its
            // magnitude is used.
            if ( m_DataInterval.Ticks < 0 ) {
                m_DataInterval = m_DataInterval.Negate();
            }
            if ( m_OverallTime.Ticks < 0 ) {
                m_OverallTime = m_OverallTime.Negate();
            }
            // At least one output point is always requested, which keeps the divisions by the
            // point count below defined.
            if ( m_TargetPointCount <= 0 ) {
                m_TargetPointCount = 1 ;
            }

            // If the requested points at the given spacing would not fit in the overall time, the
            // count is cut to overall/interval. Example: one day at 1 s spacing with 15 points
            // fits (15 s < 86400 s); one minute at 10 s with 15 points becomes 6.
            if ( ( m_DataInterval.Ticks ) * ( m_TargetPointCount ) > m_OverallTime.Ticks ) {

                // Error: Target time exceeded - reset number of points to an appropriate level.
                m_TargetPointCount = (int)System.Math.Round(m_OverallTime.TotalMilliseconds / m_DataInterval.TotalMilliseconds);
                // Rounding can give 0 when the overall time is under half an interval, so the
                // count is raised back to 1.
                if ( m_TargetPointCount <= 0 ) {
                    m_TargetPointCount = 1;
                }
            }

            // A cutoff outside the range (at or before the first event, or after the last) is
            // replaced by the last event time, so padding in Reduce stops at the range end.
            if ( ( m_CutoffTime <= m_FirstEventTime ) || ( m_CutoffTime > m_LastEventTime ) ) {
                m_CutoffTime = m_LastEventTime;
            }

            m_TempData = new EventLogItemCollection();
            m_CurrentTempLength = 0;
            m_CurrentValueCount = 0;

            // A zero data interval makes this division infinite or NaN, so the bucket length below
            // is then not meaningful.
            m_TargetValueCount = (double)m_OverallTime.Ticks / (double)m_DataInterval.Ticks;
            // Bucket length is the expected number of values per output point. Example: 86400
            // values over 15 points gives 5760 values per bucket.
            m_TTLDouble = m_TargetValueCount / m_TargetPointCount;
            m_TargetTempLength = (int)System.Math.Round(m_TTLDouble);
        }

        #endregion ctor

        #region Reduce
        /// <summary>
        /// Reduces the specified items.
        /// </summary>
        /// <param name="allItems">All items.</param>
        /// <returns></returns>
        /// <remarks>
        /// Procs: Add data while <B>{</B>
        ///           if ( the data is too young ) ignore it
        ///           if ( it is too old ) stuff it into the current temporary cache and continue
        ///           if ( it's time to calc this bucket ) <B>{ </B>
        ///               calculate the results of the bucket and put it in the results set;
        ///               if ( it's time to quit ) <B>{</B>
        ///                   break out of the loop;
        ///               <B>}</B>
        ///               reset temporary data cache sizes; 
        ///               create new bucket if needed
        ///           <B>}</B>
        ///       <B>}</B> 
        ///       Flush temporary data cache and find out how big target temporary cache is;
        ///       While ( there are remaining reduced data needed ) <B>{</B>
        ///           Create a pseudoitem that is really an in-between item. 
        ///           It is put in the temporary cache and calculated like the others.
        ///           Flush temporary data cache and clean up.
        ///       <B>}</B>
        ///       return our results
        /// </remarks>
        public EventLogItemCollection Reduce(EventLogItem[] allItems)
        {
            EventLogItemCollection results = new EventLogItemCollection();
            foreach(EventLogItem item in allItems) {
                // Cancellation is polled once per input item with a zero timeout, so a signalled
                // handle aborts before the next item is processed.
                if ( ( WaitHandle != null ) && ( WaitHandle.WaitOne(0, false) ) ) {
                    /*
                     * Sent to this object supposedley for the caller to 
                     * abort the processing of our request.
                     */
                    throw new RequestAbortException();
                }
                EventLogItemCollection newBucket = AddItem(item);
                if ( ( newBucket != null ) && ( newBucket.Count > 0 ) ) {
                    results.AddRange(newBucket);
                }
            }

            EventLogItem remainder = null;
            // Every requested point is already produced, so whatever is left in the bucket is
            // emitted as a single remainder point.
            if ( m_TargetPointCount <= m_CurrentPointCount ) /* Sanity check */
            {
                remainder = GetRemainder();
                if ( remainder != null ) {
                    results.Add(remainder);
                }
            }

            // Too few points were produced from the real data, so placeholder items one interval
            // apart are fed through the same bucket logic until the target count is met or the
            // cutoff is passed.
            while ( m_TargetPointCount > m_CurrentPointCount )
            {
                DateTime pseudo;
                if ( m_LastLogItem == null ) {
                    pseudo = m_FirstEventTime;
                }
                else {
                    // The placeholder must be at least one interval after the last item, or
                    // AddItem would ignore it as too close.
                    pseudo =  m_LastLogItem.EventTime + m_DataInterval;
                }

                // Past the cutoff no more placeholders are made; the partly filled bucket is
                // flushed instead, so the result may hold fewer than the target points.
                if ( pseudo > m_CutoffTime ) {
                    remainder = GetRemainder();
                    if ( remainder != null ) {
                        results.Add(remainder);
                    }
                    break;
                }
                NullEventLogItem item = new NullEventLogItem(pseudo);
                EventLogItemCollection newBucket = AddItem(item);
                if ( ( newBucket != null ) && ( newBucket.Count > 0 ) ) {
                    results.AddRange(newBucket);
                }
            }


            // A lone result is flagged as a remainder whether or not it came from a full bucket.
            if ( results.Count == 1 ) {
                results[0].IsRemainder = true;
            }

            return results;
        }
        #endregion Reduce

        #region AddItem
        /// <summary>
        /// Adds the item.
        /// </summary>
        /// <param name="nextItem">The next item.</param>
        /// <returns></returns>
        private EventLogItemCollection AddItem(EventLogItem nextItem) {
            EventLogItemCollection results = new EventLogItemCollection();

            DateTime lastEventTime;
            // Before the first item the gap is measured from the range start, and no item is
            // skipped for being too close.
            if ( m_LastLogItem == null ) {
                lastEventTime = m_FirstEventTime;
            }
            else {
                lastEventTime = m_LastLogItem.EventTime;
                // An item closer than one interval to the previously accepted one is dropped
                // entirely and does not count toward any bucket.
                if ( ( nextItem.EventTime - lastEventTime ) < m_DataInterval) {
                    return results;
                }
            }

            TimeSpan fillSpan = new TimeSpan(0);

            // Each full interval between the previous item and this one is filled, so gaps use up
            // bucket slots as if values had been logged there.
            while ( ( fillSpan = nextItem.EventTime - lastEventTime ) > m_DataInterval && ( m_TargetTempLength > 0 ) ) {
                TimeSpan bridgeTime = TimeSpan.FromTicks(m_TargetTempLength * m_DataInterval.Ticks); 

                // With an empty bucket and a gap longer than a whole bucket, one placeholder point
                // covering the full bucket width is made in one step instead of stepping interval
                // by interval.
                if ( ( m_TempData.Count == 0 ) && ( fillSpan > bridgeTime ) && (m_TargetTempLength > 1 ) ) {
                    /*
                     * If we made it into this loop, we are at a point where a new calculated result needs to be generated
                     * because of a (probably large) gap in logged events.  The targetTempLength is > 1 so we know there should
                     * be multiple events used in the calculation, but we have: 1) no events, and 2) a gap larger than the bucket width.
                     * A calculated event at the middle of the bucket will be created along with dependent intervals of 1/2 its width.
                     */


                    DateTime meanEvent = MeanTime(lastEventTime, lastEventTime + bridgeTime);
                    // The whole bucket's worth of values counts as consumed so that ResetTemp
                    // spreads the remaining values correctly.
                    m_CurrentValueCount += m_TargetTempLength;

                    NullEventLogItem calcItem = new NullEventLogItem(meanEvent, lastEventTime, lastEventTime + bridgeTime);
                    results.Add(calcItem);
                    m_CurrentPointCount++;
                    ResetTemp();

                    lastEventTime += bridgeTime;
                }
                else { /* There might be a larger gap, but there is stuff in the bucket to use in generating a calced value. */
                        /* Or we haven't yet determined that there is a large gap. */
                    if (( m_CurrentTempLength == 0 ) || (m_CurrentTempLength == m_TargetTempLength - 1 )) {
                        /* 
                         * We are either beginning our bucket filling, or we are about to finish.
                         * We need a placeholder for our next actual item.
                         */
                        m_TempData.Add(new NullEventLogItem(lastEventTime + m_DataInterval));      
                    }
                    m_CurrentTempLength++;
                    m_CurrentValueCount++;

                    if ( m_CurrentTempLength == m_TargetTempLength ) {
                        /* bucket is full, so calc a value and add to results */
                        EventLogItem calcItem = MergeData(m_TempData);
                        results.Add(calcItem);
                        m_CurrentPointCount++;
                        ResetTemp();
                    }

                    lastEventTime += m_DataInterval;
                }
            }

            // The real item always goes into the bucket after any gap filling, so it is merged
            // with the placeholders before it.
            m_TempData.Add(nextItem);
            m_CurrentTempLength++;
            m_CurrentValueCount++;

            if ( m_CurrentTempLength == m_TargetTempLength ) {
                /* bucket is full, so calc a value and add to results */
                EventLogItem calcItem = MergeData(m_TempData);
                results.Add(calcItem);
                m_CurrentPointCount++;
                ResetTemp();
            }

            // Only accepted items advance the reference time; items dropped as too close never do.
            m_LastLogItem = nextItem;

            return results;
        }
        #endregion AddItem

        #region GetRemainder
        /// <summary>
        /// Gets the remainder.
        /// </summary>
        /// <returns></returns>
        /// <remarks>
        /// There are several reasons we might have a partial (m_CurrentTmpLength &lt; m_TargetTmpLength) bucket. Two reasons:
        /// The biggest (half of the bucket) was when we had to skip (data too young)
        /// The second was the ring buffer that excess columns went to and what was left over was exactly 1.  (When it's more than 1, 
        /// it's not a &quot;remainder&quot; and is used in the final result calculation.
        /// </remarks>
        private EventLogItem GetRemainder() {
            // Nothing was counted into the current bucket, so no remainder point is made.
            if ( m_CurrentTempLength == 0 ) {
                return null;
            }

            // The target is set to the actual bucket size because the bucket is being closed
            // early.
            m_TargetTempLength = m_TempData.Count;
            EventLogItem returnValue = MergeData(m_TempData, true);
            m_CurrentPointCount++;
            ResetTemp();

            return returnValue;
        }
        #endregion GetRemainder

        #region MeanTime
        /// <summary>
        /// Means the time.
        /// </summary>
        /// <param name="first">The first.</param>
        /// <param name="last">The last.</param>
        /// <returns></returns>
        private System.DateTime MeanTime(System.DateTime first, System.DateTime last) {
            long firstTicks = first.Ticks;
            long lastTicks = last.Ticks;

            // Tick values are summed as doubles so that two large tick counts cannot overflow a
            // long.
            double dblSum = firstTicks + lastTicks;
            double dblMean = dblSum / 2;
            double mean = System.Math.Round(dblMean);
            /*
             * Rounding it saves us from possible error in the last digit.
             */

            return new System.DateTime((long)mean);
        }
        #endregion MeanTime

        #region MergeData
        /// <summary>
        /// Merges the data.
        /// </summary>
        /// <param name="temp">The temp.</param>
        /// <param name="flags">Additional informations, for example where the end of remain.</param>
        /// <returns></returns>
        private EventLogItem MergeData(EventLogItemCollection temp, params bool[] flags) {
            // The bucket must hold at least one item; the result is centred between its first and
            // last event times.
            EventLogItem first = temp[0];
            EventLogItem last = temp.LastItem;
            DateTime mean = MeanTime(first.EventTime, last.EventTime);

            bool isPosition = false;
            Type positionType = null;            

            // The first item that is not a placeholder decides the result type; a bucket of only
            // placeholders yields a placeholder spanning the bucket.
            foreach ( ILogItem item in temp ) {
                if ( !( item.GetType().Equals(typeof(NullEventLogItem)) ) ) {
                    isPosition = true;
                    positionType = item.GetType();
                    break;
                }
            }

            if (! isPosition ) {
                NullEventLogItem nullItem = new NullEventLogItem(mean, first.EventTime, last.EventTime);
                // A true first flag marks the merged point as a remainder; GetRemainder is the
                // only caller that passes it.
                if (( flags != null ) && (flags.Length > 0 ) && (flags[0] ) ) {
                    nullItem.IsRemainder = true;
                }
                return nullItem;
            }

            if ( positionType.Equals(typeof(BpsLogItem) )) {
                BpsLogItem bpsItem = new BpsLogItem(mean, temp);
                if (( flags != null ) && (flags.Length > 0 ) && (flags[0] ) ) {
                    bpsItem.IsRemainder = true;
                }
                return bpsItem;
            }
            
            if ( ( positionType.Equals(typeof(PositionLogItem)) ) || ( positionType.IsSubclassOf(typeof(PositionLogItem) ) ) ) {
                PositionMeanLogItem posItem = new PositionMeanLogItem(mean, temp);
                if (( flags != null ) && (flags.Length > 0 ) && (flags[0] ) ) {
                    posItem.IsRemainder = true;
                }
                return posItem;
            }

            // A real item of any type other than the ones handled here yields null, and callers
            // add that null to their results.
            return null;
        }
        #endregion MergeData

        #region ResetTemp
        /// <summary>
        /// Resets the temp.
        /// </summary>
        private void ResetTemp() {
            // Clearing the target to 0 first keeps it at 0 when no points remain, which stops the
            // gap-filling loop in AddItem.
            m_TempData.Clear();
            m_CurrentTempLength = 0;
            m_TargetTempLength = 0;

            /*
             * The balance of events generated and events left to be available have
             * been updated with the call to merge, so now we need to recalc targetTemp
             * after placing the result into the return set.
             */
            double remainingCount = m_TargetValueCount - m_CurrentValueCount;
            double remainingPoints = m_TargetPointCount - m_CurrentPointCount;
            if ( remainingPoints <= 0 ) {
                m_TTLDouble = 0;
                m_TargetTempLength = 0;
                return;
            }
            else {
                m_TTLDouble = remainingCount / remainingPoints;
                m_TargetTempLength = (int)System.Math.Round(m_TTLDouble);
            }
        }

        #endregion ResetTemp
    }
}
