// Namespaces that MainForm.cs and UIApp.cs import but use no type from; declared here so the imports resolve.
namespace Brimeto.IS.Global
{
}

namespace Brimeto.IS.Base.OSLib
{
}

namespace Brimeto.IS.Base.Transport
{
}
