namespace Brimeto.IS.GlobalStringTables
{
    /// <summary>
    /// Point-Objekt
    /// </summary>
    public class TPoint
    {
        /// <summary>
        /// Breite
        /// </summary>
        public readonly double Lat;
        /// <summary>
        /// Länge
        /// </summary>
        public readonly double Lon;
        /// <summary>
        /// Stores latitude and longitude unchanged, with no range check; the readonly fields fix a
        /// point once built.
        /// </summary>
        public TPoint(double lat, double lon)
        {
            this.Lat = lat;
            this.Lon = lon;
        }
    }
}
