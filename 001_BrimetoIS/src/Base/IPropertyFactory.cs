/*
 * Builds a properties container for an ident from an interface provider and identity, and reports
 * type names and interface.
 */
using System;
using Brimeto.IS.Base.Properties;



namespace Brimeto.IS.Base
{
	public interface IPropertyFactory
	{
    #region IPropertyFactory

		#region interfaceManagement
        IPropertiesContainer CreateContainer(string ident, IInterfaceProvider iProvider, Identity identity);

	    string[] Type();

	    System.Type GetInterface();

		#endregion
  #endregion
	}
}
