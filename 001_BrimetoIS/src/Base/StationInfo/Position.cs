using System;
using Brimeto.IS.Base.Properties;
using Brimeto.IS.Base;
using Brimeto.IS.GlobalStringTables;
using Brimeto.IS.Logging;

namespace Brimeto.IS.Base.StationInfo
{
	/// <summary>
	/// Summary description for Position.
	/// </summary>
	[Serializable()]
	public class Position
	{
	/// <summary>
	/// seconds per year
	/// </summary>
    public const Int32 SECONDS_PER_YEAR = 31557600;                   // 365.25 days per year

		#region private members

    /// <summary>
    /// custom cartesian coordinates
    /// </summary>
    [Property2Database(DALDataTypes.ByteArray, Recursive = true)]
    private CoordinateValues m_Coordinates = new CoordinateValues();
    /// <summary>
    /// X velocity. meters/sec per year
    /// </summary>
    [Property2Database(DALDataTypes.Double, NotNull = true, Index = false)]
    private double m_XVelocity = 0.0;                                       // meters/sec per year
    /// <summary>
    /// Y velocity. meters/sec per year
    /// </summary>
    [Property2Database(DALDataTypes.Double, NotNull = true, Index = false)]
    private double m_YVelocity = 0.0;                                       // meters/sec per year
    /// <summary>
    /// Z velocity. meters/sec per year
    /// </summary>
    [Property2Database(DALDataTypes.Double, NotNull = true, Index = false)]
    private double m_ZVelocity = 0.0;                                       // meters/sec per year
    /// <summary>
    /// tectonic plate
    /// </summary>
    [Property2Database(DALDataTypes.StringMax50, NotNull = true, Index = false)]
    private string m_TectonicPlate = string.Empty;
    /// <summary>
    /// reference time
    /// </summary>
    [Property2Database(DALDataTypes.DateTime, NotNull = true, Index = false)]
    private DateTime m_PositionReferenceTime = new DateTime(2000, 1, 1); // initial date
		#endregion

		#region constructors

		/// <summary>
		/// sets all values to 0
		/// </summary>
		public Position()
		{
      // The default position is not at the origin, so Initialized() on these coordinates returns
      // true.
      m_Coordinates = new CoordinateValues();
      m_Coordinates.XCoordinate = 4000000.0;
      m_Coordinates.YCoordinate = 800000.0;
      m_Coordinates.ZCoordinate = 4000000.0;
		}

		/// <summary>
		/// copies the values per the coordinates in the specified parameter
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="z"></param>
		public Position(double x, double y, double z)
		{
      m_Coordinates = new CoordinateValues();
      m_Coordinates.XCoordinate = x;
      m_Coordinates.YCoordinate = y;
      m_Coordinates.ZCoordinate = z;
		}

    /// <summary>
		/// copies the values per the coordinates in the specified parameter
		/// </summary>
		/// <param name="xyz"></param>
		public Position(double[] xyz)
		{
			// Null and anything other than exactly three components are rejected, which keeps the
			// X, Y, Z order of CoordinateValues.
			if (xyz == null || xyz.Length != 3) 
				throw new ArgumentException("Parameter array must have 3 dimensions!", "xyz");
      m_Coordinates = new CoordinateValues(xyz);
		}

		/// <summary>
		/// copy constructor. Creates a member-wise copy of the supplied Position class.
		/// </summary>
		/// <param name="source">Position from which to copy coordinate members</param>
		public Position(Position source) 
		{
      // CopyFrom writes into m_Coordinates, which the field initializer has already created.
      // Without that, the copy would fail here.
      CopyFrom( source );
		}

		#endregion

		#region index manager
    /// <summary>
    /// reads the values from the specified key.
    /// </summary>
    /// <param name="key"></param>
    public void Read(IPropertyKey key)
    {
      // Older settings stored coordinates under "Carthesian" names. When any such name is present,
      // those values are moved to the "Cartesian" names before the normal read.
      string[] valueNames = key.GetValueNames();
      bool bHasCarthesian = false;
      
      for (int x=0;x<valueNames.Length;x++)
      {
        if (valueNames[x] == "Carthesian X") 
        {
          bHasCarthesian = true;
          break;
        }
      }
      
      string str;
      if (bHasCarthesian)
      {
        // Each old value is parsed, its old name deleted and the value rewritten under the new
        // name. The plain "Cartesian" reads below then pick up the migrated value.
        str = (string)key.Read("Carthesian X", m_Coordinates.XCoordinate.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
        m_Coordinates.XCoordinate = Double.Parse(str, System.Globalization.NumberFormatInfo.InvariantInfo);
        key.DeleteValue("Carthesian X");
        key.Write("Cartesian X", m_Coordinates.XCoordinate.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
        
        str = (string)key.Read("Carthesian Y", m_Coordinates.YCoordinate.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
        m_Coordinates.YCoordinate = Double.Parse(str, System.Globalization.NumberFormatInfo.InvariantInfo);
        key.DeleteValue("Carthesian Y");
        key.Write("Cartesian Y", m_Coordinates.YCoordinate.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
        
        str = (string)key.Read("Carthesian Z", m_Coordinates.ZCoordinate.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
        m_Coordinates.ZCoordinate = Double.Parse(str, System.Globalization.NumberFormatInfo.InvariantInfo);
        key.DeleteValue("Carthesian Z");
        key.Write("Cartesian Z", m_Coordinates.ZCoordinate.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
      }

      // When a name is missing, the current value is the default, so a missing entry leaves that
      // coordinate unchanged.
      str = (string)key.Read("Cartesian X", m_Coordinates.XCoordinate.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
      m_Coordinates.XCoordinate = Double.Parse(str, System.Globalization.NumberFormatInfo.InvariantInfo);
      
      str = (string)key.Read("Cartesian Y", m_Coordinates.YCoordinate.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
      m_Coordinates.YCoordinate = Double.Parse(str, System.Globalization.NumberFormatInfo.InvariantInfo);
      
      str = (string)key.Read("Cartesian Z", m_Coordinates.ZCoordinate.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
      m_Coordinates.ZCoordinate = Double.Parse(str, System.Globalization.NumberFormatInfo.InvariantInfo);
      
      str = (string)key.Read("Velocity X", m_XVelocity.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
      m_XVelocity = Double.Parse(str, System.Globalization.NumberFormatInfo.InvariantInfo);
      
      str = (string)key.Read("Velocity Y", m_YVelocity.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
      m_YVelocity = Double.Parse(str, System.Globalization.NumberFormatInfo.InvariantInfo);
      
      str = (string)key.Read("Velocity Z", m_ZVelocity.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
      m_ZVelocity = Double.Parse(str, System.Globalization.NumberFormatInfo.InvariantInfo);
      
      m_TectonicPlate = (string) key.Read("TectonicPlate", m_TectonicPlate);
      // The reference time is stored as a tick count and parsed back with long.Parse.
      m_PositionReferenceTime = new DateTime(long.Parse((string)key.Read("PositionReferenceTime", m_PositionReferenceTime.Ticks.ToString())));      
    }

    /// <summary>
    /// writes the values in the specified key.
    /// </summary>
    /// <param name="key"></param>
    public void Write(IPropertyKey key)
    {
      key.Write("Cartesian X", m_Coordinates.XCoordinate.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
      key.Write("Cartesian Y", m_Coordinates.YCoordinate.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
      key.Write("Cartesian Z", m_Coordinates.ZCoordinate.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));

      key.Write("Velocity X", m_XVelocity.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
      key.Write("Velocity Y", m_YVelocity.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
      key.Write("Velocity Z", m_ZVelocity.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));

      key.Write("TectonicPlate", m_TectonicPlate);
      // The tick count is written as a long, so the time survives without any culture formatting.
      key.Write("PositionReferenceTime", m_PositionReferenceTime.Ticks);
		}

    /// <summary>
    /// copy all values from the specified source
    /// </summary>
    /// <param name="source"></param>
    public void CopyFrom(Position source)
		{
      m_Coordinates.XCoordinate = source.XCoordinate;
      m_Coordinates.YCoordinate = source.YCoordinate;
      m_Coordinates.ZCoordinate = source.ZCoordinate;

      m_XVelocity = source.XVelocity;
      m_YVelocity = source.YVelocity;
      m_ZVelocity = source.ZVelocity;
      m_PositionReferenceTime = source.PositionReferenceTime;
      // string.Copy throws on null, so the source plate must not be null.
      m_TectonicPlate = string.Copy(source.TectonicPlate);
		}

    /// <summary>
		/// Checks for equalness of all members of this instance and another one.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public override bool Equals(object obj)
		{
			// Is the specified object of the same type as this Position class?
			if (obj is Position)
			{
				// Yes, so we can do a member-wise comparison
				Position other = obj as Position;
        
				// Doubles are compared exactly. A coordinate that has gone through a text round
				// trip must match bit for bit to count as equal.
				if( this.XCoordinate != other.XCoordinate		||
            this.YCoordinate != other.YCoordinate	  ||
            this.ZCoordinate != other.ZCoordinate	  ||
            this.m_XVelocity != other.XVelocity    ||
            this.m_YVelocity != other.YVelocity    ||
            this.m_ZVelocity != other.ZVelocity    ||
            this.m_PositionReferenceTime != other.PositionReferenceTime ||                        
            this.m_TectonicPlate != other.TectonicPlate )
					return false;
				else
					return true;
			}
			else 
        // No -> do a base class compare
				return base.Equals (obj);
		}
    
    /// <summary>
		/// Gets the hash code of this instance.
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			// Built from values that Equals compares (double hashes -0.0 and 0.0 alike).
			unchecked
			{
				int hash = this.XCoordinate.GetHashCode();
				hash = hash * 31 + this.YCoordinate.GetHashCode();
				hash = hash * 31 + this.ZCoordinate.GetHashCode();
				hash = hash * 31 + m_PositionReferenceTime.GetHashCode();
				return hash;
			}
		}
#endregion

    public double XCoordinate
    {
      get 
      { 
        return m_Coordinates.XCoordinate; 
      }
      // Coordinates can only be set inside this assembly. Outside code sets them through the
      // constructors or CopyFrom.
      internal set
      {
        m_Coordinates.XCoordinate = value;
      }
    }

    public double YCoordinate
    {
      get 
      { 
        return m_Coordinates.YCoordinate; 
      }
      internal set
      {
        m_Coordinates.YCoordinate = value;
      }
    }

    public double ZCoordinate
    {
      get 
      { 
        return m_Coordinates.ZCoordinate; 
      }
      internal set
      {
        m_Coordinates.ZCoordinate = value;
      }
    }

    /// <summary>
    /// returns the X coordintate, when posPart is 0, the Y when posPart is 1 and so on
    /// </summary>
    /// <param name="posPart"></param>
    /// <returns></returns>
    public double GetCoordinate(int posPart)
    {
      switch(posPart)
      {
        case 0: return m_Coordinates.XCoordinate;
        case 1: return m_Coordinates.YCoordinate;       
        case 2: return m_Coordinates.ZCoordinate;       
        // An out-of-range index gives 0.0 instead of throwing, unlike the CoordinateValues
        // indexer.
        default: return 0.0;
      }
    }

    /// <summary>
    /// gets the velocity of the axis specified with posPart.
    /// If posPart is 0, the X velocity is returned, if posPart is 1, the Y velocity is returned and so on.
    /// </summary>
    /// <param name="posPart"></param>
    /// <returns></returns>
    public double GetVelocity(int posPart)
    {
      switch(posPart)
      {
        case 0: return m_XVelocity;
        case 1: return m_YVelocity;       
        case 2: return m_ZVelocity;       
        // An out-of-range index gives 0.0 here as well.
        default: return 0.0;
      }
    }
    /// <summary>
    /// gets/sets the TectonicPlate
    /// </summary>
    public string TectonicPlate
    {
      get
      {
        return m_TectonicPlate;
      }
      set
      {
        // Input is normalized before matching. For example, "Eurasian_Plate" becomes
        // "eurasian_plate", then "eurasian_", then "eurasian ", and after Trim "eurasian", which
        // is stored as "Eurasia       ". A null value throws here.
        string tempString = value.ToLowerInvariant();

        tempString = tempString.Replace("plate", null);
        tempString = tempString.Replace("_", " ");
        tempString = tempString.Trim();

        switch(tempString)
        {
          case "africa":
          case "african":
            // Stored plate names are padded with spaces to 14 characters, e.g. "North America " is
            // 13 letters plus one space. Equals compares these padded strings.
            m_TectonicPlate = "Africa        ";
            break;
          case "antarctica":
          case "antarctican":
            m_TectonicPlate = "Antarctica    ";
            break;
          case "arabia":
          case "arabian":
            m_TectonicPlate = "Arabia        ";
            break;
          case "australia":
          case "australian":
            m_TectonicPlate = "Australia     ";
            break;
          case "caribic":
          case "caribean":
          case "caribbean":
            m_TectonicPlate = "Caribbean     ";
            break;
          case "cocos":
            m_TectonicPlate = "Cocos         ";
            break;
          case "eurasia":
          case "eurasian":
            m_TectonicPlate = "Eurasia       ";
            break;
          case "india":
          case "indian":
            m_TectonicPlate = "India         ";
            break;
          case "north america":
          case "north american":
          case "northamerica":
          case "northamerican":
            m_TectonicPlate = "North America ";
            break;
          case "nazca":
          case "nazcan":
            m_TectonicPlate = "Nazca         ";
            break;
          case "pacific":
            m_TectonicPlate = "Pacific       ";
            break;
          case "south america":
          case "south american":
          case "southamerica":
          case "southamerican":
            m_TectonicPlate = "South America ";
            break;
          case "juan de fuca":
          case "juan de fucan":
          case "juan fuca":
          case "juan fucan":
          case "juandefuca":
          case "juandefucan":
          case "juanfuca":
          case "juanfucan":
          // "juan" and "fuca" alone are accepted too, because a shortened name still maps to this
          // plate.
          case "juan":
          case "fuca":
            m_TectonicPlate = "Juan de Fuca  ";
            break;
          case "philippine":
            m_TectonicPlate = "Philippine    ";
            break;
          case "rivera":
          case "riveran":
            m_TectonicPlate = "Rivera        ";
            break;
          case "scotia":
          case "scotian":
            m_TectonicPlate = "Scotia        ";
            break;
          // An empty input clears the plate.
          case "":
            m_TectonicPlate = "";
            break;
          // "none" is kept as its own padded value, distinct from the empty string.
          case "none":
            m_TectonicPlate = "None          ";
            break;
          // Any name not listed also clears the plate, so an unknown value is dropped without an
          // error.
          default:
            m_TectonicPlate = "";
            break;
        }
      }
    }

    /// <summary>
    /// Gets/Sets the Reference Time of the Position, only date counts
    /// </summary>
    public DateTime PositionReferenceTime
    {
      get
      {
        return m_PositionReferenceTime;
      }
      set
      {
        DateTime dt = value;
        // The time of day is dropped. For example, 2010-03-05 14:30 is stored as 2010-03-05 00:00.
        m_PositionReferenceTime = new DateTime(dt.Year, dt.Month, dt.Day);
      }
    }
        
    public double XVelocity
    {
      get
      {
        return m_XVelocity;
      }
      set
      {
        m_XVelocity = value;
      }
    }

    public double YVelocity
    {
      get
      {
        return m_YVelocity;
      }
      set
      {
        m_YVelocity = value;
      }
    }

    public double ZVelocity
    {
      get
      {
        return m_ZVelocity;
      }
      set
      {
        m_ZVelocity = value;
      }
    }

    /// <summary>
    /// check if there is any Velocity Value
    /// </summary>
    /// <returns></returns>
    public bool HasVelocities
    {
      get
      {
        // This is an exact zero test, so any nonzero component, however small, counts as having a
        // velocity.
        if(XVelocity == 0.0 && YVelocity == 0.0 && ZVelocity == 0.0)
          return false;
        return true;
      }
    }

      /// <summary>
      /// Returns a new Position with every field copied through the copy constructor.
      /// </summary>
      public Position Clone()
      {
          return new Position(this);
      }
    } // End Class Position
}
