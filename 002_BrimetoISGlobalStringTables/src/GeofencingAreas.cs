using System;
using System.IO;
using System.Collections.Generic;

namespace Brimeto.IS.GlobalStringTables
{
    /// <summary>
    /// Class containg different conficration sets per service area
    /// </summary>
    public class GeofencingAreas
    {
        /// <summary>
        /// Types available enumerated
        /// </summary>
        public enum AreaStatic
        {
            /// <summary>
            /// Unkonwn type
            /// </summary>
            None,
            /// <summary>
            /// Germany only
            /// </summary>
            Germany,
            /// <summary>
            /// Entire Europe
            /// </summary>
            Europe,
            /// <summary>
            /// Bavaria only
            /// </summary>
            Bavaria 
        }
        /// <summary>
        /// Germany service areas
        /// </summary>
        static public readonly TPoint[] Germany = new TPoint[5]{new TPoint(49,12),new TPoint(45,10),new TPoint(46,9),new TPoint(47,8),new TPoint(46.89,7.5)};
        /// <summary>
        /// Europie service areas
        /// </summary>
        static public readonly TPoint[] Europe = new TPoint[6];
        /// <summary>
        /// Bavaria service areas
        /// </summary>
        static public readonly TPoint[] Bavaria;
        /// <summary>
        /// Static constructor
        /// </summary>
        static GeofencingAreas()
        {
            // Every Europe entry is the same placeholder point (22, 33).
            for (int C = 0; C < Europe.Length; C++)
                Europe[C] = new TPoint(22, 33);
            // The path is fixed; without the file Bavaria shares the Germany array instance.
            if (File.Exists(@"C:\Geofence\bayern_Modified.ll.txt"))
            {
                using (StreamReader r = new StreamReader(@"C:\Geofence\bayern_Modified.ll.txt"))
                {
                    List<TPoint> Locations = new List<TPoint>();
                    string Data;
                    string[] Fields;
                    double x;
                    double y;
                    while (r.Peek() >= 0)
                    {
                        Data = r.ReadLine();
                        if (Data.Trim().Length == 0)
                            continue;
                        Fields = Data.Split(',');
                        // Each line must hold at least two comma-separated numbers in invariant
                        // format (dot decimal); a line without a comma throws
                        // IndexOutOfRangeException and bad text throws FormatException, which
                        // escape the static constructor.
                        x = Convert.ToDouble(Fields[0], System.Globalization.NumberFormatInfo.InvariantInfo);
                        y = Convert.ToDouble(Fields[1], System.Globalization.NumberFormatInfo.InvariantInfo);
                        // File columns are stored swapped: the second field becomes the first
                        // TPoint argument, so "11.5,48.2" yields TPoint(48.2, 11.5), matching the
                        // latitude-first order used in Germany.
                        Locations.Add(new TPoint(
                                y
                                , x
                        ));
                    }
                    // An empty file leaves Bavaria as a zero-length array, not the Germany
                    // fallback.
                    Bavaria = Locations.ToArray();
                }
            }
            else
                Bavaria = Germany;
        }
    }
}
