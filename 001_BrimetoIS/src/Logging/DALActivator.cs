using System;
using System.Security;
using System.Runtime.Remoting;
using System.Net.Sockets;
using Brimeto.IS.Base;
using System.IO;
using Brimeto.IS.Base.XMLHandling;

namespace Brimeto.IS.Logging
{
  /// <summary>
  /// Knows how to create remoting proxy objects connecting to the database.
  /// </summary>
  public class DALActivator
  {
    private static IDAL m_DAL;
    private static string m_DbServerUri;

    ///<summary>
    /// Sets the DAL instance to use.
    /// </summary>
    /// <param name="dal">The DAL instance.</param>
    public static void SetInstance(IDAL dal) 
    {
      m_DAL = dal;
    }

    ///<summary>
    /// Returns a remotable DAL proxy.
    /// </summary>
    /// <param name="dbServerUri">Uri for database proxy.</param>
    /// <returns>A remotable DAL proxy.</returns>
    /// <exception cref="SecurityException">If creation of proxy failed.</exception>
    public static IDAL GetInstance(string dbServerUri) 
    {
      // Returns null for a null or empty URI instead of throwing.
      if ((dbServerUri == null) || (dbServerUri == string.Empty))
      {
        return null;
      }

      if (RemoteUri.IsLocalUri(dbServerUri))
      {
        dbServerUri = RemoteUri.MakeLocalhostUri(dbServerUri);
      }
      
      // Only the first call connects; the cached proxy is returned afterwards even if the URI
      // differs.
      if (m_DAL == null) 
      {
        m_DbServerUri = dbServerUri;
        m_DAL = ConnectToDAL();
      }      
      return m_DAL;
    }

    ///<summary>
    /// Returns a remotable DAL proxy.
    /// </summary>
    /// <returns>A remotable DAL proxy.</returns>
    /// <exception cref="SecurityException">If creation of proxy failed.</exception>
    public static IDAL SearchConfigFilesGetInstance() 
    {
      if (m_DAL == null)
      {
        if (m_DbServerUri == null)
        {
          string p = string.Empty;
          string f = string.Empty;
          ConfigFileReader reader = new ConfigFileReader();

          // check main config
          f = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;     
          if (File.Exists(f))
          {     
            p = reader.ReadValueFromNode(f, "appSettings", "DBServerURI");
          }
          // else check launcher app config
          if (p == string.Empty) // (nothing was found yet AND config is there)
          {
            f = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + AppDomain.CurrentDomain.FriendlyName;
            // Removes the last extension of the friendly name, so "App.exe" becomes "App" before
            // the suffix is appended. A name without a dot would make LastIndexOf return -1 and
            // Substring throw.
            f = f.Substring(0, f.LastIndexOf("."));
            f += "-Default.config";
            if (File.Exists(f))
            {
              p = reader.ReadValueFromNode(f, "appSettings", "DBServerURI");
            }
          }
          // else check all other default app configs in the app directory
          if (p == string.Empty) // (still nothing)
          {
            DirectoryInfo di = new DirectoryInfo(AppDomain.CurrentDomain.SetupInformation.ApplicationBase);
            // File order from GetFiles is not guaranteed, so which config wins among several is
            // not determined.
            foreach (FileInfo fi in di.GetFiles("*-Default.config"))
            {
              f = fi.FullName;
              p = reader.ReadValueFromNode(f, "appSettings", "DBServerURI");
              if (p != string.Empty) // finally...
              {
                break;
              }
            }
          }

          if (p != string.Empty)
          {
            m_DbServerUri = p;
          }
        }

        if (m_DbServerUri != null) 
        {
          m_DAL = ConnectToDAL();
        }
        else 
        {
          // Returns null when no configuration supplies a URI.
          return null;
        }
      }      
      return m_DAL;
    }

    ///<summary>
    /// Returns a remotable DAL proxy.
    /// </summary>
    /// <returns>A remotable DAL proxy.</returns>
    public static IDAL GetInstance() 
    {
      return m_DAL;
    }

    private static IDAL ConnectToDAL()
    {
      IDAL dal = null;

      try
      {
        // always connect to 'localhost' if uri points to a local machine.
        if (RemoteUri.IsLocalUri(m_DbServerUri))
        {
          // RemotingServices.Connect only creates a proxy; a server that cannot be reached shows
          // up on the first call, not here.
          dal = (IDAL)RemotingServices.Connect(typeof(IDAL), RemoteUri.MakeLocalhostUri(m_DbServerUri));
        }
        else
        {
          dal = (IDAL)RemotingServices.Connect(typeof(IDAL), m_DbServerUri);
        }
      }
      catch (SecurityException e)
      {
        throw new SecurityException("Failed creating DAL proxy.", e);
      }

      return dal;
    }

    /// <summary>
    /// Helpful property to determine wether the proxy is still connected to
    /// a valid remoting endpoint.
    /// </summary>
    public static bool Connected
    {
      // Probes the server by reading a property over the connection. Any exception other than a
      // socket or remoting error still propagates.
      get
      {
        if (m_DAL == null)
        {
          return false;
        }
        try 
        {
          // The data server might be down, hence this property will raise an exception.
          // To us this fact means 'not connected'
          string cs = m_DAL.ConnectionString;
          return true;
        }
        catch (SocketException){}
        catch (RemotingException){}
        return false;
      }
    }
  }
}
