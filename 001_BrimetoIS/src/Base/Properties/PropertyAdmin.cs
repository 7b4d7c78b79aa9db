namespace Brimeto.IS.Base.Properties
{
	using System;
	using System.Reflection;
	using Microsoft.Win32;

	///	<summary>
	///	Opens the keys of the property store, the registry: the TDE-wide settings under
	///	HKEY_LOCAL_MACHINE\SOFTWARE\Brimeto\TDE, shared by all programs (the watchdog service and
	///	its UI), and the settings of the running application under SOFTWARE\Brimeto\&lt;application&gt;
	///	of HKEY_LOCAL_MACHINE, or of HKEY_CURRENT_USER after SetRootLocation(true).
	///	</summary>
	public static class PropertyAdmin
	{
		#region Fields
		/// <summary>
		/// Key of the company below the hive.
		/// </summary>
		private const string BRIMETO_ROOT = @"SOFTWARE\Brimeto";
		/// <summary>
		/// True when the application settings live under HKEY_CURRENT_USER.
		/// </summary>
		private static bool m_UserRoot = false;
		#endregion

		#region Properties
		///	<summary>
		///	Path of the TDE-wide settings below HKEY_LOCAL_MACHINE.
		///	</summary>
		public static string TDERoot
		{
			get { return BRIMETO_ROOT + KeySeparator + "TDE"; }
		}
		///	<summary>
		///	Separates the levels of a key path.
		///	</summary>
		public static string KeySeparator
		{
			get { return @"\"; }
		}
		///	<summary>
		///	Joins two parts of a name into one key name.
		///	</summary>
		public static string KeyDelimiter
		{
			get { return "_"; }
		}
		/// <summary>
		/// Path of the settings of the running application below its hive: the company key and the
		/// name of the program's entry assembly (or of the process).
		/// </summary>
		private static string AppRoot
		{
			get
			{
				Assembly entry = Assembly.GetEntryAssembly ();
				string name = entry != null ? entry.GetName ().Name : AppDomain.CurrentDomain.FriendlyName;
				return BRIMETO_ROOT + KeySeparator + name;
			}
		}
		#endregion

		#region Functions
		///	<summary>
		///	Chooses the hive of the application settings.
		///	</summary>
		///	<param name="userRoot">True: HKEY_CURRENT_USER; false (the default): HKEY_LOCAL_MACHINE.</param>
		public static void SetRootLocation (bool userRoot)
		{
			m_UserRoot = userRoot;
		}
		///	<summary>
		///	Opens a key of the TDE-wide settings; missing keys are created.
		///	</summary>
		///	<param name="path">Path below the TDE root; may hold several levels.</param>
		public static IPropertyKey OpenTDE (string path)
		{
			return PropertyKeyBrimeto.Open (Registry.LocalMachine, TDERoot + KeySeparator + path);
		}
		///	<summary>
		///	Opens a key of the settings of the running application; missing keys are created.
		///	</summary>
		///	<param name="path">Path below the application root; may hold several levels.</param>
		public static IPropertyKey OpenApp (string path)
		{
			RegistryKey hive = m_UserRoot ? Registry.CurrentUser : Registry.LocalMachine;
			return PropertyKeyBrimeto.Open (hive, AppRoot + KeySeparator + path);
		}
		#endregion
	}
}
