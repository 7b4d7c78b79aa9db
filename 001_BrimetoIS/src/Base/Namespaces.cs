// Namespaces that files of this assembly import but that hold no type they use: declared here
// so that the imports resolve.
namespace Brimeto.Geodetic.Exceptions { }
namespace Gis.Global.Exceptions { }
namespace Brimeto.IS.Base.Traits { }
namespace Brimeto.IS.Modules { }
namespace Brimeto.IS.Base.GlobalStringTables.Base.Messages { }
namespace Brimeto.IS.Base.BaseSF2700 { }
namespace Brimeto.IS.Base.Charts.Data { }
namespace Brimeto.IS.Base.Notification { }
namespace Brimeto.IS.Base.Tools { }
