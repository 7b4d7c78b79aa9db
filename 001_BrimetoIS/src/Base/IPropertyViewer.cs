/*
 * RunWizard returns a new properties container; ChangeProperties edits one in place through its
 * ref argument.
 */
using Brimeto.IS.Base.Properties;


namespace Brimeto.IS.Base
{
	public interface IPropertyViewer
	{
    IPropertiesContainer RunWizard(ICentralController controller);

    bool ChangeProperties(ICentralController controller,  ref IPropertiesContainer collection);
	}
}
