using System;
using System.IO;
using System.Reflection;

namespace Brimeto.IS.Base
{
	/// <summary>
	/// Loads module assemblies from the module directory and creates the object of the first
	/// public type in an assembly that implements a given interface.
	/// </summary>
	public class DllLoader
	{
		/// <summary>
		/// The directory the modules and their interface assemblies are installed in: the
		/// directory of the application.
		/// </summary>
		protected string ModuleDirectory
		{
			get { return AppDomain.CurrentDomain.BaseDirectory; }
		}

		/// <summary>
		/// Loads the assembly dllPath and creates an instance of the first public class in it
		/// that implements interfaceType.
		/// </summary>
		/// <param name="interfaceType">The interface looked for.</param>
		/// <param name="dllPath">The path of the assembly.</param>
		/// <returns>The instance, or null if the assembly cannot be loaded or has no such class.</returns>
		protected object Load(Type interfaceType, string dllPath)
		{
			Assembly assembly;
			try
			{
				assembly = Assembly.LoadFrom(dllPath);
			}
			catch (Exception)
			{
				return null;
			}

			foreach (Type type in assembly.GetExportedTypes())
			{
				if (type.IsClass && !type.IsAbstract && interfaceType.IsAssignableFrom(type))
					return Activator.CreateInstance(type);
			}
			return null;
		}

		/// <summary>
		/// Looks the interface name up in the cache of loaded interfaces.
		/// </summary>
		/// <param name="interfaceName">The interface name.</param>
		/// <param name="interfaceList">The cache: rows of name (column 0) and loaded object (column 1).</param>
		/// <returns>The loaded object, or null if the name is not in the cache.</returns>
		protected object LookForLoadedInterfaces(string interfaceName, Array interfaceList)
		{
			for (int i = 0; i < interfaceList.GetLength(0); i++)
			{
				if (interfaceName.Equals(interfaceList.GetValue(i, 0)))
					return interfaceList.GetValue(i, 1);
			}
			return null;
		}
	}
}
