using System;
using System.Collections;
using Brimeto.IS.Base.GlobalStringTables.Base.Messages;
using Brimeto.IS.Base.Notifier;

namespace Brimeto.IS.Base.Messages
{
	/// <summary>
	/// Zusätzliche Informationen zur Kommunikation hinzufügen
	/// </summary>
	[Serializable()] public abstract class MBaseMessage : INotifyMessage, ICloneable
    {
        /// <summary>
        /// Gibt eine Kopie des aktuellen Objektes zurück
        /// </summary>
        /// <returns>Kopie des aktuellen Objektes</returns>
        public abstract object Clone();
     
        /// <summary>
        /// Gets the names of all users and creators this message traveled
        /// </summary>
        /// <value>List of client names</value>
        public IList TraceRouteList
        {
            get { return m_TraceRouteList; }
            // The setter does not replace the list. It appends each element of value, so setting
            // the property twice accumulates entries, and a null value throws.
            set 
            {
                // add each element from given collection
                foreach (object element in value)
                    AddRouteEntry(element);
            }
        }

        // list of all client and serviceprovider uris thathis message was sent to
        private ArrayList m_TraceRouteList = new ArrayList();

        /// <summary>
        /// Konstruktor
        /// </summary>
        public MBaseMessage()
        {
        }

        /// <summary>
        /// Konstruktor der dieselben Werte wie baseSource verwendet
        /// </summary>
        /// <param name="baseSource">Zu kopierendes Obejkt</param>
        public MBaseMessage(INotifyMessage baseSource)
        {
            // copy the tracelist
            TraceRouteList = baseSource.TraceRouteList;
        }

        /// <summary>
        /// Adds a new entry to the TraceRouteList
        /// </summary>
        /// <param name="entry">User name to add</param>
        public void AddRouteEntry(object entry)
        {
            // A NotSupportedException from Add is swallowed, so in that case the entry is silently
            // not recorded.
            try
            {
                m_TraceRouteList.Add(entry);
            }
            catch (NotSupportedException)
            {
                // do nothing
            }
        }

        /// <summary>
        /// Determines whether this message has been delivered to uri
        /// </summary>
        /// <param name="uriToCheck">Uri to check</param>
        /// <param name="additionalClientUri">Additional Uri of the Client.</param>
        /// <returns>True if message has been delivered to the uri</returns>
        /// <remarks>
        /// parameter Uri is necessary only if the current object is a service provider that is configured 
        /// to explicitly deliver messages to the client. This parameter contains the Uri of the client.
        /// </remarks>
        public bool HasBeenDeliveredTo(string uriToCheck, string additionalClientUri)
        {
            // A list with zero or one entry always counts as not delivered, even if that single
            // entry equals uriToCheck.
            if (m_TraceRouteList.Count <= 1)
			{
                return false;
			}

            if (m_TraceRouteList.Contains(uriToCheck))
			{
                return true;
			}

           if (additionalClientUri != null)
            {
                // The client URI is reduced through NotifyProxy.DisassembleClientUri before the
                // lookup, because the list holds the reduced form.
                string strippedClientUri = Brimeto.IS.Base.Notifier.Internal.NotifyProxy.DisassembleClientUri(additionalClientUri);
                if (m_TraceRouteList.Contains(strippedClientUri))
                {
                    return true;
                }
            }
            return false;            
        }

		/// <summary>
		/// Name des Nachrichtentyps
		/// </summary>
        /// <value>Name des MassageTyps als string</value>
        /// <remarks>Muss für jede neue Nachricht neu implementiert werden</remarks>
		public virtual string MessageName
		{
            get
            {
                return "MBaseMessage";
            }
		}
    } // class MBaseMessage
} // namespace Brimeto.IS.Base.Messages
