/*
 * Keeps a set of PointData objects keyed by their unique id behind a single lock, and supplies
 * station data to other code through the provider interface. Add hands out unique ids and station
 * ids when they are missing or already taken. AddNewProductStationData merges another list by
 * owner-qualified name and creates station codes for new points. Read and Write persist every
 * point under its own subkey, while CopyFrom and Equals work on snapshots of the other list.
 * Synchronize adopts another list only when its modification time is newer, then writes it and
 * posts an update message.
 */
using System;
using System.Collections.Generic;

using Brimeto.IS.GlobalStringTables;
using Brimeto.IS.Base.Properties;
using Brimeto.IS.Base.Notifier;
using Brimeto.IS.Base.Messages;
using Brimeto.IS.Logging;

namespace Brimeto.IS.Base.StationInfo
{
    [Serializable]
    public class PointDataList : PropertiesBase, IProductProperties, IProductStationDataProvider
    {
        public const string TYPE = "Point List";

        /// <summary>
        /// Keyed by each stored point's UniqueID; CopyFrom fills it directly and keeps the ids,
        /// while Add may renumber them.
        /// </summary>
        private Dictionary<int, PointData> m_PointDataListToSearch = new Dictionary<int, PointData>();

        /// <summary>
        /// Compared in Synchronize, where the list with the later time wins. It starts at a fixed
        /// time and changes only in DoUpdateActions and SetAsDecisivePart.
        /// </summary>
        private DateTime m_LastModificationTime = new DateTime(2000, 1, 1);

        /// <summary>
        /// Holds the id last handed out; IncreaseUniqueIDCounter recomputes it from the stored ids
        /// each time rather than counting up from its previous value.
        /// </summary>
        private int m_UniqueIDCounter = 0;

        /// <summary>
        /// Guards the dictionary. A C# lock is re-entrant on the same thread, so methods that call
        /// each other under it, such as Read calling Add, do not block themselves.
        /// </summary>
        private Object m_LockPointList = new Object();

        public PointDataList()
            : base(TYPE)
        {
        }


        public PointDataList(PointDataList eProp)
            : base(eProp)
        {
            CopyFrom(eProp);
        }

        /// <summary>
        /// A missing id gives null, since TryGetValue leaves the out value at its default.
        /// </summary>
        public PointData this[int uniqueID]
        {
            get
            {
                PointData retVal;
                lock (m_LockPointList)
                {
                    m_PointDataListToSearch.TryGetValue(uniqueID, out retVal);
                }
                return retVal;
            }
        }

        /// <summary>
        /// Searches linearly by owner-qualified name and returns the first match, or null.
        /// </summary>
        public PointData GetPointDataByOwnerStationName(string ownerStationname)
        {
            lock (m_LockPointList)
            {
                foreach (PointData pt in m_PointDataListToSearch.Values)
                {
                    if (pt.PointNameWithOwnerConfig == ownerStationname)
                        return pt;
                }
            }
            return null;
        }

        public void Add(PointData pd)
        {
            lock (m_LockPointList)
            {
                // -1 marks a point without an id. With stored ids 3 and 7, such a point gets 8.
                if(pd.UniqueID == -1)
                {
                    IncreaseUniqueIDCounter();
                    pd.UniqueID = m_UniqueIDCounter;
                }
                else //check if used already - then change to a new UniqueID
                {
                    // An id that is already in use is replaced in the same way, by one above the
                    // current maximum.
                    foreach (PointData pt in m_PointDataListToSearch.Values)
                    {
                        if (pt.UniqueID == pd.UniqueID)
                        {
                            IncreaseUniqueIDCounter();
                            pd.UniqueID = m_UniqueIDCounter;
                            break;
                        }
                    }
                }

                //set station ID if not used yet
                if(pd.StationId == -1 || !IsStationIDUnique(pd.StationId))
                {
                    // A missing or already used station id takes the UniqueID, or the next free id above it.
                    pd.StationId = pd.UniqueID;
                    while (!IsStationIDUnique(pd.StationId))
                        pd.StationId++;
                }

                // Uses the possibly changed UniqueID as the key, so the caller's object carries
                // the id it is stored under.
                m_PointDataListToSearch.Add(pd.UniqueID, pd); 
            }
        }

        private bool IsStationIDUnique(int stationID)
        {
            bool isUnique = true;
            lock (m_LockPointList)
            {
                foreach (PointData pt in m_PointDataListToSearch.Values)
                {
                    if (stationID == pt.StationId)
                        return false;
                }
            }
            return isUnique;
        }

        /// <summary>
        /// Uses the highest stored id, not the previous counter value, so an empty list hands out
        /// 1, and ids freed by Remove below the maximum are not reused.
        /// </summary>
        private void IncreaseUniqueIDCounter()
        {
            int maxIDAct = 0;
            lock (m_LockPointList)
            {
                foreach (PointData pt in m_PointDataListToSearch.Values)
                {
                    if (pt.UniqueID > maxIDAct)
                        maxIDAct = pt.UniqueID;
                }
            }

            // Stops before Int32.MaxValue is reached and throws instead of wrapping.
            if (maxIDAct + 1 < Int32.MaxValue)
                m_UniqueIDCounter = maxIDAct + 1;
            else
                throw new InvalidOperationException("Range for unique Point IDs is utilised!");
        }

		/// <summary>
		/// Removes by UniqueID only; an id that is not in the list leaves the list unchanged.
		/// </summary>
		public void Remove(StationData sd)
		{
			lock(m_LockPointList)
			{
				m_PointDataListToSearch.Remove(sd.UniqueID);
			}
		}

        public int Count
        {
            get
            {
                int c;
                lock (m_LockPointList)
                {
                    c = m_PointDataListToSearch.Count;
                }

                return c;
            }
        }

		public bool ContainsKey(int key)
		{
            bool ret;
            lock (m_LockPointList)  
            {
                ret = m_PointDataListToSearch.ContainsKey(key);
            }
            return ret;
		}

        public bool ContainsOwnerStationName(string ownerStationName)
        {
            lock (m_LockPointList)
            {
                foreach (PointData pd in m_PointDataListToSearch.Values)
                {
                    if (pd.PointNameWithOwnerConfig == ownerStationName)
                        return true;
                }
            }

            return false;
        }

		/// <summary>
		/// Returns the dictionary's own key view, not a copy, so it follows later changes;
		/// CloneKeys returns a copy instead.
		/// </summary>
		public Dictionary<int,PointData>.KeyCollection Keys
		{
			get
			{
                Dictionary<int, PointData>.KeyCollection k;
                lock (m_LockPointList)
                {
                    k = m_PointDataListToSearch.Keys;
                }
                return k;
			}
		}

		public Dictionary<int,PointData>.ValueCollection Values
		{
			get
			{
				Dictionary<int,PointData>.ValueCollection vc;
				lock(m_LockPointList)
				{
					vc = m_PointDataListToSearch.Values;
				}
				return vc;
			}
		}

		public void Clear()
		{
			lock(m_LockPointList)
			{
				m_PointDataListToSearch.Clear();
			}
		}

		public int[] CloneKeys()
		{
			lock(m_LockPointList)
			{
				int[] l = new int[m_PointDataListToSearch.Keys.Count];
				m_PointDataListToSearch.Keys.CopyTo(l, 0);
				return l;
			}
		}

        /// <summary>
        /// Copies the values under the lock, so callers can enumerate them while the list is
        /// changed, or while they hold another list's lock.
        /// </summary>
        private List<PointData> SnapshotValues()
        {
            lock (m_LockPointList)
            {
                return new List<PointData>(m_PointDataListToSearch.Values);
            }
        }

        public override object Clone()
        {
            PointDataList pl = new PointDataList(this);
            return pl;
        }

        /// <summary>
        /// Takes the source's points through its snapshot, then replaces all of this list's points
        /// with clones under their existing ids, bypassing Add so that no id is renumbered.
        /// </summary>
        public override void CopyFrom(IProperties source)
        {
            base.CopyFrom(source);

            PointDataList s = (PointDataList)source;
 
            lock(m_LockPointList)
            {
				m_PointDataListToSearch.Clear();

				foreach(PointData pt in s.SnapshotValues())
				{
					PointData src = (PointData)pt.Clone();
                    m_PointDataListToSearch.Add(src.UniqueID, src);
				}
            }
        }

        public override void Write(IPropertyKey key)
        {
            base.Write(key);

			// Existing subkeys are deleted first, so points that were removed from the list do not
			// stay behind in storage.
			IPropertyKey rk = key.Open(PointDataList.TYPE);
			string[] sk = rk.GetSubKeyNames();
			for(int i = 0; i<sk.Length; i++)
			{
				rk.Delete(sk[i]);
			}

            lock(m_LockPointList)
			{
				foreach(PointData pt in m_PointDataListToSearch.Values)
				{
                    // Subkey names look like "5 (PT1)" for UniqueID 5 and station code PT1.
                    string	info = string.Format("{0} ({1})",
						pt.UniqueID.ToString(),
						pt.StationCode);

					IPropertyKey sub = rk.Open(info);
					pt.Write(sub);
					sub.Close();
				}
			}
            rk.Close();
        }

		public override void Read(IPropertyKey key)
		{
			base.Read(key);

			lock(m_LockPointList)
			{
				// Each point is read into a fresh PointData and stored through Add, so a missing
				// or repeated id in storage is given a new one.
				m_PointDataListToSearch.Clear();
				IPropertyKey rk = key.Open(PointDataList.TYPE);
				string[] sk = rk.GetSubKeyNames();
				for(int i = 0; i<sk.Length; i++)
				{
					IPropertyKey sub = rk.Open(sk[i]);
					PointData pt = new PointData();
					pt.Read(sub);
					this.Add(pt);
					sub.Close();
				}
				rk.Close();
			}
		}

		/// <summary>
		/// Does nothing when toCmp equals this list; otherwise takes its time and contents,
		/// persists them to key and posts an update message through the notify server.
		/// </summary>
		public void DoUpdateActions(INotifyServer nfSrv, IProperties toCmp, IPropertyKey key, DateTime modifiedTime)
		{
			if(!Equals(toCmp))
			{
				m_LastModificationTime = modifiedTime;
                CopyFrom(toCmp);
                Write(key);
				((IRemoteNotifyServer)nfSrv).PostMessage(new MProductPropertiesUpdate(this));
			}
		}

		public override bool Equals(object obj)
		{
			PointDataList pl = (PointDataList)obj;

			// Two lists are equal when they have the same count, the same set of ids in both
			// directions, and each pair of points is equal by PointData.Equals.
			if(Count != pl.Count)
				return false;

			foreach(PointData pt in pl.SnapshotValues())
			{
				if(!ContainsKey(pt.UniqueID))
					return false;
			}
			
            foreach (PointData pt2 in SnapshotValues())
            {
                if (!pl.ContainsKey(pt2.UniqueID))
                    return false;
                if (!pt2.Equals(pl[pt2.UniqueID]))
                    return false;
            }


			return true;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode ();
		}

		public void SendToDatabase()
		{
			// Does nothing when no log spooler instance exists.
			LogSpooler2 ls = LogSpooler2.GetInstance();
			if(ls != null)
			{
                string cnfName = AssemblyContext.GetProductString("ProductNameAbr");
                string pointlistName = AssemblyContext.GetResourceString("Framework","TableName_PointList");

				IPropertiesContainer container = new PropertiesContainer(cnfName + pointlistName);
				// Deletes every stored entry under this table name before each point is logged
				// again.
				ls.Delete(cnfName + pointlistName,FilterExpr.EVERYTHING, typeof(ReflectedPropertyLogItem<StationData>));

                lock (m_LockPointList)
                {
                    foreach (PointData pt in this.m_PointDataListToSearch.Values)
                    {
                        // Each point is placed in the container for a moment with its UniqueID as
                        // the configuration, logged as a change, then removed again.
                        container.Configuration = pt.UniqueID.ToString();
                        container.Add(pt);
                        ReflectedPropertyLogItem<StationData> item = new ReflectedPropertyLogItem<StationData>(pt);
                        ls.Change(item);
                        container.Remove(pt);
                    }
                }
            }
        }

		#region ISynchronize Members

        public void EvaluateSynchronizeResult(ISynchronize synchResult, INotifyServer notify, IPropertyKey key)
        {
            this.Synchronize(synchResult,notify,key);
        }

        public void ResetDecisivePart()
        {
            //do nothing because no modification and no crossed modification with other configurations allowed
        }
 
        /// <summary>
        /// Only a container identity resets the time to its minimum, which makes a later
        /// Synchronize adopt any list with a newer time.
        /// </summary>
        public void SetAsDecisivePart(IController decisivePart)
        {
            if (decisivePart.MyIdentity.IsContainer())
                m_LastModificationTime = DateTime.MinValue;
        }

		public void Synchronize(ISynchronize settingToSynch, INotifyServer notify, IPropertyKey key)
		{
			PointDataList plIdent = (PointDataList)settingToSynch;

			// Only a strictly later time on the other list triggers an update; with equal times
			// this list is kept.
			if(plIdent.m_LastModificationTime > m_LastModificationTime)
				DoUpdateActions(notify, plIdent,key,plIdent.m_LastModificationTime);
		}


		#endregion

		#region IProductStationDataProvider Members

		/// <summary>
		/// Looks up by UniqueID; GetProductStationDataByStationID below searches by station id
		/// instead and returns the first match.
		/// </summary>
		public StationData GetProductStationData(int uniqueStationID)
		{
            lock (m_LockPointList)
            {
                if (m_PointDataListToSearch.ContainsKey(uniqueStationID))
                    return m_PointDataListToSearch[uniqueStationID];
            }

            return null;
		}

        public StationData GetProductStationDataByStationID(int stationID)
        {
            lock (m_LockPointList)
            {
                foreach (PointData pt in m_PointDataListToSearch.Values)
                {
                    if (pt.StationId == stationID)
                        return pt;
                }
            }

            return null;
        }

        /// <summary>
        /// Adds new PointDatas or updates the coordinates of existing ones with the same owner station name
        /// </summary>
		public void AddNewProductStationData(IProductStationDataProvider newStationData)
		{
            lock (m_LockPointList)
            {
                PointDataList pds = (PointDataList)newStationData;
                foreach (PointData srcPt in pds.Values)
                {
                    // Clones each source point, so this list stores its own copies rather than the
                    // other list's objects.
                    PointData pt = (PointData)srcPt.Clone();
                    // A point whose owner-qualified name is new is added; an existing point only
                    // gets a clone of the new coordinates, and its other fields stay as they are.
                    if (ContainsOwnerStationName(pt.PointNameWithOwnerConfig) == false)
                    {
                        Add(pt);

                        //code corresponds to point name
                        pt.StationCode = pt.StationName;

                        // If another point already uses the station name as its code, the UniqueID
                        // text is tried next, then GetNextFreeStationCode repeatedly until no
                        // other point uses the code.
                        if (!IsCodeUnique(pt))
                        {
                            pt.StationCode = pt.UniqueID.ToString();
                            while (!IsCodeUnique(pt))
                            {
                                pt.StationCode = GetNextFreeStationCode(pt);
                            }
                        }
                    }
                    else // there is already a point that is owned by the site
                    {
                        PointData tmpPt = GetPointDataByOwnerStationName(pt.PointNameWithOwnerConfig);
                        tmpPt.Coordinates = pt.Coordinates.Clone();
                    }
                }
            }
		}

        /// <summary>
        /// Checks if a point is already available in this PointDataList
        /// The point name is checked according to the ownerConfigName_pointName criteria
        /// </summary>
        /// <param name="ownerConfiNameAndPointName">ownerconfi_pointName e.g. AA_PT1</param>
        /// <returns>true if allready available</returns>
        public bool IsPointAvailable(string ownerConfiNameAndPointName)
        {
            return ContainsOwnerStationName(ownerConfiNameAndPointName);
        }

        /// <summary>
        /// Compares against every other stored point and skips newPt's own id, since newPt is
        /// already in the list when this is called.
        /// </summary>
        private bool IsCodeUnique(PointData newPt)
        {
            bool isUnique = true;
            lock (m_LockPointList)
            {
                foreach (PointData pt in m_PointDataListToSearch.Values)
                {
                    if (newPt.UniqueID != pt.UniqueID)
                    {
                        if (newPt.StationCode == pt.StationCode)
                        {
                            isUnique = false;
                            break;
                        }
                    }
                }
            }
            return isUnique;
        }

        /// <summary>
        /// Increments the last character: a digit or '_' becomes 'A', and any other character moves
        /// to the next one. For the code "12", successive calls give "1A", then "1B".
        /// </summary>
        private string GetNextFreeStationCode(PointData newPt)
        {
            int currPosInCode = 1;
            string retVal = newPt.StationCode;
            int lenStationCode = newPt.StationCode.Length;
            char lastChar = newPt.StationCode[newPt.StationCode.Length - currPosInCode];
            for(; ((lastChar == 'Z')&&(currPosInCode < lenStationCode)) ;currPosInCode++,
                lastChar = newPt.StationCode[newPt.StationCode.Length - currPosInCode])
            {
                string str = newPt.UniqueID.ToString().Remove(lenStationCode);
                char newChar = str[str.Length - currPosInCode];
                retVal = retVal.Remove(lenStationCode - currPosInCode, 1);
                if (currPosInCode == 1)
                    retVal = retVal+newChar;
                else
                    retVal = retVal.Insert(lenStationCode - currPosInCode,newChar.ToString());
            }

            // Reached when every character checked from the end up to the first is 'Z', as for the
            // code "Z".
            if(lastChar == 'Z')
                throw new InvalidOperationException("Unique Station code cannot be created automatically anymore.");

            // The pattern matches any non-digit, so a failed match means lastChar is a digit.
            if(!System.Text.RegularExpressions.Regex.Match((lastChar.ToString()),"[^0-9]").Success || lastChar == '_')
                lastChar = 'A';
            else
                lastChar++;
            retVal = retVal.Remove(lenStationCode - currPosInCode,1);
            if(currPosInCode == 1)
                retVal = retVal+lastChar;
            else
                retVal = retVal.Insert(lenStationCode - currPosInCode,lastChar.ToString());

            return retVal;
        }

        #endregion
    }
}
