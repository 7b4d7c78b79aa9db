using System;


namespace Brimeto.IS.Base
{
	/// <summary>
	/// Containter class for a list of <c>IVisibleSatelliteData</c>.
	/// </summary>
	[Serializable]
	public class VisibleSatellitesList : System.Collections.CollectionBase
	{
		/// <summary>
		/// Add a <c>IVisibleSatelliteData</c> to this list.
		/// </summary>
		/// <param name="visibleData"></param>
		/// <returns></returns>
		public IVisibleSatelliteData Add(IVisibleSatelliteData visibleData)
		{
			// Returns the same object passed in so calls can be chained or assigned inline.
			List.Add(visibleData);
            return visibleData;
		}

		/// <summary>
        /// Gets an array of <c>IVisibleSatelliteData</c> in this list.
        /// </summary>
		/// <returns></returns>
        public IVisibleSatelliteData[] GetValues()
        {
            IVisibleSatelliteData[] values = new IVisibleSatelliteData[List.Count];
            List.CopyTo(values, 0);

            return values;
        }

		/// <summary>
		/// Removes a given <c>IVisibleStellitelData</c> from this list.
		/// </summary>
		/// <param name="visibleData"></param>
		public void Remove(IVisibleSatelliteData visibleData)
		{
			List.Remove(visibleData);
		}

		/// <summary>
		/// Determines whether this list contains the specified IVisibleSatelliteData data.
		/// </summary>
		/// <param name="visibleData"></param>
		/// <returns></returns>
		public bool Contains(IVisibleSatelliteData visibleData)
		{
			return List.Contains(visibleData);
		}

		/// <summary>
		/// Determines whether this list contains any <c>IVisibleSatelliteData</c>
		/// for the satellite with a given name.
		/// </summary>
		/// <remarks>Can be rewritten with external IComparer</remarks>
		/// <param name="satName"></param>
		/// <returns></returns>
		public bool ContainsName(string satName)
		{
			// Linear scan comparing names with ordinal string equality; an empty list returns
			// false.
			foreach (IVisibleSatelliteData vSat in List)
			{
				if (vSat.SatName == satName)
					return true;
			}
			return false;
		}


		#region indexer

		/// <summary>
		/// Gets or sets the <c>IVisibleSatelliteData</c> at the specified index.
		/// </summary>
		public IVisibleSatelliteData this[int i]
		{
			// Reads bypass the CollectionBase hooks through InnerList, while writes go through
			// List so the hooks run.
			get { return (IVisibleSatelliteData)InnerList[i]; }
            set { List[i] = value; }
		}

		#endregion indexer

	}
}
