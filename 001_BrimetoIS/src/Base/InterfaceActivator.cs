using System;
using System.Reflection;
using System.Collections;
using System.IO;
using System.Runtime.Remoting;

using Brimeto.IS.GlobalStringTables; 

namespace Brimeto.IS.Base 
{
	/// <summary>
	/// Locates and loads the module interface assemblies.
	/// </summary>
	public class InterfaceActivator : DllLoader
	{
		/// <summary>
		/// The cache is static and shared by all instances, with room for 100 entries: column 0
		/// holds the interface name and column 1 the loaded factory.
		/// </summary>
		private static Array m_InterfaceListProp = Array.CreateInstance(typeof(System.Object), 100, 2);
		/// <summary>
		/// The counter is static too and is the next free row; it only grows, and a 101st distinct
		/// cached interface makes SetValue throw.
		/// </summary>
		private static int m_ArchiveInterfaceCounterProp = 0;
		private int ArchiveInterfaceCounterProp
		{
			get { return m_ArchiveInterfaceCounterProp;  }
			set {  m_ArchiveInterfaceCounterProp = value; }
		}
		/// <summary>
		/// Holds the lists of activators that are already created
		/// </summary>
		private Array InterfaceListProp
		{
			get { return m_InterfaceListProp; }
			set {  m_InterfaceListProp = value; }
		}

		/// <summary>
		/// Default constructor
		/// </summary>
		public InterfaceActivator()
		{
		}

		/// <summary>
		/// Load the portion of the modules dictionary containing the interface
		/// dlls
		/// </summary>
		/// <returns>the size of the array containing the interface dlls</returns> 
		private int SearchDlls()
		{					
			string[] fileEntries;
			// This pattern is not the one the other lookups use, so the count can differ from the
			// files they load.
			fileEntries = Directory.GetFiles(ModuleDirectory,"**.Interface.dll");
			return fileEntries.Length;			
		} //end SearchDlls()

		private Type GetModuleTypeFromAssembly(string typeName)
		{
			ArrayList modules = this.GetModuleInfo();
			foreach (ModuleInterfaceInfo module in modules)
			{		
				if(module.Name == typeName)
					return module.ModuleInterface;						
			}
			return null;
		}
		
		/// <summary>
		/// Search all the interface assemblies and load the assemblies
		/// that supports IModuleInfo interface.				
		/// </summary>
		/// <returns>The module info information array</returns>
		private ArrayList GetModuleInfo()
		{
			ArrayList moduleInfoList = new ArrayList();			
			string[] fileEntries = Directory.GetFiles(ModuleDirectory,"*.Interface.dll");
			
			for(int i=0;i<fileEntries.Length;i++)
			{
				//load all the interface descriptor assemblies
				IModuleInfo modInfo = (IModuleInfo)Load(typeof(IModuleInfo),fileEntries[i]);
				if (modInfo != null)
				{							
					ModuleInterfaceInfo modIntInfo = new ModuleInterfaceInfo(modInfo);
					if (modIntInfo != null)
					{
						modIntInfo.DllName = fileEntries[i];
						moduleInfoList.Add(modIntInfo);
					}
				}
			}
			return moduleInfoList;
		} //end GetModuleInfo()

		private ModuleInterfaceInfo GetModuleInfoFromAssembly(string moduleInterface)
		{
			string[] fileEntries = Directory.GetFiles(ModuleDirectory,"*.Interface.dll");
			ModuleInterfaceInfo intInfo = null;
			for(int i=0;i<fileEntries.Length;i++)
			{
				//load all the interface descriptor assemblies
				IModuleInfo modInfo = (IModuleInfo)Load(typeof(IModuleInfo), fileEntries[i]);
				if (modInfo != null)
				{
					if (modInfo !=null)
					{
						
						// Returns the first library whose interface name matches exactly; later
						// matches are ignored and null means none matched.
						if (moduleInterface.Equals(modInfo.Interface.ToString()))
						{
							return new ModuleInterfaceInfo(modInfo);
						}
					}		
				}
			}
			return intInfo;
		}

		/// <summary>
		/// Return the ModuleInfo structure based on the Interface name provided
		/// </summary>
		/// <param name="moduleInterfaceName"></param>
		/// <returns> ModuleInfo structure </returns>
		public static ModuleInterfaceInfo GetModuleInfo(string moduleInterfaceName)
		{					
			InterfaceActivator IAct = new InterfaceActivator();
			return IAct.GetModuleInfoFromAssembly(moduleInterfaceName);
		}

		/// <summary>
		/// Search the Interface for the module types
		/// </summary>
		/// <param name="typeName"></param>
		/// <returns> Module's TYpe</returns>
        public static Type GetModuleType(string typeName)
        {
			InterfaceActivator IAct = new InterfaceActivator();
			return IAct.GetModuleTypeFromAssembly(typeName);
		}

		/// <summary>
		/// List all the ModuleInfo structures
		/// </summary>
		/// <returns> Array with all ModuleInfo structures </returns>
		public static ModuleInterfaceInfo[] GetInterfaces()
		{
			InterfaceActivator IAct = new InterfaceActivator();
			ArrayList moduleList = IAct.GetModuleInfo(); 
			if (moduleList == null)
				return null;
			ModuleInterfaceInfo[] moduleResult = new ModuleInterfaceInfo[moduleList.Count];
			moduleList.CopyTo(moduleResult);
			return moduleResult;
		}

		/// <summary>
		/// Returns a concrete IPropertyFactory that provides instances of IProperty
		/// The interface siganture must match the one provide in the input parameter
		/// Once it finds the matching module it records it in the list of loaded
		/// interfaces to save some search on upcoming requests
		/// </summary>
		/// <param name="moduleInterfaceName"></param>
		/// <returns></returns> 
		private IPropertyFactory GetPropertyFromAssembly(string moduleInterfaceName)
		{								
			//run through the interface dlls	
			string[] fileEntries = Directory.GetFiles(ModuleDirectory,"*.Interface.dll");								
			IPropertyFactory propInterface = null;
			//look thru the list of interfaces that have already been loaded
			IPropertyFactory propertyFactory = (IPropertyFactory)LookForLoadedInterfaces(moduleInterfaceName, InterfaceListProp);
			if(propertyFactory != null)
					return (propertyFactory); 	// return factory,,, so we don't waster CPU and time looking for it
			
			for(int i=0;i<fileEntries.Length;i++)
			{
				propInterface = null;
				propInterface = (IPropertyFactory)Load(typeof(IPropertyFactory),fileEntries[i]);													
					
				if (propInterface != null)
				{									
					if (moduleInterfaceName.Equals(propInterface.GetInterface().ToString()))
					{
						//remember it in the list of loaded interfaces
						InterfaceListProp.SetValue(moduleInterfaceName, ArchiveInterfaceCounterProp, 0);
						InterfaceListProp.SetValue(propInterface, ArchiveInterfaceCounterProp, 1);
						ArchiveInterfaceCounterProp += 1;
						return propInterface;				
					}
				}	
			}
			return null;
		}

		/// <summary>
		/// Return a concrete IPropertyFactory that provides instances of IProperties
		/// The interface signature must match the one provide in the input
		/// </summary>
		/// <param name="moduleInterfaceName"></param>
		/// <returns></returns>
		public static IPropertyFactory GetPropertyFactory(string moduleInterfaceName)
		{					
			InterfaceActivator IAct = new InterfaceActivator();
			return IAct.GetPropertyFromAssembly(moduleInterfaceName);
		}
    }
}
