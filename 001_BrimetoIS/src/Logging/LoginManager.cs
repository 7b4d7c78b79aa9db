using System;
using System.Runtime.Remoting;
using System.Net.Sockets;
using System.Data;
using System.Timers;

using Brimeto.IS.Base;
using Brimeto.IS.Base.Properties;

namespace Brimeto.IS.Logging
{
	/// <summary>
	/// This class provides methods for authenticating a username/password login against a table of logins
	///  held in a database.  When constructed it queries the database and caches the table of logins,
	///  which is refreshed when QueryDatabase() is called explicitly, when a positive update interval
  /// expires, or when a login is checked while the cached table is missing or empty.  This allows the
  /// database to be updated without necessarily shutting down and restarting all applications
  /// using the manager.
	/// </summary>
	public class LoginManager : IDisposable
	{
		/// <summary>
		/// Check a login against the database, returning the access level of the user found.
		/// </summary>
    public bool CheckLogin(string userName, string password, ref int accessLevel, ref bool dbMissing)
    {
      // Grants admin access without consulting the table or the emergency credentials, and leaves
      // dbMissing untouched.
      if (m_AuthenticationDisabled)
      {
        accessLevel = (int)LogAccess.LogAccessAdmin;
        return true;
      }

      // FIRST: make sure admin table exists
      if( m_AdminTable == null  ||  m_AdminTable.Rows.Count == 0 )
      {
        // if not, reattempt a query
        QueryDatabase();

        // if it still does not exist, then check special emergency credentials.
        // "Emergency user" will be put into registry, but initial values are defaulted to something never intended
        // to catch anybody off guard, since excessive use of it will not be possible for now.
        if( m_AdminTable == null  ||  m_AdminTable.Rows.Count == 0 )
        {
          // if proper emergency credentails can be determined
          IPropertyKey key = PropertyAdmin.OpenApp("EmergencyAccess");
          // Emergency credentials apply only when the table is still missing or empty after a
          // fresh query.
          if( key != null )
          {
            string sEmerUser   = (string)key.Read("Emergency User",     NODB_EMERGENCY_USER);
            string sEmerPasswd = (string)key.Read("Emergency Password", NODB_EMERGENCY_PASSWD);
            // Writing the values back leaves the defaults stored, so they can be edited in place
            // afterwards.
            key.Write("Emergency User",     sEmerUser);
            key.Write("Emergency Password", sEmerPasswd);
            key.Close();

            // ...and those credentials were entered...
            if( sEmerUser != ""  &&  userName == sEmerUser  &&  password == sEmerPasswd )
            {
              // then tell the client it is OK.
              accessLevel = (int)LogAccess.LogAccessAdmin;
              return true;
            }
          }

          // if we get here, then no emergency access or access entry.
          dbMissing = true;
          // dbMissing is only ever set to true here, so callers must clear it before calling.
          return false;
        }
      }

      // The first row whose name matches decides the result; later rows with the same name are
      // never checked.
      foreach( DataRow row in m_AdminTable.Rows )
      {
        LoginItem login = new LoginItem(row);

        // Only the stored name is lower-cased, so userName must already be lower case to match.
        if( userName == login.UserName.ToLower() )
        {
          if( password == login.Password)
          {
            accessLevel = login.AccessLevel;

            // found a valid entry
            return true;
          }
          else
          {
            // found the entry, but in valid password.  No access.
            return false;
          }
        }
      }
      
      //If we get to this point we were not able to find a password or a valid match
      return false;
    }

		/// <summary>
		/// Construct with IDAL.
		/// </summary>
		/// <param name="dal"></param>
		/// <param name="updateInterval">seconds</param>
		public LoginManager(IDAL dal, int updateInterval)
		{
			m_DAL = dal;

			// Seconds; 30 gives a timer period of 30000 ms. Zero or less means no timer, so
			// refreshes happen only on demand.
			m_UpdateInterval = updateInterval;

			// if a positive interval is set...
			if (m_UpdateInterval > 0)
			{
				// set up the periodic timer for automatic updating from the database
				m_UpdateTimer = new System.Timers.Timer(m_UpdateInterval * 1000);
				// Elapsed fires on a thread-pool thread, so QueryDatabase can run alongside
				// CheckLogin.
				m_UpdateTimer.Elapsed += new ElapsedEventHandler(OnUpdateAdminTable);
				m_UpdateTimer.Enabled = true;
			}

			QueryDatabase();
		}

    private void OnUpdateAdminTable(object source, ElapsedEventArgs e)
    {
      QueryDatabase();
    }

    public bool AuthenticationDisabled
    {
      get { return m_AuthenticationDisabled; }
      set { m_AuthenticationDisabled = value; }
    }
    
		/// <summary>
		/// Retrieve admin table from database.
		/// </summary>
		public void QueryDatabase()
		{
			// Shutdown, remoting and socket errors are dropped silently and any previously loaded
			// table stays in use; other errors are logged.
			try
			{
        if( m_DAL != null )
          m_AdminTable = m_DAL.RetrieveAll((new LoginItem()).TableName);

        // The default logins go to the spooler, not into m_AdminTable, so the table stays null
        // here.
        if( m_AdminTable == null )
        {
          // add default logins for the case where no DAL or database exists
          LogSpooler2 a = LogSpooler2.GetInstance();
          if( a != null )
          {
            a.Add( new LoginItem( "Guest", "", (int)LogAccess.LogAccessGuest ) );
            a.Add( new LoginItem( "User", "",  (int)LogAccess.LogAccessUser ) );
            a.Add( new LoginItem( "Admin", "", (int)LogAccess.LogAccessAdmin ) );
          }
        }
			}
      catch( DalShutdownException ) {}
      catch( RemotingException ) {}
      catch( SocketException ) {}
			catch( Exception ex )
			{
				EventLogger.Log(ex, true, "Login Manager updating admin table", Groups.Group_Framework, DateTime.UtcNow);
			}
		}
		#region IDisposable Members

		public void Dispose()
		{
			if (m_UpdateTimer != null)
			{
				m_UpdateTimer.Elapsed -= new ElapsedEventHandler(OnUpdateAdminTable);
				m_UpdateTimer.Dispose();
				m_UpdateTimer = null;
			}
		}

		#endregion

		//Constants
		private const string NODB_EMERGENCY_USER = "brimeto";
		private const string NODB_EMERGENCY_PASSWD = "brimeto";

		//Members
		private IDAL        m_DAL;
		private DataTable   m_AdminTable;
    private bool        m_AuthenticationDisabled;

    private System.Timers.Timer m_UpdateTimer;
    private readonly int m_UpdateInterval;
	}
}
