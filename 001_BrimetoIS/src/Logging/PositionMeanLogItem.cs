/*
 * Builds and stores a summary record for a span of position log entries: the averaged position,
 * covariance, PDOP and satellite counts, plus per-axis and 2D/3D extremes of position and standard
 * deviation, the number of entries averaged and the time span covered. All values live in the
 * inherited Fields dictionary, and CreateTable registers the extra ones, so every constructor runs
 * CreateTable before any property is read or written. The averaging constructor walks a collection
 * that may hold raw position entries or earlier summaries, so a summary can itself be built from
 * summaries. An item can also be rebuilt from a DataRow or from serialization data, whose key
 * names must match GetObjectData.
 */
using System;
using System.Data;
using System.Runtime.Serialization;
using Brimeto.IS.Base;
using Brimeto.Geodetic.Math;

namespace Brimeto.IS.Logging
{
    /// <summary>
    /// Extends PositionLogItem with extra columns. The inherited position, covariance, PDOP,
    /// satellite and fix fields carry the averages, and the added fields carry the extremes, the
    /// count and the time span.
    /// </summary>
    [Serializable()]
    public class PositionMeanLogItem : PositionLogItem, IMultiLifeTimeItem, IMultiTableItem
    {
        #region Column names and prop tags

        /// <summary>
        /// Each key serves both as the dictionary key in Fields and as the column name given to its
        /// FieldDescriptor, so renaming a constant renames the stored column.
        /// </summary>
        public const string KEY_MIN_POSVEC_1 = "MinPosVec1";
        public const string KEY_MIN_POSVEC_2 = "MinPosVec2";
        public const string KEY_MIN_POSVEC_3 = "MinPosVec3";

        public const string KEY_MAX_POSVEC_1 = "MaxPosVec1";
        public const string KEY_MAX_POSVEC_2 = "MaxPosVec2";
        public const string KEY_MAX_POSVEC_3 = "MaxPosVec3";

        /// <summary>
        /// These hold extremes of the entries' 2D and 3D lengths (Length2D and Length3D for raw
        /// entries), not of single components.
        /// </summary>
        public const string KEY_MIN_POSVEC_2D = "MinPosVec2D";
        public const string KEY_MAX_POSVEC_2D = "MaxPosVec2D";

        public const string KEY_MIN_POSVEC_3D = "MinPosVec3D";
        public const string KEY_MAX_POSVEC_3D = "MaxPosVec3D";

        /// <summary>
        /// Per-axis sigma extremes. Suffix N, E and H map to indices 0, 1 and 2 of the sigma
        /// vectors built in the averaging constructor.
        /// </summary>
        public const string KEY_MIN_SIGMA_N = "MinSigmaN";
        public const string KEY_MIN_SIGMA_E = "MinSigmaE";
        public const string KEY_MIN_SIGMA_H = "MinSigmaH";

        public const string KEY_MIN_SIGMA_2D = "MinSigma2D";
        public const string KEY_MIN_SIGMA_3D = "MinSigma3D";

        public const string KEY_MAX_SIGMA_N = "MaxSigmaN";
        public const string KEY_MAX_SIGMA_E = "MaxSigmaE";
        public const string KEY_MAX_SIGMA_H = "MaxSigmaH";

        public const string KEY_MAX_SIGMA_2D = "MaxSigma2D";
        public const string KEY_MAX_SIGMA_3D = "MaxSigma3D";

        /// <summary>
        /// These hold the count of non-null entries averaged, and the earliest and latest event
        /// times as DateTime ticks in Int64 columns.
        /// </summary>
        public const string KEY_NUM_DATASETS = "NumDataSets";
        public const string KEY_MIN_TIME = "MinTime";
        public const string KEY_MAX_TIME = "MaxTime";

        #endregion

        #region Public property access

        /// <summary>
        /// Reassembles a three-element Vector from three separate double columns. The unboxing
        /// casts only succeed because CreateTable stores (double)0 defaults and the setter writes
        /// doubles.
        /// </summary>
        public Brimeto.Geodetic.Math.Vector MinPositionVector
        {
            get 
            {
                double[] v = { (double)Fields[KEY_MIN_POSVEC_1].Value,
                                 (double)Fields[KEY_MIN_POSVEC_2].Value,
                                 (double)Fields[KEY_MIN_POSVEC_3].Value };
                return new Vector(v);
            }
            set
            {
                // Rejects null before any column is written, so a failed set leaves all three
                // components unchanged.
                if (value == null) { throw new ArgumentNullException("MinPositionVector"); }
                Fields[KEY_MIN_POSVEC_1].Value = value[0];
                Fields[KEY_MIN_POSVEC_2].Value = value[1];
                Fields[KEY_MIN_POSVEC_3].Value = value[2];
            }
        }

        public Brimeto.Geodetic.Math.Vector  MaxPositionVector
        {
            get 
            {
                double[] v = { (double)Fields[KEY_MAX_POSVEC_1].Value,
                                 (double)Fields[KEY_MAX_POSVEC_2].Value,
                                 (double)Fields[KEY_MAX_POSVEC_3].Value };
                return new Vector(v);
            }
            set
            {
                if (value == null) { throw new ArgumentNullException("MaxPositionVector"); }
                Fields[KEY_MAX_POSVEC_1].Value = value[0];
                Fields[KEY_MAX_POSVEC_2].Value = value[1];
                Fields[KEY_MAX_POSVEC_3].Value = value[2];
            }
        }

        /// <summary>
        /// Single-column pass-throughs follow. Each getter unboxes, so the stored value must keep
        /// the exact type registered in CreateTable.
        /// </summary>
        public double Max2D
        {
            get { return (double)Fields[KEY_MAX_POSVEC_2D].Value; }
            set { Fields[KEY_MAX_POSVEC_2D].Value = value; }
        }

        public double Max3D
        {
            get { return (double)Fields[KEY_MAX_POSVEC_3D].Value; }
            set { Fields[KEY_MAX_POSVEC_3D].Value = value; }
        }

        public double Min2D
        {
            get { return (double)Fields[KEY_MIN_POSVEC_2D].Value; }
            set { Fields[KEY_MIN_POSVEC_2D].Value = value; }
        }

        public double Min3D
        {
            get { return (double)Fields[KEY_MIN_POSVEC_3D].Value; }
            set { Fields[KEY_MIN_POSVEC_3D].Value = value; }
        }

        public double MaxSigmaN
        {
            get { return (double)Fields[KEY_MAX_SIGMA_N].Value; }
            set { Fields[KEY_MAX_SIGMA_N].Value = value; }
        }

        public double MaxSigmaE
        {
            get { return (double)Fields[KEY_MAX_SIGMA_E].Value; }
            set { Fields[KEY_MAX_SIGMA_E].Value = value; }
        }

        public double MaxSigmaH
        {
            get { return (double)Fields[KEY_MAX_SIGMA_H].Value; }
            set { Fields[KEY_MAX_SIGMA_H].Value = value; }
        }

        public double MaxSigma2D
        {
            get { return (double)Fields[KEY_MAX_SIGMA_2D].Value; }
            set { Fields[KEY_MAX_SIGMA_2D].Value = value; }
        }

        public double MaxSigma3D
        {
            get { return (double)Fields[KEY_MAX_SIGMA_3D].Value; }
            set { Fields[KEY_MAX_SIGMA_3D].Value = value; }
        }

        public double MinSigmaN
        {
            get { return (double)Fields[KEY_MIN_SIGMA_N].Value; }
            set { Fields[KEY_MIN_SIGMA_N].Value = value; }
        }

        public double MinSigmaE
        {
            get { return (double)Fields[KEY_MIN_SIGMA_E].Value; }
            set { Fields[KEY_MIN_SIGMA_E].Value = value; }
        }

        public double MinSigmaH
        {
            get { return (double)Fields[KEY_MIN_SIGMA_H].Value; }
            set { Fields[KEY_MIN_SIGMA_H].Value = value; }
        }

        public double MinSigma2D
        {
            get { return (double)Fields[KEY_MIN_SIGMA_2D].Value; }
            set { Fields[KEY_MIN_SIGMA_2D].Value = value; }
        }

        public double MinSigma3D
        {
            get { return (double)Fields[KEY_MIN_SIGMA_3D].Value; }
            set { Fields[KEY_MIN_SIGMA_3D].Value = value; }
        }

        /// <summary>
        /// Unboxed as int. CreateTable registers an int 0 here, not a double, so the cast succeeds
        /// on a fresh item.
        /// </summary>
        public int NumDataSets
        {
            get { return (int)Fields[KEY_NUM_DATASETS].Value; }
            set { Fields[KEY_NUM_DATASETS].Value = value; }
        }

        /// <summary>
        /// Stored as ticks to fit the Int64 column. A fresh item's 0 ticks reads back as
        /// DateTime.MinValue.
        /// </summary>
        public override DateTime MinTime
        {
            get { return new DateTime((long)Fields[KEY_MIN_TIME].Value); }
            set { Fields[KEY_MIN_TIME].Value = value.Ticks; }
        }

        public override DateTime MaxTime
        {
            get { return new DateTime((long)Fields[KEY_MAX_TIME].Value); }
            set { Fields[KEY_MAX_TIME].Value = value.Ticks; }
        }

        #endregion

        #region Constructors and Final Initializer

        // default constructor - cares about table adding
        public PositionMeanLogItem()
            : base()
        {
            // Adds the extra columns on top of the base fields. The other constructors reach this
            // through this(), except the serialization one, which calls CreateTable itself.
            CreateTable();
        }

        /// <summary>
        /// Averages every non-null entry of temp into this item and records the extremes. The
        /// item's GPS time comes from meanTime, not from the entries' own times.
        /// </summary>
        public PositionMeanLogItem(DateTime meanTime, EventLogItemCollection temp)
            : this()
        {
            GPSTime = new Brimeto.IS.Base.GPSTime(meanTime);

            int count = 0;
            // Starting at the opposite limits lets the first time seen replace both. With an empty
            // collection they stay at MaxValue and MinValue and are stored that way.
            DateTime minTime = DateTime.MaxValue;
            DateTime maxTime = DateTime.MinValue;
            Vector posVector = new Vector(3);
            SymmetricMatrix posCovMatrix = new SymmetricMatrix(3);

            // These running sums start at zero and are divided by count after the loop.
            posVector.SetAllElementsTo(0.0);
            posCovMatrix.SetAllElementsTo(0.0);

            // initialize extremes to completely wrong values to start with
            Vector maxPosVector = new Vector(3);
            Vector minPosVector = new Vector(3);
            // Maxima start at Double.MinValue (the most negative double) and minima at
            // Double.MaxValue, so the first value seen wins. If no non-null entry arrives, these
            // starting values are what gets stored.
            maxPosVector.SetAllElementsTo(Double.MinValue);
            minPosVector.SetAllElementsTo(Double.MaxValue);

            double maxP2D = Double.MinValue;
            double maxP3D = Double.MinValue;
            double minP2D = Double.MaxValue;
            double minP3D = Double.MaxValue;

            Vector maxSigma = new Vector(3);
            Vector minSigma = new Vector(3);

            maxSigma.SetAllElementsTo(Double.MinValue);
            minSigma.SetAllElementsTo(Double.MaxValue);

            double maxSigma2D = Double.MinValue;
            double maxSigma3D = Double.MinValue;
            double minSigma2D = Double.MaxValue;
            double minSigma3D = Double.MaxValue;

            double pdop = 0;
            double numSat = 0;
            double numSatGps = 0;

            // The first non-fixed entry clears this, and nothing sets it back. The result is fixed
            // only when every averaged entry was fixed.
            bool IsPosFixed = true;

            foreach (EventLogItem item in temp)
            {
                // Times are taken before the null check, so null entries still widen MinTime and
                // MaxTime even though they add nothing to the sums or the count.
                if (maxTime < item.EventTime) maxTime = item.EventTime;
                if (minTime > item.EventTime) minTime = item.EventTime;

                if (item is NullEventLogItem)
                    continue;// try next anyway

                // Any non-null entry must be a PositionLogItem; any other type throws
                // InvalidCastException here.
                PositionLogItem posItem = (PositionLogItem)item;
                // Base and station identity is copied from the current entry while StationKey is
                // still -1. Usually the first non-null entry supplies it.
                if (StationKey == -1)
                {
                    BaseID = posItem.BaseID;
                    BaseKey = posItem.BaseKey;
                    StationID = posItem.StationID;
                    StationKey = posItem.StationKey;
                }

                if (IsPosFixed)
                {
                    if (! posItem.IsFixed)
                    {
                        IsPosFixed = false;
                    }
                }

                // Each entry adds once to these sums. An earlier summary therefore weighs the same
                // as one raw entry, whatever its own NumDataSets.
                pdop += posItem.Pdop;
                numSat += posItem.NumSat;
                numSatGps += posItem.NumSatGPS;

                // Earlier summaries contribute their stored averages and their own extremes. The
                // result's min and max then span every entry those summaries were built from.
                if (posItem is PositionMeanLogItem)
                {
                    PositionMeanLogItem meanItem = (PositionMeanLogItem)posItem;

                    posVector += meanItem.PositionVector;
                    posCovMatrix += meanItem.CovarianceMatrix;

                    for (int idx = 0; idx < 3; idx++)
                    {
                        if (maxPosVector[idx] < meanItem.MaxPositionVector[idx])
                            maxPosVector[idx] = meanItem.MaxPositionVector[idx];
                        if (minPosVector[idx] > meanItem.MinPositionVector[idx])
                            minPosVector[idx] = meanItem.MinPositionVector[idx];
                    }

                    // Summary sigma extremes are compared directly and not recomputed from the
                    // averaged covariance.
                    if (maxSigma[0] < meanItem.MaxSigmaN) maxSigma[0] = meanItem.MaxSigmaN;
                    if (maxSigma[1] < meanItem.MaxSigmaE) maxSigma[1] = meanItem.MaxSigmaE;
                    if (maxSigma[2] < meanItem.MaxSigmaH) maxSigma[2] = meanItem.MaxSigmaH;
                    if (minSigma[0] > meanItem.MinSigmaN) minSigma[0] = meanItem.MinSigmaN;
                    if (minSigma[1] > meanItem.MinSigmaE) minSigma[1] = meanItem.MinSigmaE;
                    if (minSigma[2] > meanItem.MinSigmaH) minSigma[2] = meanItem.MinSigmaH;

                    if (maxP2D < meanItem.Max2D) maxP2D = meanItem.Max2D;
                    if (minP2D > meanItem.Min2D) minP2D = meanItem.Min2D;

                    if (maxP3D < meanItem.Max3D) maxP3D = meanItem.Max3D;
                    if (minP3D > meanItem.Min3D) minP3D = meanItem.Min3D;

                    if (maxSigma2D < meanItem.MaxSigma2D) maxSigma2D = meanItem.MaxSigma2D;
                    if (maxSigma3D < meanItem.MaxSigma3D) maxSigma3D = meanItem.MaxSigma3D;
                    if (minSigma2D > meanItem.MinSigma2D) minSigma2D = meanItem.MinSigma2D;
                    if (minSigma3D > meanItem.MinSigma3D) minSigma3D = meanItem.MinSigma3D;
                }
                else
                {
                    // Raw entries contribute their position directly, and that one value is tested
                    // against both the minimum and the maximum.
                    DAPosition da = posItem.DAPosition;

                    posVector += da.Vector;
                    posCovMatrix += da.Covariance;

                    for (int idx = 0; idx < 3; idx++)
                    {
                        if (maxPosVector[idx] < da.Vector[idx])
                            maxPosVector[idx] = da.Vector[idx];
                        if (minPosVector[idx] > da.Vector[idx])
                            minPosVector[idx] = da.Vector[idx];

                        // Per-axis sigma is the square root of the covariance diagonal; for
                        // example, a variance of 0.0004 gives 0.02.
                        double sigma = Math.Sqrt(da.Covariance[idx, idx]);

                        if (maxSigma[idx] < sigma) maxSigma[idx] = sigma;
                        if (minSigma[idx] > sigma) minSigma[idx] = sigma;
                    }

                    // The 2D/3D length and sigma extremes use the values DAPosition gives for this
                    // entry.
                    if (maxP2D < da.Length2D) maxP2D = da.Length2D;
                    if (minP2D > da.Length2D) minP2D = da.Length2D;

                    if (maxP3D < da.Length3D) maxP3D = da.Length3D;
                    if (minP3D > da.Length3D) minP3D = da.Length3D;

                    if (maxSigma2D < da.Sdev2D) maxSigma2D = da.Sdev2D;
                    if (maxSigma3D < da.Sdev3D) maxSigma3D = da.Sdev3D;
                    if (minSigma2D > da.Sdev2D) minSigma2D = da.Sdev2D;
                    if (minSigma3D > da.Sdev3D) minSigma3D = da.Sdev3D;
                } // else
                // Only non-null entries reach this line, after either branch.
                count++;
            } // foreach

            // With no non-null entry, the inherited average fields keep their defaults and IsFixed
            // is left as it was.
            if (count > 0)
            {
                // This is an unweighted mean. For example, positions (10, 20, 30) and (12, 22, 34)
                // give (11, 21, 32); the covariance matrices are averaged the same way.
                PositionVector = posVector * (1.0 / (double)count);
                CovarianceMatrix = posCovMatrix * (1.0 / (double)count);

                IsFixed = IsPosFixed;

                Pdop = pdop / (double)count;
                // The cast truncates: 23 satellites over 3 entries is 7.67, which is stored as 7.
                NumSat = (int)(numSat / (double)count);
                NumSatGPS = (int)(numSatGps / (double)count);
            }

            // The remaining fields are written whether or not count is zero.
            NumDataSets = count;

            MaxTime = maxTime;
            MinTime = minTime;

            // The setters copy the three components into Fields, so later changes to the local
            // vectors do not reach the item.
            MinPositionVector = minPosVector;
            MaxPositionVector = maxPosVector;

            Min2D = minP2D;
            Max2D = maxP2D;

            Min3D = minP3D;
            Max3D = maxP3D;

            MinSigmaN = minSigma[0];
            MinSigmaE = minSigma[1];
            MinSigmaH = minSigma[2];

            MinSigma2D = minSigma2D;
            MinSigma3D = minSigma3D;

            MaxSigmaN = maxSigma[0];
            MaxSigmaE = maxSigma[1];
            MaxSigmaH = maxSigma[2];

            MaxSigma2D = maxSigma2D;
            MaxSigma3D = maxSigma3D;
        }

        /// <summary>
        /// Defaults to strict filling.
        /// </summary>
        public PositionMeanLogItem(DataRow row)
            : this(row,true)
        {}

        /// <summary>
        /// this() runs first so the extra columns exist before the row is mapped onto Fields.
        /// strict picks between the two inherited fill routines.
        /// </summary>
        public PositionMeanLogItem(DataRow row, bool strict)
            : this()
        {
            if (strict)
            {
                FillItemFromRowStrictly(this,row);
            }
            else
            {
                FillItemFromRowLessStrictly(this, row);
            }
        }

        /// <summary>
        /// Base deserialization runs first. CreateTable then adds the extra columns before
        /// SetObjectData and the reads below fill them. Every key read here must match a key
        /// written by GetObjectData.
        /// </summary>
        public PositionMeanLogItem(SerializationInfo info, StreamingContext context)
            :base(info,context)
        {
            CreateTable();
            SetObjectData(info, context);

            Fields[KEY_MAX_POSVEC_1].Value = info.GetDouble("mx0");
            Fields[KEY_MAX_POSVEC_2].Value = info.GetDouble("mx1");
            Fields[KEY_MAX_POSVEC_3].Value = info.GetDouble("mx2");

            Fields[KEY_MIN_POSVEC_1].Value = info.GetDouble("mn0");
            Fields[KEY_MIN_POSVEC_2].Value = info.GetDouble("mn1");
            Fields[KEY_MIN_POSVEC_3].Value = info.GetDouble("mn2");

            MaxSigmaN = info.GetDouble("mxS0");
            MaxSigmaE = info.GetDouble("mxS1");
            MaxSigmaH = info.GetDouble("mxS2");

            MinSigmaN = info.GetDouble("mnS0");
            MinSigmaE = info.GetDouble("mnS1");
            MinSigmaH = info.GetDouble("mnS2");
            
            Max2D = info.GetDouble("mx2D");
            Min2D = info.GetDouble("mn2D");

            Max3D = info.GetDouble("mx3D");
            Min3D = info.GetDouble("mn3D");

            MaxSigma2D = info.GetDouble("mx2DS");
            MinSigma2D = info.GetDouble("mn2DS");

            MaxSigma3D = info.GetDouble("mx3DS");
            MinSigma3D = info.GetDouble("mn3DS");

            NumDataSets = info.GetInt32("nds");

            // Times go into Fields as raw Int64 ticks and bypass the DateTime properties.
            Fields[KEY_MIN_TIME].Value = info.GetInt64("mnt");
            Fields[KEY_MAX_TIME].Value = info.GetInt64("mxt");
        }

        #endregion

        /// <summary>
        /// For example, ("Mod.Cfg", 60) gives "Mod.Cfg_60".
        /// </summary>
        public static string GetTableName(string moduleDotConfig, int reductionPeriodSeconds)
        {
            return moduleDotConfig + "_" + reductionPeriodSeconds.ToString();
        }

        /// <summary>
        /// Base data is written first, then every extra column under a short key. The casts unbox,
        /// so the columns must still hold double, int and long values.
        /// </summary>
        override public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info,context);
            info.AddValue("mx0", (double)Fields[KEY_MAX_POSVEC_1].Value);
            info.AddValue("mx1", (double)Fields[KEY_MAX_POSVEC_2].Value);
            info.AddValue("mx2", (double)Fields[KEY_MAX_POSVEC_3].Value);
            info.AddValue("mn0", (double)Fields[KEY_MIN_POSVEC_1].Value);
            info.AddValue("mn1", (double)Fields[KEY_MIN_POSVEC_2].Value);
            info.AddValue("mn2", (double)Fields[KEY_MIN_POSVEC_3].Value);

            info.AddValue("mxS0", (double)Fields[KEY_MAX_SIGMA_N].Value);
            info.AddValue("mxS1", (double)Fields[KEY_MAX_SIGMA_E].Value);
            info.AddValue("mxS2", (double)Fields[KEY_MAX_SIGMA_H].Value);
            info.AddValue("mnS0", (double)Fields[KEY_MIN_SIGMA_N].Value);
            info.AddValue("mnS1", (double)Fields[KEY_MIN_SIGMA_E].Value);
            info.AddValue("mnS2", (double)Fields[KEY_MIN_SIGMA_H].Value);

            info.AddValue("mx2D", (double)Fields[KEY_MAX_POSVEC_2D].Value);
            info.AddValue("mn2D", (double)Fields[KEY_MIN_POSVEC_2D].Value);

            info.AddValue("mx3D", (double)Fields[KEY_MAX_POSVEC_3D].Value);
            info.AddValue("mn3D", (double)Fields[KEY_MIN_POSVEC_3D].Value);

            info.AddValue("mx2DS", (double)Fields[KEY_MAX_SIGMA_2D].Value);
            info.AddValue("mn2DS", (double)Fields[KEY_MIN_SIGMA_2D].Value);

            info.AddValue("mx3DS", (double)Fields[KEY_MAX_SIGMA_3D].Value);
            info.AddValue("mn3DS", (double)Fields[KEY_MIN_SIGMA_3D].Value);

            info.AddValue("nds", (int)Fields[KEY_NUM_DATASETS].Value);

            info.AddValue("mnt", (long)Fields[KEY_MIN_TIME].Value);
            info.AddValue("mxt", (long)Fields[KEY_MAX_TIME].Value);
        }

        #region Private utility functions

        /// <summary>
        /// Adds 20 double columns, one Int32 column and two Int64 columns. Each has a zero default
        /// whose boxed type matches the cast in its getter. Runs once per constructor chain, after
        /// the base constructor has set up Fields.
        /// </summary>
        void CreateTable()
        {
            Fields.Add(KEY_MIN_POSVEC_1, new FieldDescriptor(KEY_MIN_POSVEC_1, (double)0, new FieldType(DALDataTypes.Double, true, false)));
            Fields.Add(KEY_MIN_POSVEC_2, new FieldDescriptor(KEY_MIN_POSVEC_2, (double)0, new FieldType(DALDataTypes.Double, true, false)));
            Fields.Add(KEY_MIN_POSVEC_3, new FieldDescriptor(KEY_MIN_POSVEC_3, (double)0, new FieldType(DALDataTypes.Double, true, false)));

            Fields.Add(KEY_MAX_POSVEC_1, new FieldDescriptor(KEY_MAX_POSVEC_1, (double)0, new FieldType(DALDataTypes.Double, true, false)));
            Fields.Add(KEY_MAX_POSVEC_2, new FieldDescriptor(KEY_MAX_POSVEC_2, (double)0, new FieldType(DALDataTypes.Double, true, false)));
            Fields.Add(KEY_MAX_POSVEC_3, new FieldDescriptor(KEY_MAX_POSVEC_3, (double)0, new FieldType(DALDataTypes.Double, true, false)));

            Fields.Add(KEY_MIN_POSVEC_2D, new FieldDescriptor(KEY_MIN_POSVEC_2D, (double)0, new FieldType(DALDataTypes.Double, true, false)));
            Fields.Add(KEY_MAX_POSVEC_2D, new FieldDescriptor(KEY_MAX_POSVEC_2D, (double)0, new FieldType(DALDataTypes.Double, true, false)));

            Fields.Add(KEY_MIN_POSVEC_3D, new FieldDescriptor(KEY_MIN_POSVEC_3D, (double)0, new FieldType(DALDataTypes.Double, true, false)));
            Fields.Add(KEY_MAX_POSVEC_3D, new FieldDescriptor(KEY_MAX_POSVEC_3D, (double)0, new FieldType(DALDataTypes.Double, true, false)));

            Fields.Add(KEY_MIN_SIGMA_N, new FieldDescriptor(KEY_MIN_SIGMA_N, (double)0, new FieldType(DALDataTypes.Double, true, false)));
            Fields.Add(KEY_MIN_SIGMA_E, new FieldDescriptor(KEY_MIN_SIGMA_E, (double)0, new FieldType(DALDataTypes.Double, true, false)));
            Fields.Add(KEY_MIN_SIGMA_H, new FieldDescriptor(KEY_MIN_SIGMA_H, (double)0, new FieldType(DALDataTypes.Double, true, false)));

            Fields.Add(KEY_MIN_SIGMA_2D, new FieldDescriptor(KEY_MIN_SIGMA_2D, (double)0, new FieldType(DALDataTypes.Double, true, false)));
            Fields.Add(KEY_MIN_SIGMA_3D, new FieldDescriptor(KEY_MIN_SIGMA_3D, (double)0, new FieldType(DALDataTypes.Double, true, false)));

            Fields.Add(KEY_MAX_SIGMA_N, new FieldDescriptor(KEY_MAX_SIGMA_N, (double)0, new FieldType(DALDataTypes.Double, true, false)));
            Fields.Add(KEY_MAX_SIGMA_E, new FieldDescriptor(KEY_MAX_SIGMA_E, (double)0, new FieldType(DALDataTypes.Double, true, false)));
            Fields.Add(KEY_MAX_SIGMA_H, new FieldDescriptor(KEY_MAX_SIGMA_H, (double)0, new FieldType(DALDataTypes.Double, true, false)));

            Fields.Add(KEY_MAX_SIGMA_2D, new FieldDescriptor(KEY_MAX_SIGMA_2D, (double)0, new FieldType(DALDataTypes.Double, true, false)));
            Fields.Add(KEY_MAX_SIGMA_3D, new FieldDescriptor(KEY_MAX_SIGMA_3D, (double)0, new FieldType(DALDataTypes.Double, true, false)));

            Fields.Add(KEY_NUM_DATASETS, new FieldDescriptor(KEY_NUM_DATASETS, 0, new FieldType(DALDataTypes.Int32, true, false)));
            Fields.Add(KEY_MIN_TIME, new FieldDescriptor(KEY_MIN_TIME, (long)0, new FieldType(DALDataTypes.Int64, true, false)));
            Fields.Add(KEY_MAX_TIME, new FieldDescriptor(KEY_MAX_TIME, (long)0, new FieldType(DALDataTypes.Int64, true, false)));
        }
        #endregion

        #region IMultiTableItem Member

        /// <summary>
        /// Write-only explicit setter. Spaces are removed, dots become underscores, then the prefix
        /// is added, so "GPS Pos.A" becomes "DAMeanPos_GPSPos_A". A null value throws from Replace.
        /// </summary>
        string IMultiTableItem.TableName
        {
            set
            {
                string tmp = value.Replace(" ", "");                   
                // prefix to avoid names like 3DPos, 2DPossub-names to be identified by UI
                m_TableName = "DAMeanPos_"
                    + tmp.Replace('.','_');
            }
        }
        #endregion
    }
}
