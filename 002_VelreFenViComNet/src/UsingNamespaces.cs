// Namespaces the files import but use no type of: the maker's tool library, which is not part of
// this product, and the wrapper's LOADER namespace. Declared empty so the using lines compile.
namespace VelreFen.Tools { }
namespace VelreFen.Tools.Misc { }
namespace VelreFen.Tools.Net { }
namespace VelreFen.Tools.Net.Logger { }
namespace VelreFen.Tools.Net.Helper { }
namespace VelreFen.Tools.Net.ErrorState { }
namespace VelreFen.Tools.Net.TestEngine { }
namespace VelreFen.Tools.Net.CrossDomainDataInterface { }
namespace VelreFen.ViCom.Net.LOADER { }
