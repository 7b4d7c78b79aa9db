/*
 * Gives callers a catalogue of reduction algorithms: which ones suit a log item type, how input
 * must be sorted, and which positional parameters each one takes. It also builds the matching
 * IReduction instance. GetReductionParams is the single description of each algorithm's parameter
 * list. ParamsOk checks a caller's list against it by count and exact runtime type.
 * GetReductionObject then casts entries by position, or falls back to hard-coded defaults when the
 * check fails.
 */
#region Using_Directives

using System;
using System.Collections;
using System.Threading;
using Brimeto.IS.Base; // ILogItem
#endregion

namespace Brimeto.IS.Logging
{
	/// <summary>
	/// Generates the Objects for the available Reduction-Algorithm
	/// </summary>
    public class ReductionProvider
    {
#region GetApplicableReductionTypes
        /// <summary>
        /// Gets the applicable reduction types for a certain Type of LogItem.
        /// </summary>
        /// <param name="logItemType">The Type of the LogItem.</param>
        /// <returns></returns>
        public static ReductionTypes[] GetApplicableReductionTypes(System.Type logItemType) {
            // Walks from the given type up the BaseType chain, and the nearest matching ancestor
            // wins. For example, DataOutageLogItem derives directly from BaseLogItem, so it gets
            // only RedNone.
            for(
                Type currentType = logItemType;
                !currentType.Equals (typeof(Object));
                currentType = currentType.BaseType) {
                if (currentType.Equals(typeof(EventLogItem))) {
                    return new ReductionTypes[] { ReductionTypes.RedNone,
                                               ReductionTypes.RedMinDist };
                }
                else if (currentType.Equals(typeof(BaseLogItem))) {
                    return new ReductionTypes[] { ReductionTypes.RedNone };
                }
                else if (currentType.Equals(typeof(BpsLogItem)) ) {
                    return new ReductionTypes[] { ReductionTypes.RedMMM,
                                                  ReductionTypes.RedMinDist,
                                                  ReductionTypes.RedNone };
                }
            }

            // This is reached when the walk hits Object without meeting any of the three log item
            // base types.
            throw new ArgumentException("The type " + logItemType.ToString() +
                   " is not a LogItem type. Cannot find applicable Reduction types.");

        }
        #endregion GetApplicableReductionTypes


        #region GetSorting
        /// <summary>
        /// Gets the sorting.
        /// </summary>
        /// <param name="reduction">The reduction.</param>
        /// <returns></returns>
        public static Sorting GetSorting(ReductionTypes reduction) {
            // Both time-based reductions ask for EventTime with descending set to false, so items
            // arrive in ascending time order. RedMMM's AddItem measures each item's gap from the
            // previous one, which depends on that order.
            switch(reduction) {
                case ReductionTypes.RedNone: return null;
                case ReductionTypes.RedMinDist: return new Sorting("EventTime", false);
                case ReductionTypes.RedMMM: return new Sorting("EventTime", false);
                default: return null;
            }
        }
        #endregion GetSorting


        #region GetReductionParams
        /// <summary>
        /// Gets the reduction params.
        /// </summary>
        /// <param name="reduction">The reduction.</param>
        /// <returns></returns>
        public static ReductionParam[] GetReductionParams(ReductionTypes reduction) {
            // The order of each array defines the positional indices that ParamsOk checks and
            // GetReductionObject casts. For RedMMM the types are DateTime, TimeSpan, DateTime,
            // int, DateTime.
            switch(reduction) {
                case ReductionTypes.RedNone: return new ReductionParam[0];
                case ReductionTypes.RedMinDist: return new ReductionParam[] {
                                                new ReductionParam("RedParam_MinDist_Threshold", 2, int.MaxValue),
                                                new ReductionParam( "RedParam_MinDist_MinDist", new TimeSpan(0), TimeSpan.MaxValue )
                                                };

                case ReductionTypes.RedMMM: return new ReductionParam[] {
                                                new ReductionParam("RedParam_MMM_FirstEventTime", System.DateTime.MinValue, System.DateTime.MaxValue),
                                                new ReductionParam("RedParam_MMM_DataInterval", new TimeSpan(0L), TimeSpan.MaxValue),
                                                new ReductionParam("RedParam_MMM_LastEventTime", System.DateTime.MinValue, DateTime.MaxValue),
                                                new ReductionParam("RedParam_MMM_NumPoints", 1, int.MaxValue),
                                                new ReductionParam("RedParam_MMM_Cutoff", System.DateTime.MinValue, System.DateTime.MaxValue)
                                                };
                default: return new ReductionParam[0];
            }
        }
        #endregion GetReductionParams


        #region GetReductionObject
        /// <summary>
        /// Gets the reduction object.
        /// </summary>
        /// <param name="reduction">The reduction.</param>
        /// <param name="redParams">The red params.</param>
        /// <returns></returns>
        public static IReduction GetReductionObject(ReductionTypes reduction, System.Collections.ArrayList redParams) {
            return GetReductionObject(reduction, redParams, null);
        }

        /// <summary>
        /// Gets the reduction object.
        /// </summary>
        /// <param name="reduction">The reduction.</param>
        /// <param name="redParams">The red params.</param>
        /// <param name="waitHandle">The wait handle.</param>
        /// <returns></returns>
        public static IReduction GetReductionObject(ReductionTypes reduction, System.Collections.ArrayList redParams, System.Threading.WaitHandle waitHandle) {
            // Only RedNone skips ParamsOk. Unknown reduction types yield null.
            switch(reduction) {
                case ReductionTypes.RedNone: return new RedNone();
                case ReductionTypes.RedMinDist: {
                        if (ParamsOk(reduction, redParams)) {
                            // These casts are safe only because ParamsOk has just confirmed each
                            // entry's exact runtime type at that index.
                            return new RedMinDist((int)redParams[0],
                                                  (TimeSpan) redParams[1], waitHandle );
                        } else {
                            /* use defaults */
                            return new RedMinDist(2, new TimeSpan(0), waitHandle ); /* defaults */
                        }
                }
                case ReductionTypes.RedMMM: {
                        if (ParamsOk(reduction, redParams)) {
                            return new RedMMM((DateTime) redParams[0],
                                              (TimeSpan) redParams[1],
                                              (DateTime) redParams[2],
                                              (int) redParams[3],
                                              (DateTime) redParams[4], waitHandle );

                        } else {
                            /* use defaults */
                            DateTime last = DateTime.UtcNow;
                            // Defaults trace: a one-day span ending at UtcNow, a 1 s interval and
                            // 15 points. 15 s does not exceed 86400 s, so RedMMM keeps 15 points.
                            // Each point is then computed from about 86400 / 15 = 5760 values.
                            DateTime first = last - new TimeSpan(1, 0, 0, 0);

                            return new RedMMM(first, new TimeSpan(0, 0, 1), last, 15, last, waitHandle ); /* defaults */
                        }

                }
                // Callers get null rather than an exception for an unrecognised reduction type.
                default: return null;
            }
        }
        #endregion GetReductionObject

		#region ParamsOk
		/// <summary>
		/// Check if the parameters are okay.
		/// </summary>
		/// <param name="reduction">The reduction Type.</param>
		/// <param name="redParams">The params that should be tested.</param>
		/// <returns>Returns true if the reduction-type has the expected number of parameters that match the description, false when not. This test is not done for NoReduction.</returns>
        private static bool ParamsOk(ReductionTypes reduction, ArrayList redParams) {
            if ( redParams == null ) {
                return false;
            }
			
			ReductionParam[] paraminfo = GetReductionParams(reduction);

			// A list that is too short or too long fails here, which sends GetReductionObject to
			// its defaults without any error.
			if (redParams.Count != paraminfo.Length) {
				return false;
			}
				
			for(int i=0; i<paraminfo.Length; i++) {
				if( redParams[i] == null ) {
					return false;
				}
				Type dataType = paraminfo[i].DataType;
				// The check uses exact type equality. A boxed long given for the int NumPoints
				// slot fails, and the whole list is then ignored in favour of defaults.
				if ( ! redParams[i].GetType().Equals(dataType)) {
					return false;
				}
			}				
					
			return true;
					
        }

        #endregion ParamsOk
    }
}
