/*
 * Holds one comma-separated sentence as text and decodes it on demand into typed records and UTC
 * times. NMEAType classifies the text by its leading characters and its exact comma count.
 * NMEARecord, UTCTime and GetTime switch on that result to call per-type readers, which fetch
 * fields by index through GetSection and parse them with invariant-culture number formats. Nothing
 * is cached, so every property access rescans the sentence, and a new NMEASentence value changes
 * all later results. Most typed builders return null when a required field is missing or
 * unparsable, while the time readers and the MRES builder throw InvalidNMEARecordException.
 */
namespace Brimeto.IS.Base.Messages
{
	using System;
	using System.Globalization;
	using Brimeto.Geodetic.Math;
	
	/// <summary>
	/// The attribute lets runtime serialization carry all four fields, including the raw sentence.
	/// Decoded records are never stored, so they are rebuilt from the text after deserialization.
	/// </summary>
	[Serializable]
	public class MNMEARecord : MBaseMessage
	{
		#region Attributes.

		/// <summary>
		/// Every reader parses this text. It must be non-null, because NMEAType calls Equals on it
		/// and GetSection reads its Length. An empty string classifies as UnknownSentence, so every
		/// builder returns null for it.
		/// </summary>
		private string		m_NMEASentence					= null;
		/// <summary>
		/// Supplies the calendar date for GGA times, which carry only a time of day. When it is
		/// null, UTCTime returns null for GGA sentences even if their time field is valid.
		/// </summary>
		DateTime?				m_CloseTime							= null;
		/// <summary>
		/// This flag and m_RTKFix are only stored, exposed and carried over by the copy
		/// constructor. No parsing code in this class reads or sets either of them.
		/// </summary>
		private bool			m_Used									= false;
		private bool			m_RTKFix								= false;

		#endregion

		#region Constructor/Destructor.

		/// <summary>
		/// The base parameterless constructor runs implicitly, and Used and RTKFix keep their false
		/// defaults.
		/// </summary>
		public MNMEARecord(string NMEASentence, DateTime? closeTime)
		{
			m_NMEASentence	= NMEASentence;
			m_CloseTime			= closeTime;
		} // Constructor.	

		/// <summary>
		/// Backs Clone. The base part goes through the base copy constructor, then the sentence,
		/// both flags and the close time are taken from the source.
		/// </summary>
		public MNMEARecord(MNMEARecord mNMEARecord) : base(mNMEARecord)
		{
			m_NMEASentence	= mNMEARecord.NMEASentence;
			m_Used					= mNMEARecord.Used;
			m_RTKFix				= mNMEARecord.RTKFix;
			m_CloseTime			= mNMEARecord.CloseTime;
		} // Constructor.
		#endregion

		#region Properties
		/// <summary>
		/// Setting this property reclassifies the record, since NMEAType and every decoded value
		/// are recomputed from the current text on each access.
		/// </summary>
		public string NMEASentence
		{
			get { return m_NMEASentence; }
			set { m_NMEASentence = value; }
		} // NMEASentence.

		public bool Used
		{
			get { return m_Used; }
			set { m_Used = value; }
		} // Used.

		public bool RTKFix
		{
			get { return m_RTKFix; }
			set { m_RTKFix = value; }
		} // RTKFix.

		public DateTime? CloseTime
		{
			get { return m_CloseTime; }
			set { m_CloseTime = value; }
		} // CloseTime.
		#endregion

		#region Private Methods.

		/// <summary>
		/// Returns field number index, where 0 is the header, by walking the text one character at
		/// a time and treating both ',' and '*' as field ends. A field is returned only when a
		/// delimiter follows it, so the text after the last delimiter is never returned. For
		/// "$XXGGA,A,B*CS", index 0 gives "$XXGGA", index 2 gives "B" and index 3 gives "". An
		/// empty field between adjacent commas also gives "", so callers cannot tell an empty field
		/// from a missing one.
		/// </summary>
		private string GetSection(int index)
		{	
			string str = "";
			int ind = 0;

			for (int i=0; i<m_NMEASentence.Length; i++)
			{
				string ch = m_NMEASentence.Substring(i, 1);
				if ( (ch == ",") || (ch == "*") ) 
				{
					if ( ind == index )
					{
						return str;
					}
					ind += 1;
					str = string.Empty;
				}
				else str += ch;
			} 
			// Reached when index is past the last delimited field. Callers treat this empty result
			// as a missing value.
			return "";
		}


		/// <summary>
		/// Counts occurrences of c by comparing one-character substrings. NMEAType uses the comma
		/// count to tell layouts apart and to reject sentences with fields added or dropped.
		/// </summary>
		private int Count(char c)
		{
			int count = 0;
			for (int i=0; i<m_NMEASentence.Length; i++)
			{
				if ( m_NMEASentence.Substring(i, 1) == c.ToString() ) count += 1;
			}
			return count;
		}

		#region GGA
		/// <summary>
		/// Reads HDOP (field 8), satellite count (7), position (2 to 5 and 9 to 11) and quality (6)
		/// in that order. The first reader that returns false makes the whole result null. The time
		/// field is not part of this record and is read separately through UTCTime.
		/// </summary>
		private NMEARecord_GGA NMEARecord_GGA
		{
			get
			{
				if (NMEAType != nmeaType.GGA)
				{
					return null;
				}
				// HDOP
				double hDOP = 0;
				if (!GGA_GetHDOP(ref hDOP ))
				{
					return null;
				}
				// NumSats
				int numSats = 0;
				if (!GGA_GetNumSats(ref numSats )) 
				{
					return null;
				}
				// Lat, Lon, Elev.
				double lat = 0.0; 
				double lon = 0.0;
				double elev = 0.0;
				if (!GGA_GetPosDeg(ref lat, ref lon, ref elev))
				{
					return null;
				}
				// QualInd
				int qualInd = 0;
				if (!GGA_GetQuality(ref qualInd )) 
				{
					return null;
				}
				return new NMEARecord_GGA(hDOP, numSats, lat, lon, elev, qualInd);
			}
		}
		/// <summary>
		/// Latitude is field 2 as ddmm.mmmm with its hemisphere in field 3, and longitude is field
		/// 4 as dddmm.mmmm with its hemisphere in field 5. An "S" makes latitude negative and a "W"
		/// makes longitude negative, compared case-insensitively. Malformed digits throw from
		/// Convert or Double.Parse instead of returning false.
		/// </summary>
		private bool GGA_GetPosDeg(ref double lat, ref double lon, ref double elev)
		{	// N-S: latitude, E-W: longitude, North - and East + !
			string str = GetSection(2);
			if (str.Equals(string.Empty)) 
			{
				return false;
			}
			// The first two characters are whole degrees and the rest are decimal minutes:
			// "4807.038" gives 48 + 7.038 / 60 = 48.1173 degrees.
			int deg = Convert.ToInt32(str.Substring(0, 2));
			double min = Double.Parse(str.Remove(0, 2), CultureInfo.InvariantCulture) ;
			lat = deg + min/60.0;
			str = GetSection(3);	
			if (str.Equals(string.Empty)) 
			{
				return false;
			}
			if (str.ToLower().Equals("s"))
			{
				lat = -lat;
			}
			str = GetSection(4);	
			if (str.Equals(string.Empty)) 
			{
				return false;
			}
			// Longitude keeps three degree digits: "01131.000" gives 11 + 31 / 60 = 11.5167
			// degrees.
			deg = Convert.ToInt32(str.Substring(0, 3));
			min = Double.Parse(str.Remove(0, 3), CultureInfo.InvariantCulture);
			lon = deg + min/60.0;
			str = GetSection(5);	
			if (str.Equals(string.Empty)) 
			{
				return false;
			}
			if (str.ToLower().Equals("w"))
			{
				lon = -lon;
			}
			str = GetSection(9);	
			if (str.Equals(string.Empty)) 
			{
				return false;
			}
			// The altitude unit in field 10 must be "m" in either case, otherwise the position is
			// rejected.
			if (!GetSection(10).ToLower().Equals("m")) 
			{
				return false;
			}
			// Field 11 is optional. When it is empty, the altitude from field 9 is used alone.
			double undulGen = 0.0 ;
			if (GetSection(11) != "") 
			{
				undulGen = Double.Parse(GetSection(11), CultureInfo.InvariantCulture);
			}
			// Elevation is the field 9 altitude plus the field 11 value: 545.4 and 46.9 give
			// 592.3.
			elev = Double.Parse(str, CultureInfo.InvariantCulture) + undulGen;
			// If the GPS data is bad (all zero) then no data is plotted.
			if (System.Math.Abs(lat) < 0.001 &&  System.Math.Abs(lon) < 0.001 && System.Math.Abs(elev) < 0.001) 
			{
				return false;
			}
			return true;
		}
		/// <summary>
		/// The time of day is parsed before the close time is checked, so a bad time field throws
		/// InvalidNMEARecordException even when CloseTime is null. With no close time the result is
		/// null rather than a time on some default date.
		/// </summary>
		private DateTime? GGA_GetTime()
		{
			int hour, min, sec;
			double sec_100;
			GGA_GetTime(out hour, out min, out sec, out sec_100);
			if (m_CloseTime.HasValue)
			{
				// The date is taken from the close time of the log file, the time of day from the sentence.

				DateTime dateTimeHMS;
				dateTimeHMS = new DateTime(m_CloseTime.Value.Year, m_CloseTime.Value.Month, m_CloseTime.Value.Day, hour, min, sec);

				// The DateTime is accurate to (1/100) the second.
				dateTimeHMS = dateTimeHMS.AddSeconds(sec_100 * 0.01);

				// Example: the close time is 00:30 and the sentence time is 23:59:50. The
				// candidate, 23:59:50 on the close date, is later than 00:30, so it becomes
				// 23:59:50 of the previous day. A sentence time at or before the close time keeps
				// the close date.
				if ( m_CloseTime < dateTimeHMS )
				{
					// By subtracting one day we are going to use/get back to yesterday's date, this is if we have passed the date boundry, 
					// midnight, UTC time.
					dateTimeHMS = dateTimeHMS.Subtract(new TimeSpan(1, 0, 0, 0));
				}
				return dateTimeHMS;
			} 
			return default(DateTime?) ;
		}
		/// <summary>
		/// Reads field 1 as hhmmss or hhmmss.ss, taking hours, minutes and seconds from fixed
		/// character positions. Any missing, short or non-numeric part is turned into
		/// InvalidNMEARecordException, so callers see one exception type. The out values are only
		/// meaningful when the method returns normally.
		/// </summary>
		private void GGA_GetTime(out int hour, out int min, out int sec, out double sec_100)
		{
			string str = GetSection(1);
			if (str.Equals(string.Empty)) 
			{
				throw new InvalidNMEARecordException();
			}
			try
			{
				hour = Int32.Parse(str.Substring(0, 2), CultureInfo.InvariantCulture) ;
				min = Int32.Parse(str.Substring(2, 2), CultureInfo.InvariantCulture) ;
				sec = Int32.Parse(str.Substring(4, 2), CultureInfo.InvariantCulture) ;
			}
			catch (ArgumentOutOfRangeException)
			{
				throw new InvalidNMEARecordException();
			}
			catch (FormatException)
			{
				throw new InvalidNMEARecordException();
			}
			catch (OverflowException)
			{
				throw new InvalidNMEARecordException();
			}
			// Only two lengths are accepted. Six characters means no fraction, and nine characters
			// reads the two digits after the point at positions 7 and 8. "123519.25" gives 12, 35,
			// 19 and 25, while "123519.5" has length 8 and throws.
			if (str.Length == 6) 
			{
				sec_100 = 0.0;
			}
			else if (str.Length == 9) 
			{
				try 
				{
					sec_100 = Double.Parse(str.Substring(7, 2), CultureInfo.InvariantCulture) ;
				}
				catch (ArgumentNullException)
				{
					throw new InvalidNMEARecordException();
				}
				catch (FormatException)
				{
					throw new InvalidNMEARecordException();
				}
				catch (OverflowException)
				{
					throw new InvalidNMEARecordException();
				}
			}
			else 
			{
				throw new InvalidNMEARecordException();
			}
			if (hour > 24 || min > 60 || sec > 60 || sec_100 > 100) 
			{
			    throw new InvalidNMEARecordException();
			}
		}
		/// <summary>
		/// HDOP is field 8. Empty text or any parse exception returns false and leaves hdop at the
		/// caller's value, and the GGA builder then returns null.
		/// </summary>
		private bool GGA_GetHDOP(ref double hdop )
		{
			string str = GetSection(8);
			if (str.Equals(string.Empty)) 
			{
				return false;
			}
			try 
			{
				hdop = Double.Parse(str, CultureInfo.InvariantCulture);
			}
			catch (Exception)
			{
				return false;
			}
			return true;
		}
		/// <summary>
		/// The quality indicator is field 6, parsed as a whole number. Fractional, empty or
		/// non-numeric text returns false.
		/// </summary>
		private bool GGA_GetQuality(ref int qualInd )
		{
			string str = GetSection(6);
			if (str.Equals(string.Empty)) 
			{
				return false;
			}
			try 
			{
				qualInd = Convert.ToInt32(str);
			}
			catch (Exception)
			{
				return false;
			}
			return true;  
		}
		/// <summary>
		/// The satellite count is field 7, with the same failure rules as the quality reader.
		/// </summary>
		private bool GGA_GetNumSats(ref int numSats )  
		{
			string str = GetSection(7);
			if (str.Equals(string.Empty)) 
			{
				return false;
			}
			try 
			{
				numSats = Convert.ToInt32(str);
			}
			catch (Exception)
			{
				return false;
			}
			return true;  
		}

		#endregion GGA

		#region GGK
		/// <summary>
		/// Reads PDOP, satellite count, position and quality in that order, returning null at the
		/// first reader that fails. Each reader first decides between the two layouts that NMEAType
		/// accepts, because their field numbers differ by one.
		/// </summary>
		private NMEARecord_GGK NMEARecord_GGK
		{
			get
			{
				if (NMEAType != nmeaType.GGK)
				{
					return null;
				}
				// GGK_GetPDOP.
				double pDOP = 0;
				if (!GGK_GetPDOP(ref pDOP ))
				{
					return null;
				}
				// NumSats.
				int numSats = 0;
				if (!GGK_GetNumSats(ref numSats ))
				{
					return null;
				}
				// Lat, Lon, Elev.
				double lat = 0.0; 
				double lon = 0.0;
				double elev = 0.0;
				if (!GGK_GetPosDeg(ref lat, ref lon, ref elev))
				{
					return null;
				}
				// QualInd
				int qualInd = 0;
				if (!GGK_GetQuality(ref qualInd )) 
				{
					return null;
				}
				return new NMEARecord_GGK(pDOP, numSats, lat, lon, elev, qualInd);
			}
		}
		private bool GGK_GetPDOP(ref double pdop ) 
		{
			// In the short "$xxGGK," form, characters 3 to 6 are "GGK," and PDOP is field 9. In
			// the "$PTNL,GGK," form those characters are "NL,G", so field 10 is used, because the
			// separate "GGK" field shifts every later field by one.
			string str = (m_NMEASentence.Substring(3,4) == "GGK,") ? GetSection(9) : GetSection(10);
			if (str.Equals(string.Empty)) 
			{
				return false;
			}
			try 
			{
				pdop = Double.Parse(str, CultureInfo.InvariantCulture);
			}
			catch (Exception)
			{
				return false;
			}
			return true;
		}
		private bool GGK_GetPosDeg(ref double lat, ref double lon, ref double elev)
		{	// N-S: latitude, E-W: longitude, North - and East + !
			string strLat = "" ;
			string strNS = "";
			string strLong = "";
			string strWE = "";
			string strAlt = "";
			string strUnit = "";

			// The longer "$PTNL,GGK," prefix is checked first. When neither layout matches, all
			// six strings stay empty and the method returns false.
			if (m_NMEASentence.Substring(0,10) == "$PTNL,GGK,") 
			{
				strLat = GetSection(4);
				strNS = GetSection(5);
				strLong = GetSection(6);
				strWE = GetSection(7);
				strAlt = GetSection(11);
				strUnit = GetSection(12);
			}
			else if (m_NMEASentence.Substring(3,4) == "GGK,") 
			{
				strLat = GetSection(3);
				strNS = GetSection(4);
				strLong = GetSection(5);
				strWE = GetSection(6);
				strAlt = GetSection(10);
				strUnit = GetSection(11);
			}

			// All six fields are required. The unit is the final field under both comma rules, so
			// it is only seen when a '*' follows it.
			if (strLat.Equals(string.Empty) || strNS.Equals(string.Empty) || strLong.Equals(string.Empty) || 
				strWE.Equals(string.Empty) || strAlt.Equals(string.Empty) || strUnit.Equals(string.Empty)) 
			{
				return false;
			}
			// Uses the same degree-minute split as GGA: two degree digits for latitude and three
			// for longitude, with "S" and "W" making the value negative.
			int deg = Convert.ToInt32(strLat.Substring(0, 2));
			double min = Double.Parse(strLat.Remove(0, 2), CultureInfo.InvariantCulture);
			lat = deg + min/60.0;
			if (strNS.ToLower().Equals("s"))
			{
				lat = -lat;
			}
			deg = Convert.ToInt32(strLong.Substring(0, 3));
			min = Double.Parse(strLong.Remove(0, 3), CultureInfo.InvariantCulture);
			lon = deg + min/60.0;
			if (strWE.ToLower().Equals("w"))
			{
				lon = -lon;
			}
			// The unit check comes after lat and lon are written, so those refs may already hold
			// new values when false is returned. The builder discards them in that case.
			if (!strUnit.ToLower().Equals("m")) 
			{
				return false;
			}
			// The NMEA GGK sentence prefixes the height with "EHT" to identify the Ellipsoid height.
			strAlt = strAlt.TrimStart("EHT".ToCharArray());
			elev = Double.Parse(strAlt, CultureInfo.InvariantCulture);
			return true;
		}
		/// <summary>
		/// Reads the time of day and a ddmmyy date from the sentence itself, so no close time is
		/// needed. Missing fields, wrong lengths, non-numeric parts or out-of-range values throw
		/// InvalidNMEARecordException. The result is a full DateTime that UTCTime and GetTime use
		/// directly.
		/// </summary>
		private DateTime GGK_GetTime()
		{
			string strTime = "";
			string strDate = "";
			if (m_NMEASentence.Substring(0,10) == "$PTNL,GGK,") 
			{
				strTime = GetSection(2);
				strDate = GetSection(3);
			}
			// A plain if is enough here, because a sentence cannot match both tests: the prefixed
			// form has "NL,G" at positions 3 to 6.
			if (m_NMEASentence.Substring(3,4) == "GGK,") 
			{
				strTime = GetSection(1);
				strDate = GetSection(2);
			}
			if (strTime.Equals(string.Empty) || strDate.Equals(string.Empty)) 
			{
				throw new InvalidNMEARecordException();
			}
			int hour=0, day=0, year=0, month=0, sec=0, sec_100=0, min=0;	// The default initialized values. We dont actually use these.
			try 
			{
				hour = Convert.ToInt32(strTime.Substring(0, 2));
				min = Convert.ToInt32(strTime.Substring(2, 2));
				sec = Convert.ToInt32(strTime.Substring(4, 2));
			}
			catch (Exception)
			{
				throw new InvalidNMEARecordException();
			}
			// Uses the same length rule as GGA: six characters means no fraction, and nine
			// characters reads hundredths from positions 7 and 8.
			if (strTime.Length == 6) 
			{
				sec_100 = 0;
			}
			else if (strTime.Length == 9) 
			{
				try 
				{
					sec_100 = Convert.ToInt32(strTime.Substring(7, 2));
				}
				catch (FormatException)
				{
					throw new InvalidNMEARecordException();
				}
				catch (OverflowException)
				{
					throw new InvalidNMEARecordException();
				}
			}
			else 
			{
				throw new InvalidNMEARecordException();
			}
			if (hour > 24 || min > 60 || sec > 60 || sec_100 > 100) 
			{
				throw new InvalidNMEARecordException();
			}
			try 
			{
				day = Convert.ToInt32(strDate.Substring(0, 2));
				month = Convert.ToInt32(strDate.Substring(2, 2));
				year = Convert.ToInt32(strDate.Substring(4, 2));
			}
			catch (FormatException)
			{
				throw new InvalidNMEARecordException();
			}
			catch (OverflowException)
			{
				throw new InvalidNMEARecordException();
			}

			if (month > 12 || day > 31 || year > 99) 
			{
				throw new InvalidNMEARecordException();
			}

			// Two-digit years pivot at 38: 39 to 99 become 1939 to 1999, and 00 to 38 become 2000
			// to 2038.
			if (year > 38)
			{
				year += 1900;
			}
			else 
			{
				year += 2000;
			}

			DateTime time = new DateTime(year, month, day, hour, min, sec, 0);
			// Hundredths become milliseconds: 25 gives 250 ms.
			time = time.AddMilliseconds(sec_100 * 10.0);
			return time;
		} 
		/// <summary>
		/// The quality indicator is field 8 in the prefixed form and field 7 in the short form. As
		/// with the time reader, at most one of the two tests can match.
		/// </summary>
		private bool GGK_GetQuality(ref int qualInd)
		{
			string strQuality = "" ;
			if (m_NMEASentence.Substring(0,10) == "$PTNL,GGK,") 
			{
				strQuality = GetSection(8);
			}
			if (m_NMEASentence.Substring(3,4) == "GGK,") 
			{
				strQuality = GetSection(7);
			}
			if (strQuality.Equals(string.Empty)) 
			{
				return false;
			}
			try 
			{
				qualInd = Convert.ToInt32(strQuality);
			}
			catch (Exception)
			{
				return false;
			}
			return true;
		}
		/// <summary>
		/// The satellite count is field 9 in the prefixed form and field 8 in the short form.
		/// </summary>
		private bool GGK_GetNumSats(ref int numSats)
		{
			string strNumSats = "" ;
			if (m_NMEASentence.Substring(0,10) == "$PTNL,GGK,") 
			{
				strNumSats = GetSection(9);
			}
			if (m_NMEASentence.Substring(3,4) == "GGK,") 
			{
				strNumSats = GetSection(8);
			}
			if (strNumSats.Equals(string.Empty)) 
			{
				return false;
			}
			try 
			{
				numSats = Convert.ToInt32(strNumSats);
			}
			catch (Exception )
			{
				return false;
			}
			return true;
		}
		#endregion GGK

		#region ADV110
		/// <summary>
		/// Only a position is read for this type. There is no time, quality or precision value, and
		/// UTCTime returns null for it.
		/// </summary>
		private NMEARecord_ADV110 NMEARecord_ADV110
		{
			get
			{
				if (NMEAType !=	nmeaType.ADVRoverPos110)
				{
					return null;
				}	
				// Lat, Lon, Elev.
				double lat = 0.0; 
				double lon = 0.0;
				double elev = 0.0;
				if (!ADV110_GetPosDeg(ref lat, ref lon, ref elev))
				{
					return null;
				}
				return new NMEARecord_ADV110(lat, lon, elev);
			}
		}
		/// <summary>
		/// Fields 2 and 3 are already decimal numbers, so there is no degree-minute split or
		/// hemisphere letter. NMEAType requires exactly four commas, which makes field 4 the last
		/// one. GetSection returns it only when a '*' follows, so without that suffix elevation
		/// stays 0. Malformed latitude or longitude text throws from Double.Parse.
		/// </summary>
		private bool ADV110_GetPosDeg(ref double lat, ref double lon, ref double elev)
		{
			string str = GetSection(2);
			if (str.Equals(string.Empty)) 
			{
				return false;
			}
			lat = Double.Parse(str, CultureInfo.InvariantCulture);
			str = GetSection(3);
			if (str.Equals(string.Empty)) 
			{
				return false;
			}
			lon = Double.Parse(str, CultureInfo.InvariantCulture);
			str = GetSection(4);
			elev = 0.0;
			if (!str.Equals(string.Empty)) 
			{
				elev = Double.Parse(str, CultureInfo.InvariantCulture);
			}
			return true;
		}
		#endregion ADV110

		#region Start
		/// <summary>
		/// The session id is field 3 as an unsigned 32-bit number. Empty, negative, non-numeric or
		/// overflowing text is caught and reported as false with a null id, which is the pattern
		/// every numeric NV reader below shares.
		/// </summary>
		private bool NVStart_GetSessionID(out uint? sessionID)
		{
			string str = GetSection(3);
			try 
			{
				sessionID = Convert.ToUInt32(str);
			}
			catch (Exception)
			{
				sessionID = null;
				return false;
			}
			return true;
		}
		
		private bool NVStart_GetVersion(out uint? version)
		{
			string str = GetSection(4);
			try 
			{
				version = Convert.ToUInt32(str);
			}
			catch (Exception)
			{
				version = null;
				return false;
			}
			return true;
		}

		/// <summary>
		/// Text fields only need to be non-empty, and their content is passed through unchanged.
		/// </summary>
		private bool NVStart_GetProgram(out string program)
		{
			string str = GetSection(5);
			if (str == "") 
			{
				program = null;
				return false;
			}
			program = str;
			return true;
		}

		private bool NVStart_GetSerialNumberTS(out string serialNumberTS)
		{
			string str = GetSection(6);
			if (str == "") 
			{
				serialNumberTS = null;
				return false;
			}
			serialNumberTS = str;
			return true;
		}

		private bool NVStart_GetFirmwareTS(out string firmwareTS)
		{
			string str = GetSection(7);
			if (str == "") 
			{
				firmwareTS = null;
				return false;
			}
			firmwareTS = str;
			return true;
		}

		private bool NVStart_GetDriverNameTS(out string driverNameTS)
		{
			string str = GetSection(8);
			if (str == "") 
			{
				driverNameTS = null;
				return false;
			}
			driverNameTS = str;
			return true;
		}

		private bool NVStart_GetMonitorNameTS(out string monitorNameTS)
		{
			string str = GetSection(9);
			if (str == "") 
			{
				monitorNameTS = null;
				return false;
			}
			monitorNameTS = str;
			return true;
		}

		/// <summary>
		/// Requires all seven fields, 3 to 9, so a start sentence with a single empty text field
		/// yields null. The .Value reads at the end cannot fail, because each reader sets its value
		/// whenever it returns true.
		/// </summary>
		private NMEARecord_NVStart NMEARecord_NVStart
		{
			get
			{
				if (NMEAType != nmeaType.NVStart)
				{
					return null;
				}
				uint? sessionID;
				if (!NVStart_GetSessionID(out sessionID))
				{
					return null;
				}
				uint? version;
				if (!NVStart_GetVersion(out version))
				{
					return null;
				}
				string program;
				if (!NVStart_GetProgram(out program))
				{
					return null;
				}
				string serialNumberTS;
				if (!NVStart_GetSerialNumberTS(out serialNumberTS))
				{
					return null;
				}
				string firmwareTS;
				if (!NVStart_GetFirmwareTS(out firmwareTS))
				{
					return null;
				}
				string driverNameTS;
				if (!NVStart_GetDriverNameTS(out driverNameTS))
				{
					return null;
				}
				string monitorNameTS;
				if (!NVStart_GetMonitorNameTS(out monitorNameTS))
				{
					return null;
				}
				return new NMEARecord_NVStart(
					sessionID.Value,
					version.Value,
					program,
					serialNumberTS,
					firmwareTS,
					driverNameTS,
					monitorNameTS);
			}
		}

		#endregion

		#region End
		/// <summary>
		/// With the four commas that NMEAType demands, field 3 is closed by the last comma, so the
		/// session id is readable without a '*' suffix.
		/// </summary>
		private bool NVEnd_GetSessionID(out uint? sessionID)
		{
			string str = GetSection(3);
			try 
			{
				sessionID = Convert.ToUInt32(str);
			}
			catch (Exception)
			{
				sessionID = null;
				return false;
			}
			return true;
		}
		/// <summary>
		/// Returns null when the session id cannot be read.
		/// </summary>
		private NMEARecord_NVEnd NMEARecord_NVEnd
		{
			get
			{
				if (NMEAType != nmeaType.NVEnd)
				{
					return null;
				}
				uint? sessionID;
				if (NVEnd_GetSessionID(out sessionID))
				{
					return new NMEARecord_NVEnd(sessionID.Value);
				}
				return null;
			}
		}
		#endregion

		#region TotalStation
		/// <summary>
		/// Field 3 must be exactly "0", "1" or "2". Any other text, including spaces or leading
		/// zeros, gives false and a null flag.
		/// </summary>
		private bool NVTotalStation_GetMeasurementFlag(out NVMesasurementFlag? measurementFlag)
		{
			string str = GetSection(3);
			switch (str)
			{
				case "0":
					measurementFlag = NVMesasurementFlag.ReferenceMeanMeasurement;
					return true;
				case "1":
					measurementFlag = NVMesasurementFlag.Measurement;
					return true;
				case "2":
					measurementFlag = NVMesasurementFlag.ManualMeasurementOutOfTheLoop;
					return true;
			}
			measurementFlag = null;
			return false;
		}

		private bool NVTotalStation_GetReferenceID(out uint? referenceID)
		{
			string str = GetSection(4);
			try 
			{
				referenceID = Convert.ToUInt32(str);
			}
			catch (Exception)
			{
				referenceID = null;
				return false;
			}
			return true;
		}

		private bool NVTotalStation_GetSessionID(out uint? sessionID)
		{
			string str = GetSection(5);
			try 
			{
				sessionID = Convert.ToUInt32(str);
			}
			catch (Exception)
			{
				sessionID = null;
				return false;
			}
			return true;
		}

		private bool NVTotalStation_GetPointID(out ulong? pointID)
		{
			string str = GetSection(6);
			try 
			{
				pointID = Convert.ToUInt64(str);
			}
			catch (Exception)
			{
				pointID = null;
				return false;
			}
			return true;
		}

		private bool NVTotalStation_GetPointFlag(out NVPointFlag? pointFlag)
		{
			string str = GetSection(7);
			switch (str)
			{
				case "0":
					pointFlag = NVPointFlag.NonFixedPoint;
					return true;
				case "1":
					pointFlag = NVPointFlag.FixedPoint;
					return true;
			}
			pointFlag = null;
			return false;
		}
		
		/// <summary>
		/// The instrument height is field 8, parsed with the invariant culture so the decimal
		/// separator is '.' whatever the machine's locale.
		/// </summary>
		private bool NVTotalStation_GetInstrumentHeight(out double? instrumentHeight)
		{
			string str = GetSection(8);
			try 
			{
				instrumentHeight = Convert.ToDouble(str, CultureInfo.InvariantCulture);
			}
			catch (Exception)
			{
				instrumentHeight = null;
				return false;
			}
			return true;
		}

		/// <summary>
		/// Builds "field10 field9" and parses its first 13 characters as "ddMMyy HHmmss". So field
		/// 10 must hold the date and field 9 the time with exactly one tenth digit, whatever the
		/// local variable names say. A field 9 of "123045.7" with a six-digit date makes 15
		/// characters. Positions 0 to 12 give the date and 12:30:45, and position 14 adds 7 × 100 =
		/// 700 ms. Any other total length returns false.
		/// </summary>
		private bool NVTotalStation_GetMeasurementUTCTime(out DateTime? measurementUTCTime)
		{
			string date = GetSection(9);
			string time = GetSection(10);
			string str = time + " " + date;
			if (str.Length != 15)
			{
				measurementUTCTime = null;
				return false;
			}
			string strTime = str.Substring(0, 13);
			string decSeconds = str.Substring(14, 1);
			try 
			{
				measurementUTCTime = DateTime.ParseExact(strTime, "ddMMyy HHmmss", CultureInfo.InvariantCulture);
				int milliseconds = Convert.ToInt16(decSeconds) * 100;
				measurementUTCTime = measurementUTCTime.Value.AddMilliseconds(milliseconds);
			}
			catch (Exception)
			{
				measurementUTCTime = null;
				return false;
			}
			return true;
		}

		private bool NVTotalStation_GetInstrumentConstantJ(out double? instrumentConstantJ)
		{
			string str = GetSection(11);
			try 
			{
				instrumentConstantJ = Convert.ToDouble(str, NumberFormatInfo.InvariantInfo);
			}
			catch (Exception)
			{
				instrumentConstantJ = null;
				return false;
			}
			return true;
		}

		private bool NVTotalStation_GetInstrumentConstantN(out double? instrumentConstantN)
		{
			string str = GetSection(12);
			try 
			{
				instrumentConstantN = Convert.ToDouble(str, NumberFormatInfo.InvariantInfo);
			}
			catch (Exception)
			{
				instrumentConstantN = null;
				return false;
			}
			return true;
		}

		private bool NVTotalStation_GetTotalStationFeatures1(out ulong? totalStationFeatures1)
		{
			string str = GetSection(13);
			try 
			{
				totalStationFeatures1 = Convert.ToUInt64(str);
			}
			catch (Exception)
			{
				totalStationFeatures1 = null;
				return false;
			}
			return true;
		}

		private bool NVTotalStation_GetTotalStationFeatures2(out ulong? totalStationFeatures2)
		{
			string str = GetSection(14);
			try 
			{
				totalStationFeatures2 = Convert.ToUInt64(str);
			}
			catch (Exception)
			{
				totalStationFeatures2 = null;
				return false;
			}
			return true;
		}

		private bool NVTotalStation_GetOrientation(out double? orientation)
		{
			string str = GetSection(15);
			try 
			{
				orientation = Convert.ToDouble(str, NumberFormatInfo.InvariantInfo);
			}
			catch (Exception)
			{
				orientation = null;
				return false;
			}
			return true;
		}

		private bool NVTotalStation_GetHorizontalCollimationError(out double? horizontalCollimationError)
		{
			string str = GetSection(16);
			try 
			{
				horizontalCollimationError = Convert.ToDouble(str, NumberFormatInfo.InvariantInfo);
			}
			catch (Exception)
			{
				horizontalCollimationError = null;
				return false;
			}
			return true;
		}

		private bool NVTotalStation_GetVerticalCollimationError(out double? verticalCollimationError)
		{
			string str = GetSection(17);
			try 
			{
				verticalCollimationError = Convert.ToDouble(str, NumberFormatInfo.InvariantInfo);
			}
			catch (Exception)
			{
				verticalCollimationError = null;
				return false;
			}
			return true;
		}

		private bool NVTotalStation_GetTiltAxisError(out double? tiltAxisError)
		{
			string str = GetSection(18);
			try 
			{
				tiltAxisError = Convert.ToDouble(str, NumberFormatInfo.InvariantInfo);
			}
			catch (Exception)
			{
				tiltAxisError = null;
				return false;
			}
			return true;
		}

		/// <summary>
		/// Reads sixteen fields, 3 to 18, in order and returns null at the first one that fails.
		/// NMEAType requires 19 commas, so field 18 is closed by a comma and needs no '*' suffix.
		/// </summary>
		private NMEARecord_NVTotalStation NMEARecord_NVTotalStation
		{
			get
			{
				if (NMEAType != nmeaType.NVTotalStation)
				{
					return null;
				}
				NVMesasurementFlag? measurementFlag;
				if (!NVTotalStation_GetMeasurementFlag(out measurementFlag))
				{
					return null;
				}
				uint? referenceID;
				if (!NVTotalStation_GetReferenceID(out referenceID))
				{
					return null;
				}
				uint? sessionID;
				if (!NVTotalStation_GetSessionID(out sessionID))
				{
					return null;
				}
				ulong? pointID;
				if (!NVTotalStation_GetPointID(out pointID))
				{
					return null;
				}
				NVPointFlag? pointFlag;
				if (!NVTotalStation_GetPointFlag(out pointFlag))
				{
					return null;
				}
				double? instrumentHeight;
				if (!NVTotalStation_GetInstrumentHeight(out instrumentHeight))
				{
					return null;
				}
				DateTime? measurementUTCTime;
				if (!NVTotalStation_GetMeasurementUTCTime(out measurementUTCTime))
				{
					return null;
				}
				double? instrumentConstantJ;
				if (!NVTotalStation_GetInstrumentConstantJ(out instrumentConstantJ))
				{
					return null;
				}
				double? instrumentConstantN;
				if (!NVTotalStation_GetInstrumentConstantN(out instrumentConstantN))
				{
					return null;
				}
				ulong? totalStationFeatures1;
				if (!NVTotalStation_GetTotalStationFeatures1(out totalStationFeatures1))
				{
					return null;
				}
				ulong? totalStationFeatures2;
				if (!NVTotalStation_GetTotalStationFeatures2(out totalStationFeatures2))
				{
					return null;
				}
				double? orientation;
				if (!NVTotalStation_GetOrientation(out orientation))
				{
					return null;
				}
				double? horizontalCollimationError;
				if (!NVTotalStation_GetHorizontalCollimationError(out horizontalCollimationError))
				{
					return null;
				}
				double? verticalCollimationError;
				if (!NVTotalStation_GetVerticalCollimationError(out verticalCollimationError))
				{
					return null;
				}
				double? tiltAxisError;
				if (!NVTotalStation_GetTiltAxisError(out tiltAxisError))
				{
					return null;
				}
				return new NMEARecord_NVTotalStation(
					measurementFlag.Value,
					referenceID.Value,
					sessionID.Value,
					pointID.Value,
					pointFlag.Value,
					instrumentHeight.Value,
					measurementUTCTime.Value,
					instrumentConstantJ.Value,
					instrumentConstantN.Value,
					totalStationFeatures1.Value,
					totalStationFeatures2.Value,
					orientation.Value,
					horizontalCollimationError.Value,
					verticalCollimationError.Value,
					tiltAxisError.Value);
			}
		}
		#endregion

		#region Target
		/// <summary>
		/// The target readers follow the total station layout for fields 3 to 6. A name in field 7
		/// then shifts the point flag and height to fields 8 and 9.
		/// </summary>
		private bool NVTarget_GetMeasurementFlag(out NVMesasurementFlag? measurementFlag)
		{
			string str = GetSection(3);
			switch (str)
			{
				case "0":
					measurementFlag = NVMesasurementFlag.ReferenceMeanMeasurement;
					return true;
				case "1":
					measurementFlag = NVMesasurementFlag.Measurement;
					return true;
				case "2":
					measurementFlag = NVMesasurementFlag.ManualMeasurementOutOfTheLoop;
					return true;
			}
			measurementFlag = null;
			return false;
		}

		private bool NVTarget_GetReferenceID(out uint? referenceID)
		{
			string str = GetSection(4);
			try 
			{
				referenceID = Convert.ToUInt32(str);
			}
			catch (Exception)
			{
				referenceID = null;
				return false;
			}
			return true;
		}

		private bool NVTarget_GetSessionID(out uint? sessionID)
		{
			string str = GetSection(5);
			try 
			{
				sessionID = Convert.ToUInt32(str);
			}
			catch (Exception)
			{
				sessionID = null;
				return false;
			}
			return true;
		}

		private bool NVTarget_GetPointID(out ulong? pointID)
		{
			string str = GetSection(6);
			try 
			{
				pointID = Convert.ToUInt64(str);
			}
			catch (Exception)
			{
				pointID = null;
				return false;
			}
			return true;
		}

		private bool NVTarget_GetName(out string name)
		{
			string str = GetSection(7);
			if (str == "") 
			{
				name = null;
				return false;
			}
			name = str;
			return true;
		}

		private bool NVTarget_GetPointFlag(out NVPointFlag? pointFlag)
		{
			string str = GetSection(8);
			switch (str)
			{
				case "0":
					pointFlag = NVPointFlag.NonFixedPoint;
					return true;
				case "1":
					pointFlag = NVPointFlag.FixedPoint;
					return true;
			}
			pointFlag = null;
			return false;
		}
		
		private bool NVTarget_GetInstrumentHeight(out double? instrumentHeight)
		{
			string str = GetSection(9);
			try 
			{
				instrumentHeight = Convert.ToDouble(str, NumberFormatInfo.InvariantInfo);
			}
			catch (Exception)
			{
				instrumentHeight = null;
				return false;
			}
			return true;
		}

		/// <summary>
		/// Uses the same "field11 field10" assembly as the total station reader, but also accepts a
		/// 13-character result, meaning a six-character time with no fraction. Only the
		/// 15-character form reads the tenth digit at position 14 and adds it as hundreds of
		/// milliseconds.
		/// </summary>
		private bool NVTarget_GetMeasurementUTCTime(out DateTime? measurementUTCTime)
		{
			string date = GetSection(10);
			string time = GetSection(11);
			string str = time + " " + date;
			if (str.Length != 13 && str.Length != 15)
			{
				measurementUTCTime = null;
				return false;
			}
			string strTime = str.Substring(0, 13);
			string decSeconds = "";
			if (str.Length == 15)
			{
				decSeconds = str.Substring(14, 1);
			}
			try 
			{
				measurementUTCTime = DateTime.ParseExact(strTime, "ddMMyy HHmmss", CultureInfo.InvariantCulture);
				if (decSeconds != "")
				{
					int milliseconds = Convert.ToInt16(decSeconds) * 100;
					measurementUTCTime = measurementUTCTime.Value.AddMilliseconds(milliseconds);
				}
			}
			catch (Exception)
			{
				measurementUTCTime = null;
				return false;
			}
			return true;
		}

		private bool NVTarget_GetRawSlopeDistance(out double? rawSlopeDistance)
		{
			string str = GetSection(12);
			try 
			{
				rawSlopeDistance = Convert.ToDouble(str, NumberFormatInfo.InvariantInfo);
			}
			catch (Exception)
			{
				rawSlopeDistance = null;
				return false;
			}
			return true;
		}

		private bool NVTarget_GetRawSlopeDistanceStandardDeviation(out double? rawSlopeDistanceStandardDeviation)
		{
			string str = GetSection(13);
			try 
			{
				rawSlopeDistanceStandardDeviation = Convert.ToDouble(str, NumberFormatInfo.InvariantInfo);
			}
			catch (Exception)
			{
				rawSlopeDistanceStandardDeviation = null;
				return false;
			}
			return true;
		}

		private bool NVTarget_GetRawSlopeDistanceStandardDeviationPPM(out uint? rawSlopeDistanceStandardDeviationPPM)
		{
			string str = GetSection(14);
			try 
			{
				rawSlopeDistanceStandardDeviationPPM = Convert.ToUInt32(str);
			}
			catch (Exception)
			{
				rawSlopeDistanceStandardDeviationPPM = null;
				return false;
			}
			return true;
		}

		/// <summary>
		/// The angle arrives in degrees and is stored in radians: 90 becomes 90 × π / 180 = 1.5708.
		/// </summary>
		private bool NVTarget_GetRawHorizontalAngle(out double? rawHorizontalAngle)
		{
			string str = GetSection(15);
			try 
			{
				rawHorizontalAngle = Convert.ToDouble(str, NumberFormatInfo.InvariantInfo);
				rawHorizontalAngle = rawHorizontalAngle * System.Math.PI / 180.0;
			}
			catch (Exception)
			{
				rawHorizontalAngle = null;
				return false;
			}
			return true;
		}

		/// <summary>
		/// The standard deviation is passed on as read, without the degree-to-radian conversion
		/// applied to the angle itself.
		/// </summary>
		private bool NVTarget_GetRawHorizontalAngleStandardDeviation(out double? rawHorizontalAngleStandardDeviation)
		{
			string str = GetSection(16);
			try 
			{
				rawHorizontalAngleStandardDeviation = Convert.ToDouble(str, NumberFormatInfo.InvariantInfo);
			}
			catch (Exception)
			{
				rawHorizontalAngleStandardDeviation = null;
				return false;
			}
			return true;
		}

		private bool NVTarget_GetRawVerticalAngle(out double? rawVerticalAngle)
		{
			string str = GetSection(17);
			try 
			{
				rawVerticalAngle = Convert.ToDouble(str, NumberFormatInfo.InvariantInfo);
				rawVerticalAngle = rawVerticalAngle * System.Math.PI / 180.0;
			}
			catch (Exception)
			{
				rawVerticalAngle = null;
				return false;
			}
			return true;
		}

		private bool NVTarget_GetRawVerticalAngleStandardDeviation(out double? rawVerticalAngleStandardDeviation)
		{
			string str = GetSection(18);
			try 
			{
				rawVerticalAngleStandardDeviation = Convert.ToDouble(str, NumberFormatInfo.InvariantInfo);
			}
			catch (Exception)
			{
				rawVerticalAngleStandardDeviation = null;
				return false;
			}
			return true;
		}

		private bool NVTarget_GetFace(out uint? face)
		{
			string str = GetSection(19);
			try 
			{
				face = Convert.ToUInt32(str);
			}
			catch (Exception)
			{
				face = null;
				return false;
			}
			return true;
		}

		private bool NVTarget_GetTargetConst(out double? targetConst)
		{
			string str = GetSection(20);
			try 
			{
				targetConst = Convert.ToDouble(str, NumberFormatInfo.InvariantInfo);
			}
			catch (Exception)
			{
				targetConst = null;
				return false;
			}
			return true;
		}

		private bool NVTarget_GetTrunnion(out double? trunnion)
		{
			string str = GetSection(21);
			try 
			{
				trunnion = Convert.ToDouble(str, NumberFormatInfo.InvariantInfo);
			}
			catch (Exception)
			{
				trunnion = null;
				return false;
			}
			return true;
		}

		private bool NVTarget_GetSightung(out double? sightung)
		{
			string str = GetSection(22);
			try 
			{
				sightung = Convert.ToDouble(str, NumberFormatInfo.InvariantInfo);
			}
			catch (Exception)
			{
				sightung = null;
				return false;
			}
			return true;
		}

		private bool NVTarget_GetPressure(out double? pressure)
		{
			string str = GetSection(23);
			try 
			{
				pressure = Convert.ToDouble(str, NumberFormatInfo.InvariantInfo);
			}
			catch (Exception)
			{
				pressure = null;
				return false;
			}
			return true;
		}

		private bool NVTarget_GetTemperature(out double? temperature)
		{
			string str = GetSection(24);
			try 
			{
				temperature = Convert.ToDouble(str, NumberFormatInfo.InvariantInfo);
			}
			catch (Exception)
			{
				temperature = null;
				return false;
			}
			return true;
		}

		private bool NVTarget_GetPPM(out double? ppm)
		{
			string str = GetSection(25);
			try 
			{
				ppm = Convert.ToDouble(str, NumberFormatInfo.InvariantInfo);
			}
			catch (Exception)
			{
				ppm = null;
				return false;
			}
			return true;
		}

		/// <summary>
		/// Field 26 must be "0", "1" or "2". Anything else makes the whole target record null.
		/// </summary>
		private bool NVTarget_GetPPMFlag(out NVPPMFlag? ppmFlag)
		{
			string str = GetSection(26);
			switch (str)
			{
				case "0":
					ppmFlag = NVPPMFlag.NotCalculated;
					return true;
				case "1":
					ppmFlag = NVPPMFlag.Calculated_from_J_N_t_p;
					return true;
				case "2":
					ppmFlag = NVPPMFlag.Calculated_from_reference_measurement;
					return true;
			}
			ppmFlag = null;
			return false;
		}

		/// <summary>
		/// Reads twenty-four fields, 3 to 26, in order, returning null at the first failure.
		/// NMEAType requires 27 commas, so field 26 is closed by a comma. Both raw angles reach the
		/// record in radians, while their standard deviations keep the units of the sentence.
		/// </summary>
		private NMEARecord_NVFixedOrTargetPoint NMEARecord_NVFixedOrTargetPoint
		{
			get
			{
				if (NMEAType != nmeaType.NVTarget)
				{
					return null;
				}
				NVMesasurementFlag? measurementFlag;
				if (!NVTarget_GetMeasurementFlag(out measurementFlag))
				{
					return null;
				}
				uint? referenceID;
				if (!NVTarget_GetReferenceID(out referenceID))
				{
					return null;
				}
				uint? sessionID;
				if (!NVTarget_GetSessionID(out sessionID))
				{
					return null;
				}
				ulong? pointID;
				if (!NVTarget_GetPointID(out pointID))
				{
					return null;
				}
				string name;
				if (!NVTarget_GetName(out name))
				{
					return null;
				}
				NVPointFlag? pointFlag;
				if (!NVTarget_GetPointFlag(out pointFlag))
				{
					return null;
				}
				double? instrumentHeight;
				if (!NVTarget_GetInstrumentHeight(out instrumentHeight))
				{
					return null;
				}
				DateTime? measurementUTCTime;
				if (!NVTarget_GetMeasurementUTCTime(out measurementUTCTime))
				{
					return null;
				}
				double? rawSlopeDistance;
				if (!NVTarget_GetRawSlopeDistance(out rawSlopeDistance))
				{
					return null;
				}
				double? rawSlopeDistanceStandardDeviation;
				if (!NVTarget_GetRawSlopeDistanceStandardDeviation(out rawSlopeDistanceStandardDeviation))
				{
					return null;
				}
				uint? rawSlopeDistanceStandardDeviationPPM;
				if (!NVTarget_GetRawSlopeDistanceStandardDeviationPPM(out rawSlopeDistanceStandardDeviationPPM))
				{
					return null;
				}
				double? rawHorizontalAngle;
				if (!NVTarget_GetRawHorizontalAngle(out rawHorizontalAngle))
				{
					return null;
				}
				double? rawHorizontalAngleStandardDeviation;
				if (!NVTarget_GetRawHorizontalAngleStandardDeviation(out rawHorizontalAngleStandardDeviation))
				{
					return null;
				}
				double? rawVerticalAngle;
				if (!NVTarget_GetRawVerticalAngle(out rawVerticalAngle))
				{
					return null;
				}
				double? rawVerticalAngleStandardDeviation;
				if (!NVTarget_GetRawVerticalAngleStandardDeviation(out rawVerticalAngleStandardDeviation))
				{
					return null;
				}
				uint? face;
				if (!NVTarget_GetFace(out face))
				{
					return null;
				}
				double? targetConst;
				if (!NVTarget_GetTargetConst(out targetConst))
				{
					return null;
				}
				double? trunnion;
				if (!NVTarget_GetTrunnion(out trunnion))
				{
					return null;
				}
				double? sightung;
				if (!NVTarget_GetSightung(out sightung))
				{
					return null;
				}
				double? pressure;
				if (!NVTarget_GetPressure(out pressure))
				{
					return null;
				}
				double? temperature;
				if (!NVTarget_GetTemperature(out temperature))
				{
					return null;
				}
				double? ppm;
				if (!NVTarget_GetPPM(out ppm))
				{
					return null;
				}
				NVPPMFlag? ppmFlag;
				if (!NVTarget_GetPPMFlag(out ppmFlag))
				{
					return null;
				}
				return new NMEARecord_NVFixedOrTargetPoint(
					measurementFlag.Value,
					referenceID.Value,
					sessionID.Value,
					pointID.Value,
					name,
					pointFlag.Value,
					instrumentHeight.Value,
					measurementUTCTime.Value,
					rawSlopeDistance.Value,
					rawSlopeDistanceStandardDeviation.Value,
					rawSlopeDistanceStandardDeviationPPM.Value,
					rawHorizontalAngle.Value,
					rawHorizontalAngleStandardDeviation.Value,
					rawVerticalAngle.Value,
					rawVerticalAngleStandardDeviation.Value,
					face.Value,
					targetConst.Value,
					trunnion.Value,
					sightung.Value,
					pressure.Value,
					temperature.Value,
					ppm.Value,
					ppmFlag.Value);
			}
		}
#endregion

		/// <summary>
		/// The return value reports whether field 2 is one of "MTS0" to "MTS4". Any other text
		/// returns false.
		/// </summary>
		private bool NV_GetType(NVType type)
		{
			string str = GetSection(2);
			switch (str)
			{
				case "MTS0":
					type = NVType.StartTag;
					break;
				case "MTS1":
					type = NVType.TotalStation;
					break;
				case "MTS2":
					type = NVType.Measurement;
					break;
				case "MTS3":
					type = NVType.EndTag;
					break;
				case "MTS4":
					type = NVType.StatusMessage;
					break;
				default:
					return false;
			}
			return true;
		}
		
		#region CMD
		/// <summary>
		/// Maps field 3, compared in upper case, to one of six data modes. Empty or unknown text
		/// returns false with type left as Unknown. NMEAType accepts this type only with exactly
		/// three commas, which makes field 3 the last field. GetSection therefore returns it only
		/// when a '*' follows, as in "$PTNL,CMD,DATA,ON*CS".
		/// </summary>
		public bool CMD_DATA_Get(out CmdType type)
		{
			type = CmdType.Unknown;
			string str = GetSection(3);
			if (str.Equals(string.Empty)) 
			{
				return false;
			}
			if (str.ToUpper().Equals("ON")) 
			{
				type = CmdType.AllData;
			}
			else if (str.ToUpper().Equals("OFF")) 
			{
				type = CmdType.NoData;
			}
			else if (str.ToUpper().Equals("PAUSE")) 
			{
				type = CmdType.Paused;
			}
			else if (str.ToUpper().Equals("SLOWOBS"))
			{
				type = CmdType.SlowObs;
			}
			else if (str.ToUpper().Equals("OBSONLY"))
			{
				type = CmdType.ObsOnly;
			}
			else if (str.ToUpper().Equals("FASTBASE"))
			{
				type = CmdType.FastBase;
			}
			else
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Every field is optional. An empty field leaves distance, maxNumber or the matching
		/// roverPos element at 0, and the method returns true whenever it does not throw. Malformed
		/// numbers throw from Double.Parse or Convert. Field 7 is the last field under the
		/// seven-comma rule, so the third coordinate is read only when a '*' follows it.
		/// </summary>
		public bool CMD_ReqStations(out double distance, out int maxNumber, out double[] roverPos)
		{
			distance = 0;
			maxNumber = 0;
			roverPos = new double[3];
			// Distance
			string str = GetSection(3);
			if (!str.Equals(string.Empty)) 
			{
				distance = Double.Parse(str, CultureInfo.InvariantCulture);
			}
			 // MaxNumber
			str = GetSection(4);
			if (!str.Equals(string.Empty)) 
			{
				maxNumber = Convert.ToInt32(str);
			}
			// RoverPos
			str = GetSection(5);
			if (!str.Equals(string.Empty)) 
			{
				roverPos[0] = Double.Parse(str, CultureInfo.InvariantCulture);
			}
			str = GetSection(6);
			if (!str.Equals(string.Empty)) 
			{
				roverPos[1] = Double.Parse(str, CultureInfo.InvariantCulture);
			}
			str = GetSection(7);
			if (!str.Equals(string.Empty)) 
			{
				roverPos[2] = Double.Parse(str, CultureInfo.InvariantCulture);
			}
			return true;
		}
		/// <summary>
		/// The distance is field 4. Under the four-comma rule for this type it is the last field,
		/// so it needs a '*' after it to be seen.
		/// </summary>
		private bool CMD_REF_DIST_GetDistance(ref double dist)
		{
			string str = GetSection(4);
			if (str.Equals(string.Empty)) 
			{
				return false;
			}
			dist = Double.Parse(str, CultureInfo.InvariantCulture);
			return true;
		}
		/// <summary>
		/// Latitude and longitude are fields 5 and 6 in degrees, returned in radians, so 45 becomes
		/// π / 4 = 0.7854. Both are required. Elevation in field 7 is optional and, as the last
		/// field under the seven-comma rule, is read only when a '*' follows it. Malformed text
		/// throws.
		/// </summary>
		private bool CMD_REF_MOV_GetPos(ref double lat, ref double lon, ref double elev)
		{
			string str = GetSection(5);
			if (str.Equals(string.Empty)) 
			{
				return false;
			}
			lat = Double.Parse(str, CultureInfo.InvariantCulture);
			// Zero stays zero either way; the test only skips the multiplication.
			if (lat != 0.0) 
			{
				lat = (lat / 180.0) * System.Math.PI;
			}
			str = GetSection(6);
			if (str.Equals(string.Empty)) 
			{
				return false;
			}
			lon = Double.Parse(str, CultureInfo.InvariantCulture);
			if (lon != 0.0) 
			{
				lon = (lon / 180.0) * System.Math.PI;
			}
			str = GetSection(7);
			elev = 0;
			if (!str.Equals(string.Empty)) 
			{
				elev = Double.Parse(str, CultureInfo.InvariantCulture);
			}
			return true;
		}
		/// <summary>
		/// The station id is field 4. Empty text sets -1 and returns false, and malformed text
		/// throws from Convert.
		/// </summary>
		private bool CMD_REF_MOV_GetStationID(ref int stationID)
		{
			string str = GetSection(4);
			if (str.Equals(string.Empty)) 
			{
				stationID = -1;
				return false;
			}
			stationID =  Convert.ToInt32(str);
			return true;
		}
		/// <summary>
		/// Accepts only ON and OFF in any case. The other modes that CMD_DATA_Get recognises return
		/// false here.
		/// </summary>
		private bool CMD_DATA_IsOn(ref bool isOn )
		{
			string str = GetSection(3);
			if (str.Equals(string.Empty)) 
			{
				return false;
			}
			if (str.ToUpper().Equals("ON")) 
			{
				isOn = true;
			}
			else if (str.ToUpper().Equals("OFF")) 
			{
				isOn = false;
			}
			else 
			{
				return false;
			}
			return true;
		}

		#endregion CMD
		
		#region USER
		/// <summary>
		/// The user id is field 2, kept as text. Under the two-comma rule it is the last field, so
		/// it needs a '*' after it, otherwise false is returned and userId is left unchanged.
		/// </summary>
		private bool USER_GetUserId(ref string userId)
		{
			string str = GetSection(2);
			if (str.Equals(string.Empty)) 
			{
				return false;
			}
			userId = str;
			return true;
		}

		#endregion USER

		#region MRES
		/// <summary>
		/// The time comes from a week number in field 2 and seconds in field 3, converted by
		/// GPSTime. If either field is missing or malformed, InvalidNMEARecordException is thrown.
		/// </summary>
		private DateTime MRES_GetTime() 
		{
			int week = ParseSectionAsInt(2);
			double time = ParseSectionAsDouble(3);
			GPSTime gpsTime = new GPSTime(week, time);
			return gpsTime.UTCDateTime;
		}

		/// <summary>
		/// The reference position comes from fields 5, 6 and 7, and each one is required.
		/// </summary>
		private void MRES_GetRefPos(out double x, out double y, out double z) 
		{
			x = ParseSectionAsDouble(5);
			y = ParseSectionAsDouble(6);
			z = ParseSectionAsDouble(7);
		}

		private void MRES_GetPosVec(out double dx, out double dy, out double dz) 
		{
			dx = ParseSectionAsDouble(11);
			dy = ParseSectionAsDouble(12);
			dz = ParseSectionAsDouble(13);
		}

		/// <summary>
		/// Reads the six covariance terms from fields 16 to 21 in the order XX, XY, YY, XZ, YZ, ZZ.
		/// This order must match the record constructor's parameters.
		/// </summary>
		private void MRES_GetCovMat(out double covXX, out double covXY, out double covYY, out double covXZ, out double covYZ, out double covZZ) 
		{
			covXX = ParseSectionAsDouble(16);
			covXY = ParseSectionAsDouble(17);
			covYY = ParseSectionAsDouble(18);
			covXZ = ParseSectionAsDouble(19);
			covYZ = ParseSectionAsDouble(20);
			covZZ = ParseSectionAsDouble(21);
		}

		/// <summary>
		/// The only optional MRES field: empty text gives null instead of an exception.
		/// </summary>
		private int? MRES_GetNumSat() 
		{
			return ParseSectionAsNullableInt(22);
		}

		private int MRES_GetNumEpochs() 
		{
			return ParseSectionAsInt(23);
		}

		/// <summary>
		/// PDOP is field 24, the last field under the 24-comma rule. It is read only when a '*'
		/// follows, otherwise building the record throws.
		/// </summary>
		private double MRES_GetPDOP() 
		{
			return ParseSectionAsDouble(24);
		}

		/// <summary>
		/// Empty and unparsable text both become InvalidNMEARecordException, so the MRES readers
		/// never fall back to a default value for a bad field.
		/// </summary>
		private double ParseSectionAsDouble(int section) 
		{
			string s = GetSection(section);
			if (s == "") 
			{
				throw new InvalidNMEARecordException();
			}
			try 
			{
				return Double.Parse(s, CultureInfo.InvariantCulture);
			}
			catch (Exception)
			{
				throw new InvalidNMEARecordException();
			}
		}

		private int ParseSectionAsInt(int section) 
		{
			string s = GetSection(section);
			if (s == "") 
			{
				throw new InvalidNMEARecordException();
			}
			return ParseAsInt(s);
		}

		private int? ParseSectionAsNullableInt(int section) 
		{
			string s = GetSection(section);
			if (s == "") 
			{
				return null;
			}
			return ParseAsInt(s);
		}

		/// <summary>
		/// Shared by both integer helpers, so every integer failure surfaces as
		/// InvalidNMEARecordException.
		/// </summary>
		private static int ParseAsInt(string str) 
		{
			try 
			{
				return Int32.Parse(str, CultureInfo.InvariantCulture);
			}
			catch (Exception)
			{
				throw new InvalidNMEARecordException();
			}
		}

		/// <summary>
		/// Unlike the other builders, this one returns null only for a wrong type. A bad required
		/// field throws InvalidNMEARecordException from the helpers, and the first such failure
		/// stops the build.
		/// </summary>
		private NMEARecord_MRES NMEARecord_MRES
		{
			get
			{
				if (NMEAType != nmeaType.MRES)
				{
					return null;
				}
				// General
				int    type    = -1;

				// Initiailise Ref-Pos
				double refX, refY, refZ;
				// The type, refCovType, refCovValue, dxType, dxyzCovType and dxyzCovValue values
				// declared around these calls are fixed constants passed to the record as they
				// stand. None of them is read from the sentence.
				MRES_GetRefPos(out refX, out refY, out refZ);

				// Init ref pos covariance matrix
				int    refCovType    = 0xff;
				double refCovValue   = 0;

				// Initiailise Dx Dy Dz
				int    dxType = -1;
				double dx, dy, dz;
				MRES_GetPosVec(out dx, out dy, out dz);

				// Initiailise Dx Dy Dz covariance matrix
				int    dxyzCovType  = 0xff;
				double dxyzCovValue = 0;

				// Initiailise Dx Dy Dz covariance matrix
				double covXX, covXY, covYY, covXZ, covYZ, covZZ;
				MRES_GetCovMat(out covXX, out covXY, out covYY, out covXZ, out covYZ, out covZZ);

				// GetNumSat();   Not currently used. Can be null.
				int? numSat = MRES_GetNumSat();	
				// Get epochs.
				int epochs = MRES_GetNumEpochs();
				// Get PDOP
				double pDOP = MRES_GetPDOP();

				// Create log entry and add to vector of residual messages.
				return new NMEARecord_MRES(type, refX, refY, refZ, refCovType, refCovValue, dxType, dx, dy, dz, dxyzCovType, dxyzCovValue, covXX,	covXY, covYY, covXZ, covYZ, covZZ, numSat, epochs, pDOP);
			}
		}
		#endregion
		
		#endregion

		#region Simple Properties
		/// <summary>
		/// Dispatches on NMEAType to the matching builder. Command, user and GPUID sentences, and
		/// unknown text, give null. Each access classifies and parses the text again, so a caller
		/// needing several values should keep the returned record rather than read this repeatedly.
		/// </summary>
		public NMEARecord NMEARecord
		{
			get
			{
				switch (NMEAType)
				{
					case nmeaType.GGA:
						return NMEARecord_GGA;
					case nmeaType.GGK:
						return NMEARecord_GGK;
					case nmeaType.ADVRoverPos110:
						return NMEARecord_ADV110;
					case nmeaType.NVStart:
						return NMEARecord_NVStart;
					case nmeaType.NVEnd:
						return NMEARecord_NVEnd;
					case nmeaType.NVTotalStation:
						return NMEARecord_NVTotalStation;
					case nmeaType.NVTarget:
						return NMEARecord_NVFixedOrTargetPoint;
					case nmeaType.MRES:
						return NMEARecord_MRES;
					default:
						return null;
				}
			}
		} // NMEARecord.

		/// <summary>
		/// GGA may give null when no close time is set. GGK and MRES either return a time or throw
		/// InvalidNMEARecordException, and every other type gives null.
		/// </summary>
		public DateTime? UTCTime
		{
			get
			{
				DateTime? utcTime = null;
				switch (NMEAType)
				{
					case nmeaType.GGA:
						utcTime = GGA_GetTime();
						break;
					case nmeaType.GGK:
						utcTime = GGK_GetTime();
						break;
					case nmeaType.MRES:
						utcTime = MRES_GetTime();
						break;
				}
				return utcTime;
			}
		} // UTCTime.

		/// <summary>
		/// Returns false with all outputs zero for types other than GGA, GGK and MRES. For those
		/// three, bad time text throws rather than returning false, because the underlying readers
		/// throw.
		/// </summary>
		public bool GetTime(out int hour, out int min, out int sec, out double sec_100)
		{
			hour = 0;	// The default initialized values. We dont actually use these. 
			min = 0;
			sec = 0;
			sec_100 = 0;
			switch (NMEAType)
			{
				case nmeaType.GGA:
					GGA_GetTime(out hour, out min, out sec, out sec_100);
					break;
				case nmeaType.GGK:
					DateTime dtGGK = GGK_GetTime();
					hour = dtGGK.Hour;
					min = dtGGK.Minute;
					sec = dtGGK.Second;
					// Converts milliseconds back to hundredths: 250 ms gives 25.0.
					sec_100 = dtGGK.Millisecond / 10.0;
					break;
				case nmeaType.MRES:
					DateTime dtMRES = MRES_GetTime();
					hour = dtMRES.Hour;
					min = dtMRES.Minute;
					sec = dtMRES.Second;
					// The clock fields here are those of the UTC value produced by the GPSTime
					// conversion.
					sec_100 = dtMRES.Millisecond / 10.0;
					break;
				default:
					return false;
			}
			return true;
		}
		
		/// <summary>
		/// True only when the classified type equals t, so an unrecognised sentence matches only
		/// UnknownSentence.
		/// </summary>
		public bool Valid(nmeaType t) 
		{
			if (NMEAType == t) 
			{
				return true;
			}
			else 
			{
				return false;
			}
		}

		/// <summary>
		/// Tests the prefixes in a fixed order and returns the first match. Each test also demands
		/// an exact comma count, so a sentence with an extra or missing field is UnknownSentence.
		/// The length check before each Substring keeps short text from throwing. The comma count
		/// also fixes which field is last, and GetSection can read that last field only when a '*'
		/// follows it.
		/// </summary>
		public nmeaType NMEAType
		{
			get
			{ 
				if (m_NMEASentence.Equals(string.Empty)) 
				{
					return nmeaType.UnknownSentence;
				}
				// GGA is matched only on positions 3 to 6, so any two characters after '$' are
				// accepted: "$GPGGA," and "$GNGGA," both qualify with 14 commas.
				if ((m_NMEASentence.Length >= 7) && (m_NMEASentence.Substring(3, 4) == "GGA,") && (Count(',') == 14))  
				{
					return nmeaType.GGA;
				}
				if ((m_NMEASentence.Length >= 13) && (m_NMEASentence.Substring(0, 13) == "$PGPPADV,110,") && (Count(',') == 4))  
				{
					return nmeaType.ADVRoverPos110;
				}
				if ((m_NMEASentence.Length >= 15) && (m_NMEASentence.Substring(0, 15) == "$PTNL,CMD,DATA,") && (Count(',') == 3))  
				{
					return nmeaType.CMDData;
				}
				if ((m_NMEASentence.Length >= 18) && (m_NMEASentence.Substring(0, 18) == "$PTNL,CMD,REF,MOV,") && (Count(',') == 7))  
				{
					return nmeaType.CMDRefMov;
				}
				if ((m_NMEASentence.Length >= 19) && (m_NMEASentence.Substring(0, 19) == "$PTNL,CMD,REF,DIST,") && (Count(',') == 4))  
				{
					return nmeaType.CMDRefDist;
				}
				if ((m_NMEASentence.Length >= 17) && (m_NMEASentence.Substring(0, 17) == "$PTNL,CMD,OPTIONS") && (Count(',') == 2))  
				{
					return nmeaType.CMDRequestOptions;
				}
				if ((m_NMEASentence.Length >= 19) && (m_NMEASentence.Substring(0, 19) == "$PTNL,CMD,STATIONS,") && (Count(',') == 7))  
				{
					return nmeaType.CMDRequestStations;
				}
				if ((m_NMEASentence.Length >= 17) && (m_NMEASentence.Substring(0, 17) == "$PTNL,CMD,NETWORK") && (Count(',') == 2))  
				{
					return nmeaType.CMDRequestNetwork;
				}
				if ((m_NMEASentence.Length >= 16) && (m_NMEASentence.Substring(0, 16) == "$PTNL,CMD,STATUS") && (Count(',') == 2))  
				{
					return nmeaType.CMDRequestStatus;
				}
				if ((m_NMEASentence.Length >= 16) && (m_NMEASentence.Substring(0, 16) == "$PTNL,CMD,EVENTS") && (Count(',') == 2))  
				{
					return nmeaType.CMDEvents;
				}
				if ((m_NMEASentence.Length >= 11) && (m_NMEASentence.Substring(0, 11) == "$PTNL,USER,") && (Count(',') == 2))  
				{
					return nmeaType.UserSentence;
				}
				// Two GGK layouts are accepted: the "$PTNL,GGK," prefix with 12 commas, and a
				// short "$xxGGK," header with 11 commas. The GGK readers choose their field
				// numbers by repeating these prefix tests.
				if ((m_NMEASentence.Length >= 10) && (m_NMEASentence.Substring(0, 10) == "$PTNL,GGK,") && (Count(',') == 12))  
				{
					return nmeaType.GGK;
				}
				if ((m_NMEASentence.Length >= 7) && (m_NMEASentence.Substring(3, 4) == "GGK,") && (Count(',') == 11))  
				{
					return nmeaType.GGK;
				}
				if ((m_NMEASentence.Length >= 7) && (m_NMEASentence.Substring(0, 7) == "$GPUID,") && (Count(',') == 2))  
				{
					return nmeaType.GPUIDSentence;
				}
				if ((m_NMEASentence.Length >= 15) && (m_NMEASentence.Substring(0, 15) == "$PGNV,MSG,MTS0,") && (Count(',') == 10))  
				{
					return nmeaType.NVStart;
				}
				if ((m_NMEASentence.Length >= 15) && (m_NMEASentence.Substring(0, 15) == "$PGNV,MSG,MTS3,") && (Count(',') == 4))  
				{
					return nmeaType.NVEnd;
				}
				if ((m_NMEASentence.Length >= 15) && (m_NMEASentence.Substring(0, 15) == "$PGNV,MSG,MTS1,") && (Count(',') == 19))  
				{
					return nmeaType.NVTotalStation;
				}
				if ((m_NMEASentence.Length >= 15) && (m_NMEASentence.Substring(0, 15) == "$PGNV,MSG,MTS2,") && (Count(',') == 27))  
				{
					return nmeaType.NVTarget;
				}
				// Besides the 11-character prefix, at least 36 characters and exactly 24 commas
				// are required, and those 24 commas make field 24, PDOP, the final field.
				if ((m_NMEASentence.Length >= 36) && (m_NMEASentence.Substring(0, 11) == "$PTNL,MRES,") && (Count(',') == 24))  
				{
					return nmeaType.MRES;
				}
				return nmeaType.UnknownSentence;
			}
		} // NMEAType.
		#endregion


		#region IClonable Members
		/// <summary>
		/// Returns a new MNMEARecord built by the copy constructor, carrying the same sentence,
		/// flags and close time.
		/// </summary>
		public override object Clone() 
		{
			MNMEARecord mNMEARecord = new MNMEARecord(this);
			return mNMEARecord;
		}
		#endregion
	}
}
