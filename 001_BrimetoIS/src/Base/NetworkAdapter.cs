/*
 * Builds a table of local network adapters from WMI in two passes. The first pass reads
 * Win32_NetworkAdapterConfiguration and keeps IP-enabled adapters with addresses, MAC and DHCP
 * flag, keyed by Index. The second pass reads Win32_NetworkAdapter and keeps only those adapters
 * that report no configuration error and have a connection id, then attaches that id.
 * FindLocalAdapter searches the finished table by MAC, and instances are created only inside
 * GetLocalAdapters.
 */
using System;
using System.Collections;
using System.Net;
using System.Management;
using System.Text;

namespace Brimeto.IS.Base
{
  [Serializable]
  public class NetworkAdapter
  {
    /// <summary>
    /// Reruns both WMI passes on every call. The MAC is compared by exact string equality, so it
    /// must match the text WMI returns, and null is returned when nothing matches.
    /// </summary>
    public static NetworkAdapter FindLocalAdapter(string macAddress)
    {
      Hashtable localAdapters = GetLocalAdapters();
      foreach (NetworkAdapter na in localAdapters.Values)
      {
        if (na.MacAddress == macAddress)
          return na;
      }
      return null;
    }

    /// <summary>
    /// Returns a Hashtable keyed by the boxed uint Index with NetworkAdapter values; adapters
    /// failing any check are left out, so the table may be empty.
    /// </summary>
    public static Hashtable GetLocalAdapters()
    {
      Hashtable adapterTable = new Hashtable();
      Hashtable finalTable = new Hashtable();

      ManagementClass mc;
      ManagementObjectCollection mnc;
      using (mc = new ManagementClass("Win32_NetworkAdapterConfiguration"))
      {
        using (mnc = mc.GetInstances())
        {
          foreach (ManagementObject m in mnc)
          {
            using (m)
            {
              // IP enabled?
              object isIPEnabled = m["IPEnabled"];
              // A missing or non-bool value is treated the same as false.
              if (!(isIPEnabled is bool && (bool)isIPEnabled))
                continue;

              // Only null-checked here; it is unboxed to bool when the adapter is built.
              object enabledObject = m["DHCPEnabled"];
              if (enabledObject == null)
                continue;

              // Skipping adapters without addresses guarantees at least one entry, which
              // AddressListString relies on.
              string[] ipAddresses = (string[])m["IPAddress"];
              if (ipAddresses == null || ipAddresses.Length < 1)
                continue;

              string macAddress = (string)m["MACAddress"];
              if (macAddress == null || macAddress == string.Empty)
                continue;

              object indexObject = m["Index"];
              if (indexObject == null)
                continue;

              // A later configuration with the same Index overwrites the earlier entry.
              adapterTable[(uint)indexObject] = new NetworkAdapter(ipAddresses, macAddress, (bool)enabledObject);
            }
          }
        }
      }
      using (mc = new ManagementClass("Win32_NetworkAdapter"))
      {
        using (mnc = mc.GetInstances())
        {
          foreach (ManagementObject m in mnc)
          {
            using (m)
            {
              object indexObject = m["Index"];
              if (indexObject == null)
                continue;

              // The Hashtable indexer yields null for an absent key, so adapters dropped by the
              // first pass are ignored here.
              if (adapterTable[(uint)indexObject] != null)
              {
                // have to see if the device is installed and working
                object errorCode = m["ConfigManagerErrorCode"];
                // A missing code or any nonzero value drops the adapter from the final table.
                if (errorCode == null || (uint)errorCode != 0)
                  continue;

                NetworkAdapter na = (NetworkAdapter)adapterTable[(uint)indexObject];

                // The NetConnectionID property is stored as the connection id.
                string connectionId = (string)m["NetConnectionID"];
                if (connectionId == null || connectionId == string.Empty)
                  continue;
                na.SetNetConnectionId(connectionId);
                // Only adapters that pass both passes reach finalTable; adapterTable is discarded.
                finalTable[(uint)indexObject] = na;
              }
            }
          }
        }
      }

      return finalTable;
    }

    /// <summary>
    /// The connection id stays null until the second pass calls SetNetConnectionId.
    /// </summary>
    private NetworkAdapter(string[] ipAddresses, string macAddress, bool dhcpEnabled)
    {
      m_IpAddresses = ipAddresses;
      m_MacAddress = macAddress;
      m_DhcpEnabled = dhcpEnabled;
    }

    private void SetNetConnectionId(string netConnectionId)
    {
      m_NetConnectionId = netConnectionId;
    }

    /// <summary>
    /// Appends every address but the last with ", " and then the last alone, so {"A","B","C"} gives
    /// "A, B, C" with no trailing separator.
    /// </summary>
    private string AddressListString
    {
      get
      {
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < m_IpAddresses.Length - 1; i++)
        {
          sb.Append(m_IpAddresses[i]);
          sb.Append(", ");
        }

        sb.Append(m_IpAddresses[m_IpAddresses.Length - 1]);

        return sb.ToString();
      }
    }

    public bool DhcpEnabled
    {
      get { return m_DhcpEnabled; }
    }

    /// <summary>
    /// Parses into a new array on every read; if any string fails to parse, the whole result is
    /// null rather than partial.
    /// </summary>
    public IPAddress[] IpAddresses
    {
      get
      {
        try
        {
          IPAddress[] addressList = new IPAddress[m_IpAddresses.Length];
          for (int i = 0; i < m_IpAddresses.Length; i++)
            addressList[i] = IPAddress.Parse(m_IpAddresses[i]);

          return addressList;
        }
        catch (Exception)
        {
          return null;
        }
      }
    }

    public string NetConnectionId
    {
      get { return m_NetConnectionId; }
    }

    public string MacAddress
    {
      get { return m_MacAddress; }
    }

    /// <summary>
    /// Produces four lines: connection id, joined addresses, MAC, and "DHCP: " followed by True or
    /// False.
    /// </summary>
    public override string ToString()
    {
      StringBuilder s = new StringBuilder(m_NetConnectionId);
      s.Append("\n");
      s.Append(AddressListString);
      s.Append("\n");
      s.Append(m_MacAddress);
      s.Append("\nDHCP: ");
      s.Append(m_DhcpEnabled);
      return s.ToString();
    }

    private bool m_DhcpEnabled;                        // if this adapter uses dhcp
    private string[] m_IpAddresses;                    // the list of ip addresses
    private string m_NetConnectionId;                  // Network Connection Id (the name)
    private string m_MacAddress;                       // the mac address
  }
}
