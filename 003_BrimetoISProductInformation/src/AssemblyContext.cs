using System;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Security.Permissions;
using Brimeto.IS.GlobalStringTables;

namespace Brimeto.IS.ProductInformation
{
	/// <summary>
	/// Provides product strings, icons and images from the assembly's resources.
	/// </summary>
	public sealed partial class AssemblyContext : IProductInfo
	{
		/// <summary>
		/// Default constructor.
		/// </summary>
		public AssemblyContext()
		{
		}

		/// <summary>
		/// Gets the resource manager based on the given context.
		/// </summary>
		/// <value>The string resources.</value>
		public static ResourceManager StringResources
		{
			get
			{
				// The lazy creation is unsynchronized, so two threads may each build a manager on
				// first use. Either one can be kept, since both read the same base name from the
				// same assembly.
				if(m_RM == null)
				{
					m_RM = new ResourceManager(StringTableBaseName, typeof(AssemblyContext).Assembly);
				}
				return m_RM;
			}
		}

		#region Implementation of IProductInfo

		/// <summary>
		/// Gets the product string for the specified key.
		/// </summary>
		/// <param name="key">The key.</param>
		public string GetProductString(string key)
		{
			string result = null;
			try
			{
				// Only strings are looked up in CurrentUICulture. Icons and images use GetObject
				// without a culture, which falls back to the same current UI culture.
				result = StringResources.GetString(key, CultureInfo.CurrentUICulture);
			}
			catch (Exception)
			{}
			return result;
		}
		/// <summary>
		/// Gets the product icon.
		/// </summary>
		/// <param name="key">The key.</param>
		public Icon GetProductIcon(string key)
		{
			Icon result = null;
			try
			{
				// A resource of another type gives null here instead of throwing.
				result = StringResources.GetObject(key) as Icon;
			}
			catch (Exception)
			{}
			return result;
		}

		/// <summary>
		/// Gets the product icon.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <param name="size">The size.</param>
		public Icon GetProductIcon(string key, int size)
		{
			Icon result = null;
			try
			{
				// Any failure yields null, including a missing key, a resource that is not an
				// Icon, or a size the Icon constructor rejects. The size is used for both width
				// and height.
				result = new Icon(StringResources.GetObject(key) as Icon, size, size);
			}
			catch (Exception)
			{}
			return result;
		}

		/// <summary>
		/// Gets the product image.
		/// </summary>
		/// <param name="key">The key.</param>
		public Image GetProductImage(string key)
		{
			Image result = null;
			try
			{
				result = StringResources.GetObject(key) as Image;
			}
			catch (Exception)
			{}
			return result;
		}

		/// <summary>
		/// Gets the protection product.
		/// </summary>
		public int GetProtectionProduct()
		{
			// Zero is returned always, meaning no protection product.
			return 0;
		}

		#endregion

		#region Private Static Variables and Properties

		private static ResourceManager m_RM;

		private static string StringTableBaseName
		{
			get { return "Brimeto.IS.ProductInformation.TSAResource"; }
		}

		#endregion

	}
}
