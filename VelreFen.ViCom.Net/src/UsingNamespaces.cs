// Namespaces the files import but use no type of: the maker's tool library, which is not part of
// this product, the wrapper's LOADER namespace, and vendor namespaces whose types are not (yet) in
// stubs/ViCom. Declared empty so the using lines compile.
namespace VelreFen.Tools { }
namespace VelreFen.Tools.Misc { }
namespace VelreFen.Tools.Net { }
namespace VelreFen.Tools.Net.Logger { }
namespace VelreFen.Tools.Net.Helper { }
namespace VelreFen.Tools.Net.ErrorState { }
namespace VelreFen.Tools.Net.TestEngine { }
namespace VelreFen.Tools.Net.CrossDomainDataInterface { }
namespace VelreFen.ViCom.Net.LOADER { }
namespace VelreFen.ViCom.Core { }
namespace VelreFen.ViCom.Types { }
namespace VelreFen.ViCom.FastACD { }
namespace VelreFen.ViCom.Net.RFSCAN { }
namespace VelreFen.ViCom.Net.ACD { }
