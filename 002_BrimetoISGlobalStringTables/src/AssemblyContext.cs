using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Permissions;
using System.Collections.Generic;
using System.Globalization;

namespace Brimeto.IS.GlobalStringTables
{
	/// <summary>
	/// Contains a set of static methods that describes accessors for routing
	/// requests for assets to other assemblies that can support the
	/// given request.
	/// </summary>
	public class AssemblyContext
	{
		private static ResourceManager m_GraphicResources;


		/// <summary>
		/// Creates a new instance of the AssemblyContext class.
		/// </summary>
		private AssemblyContext()
		{
		}

		/// <summary>
		/// Gets the ResourceManager accessor for the main dictionaries.
		/// </summary>
		public static ResourceManager GraphicManager
		{
			get
			{
				// The lazy creation is not locked, so two threads may each build a manager at
				// first use; either one serves the same resources.
				if (m_GraphicResources == null)
				{
					m_GraphicResources = new ResourceManager("Brimeto.IS.GlobalStringTables.Product", typeof(AssemblyContext).Assembly);
				}
				return m_GraphicResources;
			}
		}

		/// <summary>
		/// Retrieves the ResourceManager object for a specified Resources
		/// class.
		/// </summary>
		/// <param name="tableName">
		/// The name of the string table to be loaded
		/// </param>
		/// <returns>
		/// A resource manager that can be used to extract global message
		/// strings from the given string table.
		/// </returns>
		public static ResourceManager StringResources(string tableName)
		{
			ResourceManager rscMgr;

			// m_ResourceManagers is never filled here, so each call for a table not already in it
			// builds a new ResourceManager.
			if (m_ResourceManagers.ContainsKey(tableName))
			{
				rscMgr = m_ResourceManagers[tableName];
			}
			else
			{
				rscMgr = new ResourceManager(tableName, typeof(AssemblyContext).Assembly);
			}
			return rscMgr;
		}


		private static Dictionary<string, ResourceManager> m_ResourceManagers = new Dictionary<string, ResourceManager>();

		private static string GetTableNameForGroup(string group)
		{
			switch (group)
			{
				case "Errors":
					return "Brimeto.IS.GlobalStringTables.Errors";
				case "Informations":
					return "Brimeto.IS.GlobalStringTables.Informations";
				case "Communication":
					return "Brimeto.IS.GlobalStringTables.Communication";
				case "Framework":
					return "Brimeto.IS.GlobalStringTables.Framework";
				case "NavigationInfo":
					return "Brimeto.IS.GlobalStringTables.NavigationInfo";
				case "Processing":
					return "Brimeto.IS.GlobalStringTables.Processing";
				case "RealtimeOutput":
					return "Brimeto.IS.GlobalStringTables.RealtimeOutput";
				case "Receiver":
					return "Brimeto.IS.GlobalStringTables.Receiver";
				case "Reporting":
					return "Brimeto.IS.GlobalStringTables.Reporting";
				case "Storage":
					return "Brimeto.IS.GlobalStringTables.Storage";
				case "Tools":
					return "Brimeto.IS.GlobalStringTables.Tools";
				case "Validation":
					return "Brimeto.IS.GlobalStringTables.Validation";
				case "Position":
					return "Brimeto.IS.GlobalStringTables.Position";
				case "Decoder":
					return "Brimeto.IS.GlobalStringTables.Decoder";
				case "Warnings":
					return "Brimeto.IS.GlobalStringTables.Warnings";
				case "Product":
					return "Brimeto.IS.GlobalStringTables.Product";
				case "NMEAReceiver":
					return "Brimeto.IS.GlobalStringTables.NMEAReceiver";
				case "TotalStationReceiver":
					return "Brimeto.IS.GlobalStringTables.TotalStationReceiver";
				case "Protection":
					return "Brimeto.IS.GlobalStringTables.Protection";
				default:
					throw new System.ArgumentException("Cannot find global string tables for group " + group.ToString(), "group");
			}
		}

		/// <summary>
		/// Retrieves a string resource from a global string table group.
		/// </summary>
		/// <param name="groupName">The name of the string table group.</param>
		/// <param name="key">The name of the string resource.</param>
		/// <returns>
		/// The associated string resource if present. If not, then a string message for
		/// the missing resource is returned.
		/// </returns>
		public static string GetResourceString(string groupName, string key)
		{
			string tableName = GetTableNameForGroup(groupName);
			// GetTableNameForGroup throws ArgumentException for an unknown group and never returns
			// an empty name, so this check only catches a null or empty key.
			if (string.IsNullOrEmpty(tableName) || string.IsNullOrEmpty(key))
			{
				return "Error retrieving string resource.";
			}
			// Product strings go through the plug-in first, so a missing key returns "****"
			// instead of the "missing from" message below.
			if (tableName == "Brimeto.IS.GlobalStringTables.Product")
			{
				return GetProductString(key);
			}
			string valueStr = GetResourceStringOrNull(groupName, key);
			if (valueStr == null)
				valueStr = string.Format("String resource {0} missing from {1}", key, tableName);

			return valueStr;
		}
		private static string GetResourceStringOrNull(string groupName, string key)
		{
			string tableName = GetTableNameForGroup(groupName);
			if (string.IsNullOrEmpty(tableName) || string.IsNullOrEmpty(key))
			{
				return null;
			}
			ResourceManager rscMgr = StringResources(tableName);

			string valueStr = rscMgr.GetString(key, CultureInfo.CurrentUICulture);
            // The Framework table is the shared fallback for every other group; the groupName
            // check stops the recursion after one extra lookup, so a key missing from both tables
            // yields null.
            if (valueStr == null && groupName != "Framework") // Try with framework strings if not found now
                valueStr = GetResourceStringOrNull("Framework", key);

			return valueStr;
		}

		/// <summary>
		/// Retrieves and formats a string resource from a global string table group.
		/// </summary>
		/// <param name="groupName">The name of the string table group.</param>
		/// <param name="key">The name of the string resource to look up.</param>
		/// <param name="paramList">
		/// An array of length 0+ that identifies the number of formatting paramters required 
		/// in the format string. For example, a format string with parameters 
		/// <c>{0}</c>, <c>{1}</c> and <c>{2}</c> requires a string array parameter of length
		/// three. If formatting fails, an error message is returned instead.
		/// </param>
		/// <returns>
		/// The format string returned will include all parameter insertions defined in the
		/// formatting expression.
		/// </returns>
		public static string GetFormattedResourceString(string groupName, string key,
			string[] paramList)
		{
			string valueStr = GetResourceStringOrNull(groupName, key);
			string formattedResourceStr = null;

			// A missing key yields the same "missing from" text that GetResourceString builds, but
			// the parameters are not applied to it.
			if (valueStr == null)
			{
				string tableName = GetTableNameForGroup(groupName);
				formattedResourceStr = string.Format("String resource {0} missing from {1}", key, tableName);
			}
			else
			{
				try
				{
					// String.Format throws FormatException when the resource holds more
					// placeholders than paramList supplies, for example "{0} of {1}" with one
					// element; extra elements are ignored.
					formattedResourceStr = String.Format(valueStr, paramList);
				}
				catch (Exception ex)
				{
					// The exception is folded into the returned text instead of being rethrown, so
					// callers always receive a string.
					formattedResourceStr = string.Format("Error formatting string resource '{0}'with {1} parameter(s)",
						valueStr, paramList == null ? 0 : paramList.Length);
					formattedResourceStr += ". Exception Message: " + ex.Message + ". Stack trace: " + ex.StackTrace;				
				}
			}
			return formattedResourceStr;
		}

		/// <summary>
		/// Retrieves an icon resource from a string table group.
		/// </summary>
		/// <param name="groupName">The name of the string table group.</param>
		/// <param name="key">The name of icon resource.</param>
		/// <returns>
		/// Always null.
		/// </returns>
		public static Icon GetIcon(string groupName, string key)
		{
			return null;
		}

		/// <summary>
		/// Retrieves an Image resource from a string table group.
		/// </summary>
		/// <param name="groupName">The name of the string table group.</param>
		/// <param name="key">The name of Image resource.</param>
		/// <returns>
		/// Always null.
		/// </returns>
		public static Image GetImage(string groupName, string key)
		{
			return null;
		}

        private static IProductInfo ProductInfo
        {
            get
            {
                // A null result is not remembered, so when the plug-in is absent every access
                // tries the assembly load again.
                if (mProductInfo == null)
                {
                    mProductInfo = LoadProductInfo();
                }

                return mProductInfo;
            }
        }

		/// <summary>
		/// Loads a product string
		/// </summary>
		/// <param name="key">The string key</param>
		/// <returns>The product string from a product-specific dll if it exists, otherwise from the generic string table</returns>
        public static string GetProductString(string key)
        {
            string valueStr = null;
            // Reading ProductInfo triggers the one-time plug-in load; later lines use mProductInfo
            // directly because it has been set by then.
            if (ProductInfo != null)
            {
                valueStr = mProductInfo.GetProductString(key);
                if (valueStr != null)
                    return valueStr;
            }
            // Load default string
            valueStr = GetResourceStringOrNull("Product", key);
            if (valueStr != null)
                return valueStr;
            return "****";
        }

		/// <summary>
		/// Loads a product icon
		/// </summary>
		/// <param name="key">The icon key</param>
		/// <returns>The product icon from a product-specific dll if it exists, otherwise from the generic icon table</returns>
        public static Icon GetProductIcon(string key)
        {
            Icon productIcon;
            if (ProductInfo != null)
            {
                productIcon = mProductInfo.GetProductIcon(key);
                if (productIcon != null)
                    return productIcon;
            }

            // Load from Product.resx (images are part of global string table)
            productIcon = (Icon)GraphicManager.GetObject(key);
            if (productIcon != null)
                return productIcon;
            // Load default icon
            return (Icon)GraphicManager.GetObject("ProductIcon");
        }

		/// <summary>
		/// Loads a product icon
		/// </summary>
		/// <param name="key">The icon key</param>
		/// <param name="size">The icon size</param>
		/// <returns>The product icon from a product-specific dll if it exists, otherwise from the generic icon table</returns>
        public static Icon GetProductIcon(string key, int size)
        {
            Icon productIcon;
            if (ProductInfo != null)
            {
                productIcon = mProductInfo.GetProductIcon(key, size);
                if (productIcon != null)
                    return productIcon;
            }

            // Load from Product.resx (images are part of global string table)
            productIcon = (Icon)GraphicManager.GetObject(key);
            // The Icon(Icon, int, int) constructor picks the closest-sized image from the source
            // icon, e.g. 32 for a request of 32x32 from a multi-size icon.
            if (productIcon != null)
                return new Icon(productIcon, size, size);
            // Load default icon
			return new Icon((Icon)GraphicManager.GetObject("ProductIcon"), size, size);
        }

		/// <summary>
		/// Loads a product image
		/// </summary>
		/// <param name="key">The image key</param>
		/// <returns>The product image from a product-specific dll if it exists, otherwise from the generic icon table</returns>
        public static Image GetProductImage(string key)
        {
            Image productImage;
            if (ProductInfo != null)
            {
                productImage = mProductInfo.GetProductImage(key);
                if (productImage != null)
                    return productImage;
            }

            // Load from Product.resx (images are part of global string table)
            productImage = (Image)GraphicManager.GetObject(key);

            if (productImage != null)
                return productImage;
            // Load default image
            return (Image)GraphicManager.GetObject("ProductImage");
        }

		/// <summary>
		/// Property to read the product number to be protected.
		/// </summary>
        public static int GetProtectionProduct()
        {
            // -1 signals that no product library is present.
            int protProduct = -1;
            if (ProductInfo != null)
            {
                protProduct = mProductInfo.GetProtectionProduct();
            }
            return protProduct;
        }

        /// <summary>
        /// Returns the product properties provided by the product-specific library, or null if there is none.
        /// </summary>
        public static object GetProductProperties()
        {
            object productInfo = null;
            if (ProductInfo != null)
            {
                productInfo = mProductInfo.GetProductProperties();
            }
            return productInfo;
        }

		/// <summary>
		/// Returns the order number of the product. This is not the
		/// version number, for older products, there is not version number at all.
		/// </summary>
		public static string GetProductOrderNumber()
		{
			// Without the plug-in this returns an empty string rather than null.
			string productNumber = string.Empty;
			if (ProductInfo != null)
			{
				productNumber = mProductInfo.GetProductOrderNumber();
			}
			return productNumber;
		}

		/// <summary>
		/// Gets the serial prefix of a dongle for adjustment (not the prefix of the dongle itself which is always "60" - use this 
		/// method together with the dongle's platform id to determine whether the dongle belongs to this product)
		/// </summary>
		public static string GetDongleSerialPrefix()
		{
			string dongleSerialPrefix = string.Empty;
			if (ProductInfo != null)
			{
				dongleSerialPrefix = mProductInfo.GetDongleSerialPrefix();
			}
			return dongleSerialPrefix;
		}

        /// <summary>
        /// Return the positions of the specified geofencing ara
        /// </summary>
        /// <param name="geofencingNr">Nr of the geofencing area</param>
        public static TPoint[] GetGeofencingArea(int geofencingNr)
        {
            switch (geofencingNr)
            {
                case (int)GeofencingAreas.AreaStatic.Germany: 
                    return GeofencingAreas.Germany;
                case (int)GeofencingAreas.AreaStatic.Europe:
                    return GeofencingAreas.Europe;
                case (int)GeofencingAreas.AreaStatic.Bavaria:
                    return GeofencingAreas.Bavaria;
            }
            // An unknown area number gives an empty array, never null.
            return new TPoint[] { };
        }

        /// <summary>
        /// Finds the product information library in the current path and returns an instance initialized to describe the library's
        /// device information capabilities
        /// </summary>
        /// <returns>The library's interface pointer</returns>
        protected static IProductInfo LoadProductInfo()
        {
            object productInfo = null;
            try
            {
                string baseDirStr = AppDomain.CurrentDomain.BaseDirectory;
                // BaseDirectory normally ends with a separator, but one is added when missing so
                // the file name is not glued onto the folder name.
                if (!baseDirStr.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    baseDirStr += Path.DirectorySeparatorChar;
                }
                baseDirStr += "Brimeto.IS.ProductInformation.dll";

                // Step 1:  Load the assembly into the current domain.
                Assembly productInfoAssembly = Assembly.LoadFile(baseDirStr);

                // Step 2:  Access types implementing IProductInfo
                Type[] productInfoTypes = productInfoAssembly.GetTypes();
                Type deviceDataInterfaceType = typeof(IProductInfo);
                foreach (Type type in productInfoTypes)
                {
                    // Only types whose interface is exactly this IProductInfo type match; an
                    // interface of the same name loaded from another assembly is a different Type
                    // and is skipped.
                    if (type.GetInterface(deviceDataInterfaceType.ToString(), false) == deviceDataInterfaceType)
                    {
                        try
                        {
                            // The first type that can be created wins; a type without a public
                            // parameterless constructor throws MissingMethodException and the
                            // search moves on.
                            productInfo = productInfoAssembly.CreateInstance(type.ToString());
                            break;
                        }
                        catch (MissingMethodException)
                        {
                            productInfo = null;
                        }
                    }
                }
            }
            catch (Exception)
            {
                productInfo = null;
            }

            // CreateInstance returns an object that implements IProductInfo here, so this cast
            // cannot fail; when nothing was found it casts null.
            return (IProductInfo)productInfo;
        }
        protected static IProductInfo mProductInfo = null;
	}
}
