/*
 * Keeps a list of LockImage entries gathered from several sources and answers license questions
 * from the valid ones. A feature or product is on if any valid lock has it, a count is the largest
 * among valid locks, and the expiry is the latest one. Adjust reconciles the list with a fresh
 * scan from one source, marking vanished locks invalid and adding new ones. Synchronize merges
 * another LockSet, letting newer check times and each set's own source win, and posts
 * MProtectionChanged when something changed. Geofence polygons are converted once into a cached
 * integer grid and tested with a crossing count; certain content changes in CopyFrom, Adjust and
 * Synchronize null that cache so it is rebuilt.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Brimeto.IS.Base.Messages;
using Brimeto.IS.Base.Notifier;
using Brimeto.IS.Base.Properties;
using Brimeto.IS.Base.StationInfo;
using Brimeto.Geodetic.Math;
using Brimeto.IS.GlobalStringTables;
using System.Drawing;

namespace Brimeto.IS.Base
{
    [Serializable]
    public class LockSet : ISynchronize, ILock
    {
        /// <summary>
        /// Guards m_LockList. C# lock is reentrant on one thread, so members that call each other
        /// under it, such as HasExpireDate calling CountValid or CopyFrom calling Add, do not
        /// block.
        /// </summary>
        private object m_SyncRoot = new object();
        /// <summary>
        /// Returns clones taken under the lock, so callers can iterate over and change the copies
        /// without holding the lock or altering this set.
        /// </summary>
        public ArrayList LockListClone
        {
            get
            {
                ArrayList arr = new ArrayList();
                lock(m_SyncRoot)
                {
                    foreach (LockImage lI in m_LockList)
                    {
                        arr.Add(lI.Clone());
                    }
                }
                return arr;
            }
        }

        /// <summary>
        /// Same as LockListClone but leaves out entries whose Valid flag is false.
        /// </summary>
        public ArrayList LockListValidClone
        {
            get
            {
                ArrayList arr = new ArrayList();
                lock (m_SyncRoot)
                {
                    foreach (LockImage lI in m_LockList)
                    {
                        if (lI.Valid)
                            arr.Add(lI.Clone());
                    }
                }
                return arr;
            }
        }

        public const int LockVersion = 10;

        /// <summary>
        /// These letters match what LockImage.NodeCode writes: D for a dongle or L for a software
        /// lock, followed by M.
        /// </summary>
        public const string ProductName = "M";
        public const string SoftwareLock = "L";
        public const string HardwareLock = "D";

        //===================================================
        //
        // Software license
        //
        //===================================================
        public const string SoftwareLicFeatureName = "MOBY";
        public const string SoftwareLicVersion = "1.9";
        public const string LicenseFileName = "LICENSE.DAT";       

        // List of all the locks configurations
        ArrayList m_LockList;

        // The location of the location set.
        string m_Uri;

        // Converted polygons, for geo-fencing.
        private List<Point[]> m_ConvertedPolygons;

        public string Uri
        {
            get { return m_Uri; }
            set { m_Uri = value; }
        }

        public LockSet(string uri)
        {
            m_LockList = new ArrayList();
            Uri = uri;
        }

        public LockSet Clone()
        {
            return new LockSet(this);
        }

        public LockSet(LockSet source)
        {
            m_LockList = new ArrayList();
            CopyFrom(source);
        }

        /// <summary>
        /// Includes invalid entries, unlike CountValid.
        /// </summary>
        public int CountAll
        {
            get
            {
                return m_LockList.Count;
            }
        }

        public int CountValid
        {
            get
            {
                int count = 0;
                lock (m_SyncRoot)
                {
                    foreach (LockImage lImage in m_LockList)
                    {
                        if (lImage.Valid)
                        {
                            count++;
                        }
                    }
                }
                return count;
            }
        }

        /// <summary>
        /// True only when at least one valid lock exists and every valid lock has an expiry; a
        /// single valid lock without expiry makes the whole set non-expiring.
        /// </summary>
        public bool HasExpireDate
        {
            get
            {
                bool res = true;
                lock (m_SyncRoot)
                {
                    if (CountValid == 0)
                    {
                        res = false;
                    }
                    foreach (LockImage lImage in m_LockList)
                    {
                        if ((lImage.Valid) && (!lImage.HasExpire))
                        {
                            res = false;
                            break;
                        }
                    }
                }
                return res;
            }
        }

        /// <summary>
        /// Latest expiry among valid, expiring locks, so the set lasts as long as its longest-lived
        /// lock; locks expiring after 100 and 200 days give the 200-day date. It returns
        /// DateTime.MinValue when no lock qualifies.
        /// </summary>
        public DateTime ExpireDate
        {
            get
            {
                DateTime dt = DateTime.MinValue;
                lock (m_SyncRoot)
                {
                    foreach (LockImage lImage in m_LockList)
                    {
                        if ((lImage.Valid) && (lImage.HasExpire))
                        {
                            if (lImage.ExpireDate > dt) dt = lImage.ExpireDate;
                        }
                    }
                }
                return dt;
            }
        }

        /// <summary>
        /// Replaces the list with clones of the source's entries; because this goes through Add,
        /// entries with the same Uri and serial collapse into one.
        /// </summary>
        public void CopyFrom(LockSet source)
        {
            Uri = source.Uri;
            lock (m_SyncRoot)
            {
                m_LockList.Clear();
                foreach (LockImage lI in source.LockListClone)
                {
                    this.Add(lI.Clone());
                }
            }
            // The cached polygons were built from the old entries' geofence numbers, so they are
            // dropped and rebuilt on the next geofence test.
            m_ConvertedPolygons = null;
        }

        /// <summary>
        /// Marks the first entry with the same Uri and serial as invalid and stamps it with the
        /// current time, so a later Synchronize sees this as the newer state.
        /// </summary>
        private void SetInvalid(LockImage lImage)
        {
            lock (m_SyncRoot)
            {
                foreach (LockImage localLI in m_LockList)
                {
                    if (localLI.ShallowEquals(lImage))
                    {
                        localLI.Valid = false;
                        localLI.Time = DateTime.Now;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Merges by identity: an entry with the same Uri and serial gets the new content through
        /// CopyKeys and keeps its own object. Otherwise the given instance itself is stored rather
        /// than a copy, so later changes to it show up in the set.
        /// </summary>
        public void Add(LockImage lImage)
        {
            lock (m_SyncRoot)
            {
                //--- First find if there is a dongle identical to this one, by checking 
                // the serial
                foreach (LockImage localLI in m_LockList)
                {
                    if (localLI.ShallowEquals(lImage))
                    {
                        localLI.CopyKeys(lImage);
                        return;
                    }
                }
                // Otherwise, just... add
                m_LockList.Add(lImage);
            }
        }

        /// <summary>
        /// Removes only the first entry that matches by Uri and serial.
        /// </summary>
        private void RemoveFromList(LockImage lImage)
        {
            lock (m_SyncRoot)
            {
                int i = 0;
                for (; i < m_LockList.Count; i++)
                {
                    LockImage li = (LockImage)m_LockList[i];
                    if (li.ShallowEquals(lImage))
                    {
                        m_LockList.RemoveAt(i);
                        break;
                    }
                }
            }
        }

        // Returns whether this locks number changed. This might
        // mean a new dongle appeared, or some dongle disappeared.
        public bool Adjust(string uri, LockSet subSetOrig)
        {
            // Works on a clone so the caller's set is untouched while matched entries are removed
            // from it; whatever remains in subSet afterwards is the locks from uri that this set
            // has not seen.
            LockSet subSet = subSetOrig.Clone();
            bool changed = false;
            LockSet added = new LockSet(uri);
            lock (m_SyncRoot)
            {
                // Only entries from uri are reconciled. A match in the scan updates content when
                // DeepEquals fails; a still-valid entry with no match means the lock has
                // disappeared.
                foreach (LockImage lImage in m_LockList)
                {
                    // This obj will be removed from subSet
                    if (lImage.Uri == uri)
                    {
                        LockImage idenObj = null;
                        foreach (LockImage localLImage in subSet.m_LockList)
                        {
                            if (localLImage.ShallowEquals(lImage))
                            {
                                if (!(localLImage.DeepEquals(lImage)))
                                {
                                    this.m_ConvertedPolygons = null;
                                    // The content changed, so the entry takes the new keys and the
                                    // geofence cache is dropped, because the geofence number may
                                    // now differ.
                                    lImage.CopyKeys(localLImage);
                                    changed = true;
                                }

                                idenObj = localLImage;
                                break;
                            }
                        }
                        if (idenObj != null)
                        {
                            subSet.RemoveFromList(idenObj);
                        }
                        else if (lImage.Valid)
                        {
                            // Locks from uri that are missing from the scan are collected here and
                            // marked invalid below.
                            added.Add(lImage);
                        }
                    }
                }
            }
            // SetInvalid and Add take m_SyncRoot themselves, and these loops run after the first
            // lock block has been left.
            foreach (LockImage lImage in added.m_LockList)
            {
                SetInvalid(lImage);
            }
            foreach (LockImage lImage in subSet.m_LockList)
            {
                this.Add(lImage);
            }
            // Example: this set holds A and B from uri and the scan returns B and C. A is marked
            // invalid, C is added, and the result is true even if B is unchanged.
            if (added.m_LockList.Count > 0 || subSet.m_LockList.Count > 0)
            {
                changed = true;
            }
            return changed;
        }

        /// <summary>
        /// Merges another LockSet into this one; settingToSynch must be a LockSet or the cast
        /// throws. Entries whose Uri equals this set's own Uri are skipped in the first pass, so
        /// the other side never overwrites them.
        /// </summary>
        public void Synchronize(ISynchronize settingToSynch,
                                INotifyServer notify, IPropertyKey key)
        {
            LockSet ls = (LockSet)settingToSynch;
            // keep track of changes to myself
            bool changed = false;

            lock (m_SyncRoot)
            {
                foreach (LockImage lImage1 in m_LockList)
                {
                    // No use of passing LockImages from the same Uri.
                    if (lImage1.Uri == this.Uri)
                        continue;

                    // For a lock known to both sets, the other set is authoritative for locks from
                    // its own Uri, and their keys are always taken. Otherwise the keys are taken
                    // only when the other copy's check time is newer.
                    foreach (LockImage lImage2 in ls.LockListClone)
                    {
                        if (lImage1.ShallowEquals(lImage2))
                        {
                            if (lImage2.Uri == ls.Uri)
                            {
                                if (!(lImage1.DeepEquals(lImage2)))
                                    changed = true;

                                lImage1.CopyKeys(lImage2);
                            }

                            if (lImage2.Time > lImage1.Time)
                            {
                                changed = true;
                                lImage1.CopyKeys(lImage2);
                            }
                        }
                    }
                }

                // Then look at the other way around
                foreach (LockImage lImage1 in ls.LockListClone)
                {
                    // Locks the other set has and this one lacks are copied in as clones, whatever
                    // their source.
                    bool occuredSeenByThis = false;
                    foreach (LockImage lImage2 in m_LockList)
                    {
                        if (lImage2.ShallowEquals(lImage1))
                        {
                            occuredSeenByThis = true;
                        }
                    }
                    if (!occuredSeenByThis)
                    {
                        changed = true;
                        m_LockList.Add(lImage1.Clone());
                    }
                }
            }
            // Notification goes through IRemoteNotifyServer.PostMessage, so notify must implement
            // that interface; the cache is cleared here because a merged lock may bring a
            // different geofence number.
            if (changed && (notify != null))
            {
                this.m_ConvertedPolygons = null;
                ((IRemoteNotifyServer)notify).PostMessage(
                    new MProtectionChanged(this));
            }
        }

        public void EvaluateSynchronizeResult(ISynchronize synchResult,
                                              INotifyServer notify, IPropertyKey key)
        {
            Synchronize(synchResult, notify, key);
        }

        public void SetAsDecisivePart(IController decisivePart)
        {
        }

        public void ResetDecisivePart()
        {
        }

        /// <summary>
        /// A feature is on if any valid lock enables it; invalid entries are ignored even if they
        /// carry the flag.
        /// </summary>
        public bool IsEnabled(ProtectionType pt)
        {
            lock (m_SyncRoot)
            {
                foreach (LockImage lImage in m_LockList)
                {
                    if (lImage.Valid && lImage.IsEnabled(pt))
                        return true;
                }
            }
            return false;
        }

        public bool IsProductNameSet(ProductName pN)
        {
            lock (m_SyncRoot)
            {
                foreach (LockImage lImage in m_LockList)
                {
                    if (lImage.Valid && lImage.IsProductNameSet(pN))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Takes the largest count among valid locks rather than the sum, so 2 and 5 give 5;
        /// receivers default to 1 when no valid lock grants any.
        /// </summary>
        public int Count(ProtectionCount pc)
        {
            int count = 0;
            lock (m_SyncRoot)
            {
                foreach (LockImage lImage in m_LockList)
                {
                    if (lImage.Valid)
                    {
                        if (lImage.Count(pc) > count)
                        {
                            count = lImage.Count(pc);
                        }
                    }
                }
                if ((pc == ProtectionCount.PC_Receivers) && count == 0)
                    count = 1;
            }
            return count;
        }

        /// <summary>
        /// Distinct non-zero geofence numbers of valid locks, in list order; a number of 0 means
        /// the lock has no geofence.
        /// </summary>
        public int[] GeoFencingNumbers()
        {
            List<int> geoNumberList = new List<int>();
            lock (m_SyncRoot)
            {
                int geofenceNumber;
                foreach (LockImage lImage in m_LockList)
                {
                    if (lImage.Valid)
                    {
                        geofenceNumber = lImage.GeoFencingNumber;
                        if (geofenceNumber != 0 &&
                            !geoNumberList.Contains(geofenceNumber))
                        {
                            geoNumberList.Add(geofenceNumber);
                        }
                    }
                }
            }
            return geoNumberList.ToArray();
        }

        public string GetDescription(ProtectionType pt)
        {
            // A throwaway image is built only to reach the instance method; the text depends on pt
            // alone.
            LockImage lI = new LockImage("", DateTime.Now);
            return lI.GetDescription(pt);
        }

        public string GetDescription(ProtectionCount pc)
        {
            LockImage lI = new LockImage("", DateTime.Now);
            return lI.GetDescription(pc);
        }

        /// <summary>
        /// Converts all geofence TPoint arrays to Point arrays if not already done
        /// </summary>
        private void ConvertGeofenceAreas()
        {
            // convert geofence area Tpoints to Points
            if (m_ConvertedPolygons == null)
            {
                // Each geofence number's TPoint area from AssemblyContext becomes one integer
                // polygon in the same grid that ConvertPositionToPoint uses.
                m_ConvertedPolygons = new List<Point[]>();
                foreach (int i in GeoFencingNumbers())
                {
                    TPoint[] points = AssemblyContext.GetGeofencingArea(i);
                    Point[] convertedPoints = new Point[points.Length];
                    for (int j = 0; j < points.Length; j++)
                    {
                        convertedPoints[j] = ConvertTPointToPoint(points[j]);
                    }
                    m_ConvertedPolygons.Add(convertedPoints);
                }
            }
        }

        /// <summary>
        /// Determines whether a survey point is within the polyine area.
        /// </summary>
        /// <param name="stationPos">A survey point grid position.</param>
        /// <returns>True if the position is within the polyline grid, 
        /// otherwise false.</returns>
        public bool IsPointInPolyLineArea(Position stationPos)
        {
            Point toTest = ConvertPositionToPoint(stationPos);
            bool inPolygon = false;

            // With no geofence on any valid lock, every position counts as inside.
            if (GeoFencingNumbers().Length == 0)
            {
                return true;
            }

            ConvertGeofenceAreas();

            // Polygons are tried in turn and the first one containing the point ends the search,
            // so being inside any one fence is enough.
            foreach (Point[] polygonalArea in m_ConvertedPolygons)
            {
                // First check the bounding rectangle
                if (IsPointInRectangle(polygonalArea, toTest))
                {
                    // Then the polygon
                    
                    Rectangle bounds = new Rectangle();
                    
                    // create test line
                    Point testTerminus = toTest;
                    testTerminus.X = bounds.Right + 50; // make sure the point we use 
                                                      // is within the rectangle bounds
                    int count = 0;

                    // Counts how many polygon edges the test segment crosses, taking each vertex
                    // paired with the next.
                    for (int i = 0; i < polygonalArea.Length - 1; i++)
                    {
                        if (Intersect(toTest, testTerminus, polygonalArea[i],
                            polygonalArea[i + 1]))
                            count++;
                    }

                    // And then the last to the first point of the rectangle
                    if (Intersect(toTest, testTerminus, polygonalArea[polygonalArea.Length - 1],
                        polygonalArea[0]))
                        count++;

                    // An odd crossing count means inside: one crossing is inside, while zero or
                    // two are outside.
                    if (count % 2 != 0)
                    {
                        inPolygon = true;
                        break;
                    }
                }
            }

            return inPolygon;
        }

        /// <summary>
        /// Converts a grid position to a point
        /// </summary>
        /// <param name="stationPos">The grid position</param>
        /// <returns>The point representing the grid position</returns>
        private Point ConvertPositionToPoint(Position stationPos)
        {
            Point convertedPoint = new Point();

            CoordinateTransformation coordTransformation = new CoordinateTransformation();
            double phi = 0;
            double lambda = 0;
            double height = 0;
            coordTransformation.CartesianToGeographicCoord(stationPos, ref phi, ref lambda, ref height);

            // Latitude is shifted by pi/2 into 0..pi and scaled by 1e8, so the equator gives about
            // 157079633; X holds latitude and Y holds longitude.
            phi += Math.PI / 2;
            phi *= Math.Pow(10, 8);
            convertedPoint.X = Convert.ToInt32(phi);

            // Negative longitudes are moved into 0..2pi; multiplied by 1e8 this tops out near
            // 628318531, inside int range, at a resolution of 1e-8 radian.
            if (lambda < 0) lambda += Math.PI * 2;
            lambda *= Math.Pow(10, 8);
            convertedPoint.Y = Convert.ToInt32(lambda);

            return convertedPoint;
        }

        /// <summary>
        /// Converts a TPoint containing degrees, minutes, and seconds to a single point.
        /// </summary>
        /// <param name="tpoint">A TPoint containing degrees, minutes, and seconds.</param>
        /// <returns>A Point containing the values from the TPoint represented as a single value.</returns>
        private Point ConvertTPointToPoint(TPoint tpoint)
        {
            Point convertedPoint = new Point();

            // Decimal degrees are split into degrees, minutes and seconds by flooring before
            // GetRadians converts them; for example, 47.5 gives 47, 30 and 0.
            int degrees = Convert.ToInt32(Math.Floor(tpoint.Lat));
            double dRemainder = tpoint.Lat - Math.Floor(tpoint.Lat); // remainder of dRemainder, including decimal
            dRemainder *= 60;
            int minutes = Convert.ToInt32(Math.Floor(dRemainder));
            double seconds = (dRemainder - Math.Floor(dRemainder)) * 60;

            double radians = Brimeto.IS.Base.StationInfo.CoordinateTransformation
                        .GetRadians(degrees, minutes, seconds);
            // Uses the same shift and scale as ConvertPositionToPoint so that fence vertices and
            // tested positions share one grid.
            radians += Math.PI / 2;
            radians *= Math.Pow(10, 8);
            convertedPoint.X = Convert.ToInt32(radians);

            degrees = Convert.ToInt32(Math.Floor(tpoint.Lon));
            dRemainder = tpoint.Lon - Math.Floor(tpoint.Lon); // remainder of dRemainder, including decimal
            dRemainder *= 60;
            minutes = Convert.ToInt32(Math.Floor(dRemainder));
            seconds = (dRemainder - Math.Floor(dRemainder)) * 60;

            radians = Brimeto.IS.Base.StationInfo.CoordinateTransformation
                        .GetRadians(degrees, minutes, seconds);
            if (radians < 0) radians += Math.PI * 2;
            radians *= Math.Pow(10, 8);
            convertedPoint.Y = Convert.ToInt32(radians);

            return convertedPoint;
        }

        /// <summary>
        /// Determines whether two line segments intersect
        /// </summary>
        /// <param name="pt1">Point 1 in first segment</param>
        /// <param name="pt2">Point 2 in first segment</param>
        /// <param name="pt3">Point 1 in second segment</param>
        /// <param name="pt4">Point 2 in second segment</param>
        /// <returns>True if the lines intersect, false otherwise</returns>
        private bool Intersect(Point pt1, Point pt2, Point pt3, Point pt4)
        {
            // determine if test segment crosses this perimeter segment
            int ccw1 = CCW(pt1, pt2, pt3);
            int ccw2 = CCW(pt1, pt2, pt4);
            int ccw3 = CCW(pt3, pt4, pt1);
            int ccw4 = CCW(pt3, pt4, pt2);
            // Since CCW returns only 1 or -1, a product is at most 0 only when the two endpoints
            // fall on opposite sides; each segment must straddle the other's line.
            bool bLeftRightIntersect = (ccw1 * ccw2 <= 0);
            bool bRightLeftInteresect = (ccw3 * ccw4 <= 0);

            return (bLeftRightIntersect && bRightLeftInteresect);
        }

        /// <summary>
        /// Determines counter-clockwise orientation
        /// </summary>
        /// <param name="pt0"></param>
        /// <param name="pt1"></param>
        /// <param name="pt2"></param>
        /// <returns>1 for counter clockwise; -1 otherwise</returns>
        private int CCW(Point pt0, Point pt1, Point pt2)
        {
            long dx1 = pt1.X - pt0.X;
            long dx2 = pt2.X - pt0.X;
            long dy1 = pt1.Y - pt0.Y;
            long dy2 = pt2.Y - pt0.Y;
            // Cross product of pt0->pt1 and pt0->pt2, computed in long because grid coordinates
            // near 6e8 give products near 4e17, which overflow int; a collinear point gives -1.
            int result = (dx1 * dy2 > dy1 * dx2) ? (1) : (-1);
            return result;
        }

        /// <summary>
        /// Determines whether a rectangle encloses a test point
        /// </summary>
        /// <param name="polygon"></param>
        /// <param name="toTest"></param>
        /// <returns></returns>
        private bool IsPointInRectangle(Point[] polygon, Point toTest)
        {
            Rectangle bounds;
            int minPoint = int.MaxValue;
            int maxPoint = int.MaxValue;
            int minX = int.MinValue;
            int maxX = int.MinValue;
            // minPoint and minX collect the smallest and largest X; maxPoint and maxX collect the
            // smallest and largest Y.
            for (int i = 0; i < polygon.Length; i++)
            {
                if (polygon[i].X < minPoint)
                    minPoint = polygon[i].X;

                if (polygon[i].X > minX)
                    minX = polygon[i].X;

                if (polygon[i].Y < maxPoint)
                    maxPoint = polygon[i].Y;

                if (polygon[i].Y > maxX)
                    maxX = polygon[i].Y;
            }

            bounds = new Rectangle(minPoint, maxPoint, minX, maxX);
            return bounds.Contains(toTest);
        }
    }
}
